/*
 * Shows one hatching slot in the city hatch screen. Init fills the child widgets from the slot
 * data, or hides them when the slot is empty. Update then rewrites the countdown every frame from
 * slotData.endTime. Once that time has passed, it reveals the pickup marker and shows the
 * completion text. A click on a filled slot is forwarded to the callback given to Init, so Init
 * has to run before the slot counts down or reacts to clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class PanelCity_HatchSlot : MonoBehaviour {

    /// <summary>
    /// Null until Init runs; Update returns early while it is null, so an uninitialised slot shows
    /// nothing.
    /// </summary>
    [HideInInspector]
    public PLPHatchSlotData slotData;
    /// <summary>
    /// Set only in the non-empty branch of Init, so on an empty slot it stays unset and
    /// ClickUseItem does nothing.
    /// </summary>
    public PLPDelegate_UIButtonClick useItem;
    public DateTime startTime;
    public DateTime endTime;

    void Start()
    {
    }


    public void Init(PLPHatchSlotData slotdata, PLPDelegate_UIButtonClick useitemfuc)
    {
        slotData = slotdata;

        // An empty slot hides every detail widget but keeps its click handler and callback from
        // any earlier Init.
        if (slotData.isEmpty)
        {
            transform.FindChild("obj/time").gameObject.SetActive(false);
            transform.FindChild("obj/nature").gameObject.SetActive(false);
            transform.FindChild("obj/lv").gameObject.SetActive(false);
            transform.FindChild("obj/pickup").gameObject.SetActive(false);
            transform.FindChild("obj/name").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            transform.FindChild("obj/time").gameObject.SetActive(true);
            transform.FindChild("obj/nature").gameObject.SetActive(true);
            transform.FindChild("obj/lv").gameObject.SetActive(true);
            // Pickup starts hidden even for a finished egg; Update reveals it on the first frame
            // after endTime.
            transform.FindChild("obj/pickup").gameObject.SetActive(false);

            transform.FindChild("obj/lv").GetComponent<Text>().text = "Lv" + slotData.petLv;

            // Shows the whole hatch duration until the first Update replaces it with the time
            // left. For example, start 10:00:00 and end 11:30:15 show "01:30:15". Hours is only
            // the hour part of the span, so a day or more is not shown.
            TimeSpan span = slotdata.endTime - slotdata.startTime;
            transform.FindChild("obj/time/time").GetComponent<Text>().text = span.Hours.ToString("d2") + ":" + span.Minutes.ToString("d2") + ":" + span.Seconds.ToString("d2");

            BattleUnitDataEntity unit = PLPVersionContainer.Instance.GetBattleUnitDataEntityById(slotData.petId);
            // The name falls back to empty text when the pet id has no unit entry, and the nature
            // icon is then left as it was.
            transform.FindChild("obj/name").GetComponent<Text>().text = string.Empty + (unit != null ? unit.Name : string.Empty);
            if (unit != null)
            {
                transform.FindChild("obj/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(unit.Nature);
            }            

            // The click listener is attached only to filled slots, and it calls through
            // ClickUseItem so the callback can be swapped without re-registering.
            PLPEventTriggerListener.Get(gameObject).onClick = ClickUseItem;
            useItem = useitemfuc;
        }

    }

    /// <summary>
    /// Unlike the empty branch of Init, this also hides namebg and icon.
    /// </summary>
    public void ClearData()
    {
        transform.FindChild("obj/time").gameObject.SetActive(false);
        transform.FindChild("obj/nature").gameObject.SetActive(false);
        transform.FindChild("obj/lv").gameObject.SetActive(false);
        transform.FindChild("obj/pickup").gameObject.SetActive(false);
        transform.FindChild("obj/namebg").gameObject.SetActive(false);
        transform.FindChild("obj/icon").gameObject.SetActive(false);
        transform.FindChild("obj/name").GetComponent<Text>().text = string.Empty;
    }

    public void ReFreshItemNum(int itemnum)
    {
        // "num" is looked up directly under the slot, not under "obj".
        transform.FindChild("num").GetComponent<Text>().text = string.Empty + itemnum;
    }

	// Update is called once per frame
	void Update () {
        if (slotData == null)
            return;

        // Compares local clock time, so endTime must be in local time as well.
        if (DateTime.Now >= slotData.endTime)
        {
            // The activeSelf check reveals the pickup marker only once, and only for filled slots;
            // the completion text is written every frame even for an empty slot.
            if (transform.FindChild("obj/pickup").gameObject.activeSelf == false)
            {
                if (!slotData.isEmpty)
                {
                    transform.FindChild("obj/pickup").gameObject.SetActive(true);
                }
            }
            transform.FindChild("obj/time/time").GetComponent<Text>().text = "孵化完成";
        }
        else
        {
            // Counts down to endTime. For example, 00:45:30 left shows "00:45:30".
            TimeSpan span = slotData.endTime - DateTime.Now;
            transform.FindChild("obj/time/time").GetComponent<Text>().text = span.Hours.ToString("d2") + ":" + span.Minutes.ToString("d2") + ":" + span.Seconds.ToString("d2");
        }
	}

    /// <summary>
    /// Forwards the clicked object to the callback stored by Init, if there is one.
    /// </summary>
    void ClickUseItem(GameObject o)
    {
        if (useItem != null)
        {
            useItem(o);
        }
    }

}
