/*
 * Loads the joystick panel, places it under this UI root, and keeps its controller in uiJoystick
 * for movement code to read.
 */
using UnityEngine;

public class PLPUIController:MonoBehaviour {
    public static PLPUIController Instance;
	public ZENTATROJoystickController uiJoystick;
    public PanelPublic_TeamConfig panelPublic_TeamConfig;
	public virtual void Awake () {
		Instance = this;
        RectTransform temprt=PLPResources.PLPUIObj("Panel_Joystick");
		temprt.SetParent(transform);
		temprt.localScale=Vector3.one;
		// With both anchors at the centre, the panel sits 464 left and 184 below the centre of the
		// parent.
		temprt.anchorMin=new Vector2(.5f,.5f);
		temprt.anchorMax=new Vector2(.5f,.5f);
		temprt.anchoredPosition=new Vector2(-464,-184);
		temprt.sizeDelta=Vector2.zero;
		uiJoystick=GetComponentInChildren<ZENTATROJoystickController>();
	}
	
}
