/*
 * Places speech-bubble tips on the UI that track a world transform, each a fresh Page_TalkTip
 * under a shared UITemp container beneath the scene's PLPUIController. Both ShowTalkTip overloads
 * create the container if it is missing, stretch the new tip over it, hand the target transform to
 * the root's UIFollowPos, copy the text into every Text child and return the new component; the
 * second also wires a tap handler. The static instance and pageObj always point at the most
 * recently created tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageTalkTip : MonoBehaviour
{
    /// <summary>
    /// Overwritten by Awake and by each ShowTalkTip, so older tips are reachable only through the
    /// value each call returned.
    /// </summary>
    public static PageTalkTip instance;
    public static RectTransform pageObj;
    void Awake()
    {
        instance = this;
    }

    public static PageTalkTip ShowTalkTip(string txt, Transform worldPos)
    {
        PLPUIController uiController = GameObject.FindObjectOfType<PLPUIController>();
        // Returns null when there is no controller, so callers must handle a null tip.
        if (uiController == null)
            return null;
        Transform uiContainer = uiController.transform;
        if (uiContainer == null)
            return null;
        // UITemp is created once and made the first child, so tips are drawn before, and therefore
        // behind, the controller's other UI.
        if (uiContainer.FindChild("UITemp") == null)
        {
            GameObject go = new GameObject();
            go.name = "UITemp";
            // A RectTransform stretched over the parent, so a page stretched over UITemp fills it.
            RectTransform rect = go.AddComponent<RectTransform>();
            go.transform.SetParent(uiContainer);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            go.transform.SetSiblingIndex(0);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }

        // A new tip is loaded on every call; nothing is reused or removed here.
        pageObj = PLPResources.PLPUIObj("Page_TalkTip");
        pageObj.SetParent(uiContainer.FindChild("UITemp"));
        pageObj.localScale = new Vector3(1f, 1f, 1f);
        pageObj.anchorMin = Vector2.zero;
        pageObj.anchorMax = Vector2.one;
        pageObj.localPosition = Vector3.zero;
        pageObj.sizeDelta = Vector2.zero;

        instance = pageObj.GetComponent<PageTalkTip>();

        pageObj.FindChild("root").GetComponent<UIFollowPos>().Init(worldPos);

        // Every Text under the tip gets the same string, not only the first one.
        Text[] txts = pageObj.GetComponentsInChildren<Text>();
        for (int i = 0; i < txts.Length; i++)
        {
            txts[i].text = txt;
        }

        return instance;
    }

    public static PageTalkTip ShowTalkTip(string txt, Transform worldPos, PLPEventTriggerListener.VoidDelegate click)
    {
        PLPUIController uiController = GameObject.FindObjectOfType<PLPUIController>();
        if (uiController == null)
            return null;
        Transform uiContainer = uiController.transform;
        if (uiContainer == null)
            return null;
        if (uiContainer.FindChild("UITemp") == null)
        {
            GameObject go = new GameObject();
            go.name = "UITemp";
            // A RectTransform stretched over the parent, so a page stretched over UITemp fills it.
            RectTransform rect = go.AddComponent<RectTransform>();
            go.transform.SetParent(uiContainer);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            go.transform.SetSiblingIndex(0);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }

        pageObj = PLPResources.PLPUIObj("Page_TalkTip");
        pageObj.SetParent(uiContainer.FindChild("UITemp"));
        pageObj.localScale = new Vector3(1f, 1f, 1f);
        pageObj.anchorMin = Vector2.zero;
        pageObj.anchorMax = Vector2.one;
        pageObj.localPosition = Vector3.zero;
        pageObj.sizeDelta = Vector2.zero;

        instance = pageObj.GetComponent<PageTalkTip>();

        pageObj.FindChild("root").GetComponent<UIFollowPos>().Init(worldPos);

        // A null click leaves root/click without a handler, the same as the first overload.
        if (click != null)
        {
            PLPEventTriggerListener.Get(pageObj.FindChild("root/click").gameObject).onClick = click;
        }

        Text[] txts = pageObj.GetComponentsInChildren<Text>();
        for (int i = 0; i < txts.Length; i++)
        {
            txts[i].text = txt;
        }

        return instance;
    }

}
