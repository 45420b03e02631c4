/*
 * Drives a full-screen panel that lists stored creatures as a scrollable, nature-filtered grid
 * beside fixed battle-team slots, and shows the selected creature's stats, skills, mood, hunger
 * and a live 3D model. Selection lives in two indices, storageSelect and battleSelect, and at most
 * one of them is set at a time. Every selection change runs ShowDetail and then ClickIconShowButon
 * to refresh the detail area and the action buttons. Filtering rebuilds the grid from petsStorage,
 * while moving, removing or selling creatures edits the shared player data lists and then saves
 * them. Training points are staged in per-attribute counters and applied only when OkExecDian
 * runs, and the single panel instance is created by the static ShowPanel methods and destroyed
 * after the hide animation in ClosePanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
public class PanelPublic_Storage : MonoBehaviour
{
    /// <summary>
    /// Set by Init; Start checks it so Init runs only once even if something called it earlier.
    /// </summary>
    public bool isInited;

    /// <summary>
    /// The one live panel instance. ShowPanel reuses it while it exists; once Destroy has run,
    /// Unity's null comparison reports it as null, so the next ShowPanel builds a new one.
    /// </summary>
    public static GameObject panelobj;

    /// <summary>
    /// Hidden template for battle-team slots; Init clones it under the same parent and names each
    /// clone by its slot index.
    /// </summary>
    public RectTransform petBattleIns;

    /// <summary>
    /// Hidden template for storage grid icons; FillStorageIcon clones it and deletes every sibling
    /// after the first child on each rebuild.
    /// </summary>
    public RectTransform petStorageIns;

    /// <summary>
    /// Drag ghosts that follow the pointer while an icon is held and are hidden again on release.
    /// </summary>
    public RectTransform dragStorage;
    public RectTransform dragBattle;

    /// <summary>
    /// Filled in Awake from root/filter/But0..But5, so the list index equals the nature number
    /// parsed from the last character of each button's name.
    /// </summary>
    public List<Transform> but_natures = new List<Transform>();

    public RectTransform modelRoot;
    public RectTransform expbar;

    public RectTransform skillroot;

    public Transform expdown;
    public Transform temproot;


    public Transform data2grid;

    public Transform moodandhunger;

    //info_0 

    public Text txtTeamName;

    //info_1

    public Text txtName;
    public Text txtlvle;

    public Text txtPote;//潜力点
    public Text txtHP;
    public Text txtMP;
    public Text txtAckP;//物攻
    public Text txtAckM;//魔功
    public Text txtdefP;//物理防御
    public Text txtdefM;//魔法防御
    public Text txtHitR;//命中
    public Text txtCrit;//暴击率
    public Text txtAvoi;//闪避率
    public Text txtDes;

    //info_2
    public Text txtStr;//力量
    public Text txtItl;//智力
    public Text txtCon;//体质
    public Text txtDex;//灵巧
    public Text txtSpr;//精神
    public Text txtStrAdd;//力量
    public Text txtItlAdd;//智力
    public Text txtConAdd;//体质
    public Text txtDexAdd;//灵巧
    public Text txtSprAdd;//精神

    public Text txtPoteAdd;

    public Text txtExec;//执毅历炼点
    public Text txtExecYiyong;

    public Text txtMood;//心情值
    public Text txtHunger;//饱腹度

    /// <summary>
    /// Total training points staged across the five attributes but not yet applied. It never
    /// exceeds currPetData.ExecAdd, because AddExecDian checks that before adding.
    /// </summary>
    public int yiyongExecDian;
    /// <summary>
    /// Selected nature filters. 0 means show all and is never kept together with other values.
    /// </summary>
    public List<int> selectNature = new List<int>() { 0 };


    /// <summary>
    /// Index into petsStorage (not into the filtered list) of the highlighted storage creature, or
    /// -1 for none.
    /// </summary>
    public int storageSelect = -1;
    /// <summary>
    /// Index into petsBattle of the highlighted team slot, or -1 for none; selecting one kind
    /// clears the other.
    /// </summary>
    public int battleSelect = -1;
    /// <summary>
    /// The storage creatures that pass the current nature filter, in petsStorage order; rebuilt by
    /// FilterNature.
    /// </summary>
    private List<PLPPetData> petstorageShow = new List<PLPPetData>();

    /// <summary>
    /// Counts ClickChange presses; changeIndex % 3 picks which of root/data0..data2 is visible.
    /// </summary>
    public int changeIndex = 0;
    /// <summary>
    /// Its text is parsed as an integer to get the gold credited in ClickSell.
    /// </summary>
    public Text petPrice;

    public RawImage modelImage;

    public PLPPetData currPetData;
    /// <summary>
    /// Staged points per attribute, added to the creature by OkExecDian.
    /// </summary>
    public int strInt = 0;
    public int itlInt = 0;
    public int conInt = 0;
    public int dexInt = 0;
    public int sprInt = 0;


    /// <summary>
    /// Called once when the panel closes; when null, ClosePanelMov opens the team config panel
    /// instead.
    /// </summary>
    public PLPDelegate_VoidFunction backFunction;
    static Dictionary<string, int> pp;
    static Dictionary<string, int> pq;
    void Awake()
    {
        // Every reference is found by a fixed hierarchy path, so renaming or moving a child in the
        // prefab makes the matching lookup fail.
        temproot = transform.FindChild("root/temp");

        petBattleIns = transform.FindChild("root/battle/petteamins").GetComponent<RectTransform>();
        petStorageIns = transform.FindChild("root/Area_storage/dragarea/girdroot/itempetins").GetComponent<RectTransform>();

        dragStorage = transform.FindChild("root/dragStorage").GetComponent<RectTransform>();
        dragBattle = transform.FindChild("root/dragBattle").GetComponent<RectTransform>();

        // Templates and drag ghosts start hidden so only their clones are ever seen.
        petBattleIns.gameObject.SetActive(false);
        petStorageIns.gameObject.SetActive(false);
        dragStorage.gameObject.SetActive(false);
        dragBattle.gameObject.SetActive(false);

        //精灵信息-----------------
        ////技能
        skillroot = transform.FindChild("root/data0").GetComponent<RectTransform>();
        ////基础信息
        expdown = transform.FindChild("root/detail/expdown");

        txtPote = transform.FindChild("root/data1/txtPote").GetComponent<Text>();

        txtAckP = transform.FindChild("root/data1/txtAckP").GetComponent<Text>();
        txtAckM = transform.FindChild("root/data1/txtAckM").GetComponent<Text>();
        txtdefP = transform.FindChild("root/data1/txtDefP").GetComponent<Text>();
        txtdefM = transform.FindChild("root/data1/txtDefM").GetComponent<Text>();
        txtHitR = transform.FindChild("root/data1/txtHitR").GetComponent<Text>();
        txtCrit = transform.FindChild("root/data1/txtCrit").GetComponent<Text>();
        txtAvoi = transform.FindChild("root/data1/txtAvoi").GetComponent<Text>();
        txtHP = transform.FindChild("root/data1/txtHp").GetComponent<Text>();
        txtMP = transform.FindChild("root/data1/txtMp").GetComponent<Text>();

        ////加点
        data2grid = transform.FindChild("root/data2/grid");
        txtPoteAdd = transform.FindChild("root/data2/txtPote").GetComponent<Text>();
        txtExec = transform.FindChild("root/data2/txtexec").GetComponent<Text>();
        txtExecYiyong = transform.FindChild("root/data2/txtexecyiyong").GetComponent<Text>();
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

        modelImage = transform.FindChild("root/detail/model").GetComponent<RawImage>();
        modelRoot = transform.FindChild("root/detail/modelroot").GetComponent<RectTransform>();

        expbar = transform.FindChild("root/detail/expbar/bar").GetComponent<RectTransform>();
        txtName = transform.FindChild("root/detail/txtName").GetComponent<Text>();
        txtlvle = transform.FindChild("root/detail/txtlvle").GetComponent<Text>();

        txtDes = transform.FindChild("root/detail/txtdes").GetComponent<Text>();

        txtMood = transform.FindChild("root/detail/txtmood").GetComponent<Text>();
        txtHunger = transform.FindChild("root/detail/txthunger").GetComponent<Text>();

        moodandhunger = transform.FindChild("root/detail/m+h");

        //释放筛选
        for (int i = 0; i < 6; i++)
        {
            but_natures.Add(transform.FindChild("root/filter/But" + i));
            PLPEventTriggerListener.Get(but_natures[i].gameObject).onClick = ClickFiler;
        }
    }
    void Start()
    {
        if (!isInited) { Init(); }
    }
    void Update()
    {

    }
    public void Init()
    {
        isInited = true;
        changeIndex = 0;
        // With no stored and no team creatures, only the placeholder under root/temp is shown; the
        // battle slots and the experience tip are not set up at all.
        if (PLPGameContainer.Instance.plpPlayerData.petsStorage.Count < 1 && PLPGameContainer.Instance.plpPlayerData.petsBattle.Count < 1)
        {
            temproot.gameObject.SetActive(true);
            return;
        }

        // One slot per member across teamAmount teams of four; for example, teamAmount 2 gives 8
        // slots.
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.teamAmount * 4; i++)
        {
            RectTransform icon = Instantiate(petBattleIns);
            // The name comes from the sibling count before the clone is attached. When the
            // template is the only child, the clones are named 0, 1, 2 and so on, which are the
            // indices SelectBattle and FillTeamIcon look up by name.
            icon.name = string.Empty + (petBattleIns.parent.childCount - 1);
            icon.transform.parent = petBattleIns.transform.parent;
            icon.transform.localScale = Vector3.one;
            icon.gameObject.SetActive(true);

            // Only the release handler is attached, so tapping a slot selects it.
            PLPEventTriggerListener.Get(icon.gameObject).onUp += PetBattlePressUp;
        }
        FillTeamIcon();
        PLPEventTriggerListener.Get(expdown.gameObject).onDown = OnDownEXP;
        PLPEventTriggerListener.Get(expdown.gameObject).onUp = OnUpEXP;


        // Resets the filter to all natures and builds the grid; with nothing selected,
        // FillStorageIcon auto-selects the first icon.
        ClickFiler(but_natures[0].gameObject);
        // Still unselected only when no icon was built, in which case the detail area is cleared.
        if (storageSelect < 0)
        {
            ShowDetail(null);
        }
    }
    /// <summary>
    /// Fills or clears every detail section for one creature and records it as currPetData, which
    /// the training and experience handlers read.
    /// </summary>
    void ShowDetail(PLPPetData petdata)
    {
        if (petdata == null)
        {
            txtName.text = string.Empty;
            txtlvle.text = string.Empty;
            txtDes.text = string.Empty;
            txtMood.text = string.Empty;
            txtHunger.text = string.Empty;

            moodandhunger.gameObject.SetActive(false);
            modelImage.gameObject.SetActive(false);

            // The model is named "model" further down, so this lookup finds the previous one and
            // removes it before a new one is made.
            if (modelRoot.FindChild("camera/model") != null)
            {
                Destroy(modelRoot.FindChild("camera/model").gameObject);
            }


            ShowDetail_Skill(null);
            ShowDetail_DetailInfo(null);
            ShowDetail_JiaDian(null);

            currPetData = null;

        }
        else
        {
            currPetData = petdata;
            ShowDetail_Skill(petdata);
            ShowDetail_DetailInfo(petdata);
            ShowDetail_JiaDian(petdata);

            txtlvle.text = string.Empty + petdata.Level;
            txtName.text = petdata.Name;
            txtDes.text = petdata.Desc;

            txtMood.text = "心情值：" + petdata.MoodValue;
            txtHunger.text = "饱腹值：" + petdata.HungerValue;

            moodandhunger.gameObject.SetActive(true);
            moodandhunger.GetComponent<UIPublicMoodAndHunger>().Init(petdata.MoodValue, petdata.HungerValue);

            if (modelRoot.FindChild("camera/model") != null)
            {
                Destroy(modelRoot.FindChild("camera/model").gameObject);
            }
            GameObject model = PLPResources.PLPGetUnit(petdata.ModelId);
            model.name = "model";
            model.transform.parent = modelRoot.FindChild("camera");
            // Position and rotation are copied from the camera/temp marker, so each model sits in
            // the same spot in front of the camera.
            model.transform.localPosition = modelRoot.FindChild("camera/temp").localPosition;
            model.transform.localScale = Vector3.one;
            model.transform.localRotation = modelRoot.FindChild("camera/temp").localRotation;

            PLPTools.SetObjLayer(model, "FX");
            modelImage.gameObject.SetActive(true);

            // A 256x256 texture is made on the first call and reused. The camera renders into it
            // and the RawImage displays it, so the image shows what that camera sees.
            if (modelRoot.GetComponentInChildren<Camera>().targetTexture == null)
                modelRoot.GetComponentInChildren<Camera>().targetTexture = new RenderTexture(256, 256, 1);

            modelImage.texture = modelRoot.GetComponentInChildren<Camera>().targetTexture;
            modelRoot.GetComponentInChildren<Camera>().depth = 1;

            txtName.text = petdata.Name;
            txtlvle.text = string.Empty + petdata.Level;

            // Bar width is the fraction of experience toward the next level times 108. For
            // example, petExp 50 with ExpByLevel 200 gives 0.25 * 108 = 27.
            expbar.sizeDelta = new Vector2((float)petdata.petExp / (float)PLPFunctionContainer.ExpByLevel(petdata.Level,petdata.Rarity)*108, expbar.sizeDelta.y);
        }

    }
    /// <summary>
    /// Shows one button per skill, reading each skill entry as an [id, level] pair.
    /// </summary>
    void ShowDetail_Skill(PLPPetData petdata)
    {
        if (petdata == null)
        {
            skillroot.FindChild("skill").gameObject.SetActive(false);
        }
        else
        {
            skillroot.FindChild("skill").gameObject.SetActive(true);

            Transform skillRoot = skillroot.FindChild("skill");

            // All slots are hidden first, so slots left over from a creature with more skills
            // disappear.
            for (int i = 0; i < skillRoot.childCount; i++)
            {
                skillRoot.GetChild(i).gameObject.SetActive(false);
            }

            // Starts at entry 1, so Skill[0] is never shown and entry i goes to slot i-1. With
            // three entries, slots 0 and 1 show Skill[1] and Skill[2]. The root needs at least
            // Count-1 child slots.
            for (int i = 1; i < petdata.Skill.Count; i++)
            {
                BattleSkillData skilldata = PLPGameContainer.Instance.versionContainer.GetBattleSkillDataById(petdata.Skill[i][0]);

                Transform skillbut = skillRoot.GetChild(i - 1);



                // The component is added once and reused; it holds the data that OnDownSkillIcon
                // passes to the tip.
                UISkillButton skillButton = skillbut.gameObject.GetComponent<UISkillButton>();
                if (skillButton == null)
                {
                    skillButton = skillbut.gameObject.AddComponent<UISkillButton>();
                }
                skillButton.skillData = skilldata;
                skillButton.skillLv = petdata.Skill[i][1];



                skillbut.name = skilldata.Id + string.Empty;
                skillbut.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPUIBattleSkillIconSprite(skilldata.Icon);
                skillbut.FindChild("name").GetComponent<Text>().text = skilldata.SkillName;
                skillbut.FindChild("lv").GetComponent<Text>().text = "Lv." + petdata.Skill[i][1];

                // Assigned with = rather than +=, so repeated calls replace the handler instead of
                // stacking it.
                PLPEventTriggerListener.Get(skillbut.FindChild("icon").gameObject).onDown = OnDownSkillIcon;
                PLPEventTriggerListener.Get(skillbut.FindChild("icon").gameObject).onUp = OnUpSkillIcon;

                skillRoot.GetChild(i - 1).gameObject.SetActive(true);
            }
        }
    }
    void ShowDetail_DetailInfo(PLPPetData petdata)
    {
        if (petdata == null)
        {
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
            txtPote.text = string.Empty + petdata.PoteBase;

            txtAckP.text = string.Empty + (int)petdata.AckP;
            txtAckM.text = string.Empty + (int)petdata.AckM;
            txtdefP.text = string.Empty + (int)petdata.DefP;
            txtdefM.text = string.Empty + (int)petdata.DefM;
            txtHitR.text = string.Empty + (int)petdata.HitRate;
            // Crit is a fraction, so 0.15 shows as 15%; the other stats are truncated to whole
            // numbers.
            txtCrit.text = string.Empty + petdata.Crit * 100 + "%";
            txtAvoi.text = string.Empty + (int)petdata.Avoid;
            txtHP.text = string.Empty + (int)petdata.HpNow+ "/" + (int)petdata.HP;
            txtMP.text = string.Empty + (int)petdata.MpNow+"/"+ (int)petdata.MP;
        }
    }
    /// <summary>
    /// Redraws the staged training points. Each attribute above zero gets a "+n" label and a
    /// visible cut button, the OK button appears when any point is staged, and the total spent
    /// shows as "-n".
    /// </summary>
    void RefreshData2()
    {
        // Skipped while the data2 page is hidden; ShowDetail_JiaDian redraws that page fully
        // anyway.
        if (!transform.FindChild("root/data2").gameObject.activeSelf) { return; }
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
    /// <summary>
    /// Moves all of PoteAdd into ExecAdd, so PoteAdd 5 with ExecAdd 2 becomes 0 and 7, then redraws
    /// the training page.
    /// </summary>
    public void ExecPet()
    {
        if (currPetData == null) { return; }
        currPetData.ExecAdd += currPetData.PoteAdd;
        currPetData.PoteAdd = 0;
        ShowDetail_JiaDian(currPetData);
    }
    /// <summary>
    /// Stages one point on the attribute named by the clicked button's parent row, but only while
    /// staged points are fewer than ExecAdd. With ExecAdd 3, the fourth click does nothing.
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
    /// Undoes one staged point on the clicked row; RefreshData2 shows cut buttons only for rows
    /// whose count is above zero.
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
    /// Adds the staged points to the creature, spends them from ExecAdd and clears all counters;
    /// nothing is saved here.
    /// </summary>
    public void OkExecDian()
    {
        currPetData.Str += strInt;
        currPetData.Itl += itlInt;
        currPetData.Con += conInt;
        currPetData.Dex += dexInt;
        currPetData.Spr += sprInt;

        currPetData.ExecAdd -= yiyongExecDian;

        // The redraw clears the staged points.
        ShowDetail_JiaDian(currPetData);
    }
    /// <summary>
    /// Clears staged points and each attribute row, hides its cut button and shows its add button
    /// only for a creature, then fills in the base values and point totals for a creature.
    /// </summary>
    void ShowDetail_JiaDian(PLPPetData petdata)
    {
        strInt = 0;
        itlInt = 0;
        conInt = 0;
        dexInt = 0;
        sprInt = 0;
        yiyongExecDian = 0;
        for (int i = 0; i < data2grid.childCount; i++)
        {
            data2grid.GetChild(i).FindChild("attr").GetComponent<Text>().text = string.Empty;
            data2grid.GetChild(i).FindChild("txtadd").GetComponent<Text>().text = string.Empty;
            data2grid.GetChild(i).FindChild("cut").gameObject.SetActive(false);
            data2grid.GetChild(i).FindChild("add").gameObject.SetActive(petdata != null);
            // Handlers are reassigned with = on every call, so each row keeps exactly one.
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
    //平常状态下显示的
    public void OnDownSkillIcon(GameObject o)
    {
        UISkillButton skillbut = o.GetComponentInParent<UISkillButton>();
        PageTips.ShowSkillTip(skillbut.skillData, skillbut.skillLv, o.transform.position);
    }
    public void OnUpSkillIcon(GameObject o)
    {
        PageTips.Hide();
    }
    /// <summary>
    /// Hides all three info pages, then shows the next one in the cycle; for example, changeIndex 2
    /// becomes 3 and shows data0.
    /// </summary>
    public void ClickChange()
    {
        for (int i = 0; i < 3; i++)
        {
            transform.FindChild("root/data" + i).gameObject.SetActive(false);
        }
        changeIndex++;
        transform.FindChild("root/data" + changeIndex % 3).gameObject.SetActive(true);
    }
    /// <summary>
    /// Fills team slots in petsBattle order and hides the icon on slots past the last creature.
    /// </summary>
    void FillTeamIcon()
    {
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.teamAmount * 4; i++)
        {
            Transform iconroot = petBattleIns.parent.FindChild(string.Empty + i);

            if (i >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count)
            {
                iconroot.FindChild("icon").gameObject.SetActive(false);
            }
            else
            {
                iconroot.FindChild("icon").gameObject.SetActive(true);
                iconroot.FindChild("lv").gameObject.SetActive(true);

                iconroot.FindChild("lv/lv").GetComponent<Text>().text = string.Empty + PLPGameContainer.Instance.plpPlayerData.petsBattle[i].Level;

                iconroot.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", PLPGameContainer.Instance.plpPlayerData.petsBattle[i].ModelId);
                iconroot.FindChild("icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(PLPGameContainer.Instance.plpPlayerData.petsBattle[i].Nature);
            }
        }
    }
    /// <summary>
    /// Rebuilds the storage grid from petstorageShow.
    /// </summary>
    void FillStorageIcon()
    {
        // i is never advanced. DestroyImmediate removes the child at once, so the count shrinks
        // and index 1 keeps pointing at the next icon until only the first child is left.
        for (int i = 1; i < petStorageIns.parent.childCount; )
        {
            Transform t = petStorageIns.parent.GetChild(i);
            if (t != null)
            { DestroyImmediate(t.gameObject); }
        }
        if (PLPGameContainer.Instance.plpPlayerData.petsStorage.Count < 1)
        {
            temproot.gameObject.SetActive(true);
            return;
        }


        for (int i = 0; i < petstorageShow.Count; i++)
        {
            RectTransform icon = Instantiate(petStorageIns);
            // Named with the creature's index in the full petsStorage, not in the filtered list,
            // so PetStoragePressUp parses back the real storage index.
            icon.name = string.Empty + PLPGameContainer.Instance.plpPlayerData.petsStorage.IndexOf(petstorageShow[i]);
            icon.transform.parent = petStorageIns.transform.parent;
            icon.transform.localScale = Vector3.one;
            icon.gameObject.SetActive(true);

            PLPEventTriggerListener.Get(icon.gameObject).onDown = PetStoragePressDown;
            PLPEventTriggerListener.Get(icon.gameObject).onUp = PetStoragePressUp;

            icon.FindChild("icon").gameObject.SetActive(true);

            icon.FindChild("attr/name").GetComponent<Text>().text = petstorageShow[i].Name;

            icon.FindChild("attr/lv").GetComponent<Text>().text = "Lv." + petstorageShow[i].Level;

            icon.FindChild("select").gameObject.SetActive(false);
            icon.FindChild("select/name").GetComponent<Text>().text = petstorageShow[i].Name;

            icon.FindChild("select/lv").GetComponent<Text>().text = "Lv." + petstorageShow[i].Level;

            icon.FindChild("icon/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", petstorageShow[i].ModelId);
            icon.FindChild("icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(petstorageShow[i].Nature);

            // With nothing selected, the first icon built gets selected. SelectStorage then sets
            // storageSelect, so later icons skip this step.
            if (storageSelect < 0)
            {
                PetStoragePressUp(icon.gameObject);
                icon.FindChild("select").gameObject.SetActive(true);
            }
        }
    }


    public void OnDownEXP(GameObject o)
    {
        if (currPetData == null) { return; }
        string s = currPetData.petExp + "/" + PLPFunctionContainer.ExpByLevel(currPetData.Level, currPetData.Rarity) + string.Empty;
        PageTips.ShowEXPTip(s, o.transform.position);
    }
    public void OnUpEXP(GameObject o)
    {
        PageTips.Hide();
    }
    /// <summary>
    /// Icon names are petsStorage indices, so the parsed name goes straight to SelectStorage.
    /// </summary>
    public void PetStoragePressUp(GameObject o)
    {
        int index = int.Parse(o.name);
        SelectStorage(index);

    }
    public void PetStoragePressDown(GameObject o)
    {

        // Started by name so that the stop call can end a scroll still running from the previous
        // press.
        StopCoroutine("PetStorageDrag");
        StartCoroutine("PetStorageDrag");
    }
    /// <summary>
    /// While the button is held, scrolls the grid by the pointer's vertical movement each frame.
    /// After release, it keeps gliding with the last frame's movement, shrinking it by 0.8 each
    /// frame until it is 0.01 or less; for example, 10 becomes 8, then 6.4.
    /// </summary>
    IEnumerator PetStorageDrag()
    {
        float speed = 0;
        Vector3 tempv = Input.mousePosition;

        while (Input.GetMouseButton(0))
        {

            speed = Input.mousePosition.y - tempv.y;

            petStorageIns.parent.localPosition += new Vector3(0, speed, 0);

            tempv = Input.mousePosition;

            yield return null;
        }

        while (Mathf.Abs(speed) > 0.01f)
        {
            speed *= 0.8f;
            petStorageIns.parent.localPosition += new Vector3(0, speed, 0);
            yield return null;
        }
    }

    /// <summary>
    /// Selects the pressed storage creature and moves a drag ghost with its level, icon and nature
    /// to the pointer until the button is released.
    /// </summary>
    IEnumerator PetStorageIconMov(GameObject o)
    {
        int index = int.Parse(o.name);
        SelectStorage(index);

        PLPPetData petdata = PLPGameContainer.Instance.plpPlayerData.petsStorage[index];

        dragStorage.gameObject.SetActive(true);

        dragStorage.FindChild("lv/lv").GetComponent<Text>().text = string.Empty + petdata.Level;
        dragStorage.FindChild("icon/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", petdata.ModelId);
        dragStorage.FindChild("icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(petdata.Nature);

        while (Input.GetMouseButton(0))
        {
            dragStorage.anchoredPosition = PLPTools.MouseToUIposition(Input.mousePosition);

            yield return null;
        }
        dragStorage.gameObject.SetActive(false);
        yield return null;
    }
    /// <summary>
    /// Highlights a storage icon, drops any team selection and shows the creature's details.
    /// Selecting the index that is already selected does nothing.
    /// </summary>
    void SelectStorage(int index)
    {

        if (storageSelect == index) { return; }
        if (battleSelect > -1)
        {
            Transform phrase = petBattleIns.parent.FindChild(string.Empty + battleSelect + "/select");
            if (phrase != null)
            {
                phrase.gameObject.SetActive(false);
            }

            battleSelect = -1;
        }

        // The old icon may no longer exist after a rebuild or filter, hence the null check.
        if (storageSelect >= 0)
        {
            Transform phrase = petStorageIns.parent.FindChild(string.Empty + storageSelect + "/select");
            if (phrase != null)
            {
                phrase.gameObject.SetActive(false);
            }
        }

        storageSelect = index;

        // The icon named by the index must exist in the grid, or FindChild returns null and this
        // line throws.
        petStorageIns.parent.FindChild(string.Empty + storageSelect + "/select").gameObject.SetActive(true);

        ShowDetail(PLPGameContainer.Instance.plpPlayerData.petsStorage[index]);

        ClickIconShowButon();
    }
    public void PetBattlePressDown(GameObject o)
    {
        StartCoroutine(PetBattleIconMov(o));
    }
    /// <summary>
    /// Selects the pressed team slot and, if the slot is filled, shows a drag ghost that follows
    /// the pointer until release.
    /// </summary>
    IEnumerator PetBattleIconMov(GameObject o)
    {
        int index = int.Parse(o.name);

        SelectBattle(index);

        if (index < PLPGameContainer.Instance.plpPlayerData.petsBattle.Count)
        {
            PLPPetData petdata = PLPGameContainer.Instance.plpPlayerData.petsBattle[index];

            dragBattle.gameObject.SetActive(true);

            dragBattle.FindChild("lv/lv").GetComponent<Text>().text = string.Empty + petdata.Level;
            dragBattle.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", petdata.ModelId);
            dragBattle.FindChild("icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(petdata.Nature);

            while (Input.GetMouseButton(0))
            {
                dragBattle.anchoredPosition = PLPTools.MouseToUIposition(Input.mousePosition);

                yield return null;
            }
            dragBattle.gameObject.SetActive(false);
            yield return null;
        }
    }
    public void PetBattlePressUp(GameObject o)
    {
        int index = int.Parse(o.name);
        SelectBattle(index);
    }
    /// <summary>
    /// Highlights a filled team slot and drops any storage selection; empty slots past the last
    /// creature are ignored.
    /// </summary>
    void SelectBattle(int index)
    {
        if (index >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count) { return; }

        if (battleSelect == index) { return; }
        if (storageSelect > -1)
        {
            Transform phrase = petStorageIns.parent.FindChild(string.Empty + storageSelect + "/select");
            if (phrase != null)
            {
                phrase.gameObject.SetActive(false);
            }
            storageSelect = -1;
        }

        if (battleSelect >= 0)
        {
            petBattleIns.parent.FindChild(string.Empty + battleSelect + "/select").gameObject.SetActive(false);
        }

        battleSelect = index;

        petBattleIns.parent.FindChild(string.Empty + battleSelect + "/select").gameObject.SetActive(true);

        if (index < PLPGameContainer.Instance.plpPlayerData.petsBattle.Count)
        {
            ShowDetail(PLPGameContainer.Instance.plpPlayerData.petsBattle[index]);
        }
        else
        {
            ShowDetail(null);
            storageSelect = -1;
        }
        ClickIconShowButon();
    }
    /// <summary>
    /// Remove is shown when a team slot is selected. Move to battle is shown when a storage
    /// creature is selected, but only while the team has fewer creatures than teamAmount * 4 slots.
    /// </summary>
    void ClickIconShowButon()
    {
        transform.FindChild("root/but_battle").gameObject.SetActive(false);
        transform.FindChild("root/but_remove").gameObject.SetActive(false);

        if (battleSelect > -1)
        {
            transform.FindChild("root/but_remove").gameObject.SetActive(true);
        }

        if (storageSelect > -1)
        {
            if (PLPGameContainer.Instance.plpPlayerData.petsBattle.Count < PLPGameContainer.Instance.plpPlayerData.teamAmount * 4)
            {
                transform.FindChild("root/but_battle").gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Toggles one nature in the filter and redraws the buttons. Nature 0 resets to all; any other
    /// number removes 0, then adds or removes itself, and an empty set falls back to all. For
    /// example, {0} then 3 gives {3}, and 3 again gives {}, which becomes {0}.
    /// </summary>
    public void ClickFiler(GameObject o)
    {
        int nat = int.Parse(o.name.Substring(o.name.Length - 1, 1));

        if (nat == 0)
        {
            selectNature = new List<int>() { 0 };
        }
        else
        {
            if (selectNature.Contains(0)) { selectNature.Remove(0); }
            if (selectNature.Contains(nat)) { selectNature.Remove(nat); }
            else { selectNature.Add(nat); }
            if (selectNature.Count < 1) { selectNature = new List<int>() { 0 }; }
        }

        for (int i = 0; i < but_natures.Count; i++)
        {
            if (selectNature.Contains(i))
            {
                but_natures[i].FindChild("select").gameObject.SetActive(true);
                but_natures[i].FindChild("unselect").gameObject.SetActive(false);
            }
            else
            {
                but_natures[i].FindChild("unselect").gameObject.SetActive(true);
                but_natures[i].FindChild("select").gameObject.SetActive(false);
            }
        }

        FilterNature();


    }
    /// <summary>
    /// Builds petstorageShow from petsStorage for the selected natures and redraws the grid.
    /// </summary>
    void FilterNature()
    {
        // The all case returns before the selection check and before ClickIconShowButon.
        if (selectNature.Contains(0))
        {
            petstorageShow = new List<PLPPetData>();
            petstorageShow.AddRange(PLPGameContainer.Instance.plpPlayerData.petsStorage);

            FillStorageIcon();
            return;
        }

        petstorageShow = new List<PLPPetData>();
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsStorage.Count; i++)
        {
            if (selectNature.Contains(PLPGameContainer.Instance.plpPlayerData.petsStorage[i].Nature))
            {
                petstorageShow.Add(PLPGameContainer.Instance.plpPlayerData.petsStorage[i]);
            }
        }

        // A selection that the filter hides is dropped, so no hidden creature stays selected.
        if (storageSelect > -1 && !petstorageShow.Contains(PLPGameContainer.Instance.plpPlayerData.petsStorage[storageSelect]))  //如果本次排序的时候排掉了选中的
        {
            storageSelect = -1;
        }

        FillStorageIcon();
        ClickIconShowButon();
    }
    /// <summary>
    /// Moves the selected storage creature onto the team. With no valid team slot selected it is
    /// appended; otherwise it swaps places with that slot's creature.
    /// </summary>
    public void Click2Battle()
    {
        PLPPetData temppet = null;
        if (battleSelect >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count || battleSelect < 0)
        {
            PLPGameContainer.Instance.plpPlayerData.petsBattle.Add(PLPGameContainer.Instance.plpPlayerData.petsStorage[storageSelect]);
            PLPGameContainer.Instance.plpPlayerData.petsStorage.RemoveAt(storageSelect);
        }
        else
        {
            // Swap example: battle [A,B], storage [X,Y], battleSelect 1, storageSelect 0. The
            // insert gives [A,X,B]; storage becomes [Y], then [B,Y]; removing B leaves battle
            // [A,X].
            temppet = PLPGameContainer.Instance.plpPlayerData.petsBattle[battleSelect];

            PLPGameContainer.Instance.plpPlayerData.petsBattle.Insert(battleSelect, PLPGameContainer.Instance.plpPlayerData.petsStorage[storageSelect]);
            PLPGameContainer.Instance.plpPlayerData.petsStorage.RemoveAt(storageSelect);
            PLPGameContainer.Instance.plpPlayerData.petsStorage.Insert(storageSelect, temppet);
            PLPGameContainer.Instance.plpPlayerData.petsBattle.Remove(temppet);
        }
        storageSelect = -1;

        FillTeamIcon();
        // storageSelect was reset, so the rebuild auto-selects the first shown icon if there is
        // one.
        FilterNature();
        ClickIconShowButon();
        if (storageSelect < 0)
        {
            ShowDetail(null);
        }

        PLPGameContainer.Instance.gameSaveData.SaveData_Pet();

    }
    /// <summary>
    /// Returns the selected team creature to storage, refusing when that would leave the team empty
    /// or leave no creature placed in any team.
    /// </summary>
    public void ClickOutBattle()
    {
        if (PLPGameContainer.Instance.plpPlayerData.petsBattle.Count < 2)
        {
            PageConfirm.ShowMessage(PLPTextContainer.GetText("00000201"));
            return;
        }

        // Collects slot indices used across all teams, and also sets entries past the team size to
        // -1.
        List<int> temp = GetTeamPetAmount();

        // Refuses when the selected creature is the only entry placed in any team.
        if (temp.Count == 1 && temp.Contains(battleSelect))
        {
            PageConfirm.ShowMessage(PLPTextContainer.GetText("00000201"));
            return;
        }




        // Team slot entries hold petsBattle indices, so they must be renumbered before the
        // creature leaves petsBattle.
        FinTeamAndRemove(battleSelect);

        PLPGameContainer.Instance.plpPlayerData.petsStorage.Add(PLPGameContainer.Instance.plpPlayerData.petsBattle[battleSelect]);
        PLPGameContainer.Instance.plpPlayerData.petsBattle.RemoveAt(battleSelect);
        FillTeamIcon();

        petBattleIns.parent.FindChild(string.Empty + battleSelect + "/select").gameObject.SetActive(false);
        battleSelect = -1;

        FilterNature();

        // Selects the last filled slot, whose name matches petsBattle.Count - 1 after the removal.
        PetBattlePressUp(petBattleIns.parent.FindChild(string.Empty + (PLPGameContainer.Instance.plpPlayerData.petsBattle.Count - 1)).gameObject);

        // Both are saved because team layouts live in player data and the creature lists in pet
        // data.
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        PLPGameContainer.Instance.gameSaveData.SaveData_Pet();
    }
    /// <summary>
    /// Removes the selected storage creature and credits the price shown in petPrice.
    /// </summary>
    public void ClickSell()
    {
        if (storageSelect < 0)
        {
            PageConfirm.ShowMessage("未选中仓库宠物");
            return;
        }

        PLPGameContainer.Instance.plpPlayerData.petsStorage.RemoveAt(storageSelect);

        PLPGameContainer.Instance.plpPlayerData.goldNum += int.Parse(petPrice.text);

        PLPGameContainer.Instance.gameSaveData.SaveData_Petstorage();
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();

        // Cleared after removal because the old index now points at a different creature or past
        // the end.
        storageSelect = -1;
        ShowDetail(null);

        FilterNature();
    }
    /// <summary>
    /// Updates every team's slot list for a creature leaving petsBattle at the given index. Entries
    /// pointing at it become -1 and higher ones shift down by one, so removing 2 turns [0,2,3] into
    /// [0,-1,2]. If the current team ends up empty, teamIndex moves to the first team that still
    /// has a creature.
    /// </summary>
    private void FinTeamAndRemove(int batleindex)
    {
        foreach (List<int> item in PLPGameContainer.Instance.plpPlayerData.teamBattle)
        {
            for (int i = 0; i < item.Count; i++)
            {
                if (item[i] == batleindex)
                {
                    item[i] = -1;
                }
                if (item[i] > batleindex)
                {
                    item[i]--;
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
    /// Returns the valid creature indices in one team, and as a side effect sets entries at or past
    /// petsBattle.Count to -1.
    /// </summary>
    private List<int> GetTeamPetAmount(int teamindex)
    {
        List<int> hasPets = new List<int>();
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex].Count; i++)
        {
            if (PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex][i] >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count)
            {
                PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex][i] = -1;
            }
            else if (PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex][i] > -1)
            {
                hasPets.Add(PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex][i]);
            }
        }
        return hasPets;
    }
    /// <summary>
    /// Works like the single-team version but gathers indices across all teams, keeping duplicates.
    /// </summary>
    private List<int> GetTeamPetAmount()
    {
        List<int> hasPets = new List<int>();
        for (int j = 0; j < PLPGameContainer.Instance.plpPlayerData.teamBattle.Count; j++)
        {
            for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.teamBattle[j].Count; i++)
            {
                if (PLPGameContainer.Instance.plpPlayerData.teamBattle[j][i] >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count)
                {
                    PLPGameContainer.Instance.plpPlayerData.teamBattle[j][i] = -1;
                }
                else if (PLPGameContainer.Instance.plpPlayerData.teamBattle[j][i] > -1)
                {
                    hasPets.Add(PLPGameContainer.Instance.plpPlayerData.teamBattle[j][i]);
                }
            }
        }
        return hasPets;
    }




    public static void ShowPanel()
    {
        ShowPanel(null);
    }
    /// <summary>
    /// When a panel already exists, stops its coroutines and replays its show animation. Otherwise
    /// creates the panel under the first Canvas found, stretched to fill it. The callback is stored
    /// only on creation.
    /// </summary>
    public static void ShowPanel(PLPDelegate_VoidFunction backfunction)
    {
        if (panelobj != null)
        {
            PanelPublic_Storage panelscript = panelobj.GetComponent<PanelPublic_Storage>();
            panelscript.StopAllCoroutines();
            panelscript.GetComponent<Animator>().Play("show");
            return;
        }

        Transform parent = GameObject.FindObjectOfType<Canvas>().transform;
        if (parent == null) { return; }

        RectTransform panel = PLPResources.PLPUIObj("PanelPublic_Storage");
        panel.SetParent(parent);
        panel.localScale = Vector3.one;
        panel.anchorMin = Vector2.zero;
        panel.anchorMax = Vector2.one;
        panel.localPosition = Vector3.zero;
        panel.sizeDelta = Vector2.zero;
        panelobj = panel.gameObject;
        panelobj.GetComponent<PanelPublic_Storage>().backFunction = backfunction;
    }
    /// <summary>
    /// Opens the panel, then selects the given stored creature once the panel is ready.
    /// </summary>
    public static void ShowPanel(PLPDelegate_VoidFunction backfunction, PLPPetData selectpet)
    {

        ShowPanel(backfunction);
        PanelPublic_Storage panelscript = panelobj.GetComponent<PanelPublic_Storage>();
        panelscript.StartCoroutine(panelscript.DefaultSelect(selectpet));

    }

    /// <summary>
    /// Waits ten frames so that Start has run Init and the grid icons exist before SelectStorage
    /// looks one up by name.
    /// </summary>
    public IEnumerator DefaultSelect(PLPPetData selectpet)
    {
        int i = 0;
        while (i < 10)
        {
            yield return null;
            i++;
        }
        SelectStorage(PLPGameContainer.Instance.plpPlayerData.petsStorage.IndexOf(selectpet));
    }

    /// <summary>
    /// Plays the hide animation and lets ClosePanelMov finish closing.
    /// </summary>
    public void ClosePanel()
    {
        GetComponent<Animator>().Play("hide");

        StartCoroutine(ClosePanelMov());
    }
    /// <summary>
    /// Runs the close callback at once and clears it, or opens the team config panel if there is
    /// none, then waits half a second for the hide animation before destroying the panel.
    /// </summary>
    IEnumerator ClosePanelMov()
    {
        if (backFunction != null)
        {
            backFunction();
            backFunction = null;
        }
        else
        {
            PanelPublic_TeamConfig.ShowPanel();
        }

        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }
}
