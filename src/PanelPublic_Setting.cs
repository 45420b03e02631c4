/*
 * Runs the settings screen. Awake finds the child objects and wires each toggle's "on" and "off"
 * buttons to one shared handler. Start fills two progress texts: a percentage from book item 1001
 * and a count from book item 1000. Each handler swaps which button of its pair is visible, based
 * on the clicked object's name. ShowPanel and ClosePanel keep a single instance through the static
 * panelobj, and closing waits 0.5 seconds so the "hide" animation can play before the object is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置
/// </summary>
public class PanelPublic_Setting : MonoBehaviour
{
    public static GameObject panelobj = null;

    /// <summary>
    /// Each setting is a sibling pair under one parent, and exactly one button of the pair is meant
    /// to be active.
    /// </summary>
    public GameObject butyinyueOn;
    public GameObject butyinyueOff;
    public GameObject butyinxiaoOn;
    public GameObject butyinxiaoOff;
    public GameObject buttuisongOn;
    public GameObject buttuisongOff;
    public Transform planTemp;
    public Transform planGrid;

    public Slider slideryinliang;

    public Text txtExplor; 
    public Text txtColPet;

    static Dictionary<string,int> pm;

    static Dictionary<string,int> pn;

    static Dictionary<string,int> po;

    void Awake()
    {
        planTemp = transform.FindChild("root/page1/temp");
        planTemp.gameObject.SetActive(false);
        planGrid = transform.FindChild("root/page1/mask/scroll/grid");

        txtExplor = transform.FindChild("root/page1/mask/scroll/grid/sousuo/jindu").GetComponent<Text>();
        txtColPet = transform.FindChild("root/page1/mask/scroll/grid/shoujipet/jindu").GetComponent<Text>();

        butyinyueOn = transform.FindChild("root/page2/yinyue/on").gameObject;
        butyinyueOff = transform.FindChild("root/page2/yinyue/off").gameObject;
        butyinxiaoOn = transform.FindChild("root/page2/yinxiao/on").gameObject;
        butyinxiaoOff = transform.FindChild("root/page2/yinxiao/off").gameObject;
        buttuisongOn = transform.FindChild("root/page2/tuisong/on").gameObject;
        buttuisongOff = transform.FindChild("root/page2/tuisong/off").gameObject;

        slideryinliang = transform.FindChild("root/page2/yinliang").GetComponent<Slider>();

        // Both buttons of a pair share one handler, which tells them apart by name.
        PLPEventTriggerListener.Get(butyinyueOn).onClick = ChangeYinYue;
        PLPEventTriggerListener.Get(butyinyueOff).onClick = ChangeYinYue;
        PLPEventTriggerListener.Get(butyinxiaoOn).onClick = ChangeYinXiao;
        PLPEventTriggerListener.Get(butyinxiaoOff).onClick = ChangeYinXiao;
        PLPEventTriggerListener.Get(buttuisongOn).onClick = ChangeTuiSong;
        PLPEventTriggerListener.Get(buttuisongOff).onClick = ChangeTuiSong;
    }

    void Start()
    {
        Init();
    }

    void Update()
    {

    }

    void Init()
    {
        txtExplor.text = GetSouSuo();
        txtColPet.text = GetColPet();
    }

    /// <summary>
    /// Divides book item 1001's finishAmount by the number of explore-area entries whose Id is
    /// below 14900000 and formats the result as a whole percentage. For example, 3 of 12 gives
    /// "25%". A missing book gives "0%".
    /// </summary>
    string GetSouSuo()
    {
        string str = string.Empty;
        PLPBookItemData book = PLPGameContainer.Instance.GetBookItemById(1001);
        if(book != null)
        {
            int count = book.finishAmount;
            int max = 0;
            for (int i = 0; i < PLPVersionContainer.Instance.PLPExplorAreaData.Count; i++)
            {
                if(PLPVersionContainer.Instance.PLPExplorAreaData[i].Id < 14900000)
                {
                    max ++;
                }
            }

            // The casts to float keep the division from truncating to zero.
            str = ((float)count/(float)max).ToString("0%");
        }
        else
        {
            str = "0%";
        }

        return str;
    }

    /// <summary>
    /// The denominator is the full count of PLPUnitData entries. For example, a finishAmount of 12
    /// with 40 units gives "12/40". A missing book shows 1 as the numerator.
    /// </summary>
    string GetColPet()
    {
        string str = string.Empty;
        
        PLPBookItemData book = PLPGameContainer.Instance.GetBookItemById(1000);
        int max = 0;
        for (int i = 0; i < PLPVersionContainer.Instance.PLPUnitData.Count; i++)
        {
            max++;
        }

        if (book != null)
        {
            int count = book.finishAmount;
            str = count + "/" + max;
        }
        else
        {
            str = 1 + "/" + max;
        }

        return str;
    }

    // 更换音乐
    public void ChangeYinYue(GameObject o)
    {
        // The opposite button is found through the clicked button's parent, so the pair must be
        // siblings named exactly "on" and "off". Any other name falls to default and changes
        // nothing.
        var name = o.name;
        switch (name)
        {
            case "off":
                o.transform.parent.FindChild("on").gameObject.SetActive(true);
                o.SetActive(false);
                break;
            case "on":
                o.transform.parent.FindChild("off").gameObject.SetActive(true);
                o.SetActive(false);
                break;
            default:
                break;
        }
    }
    // 更换音效
    public void ChangeYinXiao(GameObject o)
    {
        // The same pair swap as ChangeYinYue, applied to the yinxiao pair.
        var name = o.name;
        switch (name)
        {
            case "off":
                o.transform.parent.FindChild("on").gameObject.SetActive(true);
                o.SetActive(false);
                break;
            case "on":
                o.transform.parent.FindChild("off").gameObject.SetActive(true);
                o.SetActive(false);
                break;
            default:
                break;
        }
    }
    // 更换推送
    public void ChangeTuiSong(GameObject o)
    {
        // The same pair swap, applied to the tuisong pair.
        var name = o.name;
        switch (name)
        {
            case "off":
                o.transform.parent.FindChild("on").gameObject.SetActive(true);
                o.SetActive(false);
                break;
            case "on":
                o.transform.parent.FindChild("off").gameObject.SetActive(true);
                o.SetActive(false);
                break;
            default:
                break;
        }
    }

    public static void ShowPanel()
    {
        // A live panel is replayed with "show" instead of being built again, and stopping its
        // coroutines cancels a pending close.
        if (panelobj != null)
        {
            PanelPublic_Setting temp = panelobj.GetComponent<PanelPublic_Setting>();
            temp.StopAllCoroutines();
            temp.GetComponent<Animator>().Play("show");
            return;
        }
        Transform canvas = GameObject.FindObjectOfType<Canvas>().transform;
        if (canvas == null)
            return;

        var tempRect = PLPResources.PLPUIObj("PanelPublic_Setting");
        tempRect.SetParent(canvas);
        tempRect.localScale = Vector3.one;
        // With anchors from 0 to 1 and a zero sizeDelta, the panel stretches over the whole
        // canvas.
        tempRect.anchorMin = Vector2.zero;
        tempRect.anchorMax = new Vector2(1, 1);
        tempRect.localPosition = Vector3.zero;
        tempRect.sizeDelta = new Vector2(0, 0);
        panelobj = tempRect.gameObject;
    }

    /// <summary>
    /// The hide animation and the delayed destroy start together.
    /// </summary>
    public void ClosePanel()
    {
        GetComponent<Animator>().Play("hide");
        StartCoroutine(ClosePanelMov());
    }

    IEnumerator ClosePanelMov()
    {
        // The 0.5-second wait lets the "hide" animation play before the object is removed.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
