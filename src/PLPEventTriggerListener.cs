/*
 * Turns EventSystem callbacks into plain delegates. Each override calls its delegate, if one is
 * set, with the GameObject the listener sits on, and drops the event data. Callers use Get to
 * fetch or add the listener and then assign handlers.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PLPEventTriggerListener : EventTrigger
{
	public delegate void VoidDelegate (GameObject go);
    public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onEnter;
	public VoidDelegate onExit;
	public VoidDelegate onUp;
	public VoidDelegate onSelect;
	public VoidDelegate onUpdateSelect;
	public VoidDelegate onDrag;
	public VoidDelegate onBeginDrag;

    /// <summary>
    /// Reuses an existing listener on the object, so repeated Get calls share one component, and
    /// assigning a handler replaces the earlier one.
    /// </summary>
    static public PLPEventTriggerListener Get( GameObject go )
    {
		PLPEventTriggerListener listener = go.GetComponent<PLPEventTriggerListener>();
        if (listener == null) listener = go.AddComponent<PLPEventTriggerListener>();
        return listener;
    }

	public static void test1(GameObject go){
		print ("test1 " + go.name);
	}

	/// <summary>
	/// These overrides do not call the EventTrigger base, so entries in the inherited triggers list
	/// for these nine events are not invoked.
	/// </summary>
	public override void OnPointerClick(PointerEventData eventData)
	{
		if(onClick != null) onClick(gameObject);
	}
	
	public override void OnPointerDown(PointerEventData eventData)
	{
		if(onDown != null) onDown(gameObject);
	}
	
	public override void OnPointerEnter(PointerEventData eventData)
	{
		if(onEnter != null) onEnter(gameObject);
	}
	
	public override void OnPointerExit(PointerEventData eventData)
	{
		if(onExit != null) onExit(gameObject);
	}
	
	public override void OnPointerUp(PointerEventData eventData)
	{
		if(onUp != null) onUp(gameObject);
	}
	
	public override void OnSelect(BaseEventData eventData)
	{
		if(onSelect != null) onSelect(gameObject);
	}
	
	public override void OnUpdateSelected(BaseEventData eventData)
	{
		if(onUpdateSelect != null) onUpdateSelect(gameObject);
	}
	
	public override void OnDrag(PointerEventData eventData)
	{
		if (onDrag != null) onDrag(gameObject);
	}

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag(gameObject);
    }
    
}
