/*
 * Shows one full-screen pop-up under the scene's PLPUIController: a yes/no confirmation, a
 * single-button notice, a captured-pet egg notice or a text-input box. Every Show method loads or
 * reuses the page held in the static pageObj, stretches it over its parent, points instance at its
 * component, toggles the buttons and resets confirmResult to Wait. A button click sets
 * confirmResult to Yes or No, runs and clears the stored callback, and hides the page with a short
 * animation before destroying it. Only ShowConfirm pauses the game, and hiding restores the saved
 * time scale only when one was saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageConfirm : MonoBehaviour
{
    /// <summary>
    /// Latest page component; set by Start and by every Show method, and read by ShowConfirm to
    /// decide whether to pause.
    /// </summary>
    public static PageConfirm instance;
    /// <summary>
    /// Shared by all Show methods, so a page that is still open is reused whatever prefab it came
    /// from; once it starts hiding it is released, and the next call loads a fresh one.
    /// </summary>
    public static RectTransform pageObj;

    /// <summary>
    /// Wait while a page is open, then Yes or No after the matching button is clicked.
    /// </summary>
    public static PageConfirmResult confirmResult;
    public PLPDelegate_UIButtonClick clickFuncYes;

    public PLPDelegate_UIButtonClick clickFuncNo;

    /// <summary>
    /// Time scale to restore on hide; -1 means hideMe leaves Time.timeScale as it is.
    /// </summary>
    public static float timescale = -1f;
    void Start()
    {
        instance = this;
    }

    public static void ShowConfirm(string msg)
    {
        PLPUIController pageMain = GameObject.FindObjectOfType<PLPUIController>();
        // Returns without showing anything, and without pausing.
        if (pageMain == null)
            return;
        // With a page already present, its old callbacks are cleared and time is left alone;
        // otherwise the current time scale is saved and the game is paused.
        if (instance != null)
        {
            instance.clickFuncYes = null;
            instance.clickFuncNo = null;
        }
        else
        { 
            timescale = Time.timeScale;
            Time.timeScale = 0f;
        }
        

        if(pageObj == null)
            pageObj = PLPResources.PLPUIObj("Page_Confirm");


        // Anchors at both corners plus zero size delta and zero position make the page cover the
        // controller's whole rect.
        pageObj.SetParent(pageMain.transform);
        RectTransform pageObjTransform = pageObj.GetComponent<RectTransform>();
        pageObjTransform.localScale = new Vector3(1f, 1f, 1f);
        pageObjTransform.anchorMin = Vector2.zero;
        pageObjTransform.anchorMax = Vector2.one;
        pageObjTransform.localPosition = Vector3.zero;
        pageObjTransform.sizeDelta = Vector2.zero;

        instance = pageObj.GetComponent<PageConfirm>();

        // Two-button layout; the single ok button is hidden.
        pageObj.FindChild("root/yes").gameObject.SetActive(true);
        pageObj.FindChild("root/no").gameObject.SetActive(true);
        pageObj.FindChild("root/ok").gameObject.SetActive(false);

        pageObj.FindChild("root/Text").GetComponent<Text>().text = msg;
        confirmResult = PageConfirmResult.Wait;
    }

    public static void ShowConfirm(string msg, PLPDelegate_UIButtonClick clickfuncYES, PLPDelegate_UIButtonClick clickfuncNO)
    {
        // Callbacks are stored only after the page is built, because ShowConfirm(msg) clears them
        // first.
        ShowConfirm(msg);

        if (instance != null)
        {
            instance.clickFuncYes = clickfuncYES;
            instance.clickFuncNo = clickfuncNO;
        }
    }

    public static void ShowMessage(string msg)
    {
        // A notice never pauses, and -1 keeps hideMe from changing the time scale; a time scale
        // saved by a confirmation that is still open is kept for its page's hide.
        if (instance == null)
            timescale = -1f;

        PLPUIController pageMain = GameObject.FindObjectOfType<PLPUIController>();
        if (pageMain == null)
            return;
        if (pageObj == null)
            pageObj = PLPResources.PLPUIObj("Page_Confirm");


        pageObj.SetParent(pageMain.transform);
        RectTransform pageObjTransform = pageObj.GetComponent<RectTransform>();
        pageObjTransform.localScale = new Vector3(1f, 1f, 1f);
        pageObjTransform.anchorMin = Vector2.zero;
        pageObjTransform.anchorMax = Vector2.one;
        pageObjTransform.localPosition = Vector3.zero;
        pageObjTransform.sizeDelta = Vector2.zero;

        instance = pageObj.GetComponent<PageConfirm>();


        // Single-button layout: only ok is shown.
        pageObj.FindChild("root/yes").gameObject.SetActive(false);
        pageObj.FindChild("root/no").gameObject.SetActive(false);
        pageObj.FindChild("root/ok").gameObject.SetActive(true);
        pageObj.FindChild("root/Text").GetComponent<Text>().text = msg;
        confirmResult = PageConfirmResult.Wait;
    }

    public static void ShowMessage(string msg, PLPDelegate_UIButtonClick clickfuncYES)
    {
        ShowMessage(msg);
        if (instance != null)
        {
            // Kept in clickFuncYes, so it runs from ClickYes.
            instance.clickFuncYes = clickfuncYES;
        }
    }

    public static void ShowMessage_CapturePet(BattleUnitController data, PLPDelegate_UIButtonClick clickfuncYES)
    {
        if (instance == null)
            timescale = -1f;

        PLPUIController pageMain = GameObject.FindObjectOfType<PLPUIController>();
        if (pageMain == null)
            return;
        if (pageObj == null)
            pageObj = PLPResources.PLPUIObj("Page_Confirm_CapturePet");


        pageObj.SetParent(pageMain.transform);
        RectTransform pageObjTransform = pageObj.GetComponent<RectTransform>();
        pageObjTransform.localScale = new Vector3(1f, 1f, 1f);
        pageObjTransform.anchorMin = Vector2.zero;
        pageObjTransform.anchorMax = Vector2.one;
        pageObjTransform.localPosition = Vector3.zero;
        pageObjTransform.sizeDelta = Vector2.zero;

        instance = pageObj.GetComponent<PageConfirm>();

        pageObj.FindChild("root/yes").gameObject.SetActive(false);
        pageObj.FindChild("root/no").gameObject.SetActive(false);
        pageObj.FindChild("root/ok").gameObject.SetActive(true);

        // The icon comes from the item entry for the unit's Egg id; the level text reads, for
        // example, "Lv.5" for Level 5.
        pageObj.FindChild("root/icon/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Item", PLPVersionContainer.Instance.GetItemDataEntityById(data.battleUnitData.Egg).Icon);
        pageObj.FindChild("root/icon/lv").GetComponent<Text>().text = "Lv." + data.Level;
        pageObj.FindChild("root/icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(data.Nature);

        // Rich-text colour markup highlights the pet's name inside the fixed message.
        string msg = "恭喜你获得<color=#059735>" + data.Name + "</color>的蛋！返回家园即可孵化";
        pageObj.FindChild("root/Text").GetComponent<Text>().text = msg;
        confirmResult = PageConfirmResult.Wait;

        if (instance != null)
        {
            instance.clickFuncYes = clickfuncYES;
        }
    }


    public static void ShowInputText(int limit, PLPDelegate_UIButtonClick clickfuncYES)
    {
        if (instance == null)
            timescale = -1f;

        PLPUIController pageMain = GameObject.FindObjectOfType<PLPUIController>();
        if (pageMain == null)
            return;
        if (pageObj == null)
            pageObj = PLPResources.PLPUIObj("Page_InputText");


        pageObj.SetParent(pageMain.transform);
        RectTransform pageObjTransform = pageObj.GetComponent<RectTransform>();
        pageObjTransform.localScale = new Vector3(1f, 1f, 1f);
        pageObjTransform.anchorMin = Vector2.zero;
        pageObjTransform.anchorMax = Vector2.one;
        pageObjTransform.localPosition = Vector3.zero;
        pageObjTransform.sizeDelta = Vector2.zero;

        instance = pageObj.GetComponent<PageConfirm>();

        pageObj.FindChild("root/yes").gameObject.SetActive(true);
        pageObj.FindChild("root/no").gameObject.SetActive(true);


        InputField input = pageObj.GetComponentInChildren<InputField>();
        // An InputField with a limit of 0 accepts text of any length.
        input.characterLimit = limit;

        confirmResult = PageConfirmResult.Wait;
        if (instance != null)
        {
            // The callback receives null from ClickYes, not the entered text.
            instance.clickFuncYes = clickfuncYES;
        }
    }

    /// <summary>
    /// Hides the current page if there is one; does nothing when no page has been shown.
    /// </summary>
    public static void HideWin()
    {

        if (instance != null)
        {
            instance.HideWindow();
        }

    }

    public void HideWindow()
    {
        StartCoroutine("hideMe");
    }

    void Update()
    {

    }

    public void ClickYes()
    {
        // The result is set before hiding so code reading confirmResult sees it at once; the
        // callback is cleared after it runs so it cannot run twice.
        confirmResult = PageConfirmResult.Yes;
        StartCoroutine("hideMe");

        if (clickFuncYes != null)
        {
            clickFuncYes(null);
            clickFuncYes = null;
        }
    }

    public void ClickNo()
    {
        confirmResult = PageConfirmResult.No;
        StartCoroutine("hideMe");
        if (clickFuncNo != null)
        {
            clickFuncNo(null);
            clickFuncNo = null;
        }
    }

    /// <summary>
    /// Time is restored before waiting because WaitForSeconds counts scaled time: with timeScale
    /// still 0 the wait would never finish and the page would never be destroyed. A hiding page is
    /// no longer reused, so a page shown meanwhile is a new one. The hide animation gets 0.3 s,
    /// then the whole page object is destroyed.
    /// </summary>
    IEnumerator hideMe()
    {
        if (pageObj == transform)
            pageObj = null;

        if (timescale >= 0f)
        {
            Time.timeScale = timescale;
        }



        GetComponent<Animator>().Play("hide");
        yield return new WaitForSeconds(0.3f);
        GameObject.Destroy(gameObject);


    }





}
