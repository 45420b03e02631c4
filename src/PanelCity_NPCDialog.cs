/*
 * Runs the city NPC dialog, with a single live copy tracked in the static panelobj. ShowPanel
 * creates the prefab under the first Canvas found, or shows the existing copy again. Init shows
 * the service buttons whose child names match the given ids. InitScenar shows scenario text with
 * choice buttons (page1) or without them (page2), and loads up to two character models into the
 * npc roots. The Animator's "show" bool plays the show and hide animations. The showing flag makes
 * Hide and HideClick act only once per showing. The Click_ handlers open the shop, storage, team,
 * evolution, hatch and task panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;
public class PanelCity_NPCDialog : MonoBehaviour {

    /// <summary>
    /// Reset to null by ClosePanel right away, so a closing dialog is never reused.
    /// </summary>
    static public GameObject panelobj;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened dialog.
    /// </summary>
    static public PanelCity_NPCDialog Instance;


    /// <summary>
    /// Init reads this grid, but Awake never assigns it, so it has to be set on the component.
    /// </summary>
    public Transform grid;
    public Transform butGrid;

    public Transform page1;
    public Transform page2;

    /// <summary>
    /// The character models now loaded, kept so the next InitScenar can reuse a model with the same
    /// name.
    /// </summary>
    public Transform npc1;
    public Transform npc2;
    public Transform npc1root;
    public Transform npc2root;

    public Text txt;
    public Text txtName;

    /// <summary>
    /// Set by Init and InitScenar and cleared by Hide or HideClick, so a second hide does nothing.
    /// </summary>
    public bool showing;

    /// <summary>
    /// Called when a scenario button is clicked and when the dialog is dismissed with a tap.
    /// </summary>
    public  PLPDelegate_VoidObjFunction Click_ScenarDelegate;

    void Awake()
    {
        Instance = this;

        butGrid = transform.FindChild("root/page1/mask/scroll/grid");

        page1 = transform.FindChild("root/page1");
        page2 = transform.FindChild("root/page2");
        // Both pages start hidden until InitScenar picks one.
        page1.gameObject.SetActive(false);
        page2.gameObject.SetActive(false);

        npc1root = transform.FindChild("npc1");
        npc2root = transform.FindChild("npc2");

        txtName = transform.FindChild("root/name").GetComponent<Text>();

        // Tapping root/click dismisses the dialog through HideClick.
        PLPEventTriggerListener.Get(transform.FindChild("root/click").gameObject).onClick = HideClick;
    }
    void Start()
    {
    }
    void Update()
    {
    }

    public void Init(string txttalk, string name, List<int> buthave)
    {
        GetComponent<Animator>().SetBool("show", true);

        // Hides every button, then shows each one whose child name equals an id as text. For
        // example, {3, 5} shows the children named "3" and "5". Ids with no matching child are
        // ignored, and duplicate ids are harmless.
        for (int it = 0; it < grid.childCount; it++)
        {
            grid.GetChild(it).gameObject.SetActive(false);
        }

        for (int tempButtonNum = 0; tempButtonNum < buthave.Count; tempButtonNum++)
        {
            for (int it = 0; it < grid.childCount; it++)
            {
                if (grid.GetChild(it).name == string.Empty + buthave[tempButtonNum])
                {
                    grid.GetChild(it).gameObject.SetActive(true);
                }
            }
        }
        txt.text = txttalk;
        txtName.text = name;
        showing = true;
    }

    

    public void InitScenar(string txttalk,string name, List<string> buthave,List<string> roleModel)
    {
        // Activates the object first so InitScenar also works on a dialog that was left inactive.
        gameObject.SetActive(true);
        GetComponent<Animator>().SetBool("show", true);


        //page1
        if (buthave.Count > 0)
        {
            // Choices exist, so page1 shows the text together with the buttons.
            page1.gameObject.SetActive(true);
            page2.gameObject.SetActive(false);

            page1.FindChild("Text").GetComponent<Text>().text = txttalk;

            for (int it = 0; it < butGrid.childCount; it++)
            {
                butGrid.GetChild(it).gameObject.SetActive(false);
            }

            for (int it = 0; it < buthave.Count; it++)
            {
                // Choice buttons are found by the names "0", "1" and so on, so butGrid needs a
                // child for every option index.
                var butTr = butGrid.FindChild(string.Empty + it);

                butTr.gameObject.SetActive(true);
                butTr.FindChild("Text").GetComponent<Text>().text = buthave[it];
            }
        }
        else
        {
            // With no choices, page2 shows only the text.
            page2.gameObject.SetActive(true);
            page1.gameObject.SetActive(false);
            page2.FindChild("Text").GetComponent<Text>().text = txttalk;
        }

        if (roleModel.Count > 0)
        {
            // A model is kept when its name already matches the request; otherwise it is destroyed
            // and the new one is loaded.
            if (npc1!=null && npc1.name!=roleModel[0])
            {
                Destroy(npc1.gameObject);
                npc1 = null;
            }

            if (npc1==null)
            {
                var go = PLPResources.PLPGetUnit(roleModel[0]);
                if (go != null)
                {
                    // Moved to the UI layer so the dialog's UI camera renders it.
                    PLPTools.SetObjLayer(go, "UI");
                    go.name = roleModel[0];
                    go.transform.SetParent(npc1root);

                    var tr = go.transform.FindChild("UI");
                    if (tr==null)
                    {
                        go.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        // Raises the model so its "UI" child ends up at height 1 in the root. For
                        // example, a child at y 0.4 puts the model at y 0.6.
                        go.transform.localPosition = new Vector3(0, 1.0f-tr.localPosition.y, 0);
                    }
                    
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localScale = Vector3.one;


                   

                    npc1 = go.transform;
                }
            }
        }

        // The second model follows the same steps into npc2root; with only one model name given,
        // npc2 is left as it was.
        if (roleModel.Count > 1)
        {
            if (npc2 != null && npc2.name != roleModel[1])
            {
                Destroy(npc2.gameObject);
                npc2 = null;
            }

            if (npc2 == null)
            {
                var go = PLPResources.PLPGetUnit(roleModel[1]);
                if (go != null)
                {
                    PLPTools.SetObjLayer(go, "UI");
                    go.name = roleModel[1];
                    go.transform.SetParent(npc2root);

                    var tr = go.transform.FindChild("UI");
                    if (tr == null)
                    {
                        go.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        go.transform.localPosition = new Vector3(0, 1.0f - tr.localPosition.y, 0);
                    }

                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localScale = Vector3.one;
                    


                    npc2 = go.transform;
                }
            }
        }

        showing = true;
        txtName.text = name;
    }





    /// <summary>
    /// Hides the dialog without calling Click_ScenarDelegate.
    /// </summary>
    public void Hide()
    {
        if (!showing)
            return;

        showing = false;
        GetComponent<Animator>().SetBool("show", false);
    }
    /// <summary>
    /// Hides the dialog the same way, then tells the scenario callback about the tap; the showing
    /// guard means the callback runs at most once per showing.
    /// </summary>
    public void HideClick(GameObject o)
    {
        if (!showing)
            return;

        showing = false;
        GetComponent<Animator>().SetBool("show", false);

        if (Click_ScenarDelegate!=null)
        {
            Click_ScenarDelegate(o);
        }
    }

    
    /// <summary>
    /// ShowPanel must come first so panelobj exists; each shop button passes its own fixed shop id
    /// to InitItemShop.
    /// </summary>
    public void Click_Shop_HP()
    {
        MainCityUIPanelShop.ShowPanel();
        MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitItemShop(47000001);
    }
    public void Click_Shop_Food()
    {
        MainCityUIPanelShop.ShowPanel();
        MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitItemShop(47000000);
    }
    public void Click_Shop_Sundry()
    {
        MainCityUIPanelShop.ShowPanel();
        MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitItemShop(47000002);
    }

    public void Click_Storage()
    {
        PanelPublic_StorageOperate.ShowPanel();
    }

    public void Click_Team()
    {
        PanelPublic_TeamConfig.ShowPanel();
    }

    public void Click_Evolve()
    {
        PanelCity_Evolution.ShowPanel();
    }

    public void Click_Hatch()
    {
        PanelCity_Hatch.ShowPanel();
    }

    public void Click_Task()
    {
        PanelPublic_Task.ShowPanel();
    }

    /// <summary>
    /// Adds a random pet and saves pet storage right away, so it stays after a restart.
    /// </summary>
    public void Click_debug()
    {
        var data = new PLPPetData();
        // The integer Random.Range excludes its upper bound, so this picks any unit index and a
        // level from 1 to 14.
        data.Init(PLPVersionContainer.Instance.PLPUnitData[UnityEngine.Random.Range(0, PLPVersionContainer.Instance.PLPUnitData.Count)].dataEntity,
            UnityEngine.Random.Range(1, 15));

        PLPGameContainer.Instance.plpPlayerData.AddPetData(data);

        PLPGameContainer.Instance.gameSaveData.SaveData_Petstorage();

    }

    public void Click_Scenar(GameObject o)
    {
        if (Click_ScenarDelegate!=null)
        {
            Click_ScenarDelegate(o);
        }
    }

    /// <summary>
    /// An existing active dialog only has its coroutines stopped and its show animation replayed;
    /// otherwise a new prefab copy is created.
    /// </summary>
    static public void ShowPanel()
    {
        if (panelobj!=null && panelobj.activeInHierarchy)
        {

            var dialog = panelobj.GetComponent<PanelCity_NPCDialog>();
            dialog.StopAllCoroutines();

            dialog.GetComponent<Animator>().SetBool("show", true);

            return;
        }

        // Attaches to the first Canvas that FindObjectOfType returns.
        var parent = FindObjectOfType<Canvas>().transform;
        if (parent == null)
        {
            return;
        }


        // Stretches the panel to fill its parent: anchors cover the whole area and sizeDelta is
        // zero.
        RectTransform panel = PLPResources.PLPUIObj("PanelCity_NPCDialog");
        panel.SetParent(parent);
        panel.localScale = Vector3.one;
        panel.anchorMin = Vector2.zero;
        panel.anchorMax = Vector2.one;
        panel.localPosition = Vector3.zero;
        panel.sizeDelta = Vector2.zero;

        panelobj = panel.gameObject;
    }

    public void ClosePanel()
    {
        GetComponent<Animator>().SetBool("show", false);
        // Cleared before the fade so a ShowPanel call during the fade creates a new dialog.
        panelobj = null;
        StartCoroutine(ClosePanelMov());
    }

    IEnumerator ClosePanelMov()
    {
        // Gives the hide animation half a second before the object is destroyed.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    public void OnDisable()
    {
        // Disabling the dialog also destroys it, but panelobj is not cleared here.
        Destroy(gameObject);
    }
}
