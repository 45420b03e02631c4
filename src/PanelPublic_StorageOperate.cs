/*
 * Runs the pet storage screen: the nature filter builds petstorageShow from the player's stored
 * and battle pets, FillStorageIcon sorts it and rebuilds one button per pet, and clicking a button
 * loads that pet into currPetData and the detail views. Three tabs, data0 to data2, show combat
 * stats, skills and attribute points, and only one of them is visible at a time. Feeding and
 * training open other panels through PLPGameContainer.Instance.currPetdata, and ReShowFromEat or
 * ReShowFromExec read the pet back from that field afterwards. Moving a pet between storage and
 * the battle list saves pet and player data, then rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PLPMessage;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using SampleClassLibrary;

public class PanelPublic_StorageOperate : MonoBehaviour
{
    /// <summary>
    /// Holds the one open instance of this panel. Once the panel's object is destroyed, Unity's ==
    /// operator treats it as null, so ShowPanel builds the panel again.
    /// </summary>
    public static GameObject panelobj = null;
    public bool isInited = false;

    public Transform petButTemp;
    public Transform petAreaGrid;
    public Transform modelRoot;
    public Transform expbar;
    public Transform skillroot;
    public Transform expdown;
    public Transform temproot;
    public Transform data2grid;
    public Transform mooodandhunger;
    public Transform data0Tip;
    public Transform data2Tip;
    public Camera petModelCamera;

    /// <summary>
    /// Only one of these two buttons is shown for the selected pet, and ClickIconShowButon chooses
    /// which one.
    /// </summary>
    public GameObject butPetBattle;
    public GameObject butPetRest;
    /// <summary>
    /// The pet button that is highlighted now. After FillStorageIcon destroys the buttons, it
    /// compares equal to null under Unity's == operator.
    /// </summary>
    public GameObject currPetBut;
    public GameObject data0TipBut;
    public GameObject data2TipBut;

    public Text txtTeamName;
    public Text txtName;
    public Text txtlvle;
    public Text txtPote;
    public Text txtHP;
    public Text txtMP;
    public Text txtAckP;
    public Text txtAckM;
    public Text txtdefP;
    public Text txtdefM;
    public Text txtHitR;
    public Text txtCrit;
    public Text txtAvoi;

    public Text txtDes;
    public Text txtStr;
    public Text txtItl;
    public Text txtCon;
    public Text txtDex;
    public Text txtSpr;
    public Text txtStrAdd;
    public Text txtItlAdd;
    public Text txtConAdd;
    public Text txtDexAdd;
    public Text txtSprAdd;
    public Text txtPoteAdd;
    public Text txtExec;
    public Text txtExecYiyong;

    /// <summary>
    /// Filter buttons But0 to But5. Their position in this list is also the nature value each one
    /// stands for, and 0 means all natures.
    /// </summary>
    public List<Transform> but_natures = new List<Transform>();
    /// <summary>
    /// The pets now listed, in the same order as the grid's buttons. Each button's name is its
    /// index in this list.
    /// </summary>
    public List<PLPPetData> petstorageShow = new List<PLPPetData>();

    /// <summary>
    /// A count that only ever goes up. Taken modulo 3, it picks the visible tab data0, data1 or
    /// data2.
    /// </summary>
    public int changeIndex = 0;
    /// <summary>
    /// The natures chosen in the filter. It is either exactly {0} for all natures, or one or more
    /// of 1 to 5, and it is never left empty.
    /// </summary>
    public List<int> selectNature = new List<int>() { 0 };
    public int storageSelect = -1;

    public RawImage modelImage;
    public PLPPetData currPetData = null;

    /// <summary>
    /// Attribute points assigned on the data2 tab but not yet confirmed. This total always equals
    /// the sum of the five counters below, because AddExecDian and CutExecDian change both
    /// together.
    /// </summary>
    public int yiyongExecDian = 0;
    public int strInt = 0;
    public int itlInt = 0;
    public int conInt = 0;
    public int dexInt = 0;
    public int sprInt = 0;

    private void Awake()
    {
        // Every child is found by its path in the hierarchy, so renaming or moving a child in the
        // prefab breaks these lookups at load time.
        petButTemp = transform.FindChild("root/Area_Pet/temp");
        petAreaGrid = transform.FindChild("root/Area_Pet/mask/grid");
        // The template is hidden. FillStorageIcon clones it for each pet and turns each clone on.
        petButTemp.gameObject.SetActive(false);

        skillroot = transform.FindChild("root/data1");
        expdown = transform.FindChild("root/detail/expdown");

        butPetRest = transform.FindChild("root/data0/But_rest").gameObject;
        butPetBattle = transform.FindChild("root/data0/But_battle").gameObject;

        //data0
        txtPote = transform.FindChild("root/data0/txtPote").GetComponent<Text>();
        txtAckP = transform.FindChild("root/data0/txtAckP").GetComponent<Text>();
        txtAckM = transform.FindChild("root/data0/txtAckM").GetComponent<Text>();
        txtdefP = transform.FindChild("root/data0/txtDefP").GetComponent<Text>();
        txtdefM = transform.FindChild("root/data0/txtDefM").GetComponent<Text>();
        txtHitR = transform.FindChild("root/data0/txtHitR").GetComponent<Text>();
        txtCrit = transform.FindChild("root/data0/txtCrit").GetComponent<Text>();
        txtAvoi = transform.FindChild("root/data0/txtAvoi").GetComponent<Text>();
        txtHP = transform.FindChild("root/data0/txtHp").GetComponent<Text>();
        txtMP = transform.FindChild("root/data0/txtMp").GetComponent<Text>();
        txtlvle = transform.FindChild("root/data0/txtlv").GetComponent<Text>();

        data0TipBut = transform.FindChild("root/data0/tip").gameObject;
        data0Tip = transform.FindChild("root/data0tip");
        data0Tip.gameObject.SetActive(false);
        // The two tips below show only while the pointer is held down. The down handler fills and
        // shows the tip, and the up handler hides it.
        PLPEventTriggerListener.Get(data0TipBut).onDown = OnDownData0Tip;
        PLPEventTriggerListener.Get(data0TipBut).onUp = OnUpData0Tip;

        //data2
        data2grid = transform.FindChild("root/data2/grid");
        txtPoteAdd = transform.FindChild("root/data2/txtPote").GetComponent<Text>();
        txtExec = transform.FindChild("root/data2/txtexec").GetComponent<Text>();
        txtExecYiyong = transform.FindChild("root/data2/txtexecyiyong").GetComponent<Text>();

        data2TipBut = transform.FindChild("root/data2/tip").gameObject;
        data2Tip = transform.FindChild("root/data2tip");
        data2Tip.gameObject.SetActive(false);
        PLPEventTriggerListener.Get(data2TipBut).onDown = OnDownData2Tip;
        PLPEventTriggerListener.Get(data2TipBut).onUp = OnUpData2Tip;

        txtStr = transform.FindChild("root/data2/grid/Str/attr").GetComponent<Text>();
        txtItl = transform.FindChild("root/data2/grid/Itl/attr").GetComponent<Text>();
        txtCon = transform.FindChild("root/data2/grid/Con/attr").GetComponent<Text>();
        txtDex = transform.FindChild("root/data2/grid/Dex/attr").GetComponent<Text>();
        txtSpr = transform.FindChild("root/data2/grid/Spr/attr").GetComponent<Text>();
        txtStrAdd = transform.FindChild("root/data2/grid/Str/txtadd").GetComponent<Text>();
        txtItlAdd = transform.FindChild("root/data2/grid/Itl/txtadd").GetComponent<Text>();
        txtConAdd = transform.FindChild("root/data2/grid/Con/txtadd").GetComponent<Text>();
        txtDexAdd = transform.FindChild("root/data2/grid/Dex/txtadd").GetComponent<Text>();
        txtSprAdd = transform.FindChild("root/data2/grid/Spr/txtadd").GetComponent<Text>();

        //detail
        modelImage = transform.FindChild("root/detail/model").GetComponent<RawImage>();
        modelRoot = transform.FindChild("root/detail/modelroot/camera/temp");
        petModelCamera = transform.FindChild("root/detail/modelroot/camera").GetComponent<Camera>();
        txtName = transform.FindChild("root/detail/txtname").GetComponent<Text>();
        txtDes = transform.FindChild("root/detail/txtdes").GetComponent<Text>();
        mooodandhunger = transform.FindChild("root/detail/m+h");

        // Builds the six filter buttons But0 to But5. ClickFiler reads only the last character of
        // a name, so this scheme works only while there are ten or fewer filters.
        for (int i = 0; i < 6; i++)
        {
            but_natures.Add(transform.FindChild("root/filter/But" + i));
            PLPEventTriggerListener.Get(but_natures[i].gameObject).onClick = ClickFiler;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Init may already have run if another caller called it before the first frame, and this
        // check stops it from running twice.
        if (!isInited)
        {
            Init();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.A))
        {
            TestExec();
        }

        // Pet buttons are picked by a raycast on mouse release rather than by their own handlers.
        // Only the topmost hit is checked, and GetComponentInParent lets a hit on the icon or text
        // inside a button count as a hit on the button.
        if (Input.GetMouseButtonUp(0))
        {
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ped.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> uis = new List<RaycastResult>();
            EventSystem.current.RaycastAll(ped, uis);

            if (uis.Count > 0)
            {
                var p = uis[0].gameObject.GetComponentInParent<UIPetButton>();
                if (p != null)
                {
                    ClickPetBut(p.gameObject);
                }
            }
            
        }

        // The skill tip opens on mouse press in the same way, using the topmost UI element under
        // the pointer.
        if (Input.GetMouseButtonDown(0))
        {
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ped.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> uis = new List<RaycastResult>();
            EventSystem.current.RaycastAll(ped, uis);

            if (uis.Count > 0)
            {
                var p = uis[0].gameObject.GetComponentInParent<UISkillButton>();
                if (p != null)
                {
                    OnDownSkillIcon(p.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Shows how much each stat rises at the next level. It builds the pet's unit data at Level and
    /// at Level+1 from the same entity and subtracts them, and the casts truncate the result. For
    /// example, HP of 120 and then 131.7 shows "+11". This needs currPetData to be set.
    /// </summary>
    public void OnDownData0Tip(GameObject o)
    {
        data0Tip.gameObject.SetActive(true);

        BattleUnitData battleUnitData = new BattleUnitData(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(currPetData.Id), currPetData.Level);
        BattleUnitData battleUnitDataNext = new BattleUnitData(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(currPetData.Id), currPetData.Level + 1);

        int addhp = (int)(battleUnitDataNext.HP - battleUnitData.HP);
        int addmp = (int)(battleUnitDataNext.MP - battleUnitData.MP);
        int addattp = (int)(battleUnitDataNext.AckP - battleUnitData.AckP);
        int addattm = (int)(battleUnitDataNext.AckM - battleUnitData.AckM);
        int adddefp = (int)(battleUnitDataNext.DefP - battleUnitData.DefP);
        int adddefm = (int)(battleUnitDataNext.DefM - battleUnitData.DefM);
        int addhitr = (int)(battleUnitDataNext.HitRate - battleUnitData.HitRate);
        int addavoi = (int)(battleUnitDataNext.Avoid - battleUnitData.Avoid);

        data0Tip.FindChild("txtHp").GetComponent<Text>().text = "+" + addhp;
        data0Tip.FindChild("txtMp").GetComponent<Text>().text = "+" + addmp;
        data0Tip.FindChild("txtAckP").GetComponent<Text>().text = "+" + addattp;
        data0Tip.FindChild("txtAckM").GetComponent<Text>().text = "+" + addattm;
        data0Tip.FindChild("txtDefP").GetComponent<Text>().text = "+" + adddefp;
        data0Tip.FindChild("txtDefM").GetComponent<Text>().text = "+" + adddefm;
        data0Tip.FindChild("txtHitR").GetComponent<Text>().text = "+" + addhitr;
        data0Tip.FindChild("txtAvoi").GetComponent<Text>().text = "+" + addavoi;
    }
    public void OnUpData0Tip(GameObject o)
    {
        data0Tip.gameObject.SetActive(false);
    }

    public void OnDownData2Tip(GameObject o)
    {
        data2Tip.gameObject.SetActive(true);
    }
    public void OnUpData2Tip(GameObject o)
    {
        data2Tip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the first tab index and selects the all-natures filter. That fills the list, which in
    /// turn selects the first pet.
    /// </summary>
    public void Init()
    {
        isInited = true;
        changeIndex = 0;

        ClickFiler(but_natures[0].gameObject);
    }

    /// <summary>
    /// With null, clears every detail view, removes the model and hides both party buttons.
    /// Otherwise, currPetData must be set before ClickIconShowButon runs, because that method reads
    /// it.
    /// </summary>
    private void ShowDetail(PLPPetData petdata)
    {
        if (petdata == null)
        {
            txtName.text = string.Empty;
            txtlvle.text = string.Empty;
            txtDes.text = string.Empty;
            mooodandhunger.gameObject.SetActive(false);
            modelImage.gameObject.SetActive(false);
            if (modelRoot.childCount > 0)
            {
                // DestroyImmediate takes the old model out at once, so modelRoot has at most one
                // child when the new model is added.
                DestroyImmediate(modelRoot.GetChild(0).gameObject);
            }
            ShowDetail_Skill(null);
            ShowDetail_DetailInfo(null);
            ShowDetail_JiaDian(null);

            currPetData = null;
            ClickIconShowButon();
            return;
        }
        if (petdata != currPetData)
        {
            strInt = 0;
            itlInt = 0;
            conInt = 0;
            dexInt = 0;
            sprInt = 0;
            yiyongExecDian = 0;
        }
        currPetData = petdata;
        ShowDetail_Skill(petdata);
        ShowDetail_DetailInfo(petdata);
        ShowDetail_JiaDian(petdata);

        txtName.text = petdata.Name;
        txtDes.text = petdata.Desc;

        mooodandhunger.gameObject.SetActive(true);
        mooodandhunger.GetComponent<UIPublicMoodAndHunger>().Init(petdata.MoodValue, petdata.HungerValue);

        if (modelRoot.childCount > 0)
        {
            DestroyImmediate(modelRoot.GetChild(0).gameObject);
        }
        GameObject petmodel = PLPResources.PLPGetUnit(petdata.ModelId);
        petmodel.transform.parent = modelRoot;
        petmodel.transform.localPosition = Vector3.zero;
        petmodel.transform.localScale = Vector3.one;
        petmodel.transform.localRotation = Quaternion.identity;
        // The model is moved to the FX layer so that petModelCamera can draw it.
        PLPTools.SetObjLayer(petmodel, "FX");
        modelImage.gameObject.SetActive(true);

        // The pet camera draws into a 256x256 texture, made on the first call and reused, and the
        // RawImage shows that texture as the model preview.
        if (petModelCamera.targetTexture == null)
            petModelCamera.targetTexture = new RenderTexture(256, 256, 1);
        modelImage.texture = petModelCamera.targetTexture;

        ClickIconShowButon();
    }

    /// <summary>
    /// Fills the skill slots from petdata.Skill. Each entry holds a skill id at [0] and a level at
    /// [1]. Entry 0 is never shown, so entry i goes into slot i-1. All slots are hidden first, and
    /// only the filled ones are turned back on.
    /// </summary>
    private void ShowDetail_Skill(PLPPetData petdata)
    {
        if (petdata == null)
        {
            skillroot.FindChild("skill").gameObject.SetActive(false);
        }
        else
        {
            skillroot.FindChild("skill").gameObject.SetActive(true);
            Transform skillobj = skillroot.FindChild("skill");
            for (int i = 0; i < skillobj.childCount; i++)
            {
                skillobj.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 1; i < petdata.Skill.Count; i++)
            {
                // This needs at least Skill.Count-1 child slots under "skill", or GetChild fails.
                BattleSkillData skilldata = PLPGameContainer.Instance.versionContainer.GetBattleSkillDataById(petdata.Skill[i][0]);
                Transform g = skillobj.GetChild(i - 1);

                UISkillButton uip = g.gameObject.GetComponent<UISkillButton>();
                if (uip == null)
                {
                    uip = g.gameObject.AddComponent<UISkillButton>();
                }
                uip.skillData = skilldata;
                uip.skillLv = petdata.Skill[i][1];
                // The slot's object is renamed to the skill's id.
                g.name = skilldata.Id + string.Empty;
                g.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPUIBattleSkillIconSprite(skilldata.Icon);
                g.FindChild("name").GetComponent<Text>().text = skilldata.SkillName;
                g.FindChild("lv").GetComponent<Text>().text = "Lv." + petdata.Skill[i][1];
                skillobj.GetChild(i - 1).gameObject.SetActive(true);
            }
        }
        
    }

    /// <summary>
    /// Passes the pet to the feeding panel through the shared currPetdata field. That panel is
    /// expected to call ReShowFromEat when it is done.
    /// </summary>
    public void WeiyangPet()
    {
        PLPGameContainer.Instance.currPetdata = currPetData;
        PanelPublicStorageOperateEat.ShowPanel();
    }

    /// <summary>
    /// Reads the pet back from the shared field, because the feeding panel may have changed it, and
    /// redraws the details.
    /// </summary>
    public void ReShowFromEat()
    {
        currPetData = PLPGameContainer.Instance.currPetdata;
        ShowDetail(currPetData);
        ShowDetail_Skill(currPetData);
    }

    private void ShowDetail_DetailInfo(PLPPetData petdata)
    {
        if (petdata == null)
        {
            txtlvle.text = string.Empty;
            txtPote.text = string.Empty;
            txtAckP.text = string.Empty;
            txtAckM.text = string.Empty;
            txtdefP.text = string.Empty;
            txtdefM.text = string.Empty;
            txtHitR.text = string.Empty;
            txtCrit.text = string.Empty;
            txtAvoi.text = string.Empty;
            txtHP.text = string.Empty;
            txtMP.text = string.Empty;
        }
        else
        {
            txtlvle.text = string.Empty + petdata.Level;
            txtPote.text = string.Empty + petdata.PoteBase;
            txtAckP.text = string.Empty + (int)petdata.AckP;
            txtAckM.text = string.Empty + (int)petdata.AckM;
            txtdefP.text = string.Empty + (int)petdata.DefP;
            txtdefM.text = string.Empty + (int)petdata.DefM;
            txtHitR.text = string.Empty + (int)petdata.HitRate;
            // Crit is stored as a fraction and shown as a percentage, so 0.15 shows as "15%".
            txtCrit.text = string.Empty + petdata.Crit * 100f + "%";
            txtAvoi.text = string.Empty + (int)petdata.Avoid;
            txtHP.text = string.Empty + (int)petdata.HP;
            txtMP.text = string.Empty + (int)petdata.MP;
        }
    }

    /// <summary>
    /// Redraws the pending point assignments on the data2 tab, and does nothing while that tab is
    /// hidden. A "cut" button and a "+n" label appear only for attributes with a positive pending
    /// count. The confirm button shows if any attribute has one.
    /// </summary>
    private void RefreshData2()
    {
        if (!transform.FindChild("root/data2").gameObject.activeSelf)
        {
            return;
        }

        txtItlAdd.text = string.Empty;
        txtStrAdd.text = string.Empty;
        txtConAdd.text = string.Empty;
        txtDexAdd.text = string.Empty;
        txtSprAdd.text = string.Empty;
        for (int i = 0; i < data2grid.childCount; i++)
        {
            data2grid.GetChild(i).FindChild("cut").gameObject.SetActive(false);
        }
        transform.FindChild("root/data2/but_ok").gameObject.SetActive(false);

        txtExecYiyong.text = string.Empty;
        // Shows the points used so far as a negative next to the available total.
        if (yiyongExecDian > 0)
        {
            txtExecYiyong.text = "-" + yiyongExecDian;
        }
        if (strInt > 0)
        {
            txtStrAdd.text = "+" + strInt;
            txtStrAdd.transform.parent.FindChild("cut").gameObject.SetActive(true);
            transform.FindChild("root/data2/but_ok").gameObject.SetActive(true);
        }
        if (itlInt > 0)
        {
            txtItlAdd.text = "+" + itlInt;
            txtItlAdd.transform.parent.FindChild("cut").gameObject.SetActive(true);
            transform.FindChild("root/data2/but_ok").gameObject.SetActive(true);
        }
        if (conInt > 0)
        {
            txtConAdd.text = "+" + conInt;
            txtConAdd.transform.parent.FindChild("cut").gameObject.SetActive(true);
            transform.FindChild("root/data2/but_ok").gameObject.SetActive(true);
        }
        if (dexInt > 0)
        {
            txtDexAdd.text = "+" + dexInt;
            txtDexAdd.transform.parent.FindChild("cut").gameObject.SetActive(true);
            transform.FindChild("root/data2/but_ok").gameObject.SetActive(true);
        }
        if (sprInt > 0)
        {
            txtSprAdd.text = "+" + sprInt;
            txtSprAdd.transform.parent.FindChild("cut").gameObject.SetActive(true);
            transform.FindChild("root/data2/but_ok").gameObject.SetActive(true);
        }
    }

    public void TestExec()
    {
        if (currPetData != null)
        {
            currPetData.LevelUp(1000);
            ShowDetail(currPetData);
        }
    }

    /// <summary>
    /// Training needs at least one point of PoteAdd. Otherwise a tip is shown and the training
    /// panel does not open. The pet is passed through the shared currPetdata field, as with
    /// feeding.
    /// </summary>
    public void ExecPet()
    {
        if (currPetData == null)
        {
            return;
        }
        if (currPetData.PoteAdd < 1)
        {
            PageTips.ShowTextTip("宠物没有潜力值");
            return;
        }
        PLPGameContainer.Instance.currPetdata = currPetData;
        PanelPublicStorageOperateExec.ShowPanel();
    }

    /// <summary>
    /// Runs after the training panel closes. It redraws the attribute tab and rebuilds the list,
    /// because level or stats may have changed the sort order.
    /// </summary>
    public void ReShowFromExec()
    {
        currPetData = PLPGameContainer.Instance.currPetdata;
        ShowDetail_JiaDian(currPetData);
        FillStorageIcon();
    }

    /// <summary>
    /// Moves one point from the pet's ExecAdd pool into the attribute named by the button's parent,
    /// which is Str, Itl, Con, Dex or Spr. Nothing happens once every point is assigned. For
    /// example, with ExecAdd 3 and 3 points already pending, the click is ignored.
    /// </summary>
    public void AddExecDian(GameObject o)
    {
        if (currPetData.ExecAdd > yiyongExecDian)
        {
            yiyongExecDian++;
            switch (o.transform.parent.name)
            {
                case "Str": strInt++; break;
                case "Itl": itlInt++; break;
                case "Con": conInt++; break;
                case "Dex": dexInt++; break;
                case "Spr": sprInt++; break;
            }
            RefreshData2();
        }
    }
    /// <summary>
    /// Gives one pending point back to the pool from the attribute named by the button's parent.
    /// RefreshData2 shows a cut button only for an attribute whose pending count is above zero.
    /// </summary>
    public void CutExecDian(GameObject o)
    {
        if (yiyongExecDian > 0)
        {
            yiyongExecDian--;
            switch (o.transform.parent.name)
            {
                case "Str": strInt--; break;
                case "Itl": itlInt--; break;
                case "Con": conInt--; break;
                case "Dex": dexInt--; break;
                case "Spr": sprInt--; break;
            }
            RefreshData2();
        }
    }

    /// <summary>
    /// Applies the pending points to the pet, both to its attribute fields and through the AddPram
    /// calls, and takes them out of ExecAdd. It then saves the pet data and resets all pending
    /// counters to zero before redrawing.
    /// </summary>
    public void OkExecDian()
    {
        currPetData.Str += strInt;
        currPetData.Itl += itlInt;
        currPetData.Con += conInt;
        currPetData.Dex += dexInt;
        currPetData.Spr += sprInt;
        currPetData.ExecAdd -= yiyongExecDian;

        currPetData.AddPramStr(strInt);
        currPetData.AddPramItl(itlInt);
        currPetData.AddPramCon(conInt);
        currPetData.AddPramDex(dexInt);
        currPetData.AddPramSpr(sprInt);

        PLPGameContainer.Instance.gameSaveData.SaveData_Pet();

        strInt = 0;
        itlInt = 0;
        conInt = 0;
        dexInt = 0;
        sprInt = 0;
        yiyongExecDian = 0;

        ShowDetail_JiaDian(currPetData);
        ShowDetail_DetailInfo(currPetData);
    }

    /// <summary>
    /// Resets every grid row and hides the add and cut buttons and the confirm button. Add buttons
    /// come back only when the pet has unspent ExecAdd points. The click handlers are set with =,
    /// so calling this again replaces them rather than adding more.
    /// </summary>
    private void ShowDetail_JiaDian(PLPPetData petdata)
    {
        for (int i = 0; i < data2grid.childCount; i++)
        {
            data2grid.GetChild(i).FindChild("attr").GetComponent<Text>().text = string.Empty;
            data2grid.GetChild(i).FindChild("txtadd").GetComponent<Text>().text = string.Empty;
            data2grid.GetChild(i).FindChild("cut").gameObject.SetActive(false);
            data2grid.GetChild(i).FindChild("add").gameObject.SetActive(false);

            PLPEventTriggerListener.Get(data2grid.GetChild(i).FindChild("add").gameObject).onClick = AddExecDian;
            PLPEventTriggerListener.Get(data2grid.GetChild(i).FindChild("cut").gameObject).onClick = CutExecDian;
        }
        transform.FindChild("root/data2/but_ok").gameObject.SetActive(false);



        if (petdata == null)
        {
            txtStr.text = string.Empty;
            txtItl.text = string.Empty;
            txtCon.text = string.Empty;
            txtDex.text = string.Empty;
            txtSpr.text = string.Empty;
            txtPoteAdd.text = string.Empty;
            txtExec.text = string.Empty;
            txtExecYiyong.text = string.Empty;
        }
        else
        {
            if (petdata.ExecAdd > 0)
            {
                for (int i = 0; i < data2grid.childCount; i++)
                {
                    data2grid.GetChild(i).FindChild("add").gameObject.SetActive(true);
                }
            }

            txtStr.text = string.Empty + (int)petdata.Str;
            txtItl.text = string.Empty + (int)petdata.Itl;
            txtCon.text = string.Empty + (int)petdata.Con;
            txtDex.text = string.Empty + (int)petdata.Dex;
            txtSpr.text = string.Empty + (int)petdata.Spr;

            txtPoteAdd.text = string.Empty + petdata.PoteAdd;
            txtExec.text = string.Empty + petdata.ExecAdd;
            txtExecYiyong.text = string.Empty;
        }
    }

    /// <summary>
    /// Opens the skill tip at the icon's position and starts a coroutine that hides the tip when
    /// the button is released. The coroutine is started by name so that it could be stopped by
    /// name.
    /// </summary>
    public void OnDownSkillIcon(GameObject o)
    {
        var skill = o.GetComponentInParent<UISkillButton>();
        PageTips.ShowSkillTip(skill.skillData, skill.skillLv, o.transform.position);
        PageTips.pageObj.GetComponent<Animator>().enabled = false;
        StartCoroutine("OnDownSkillIconMov");
    }
    /// <summary>
    /// Waits one frame at a time while the left mouse button is still held.
    /// </summary>
    IEnumerator OnDownSkillIconMov()
    {
        while (Input.GetMouseButton(0))
        {
            yield return null;
        }
        PageTips.Hide();
    }
    public void OnUpSkillIcon(GameObject o)
    {
        PageTips.Hide();
    }

    /// <summary>
    /// Hides all three tabs and shows the next one in turn. For example, a changeIndex of 4 shows
    /// data2 after the increment, since 5 % 3 = 2.
    /// </summary>
    public void ClickChange()
    {
        for (int i = 0; i < 3; i++)
        {
            transform.FindChild("root/data" + i).gameObject.SetActive(false);
        }
        changeIndex++;
        transform.FindChild("root/data" + (changeIndex % 3)).gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows tab data{index % 3} by setting changeIndex to index-1 before the increment in
    /// ClickChange. For example, index 1 gives changeIndex 0, which becomes 1 and shows data1.
    /// </summary>
    public void ShowWhatDetail(int index)
    {
        changeIndex = index - 1;
        ClickChange();
    }

    /// <summary>
    /// The index is a position in petsBattle. Each team in teamBattle is a list of such positions,
    /// and -1 marks an empty slot.
    /// </summary>
    private bool IsInTeam(int index)
    {
        List<List<int>> team = PLPGameContainer.Instance.plpPlayerData.teamBattle;
        for (int i = 0; i < team.Count; i++)
        {
            for (int z = 0; z < team[i].Count; z++)
            {
                if (team[i][z] == index)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the pet grid from petstorageShow. If the list is empty, the grid is left empty and
    /// the details are left unchanged.
    /// </summary>
    private void FillStorageIcon()
    {
        // The step expression leaves i at 0, so each pass destroys the first child. The loop stops
        // when DestroyImmediate has brought childCount down to zero.
        for (int i = 0; i < petAreaGrid.childCount; i--, i++)
        {
            Transform item = petAreaGrid.GetChild(i);
            if (item != null)
            {
                DestroyImmediate(item.gameObject);
            }
        }

        if (petstorageShow.Count < 1)
        {
            return;
        }

        // The list is sorted before the buttons are built, so each button's name, which is its
        // index i, matches its place in petstorageShow.
        petstorageShow = SortPetData(petstorageShow);

        for (int i = 0; i < petstorageShow.Count; i++)
        {
            Transform g = Instantiate<Transform>(petButTemp);
            UIPetButton uip = g.gameObject.AddComponent<UIPetButton>();
            uip.data = petstorageShow[i];
            g.name = string.Empty + i;
            g.transform.SetParent(petAreaGrid);
            g.transform.localScale = Vector3.one;
            g.gameObject.SetActive(true);
            g.FindChild("icon").gameObject.SetActive(true);
            g.FindChild("name").GetComponent<Text>().text = petstorageShow[i].Name;
            g.FindChild("lv").GetComponent<Text>().text = "Lv." + petstorageShow[i].Level;
            g.FindChild("select").gameObject.SetActive(false);
            g.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", petstorageShow[i].ModelId);
            g.FindChild("status").GetComponent<Text>().text = string.Empty;
            g.FindChild("nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(petstorageShow[i].Nature);

            // Pets found in petsBattle get one status text if they are placed in a team and the
            // other if they are not. Stored pets keep an empty status.
            for (int z = 0; z < PLPGameContainer.Instance.plpPlayerData.petsBattle.Count; z++)
            {
                if (petstorageShow[i] == PLPGameContainer.Instance.plpPlayerData.petsBattle[z])
                {
                    if (IsInTeam(z))
                    {
                        g.FindChild("status").GetComponent<Text>().text = "战队中";
                    }
                    else
                    {
                        g.FindChild("status").GetComponent<Text>().text = "冒险中";
                    }
                }
            }
        }

        // With no pet selected, the first button is selected. Otherwise the selected pet's new
        // button is highlighted again. If the filter removed that pet, no button is highlighted.
        if (currPetData == null)
        {
            ClickPetBut(petAreaGrid.GetChild(0).gameObject);
        }
        else
        {
            for (int i = 0; i < petstorageShow.Count; i++)
            {
                if (petstorageShow[i] == currPetData)
                {
                    ClickPetBut(petAreaGrid.GetChild(i).gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Bubble-sorts the list in place and returns the same list. The order is descending by Level,
    /// then Rarity, then Nature, then Id. For example, a level 5 pet of rarity 2 comes before a
    /// level 5 pet of rarity 1. Null gives a new empty list, and lists shorter than two come back
    /// unchanged.
    /// </summary>
    public List<PLPPetData> SortPetData(List<PLPPetData> petData)
    {
        if (petData == null)
        {
            return new List<PLPPetData>();
        }
        if (petData.Count < 2)
        {
            return petData;
        }
        else
        {
            try
            {
                for (int i = 0; i < petData.Count - 1; i++)
                {
                    for (int z = 0; z < petData.Count - (i + 1); z++)
                    {
                        if (petData[z].Level < petData[z + 1].Level)
                        {
                            PLPPetData temp = petData[z];
                            petData[z] = petData[z + 1];
                            petData[z + 1] = temp;
                        }
                        else if (petData[z].Level == petData[z + 1].Level)
                        {
                            if (petData[z].Rarity < petData[z + 1].Rarity)
                            {
                                PLPPetData temp = petData[z];
                                petData[z] = petData[z + 1];
                                petData[z + 1] = temp;
                            }
                            else if (petData[z].Rarity == petData[z + 1].Rarity)
                            {
                                if (petData[z].Nature < petData[z + 1].Nature)
                                {
                                    PLPPetData temp = petData[z];
                                    petData[z] = petData[z + 1];
                                    petData[z + 1] = temp;
                                }
                                else if (petData[z].Nature == petData[z + 1].Nature)
                                {
                                    if (petData[z].Id < petData[z + 1].Id)
                                    {
                                        PLPPetData temp = petData[z];
                                        petData[z] = petData[z + 1];
                                        petData[z + 1] = temp;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return petData;
        }
    }

    /// <summary>
    /// Gives the position of data in petsBattle, compared with ==, or -1 if the pet is not in the
    /// battle list.
    /// </summary>
    public int GetBattleIndexByData(PLPPetData data)
    {
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsBattle.Count; i++)
        {
            if (PLPGameContainer.Instance.plpPlayerData.petsBattle[i] == data)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Refreshes only the status texts of the buttons already built, using the same rules as
    /// FillStorageIcon, without rebuilding or re-sorting.
    /// </summary>
    public void UpdatePetStatus()
    {
        for (int i = 0; i < petAreaGrid.childCount; i++)
        {
            Transform g = petAreaGrid.GetChild(i);
            PLPPetData data = g.GetComponent<UIPetButton>().data;
            int battleIndex = GetBattleIndexByData(data);

            if (battleIndex < 0)
            {
                g.FindChild("status").GetComponent<Text>().text = string.Empty;
            }
            else if (IsInTeam(battleIndex))
            {
                g.FindChild("status").GetComponent<Text>().text = "战队中";
            }
            else
            {
                g.FindChild("status").GetComponent<Text>().text = "冒险中";
            }
        }
    }

    /// <summary>
    /// Shows the rest button for a pet in the battle list and the battle button for a stored pet.
    /// The battle button's label shows the free slots as 8 minus the battle count, so 5 carried
    /// pets shows 3.
    /// </summary>
    public void ClickIconShowButon()
    {
        butPetRest.SetActive(false);
        butPetBattle.SetActive(false);
        if (currPetData == null)
        {
            return;
        }

        int batleinedx = GetBattleIndexByData(currPetData);
        if (batleinedx < 0)
        {
            butPetBattle.SetActive(true);
            butPetBattle.transform.FindChild("Text").GetComponent<Text>().text = "携带剩余数:" + (8 - PLPGameContainer.Instance.plpPlayerData.petsBattle.Count);
        }
        else
        {
            butPetRest.SetActive(true);
        }
    }

    /// <summary>
    /// Clicking the button that is already selected does nothing. The button's name must be a whole
    /// number that indexes petstorageShow, and FillStorageIcon guarantees this.
    /// </summary>
    public void ClickPetBut(GameObject o)
    {
        if (currPetBut != null)
        {
            if (currPetBut == o)
            {
                return;
            }

            currPetBut.transform.FindChild("select").gameObject.SetActive(false);
        }
        currPetBut = o;
        currPetBut.transform.FindChild("select").gameObject.SetActive(true);

        int i = int.Parse(o.name);
        ShowDetail(petstorageShow[i]);
    }

    /// <summary>
    /// Reads the nature number from the last character of the button's name. Choosing 0 resets the
    /// filter to all. Any other number switches its own selection and clears 0. For example, {0}
    /// becomes {2} when But2 is clicked, and becomes empty when But2 is clicked again, which falls
    /// back to {0}.
    /// </summary>
    public void ClickFiler(GameObject o)
    {
        int i = int.Parse(o.name.Substring(o.name.Length - 1, 1));

        if (i == 0)
        {
            selectNature = new List<int>() { 0 };
        }
        else
        {
            if (selectNature.Contains(0))
            {
                selectNature.Remove(0);
            }
            if (selectNature.Contains(i))
            {
                selectNature.Remove(i);
            }
            else
            {
                selectNature.Add(i);
            }
            if (selectNature.Count < 1)
            {
                selectNature = new List<int>() { 0 };
            }
        }

        // Each filter button shows its select or its unselect image, depending on whether its
        // index is in selectNature.
        for (int z = 0; z < but_natures.Count; z++)
        {
            if (selectNature.Contains(z))
            {
                but_natures[z].FindChild("select").gameObject.SetActive(true);
                but_natures[z].FindChild("unselect").gameObject.SetActive(false);
            }
            else
            {
                but_natures[z].FindChild("unselect").gameObject.SetActive(true);
                but_natures[z].FindChild("select").gameObject.SetActive(false);
            }
        }

        FilterNature();
    }

    /// <summary>
    /// Rebuilds petstorageShow as new lists, adding stored pets first and then battle pets. Without
    /// 0 in the filter, only pets whose Nature is in selectNature are kept. The order is set
    /// afterwards by the sort in FillStorageIcon.
    /// </summary>
    private void FilterNature()
    {
        if (selectNature.Contains(0))
        {
            petstorageShow = new List<PLPPetData>();
            petstorageShow.AddRange(PLPGameContainer.Instance.plpPlayerData.petsStorage);
            petstorageShow.AddRange(PLPGameContainer.Instance.plpPlayerData.petsBattle);
            FillStorageIcon();
            return;
        }
        else
        {
            petstorageShow = new List<PLPPetData>();
            for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsStorage.Count; i++)
            {
                if (selectNature.Contains(PLPGameContainer.Instance.plpPlayerData.petsStorage[i].Nature))
                {
                    petstorageShow.Add(PLPGameContainer.Instance.plpPlayerData.petsStorage[i]);
                }
            }
            for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsBattle.Count; i++)
            {
                if (selectNature.Contains(PLPGameContainer.Instance.plpPlayerData.petsBattle[i].Nature))
                {
                    petstorageShow.Add(PLPGameContainer.Instance.plpPlayerData.petsBattle[i]);
                }
            }
            FillStorageIcon();
        }

    }

    private void FinTeamAndRemove(int batleindex)
    {
        foreach (List<int> team in PLPGameContainer.Instance.plpPlayerData.teamBattle)
        {
            for (int i = 0; i < team.Count; i++)
            {
                if (team[i] == batleindex)
                {
                    team[i] = -1;
                }
                if (team[i] > batleindex)
                {
                    team[i] -= 1;
                }
            }
        }

        if (GetTeamPetAmount(PLPGameContainer.Instance.plpPlayerData.teamIndex).Count < 1)
        {
            for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.teamBattle.Count; i++)
            {
                if (GetTeamPetAmount(i).Count > 0)
                {
                    PLPGameContainer.Instance.plpPlayerData.teamIndex = i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Gives the pet positions held in one team. As it goes, it also changes any slot that points
    /// past the end of petsBattle to -1, so calling it writes to the team data.
    /// </summary>
    private List<int> GetTeamPetAmount(int teamindex)
    {
        List<int> a = new List<int>();

        for (int z = 0; z < PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex].Count; z++)
        {
            if (PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex][z] >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count)
            {
                PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex][z] = -1;
            }
            else if (PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex][z] > -1)
            {
                a.Add(PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex][z]);
            }
        }

        return a;
    }

    /// <summary>
    /// Does the same across every team and returns every position placed in any team, including
    /// repeats. Out-of-range slots are again changed to -1.
    /// </summary>
    private List<int> GetTeamPetAmount()
    {
        List<int> a = new List<int>();
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.teamBattle.Count; i++)
        {
            for (int z = 0; z < PLPGameContainer.Instance.plpPlayerData.teamBattle[i].Count; z++)
            {
                if (PLPGameContainer.Instance.plpPlayerData.teamBattle[i][z] >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count)
                {
                    PLPGameContainer.Instance.plpPlayerData.teamBattle[i][z] = -1;
                }
                else if (PLPGameContainer.Instance.plpPlayerData.teamBattle[i][z] > -1)
                {
                    a.Add(PLPGameContainer.Instance.plpPlayerData.teamBattle[i][z]);
                }
            }
        }

        return a;
    }

    /// <summary>
    /// The battle list holds at most 8 pets, the same limit ClickIconShowButon counts against. The
    /// pet moves from storage to the battle list, and both pet and player data are saved before the
    /// list is rebuilt.
    /// </summary>
    public void SetPet2Battle()
    {
        if (PLPGameContainer.Instance.plpPlayerData.petsBattle.Count >= 8)
        {
            PageTips.ShowTextTip("出战宠物已达上限");
            return;
        }
        PLPGameContainer.Instance.plpPlayerData.petsStorage.Remove(currPetData);
        PLPGameContainer.Instance.plpPlayerData.petsBattle.Add(currPetData);

        PLPGameContainer.Instance.gameSaveData.SaveData_Pet();
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        FillStorageIcon();
        ClickIconShowButon();
    }

    /// <summary>
    /// Refuses when this pet fills the only occupied team slot, or when it is the last pet in the
    /// battle list. Otherwise it leaves the battle list through plpPlayerData.RemoveTeamBattle,
    /// goes into storage, and both saves run.
    /// </summary>
    public void SetPet2Storage()
    {
        if (GetTeamPetAmount().Count == 1 && IsInTeam(GetBattleIndexByData(currPetData)))
        {
            PageTips.ShowTextTip("队伍中至少要有一个宠物");
            return;
        }
        if (PLPGameContainer.Instance.plpPlayerData.petsBattle.Count == 1)
        {
            PageTips.ShowTextTip("队伍中至少要有一个宠物");
            return;
        }

        PLPGameContainer.Instance.plpPlayerData.RemoveTeamBattle(currPetData);
        PLPGameContainer.Instance.plpPlayerData.petsStorage.Add(currPetData);
        PLPGameContainer.Instance.gameSaveData.SaveData_Pet();
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        FillStorageIcon();
        ClickIconShowButon();
    }



    /// <summary>
    /// Opens the panel as a single instance. If it is already open, stopping its coroutines cancels
    /// any pending ClosePanelMov destroy before the show animation plays again.
    /// </summary>
    public static void ShowPanel()
    {
        if (panelobj != null)
        {
            PanelPublic_StorageOperate p = panelobj.GetComponent<PanelPublic_StorageOperate>();
            p.StopAllCoroutines();
            p.GetComponent<Animator>().Play("show");
            return;
        }
        Transform tra = FindObjectOfType<Canvas>().transform;
        if (tra == null)
        {
            return;
        }
        // A new panel is stretched to fill the first Canvas found, using full anchors and a zero
        // size delta.
        RectTransform go = PLPResources.PLPUIObj("PanelPublic_StorageOperate");
        go.SetParent(tra);
        go.localScale = Vector3.one;
        go.anchorMin = Vector2.zero;
        go.anchorMax = Vector2.one;
        go.localPosition = Vector3.zero;
        go.sizeDelta = Vector2.zero;
        panelobj = go.gameObject;
        if (CityUIController.Instance != null)
        {
            CityUIController.Instance.panelPublic_StorageOperate = go.GetComponent<PanelPublic_StorageOperate>();
        }
    }

    /// <summary>
    /// Refreshes the city screen's pet icon so that it reflects any changes, then plays the hide
    /// animation and destroys the panel half a second later.
    /// </summary>
    public void ClosePanel()
    {
        if (CityUIController.Instance != null)
        {
            CityUIController.Instance.cityMain.UpdatePetIcon();
        }
        GetComponent<Animator>().Play("hide");
        StartCoroutine(ClosePanelMov());
    }

    IEnumerator ClosePanelMov()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }
}
