/*
 * Signboard for short player notes. Init creates a hidden talk panel and loads the note from
 * trapParam. On entry, the board shows the click panel if there is no note, or the talk panel with
 * the note if there is one. Clicking opens PageConfirm.ShowInputText with GetTextFromInputField as
 * its callback. That callback stores the typed text in trapParam and in every Text under the talk
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

/// <summary>
/// 留言板功能
/// </summary>
public class ExplorTrap_Guideboard : ExplorTrap_Base
{
    public string txtStr;

    public PageTalkTip pageTalk;

    void Awake()
    {

    }

    public override void Update()
    {
        // Replaces the base Update; it does nothing beyond returning early while SceneEnd is set.
        if (ExplorSceneManager.Instance.SceneEnd)
        {
            return;
        }
    }

    public override void Init(ExplorTrapData data)
    {
        base.Init(data);
        pageTalk = PageTalkTip.ShowTalkTip(data.trapParam, transform.FindChild("UI"), TrapClick);
        pageTalk.gameObject.SetActive(false);

        txtStr = data.trapParam;
    }

    public override void TrapClick(GameObject o)
    {
        PageConfirm.ShowInputText(4, GetTextFromInputField);
    }

    public void GetTextFromInputField(GameObject o)
    {
        // Reads the first InputField under the open PageConfirm, so it must run while that dialog
        // still exists.
        InputField inputfield = PageConfirm.instance.gameObject.GetComponentInChildren<InputField>();
        txtStr = inputfield.text;
        SetText();
    }

    public void SetText()
    {
        // Writing the note to trapParam keeps it in the trap record, and Init reads it back from
        // there.
        this.trapData.trapParam = this.txtStr;
        if (pageTalk != null)
        {
            Text[] texts = pageTalk.gameObject.GetComponentsInChildren<Text>();
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].text = txtStr;
            }
        }
        // Once a note exists the click panel is swapped for the talk panel, so later entries show
        // the note instead of offering input.
        pageClick.gameObject.SetActive(false);
        pageTalk.gameObject.SetActive(true);
        pageTalk.gameObject.GetComponentInChildren<Animator>().Play("show");
    }

    public override void OnTriggerEnter(Collider other)
    {
        if (ExplorSceneManager.Instance == null)
        {
            return;
        }
        if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject)
        {
            // A note of only spaces is not string.Empty, so it still counts as written.
            if (txtStr == string.Empty)
            {
                pageClick.gameObject.SetActive(true);
                pageClick.gameObject.GetComponentInChildren<Animator>().Play("show");
            }
            else
            {
                pageClick.gameObject.SetActive(false);
                pageTalk.gameObject.SetActive(true);
                pageTalk.gameObject.GetComponentInChildren<Animator>().Play("show");
            }
        }
    }

    public override void OnTriggerExit(Collider other)
    {
        if (ExplorSceneManager.Instance == null)
        {
            return;
        }
        if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject)
        {
            if (pageClick != null)
            {
                pageClick.gameObject.GetComponentInChildren<Animator>().Play("hide");
            }
            // pageTalk is used without a null check, so Init must have run before the player
            // leaves the trigger.
            pageTalk.gameObject.GetComponentInChildren<Animator>().Play("hide");
        }
    }
}
