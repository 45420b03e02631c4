/*
 * Drives the pet evolution screen of a Unity UI panel. Awake looks up child widgets by path, and
 * Init, run once from Start, resets the element filter to all; that fills the storage grid and
 * selects the first pet shown. Selecting a pet rebuilds the detail area, the skill slots and the
 * list of evolutions the pet currently qualifies for. UseItem opens the item page, where clicks
 * fill a main slot and a secondary slot whose rates add up to the success chance. ClickEvolveOK
 * rolls against that chance and runs the animation coroutine, which starts the success or failure
 * coroutine that consumes the items and, on success, swaps the pet in storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PLPSampleClassLibrary;
using UnityEngine;
using UnityEngine.UI;

public class PanelCity_Evolution : MonoBehaviour
{
    /// <summary>
    /// Holds the one open instance created by ShowPanel; while it is non-null, ShowPanel does
    /// nothing.
    /// </summary>
    public static GameObject panelobj;

    /// <summary>
    /// Set by Init so that Start does not run Init a second time when Init was already called from
    /// outside.
    /// </summary>
    public bool isInited;

    //resources
    public RectTransform petStorageIns;
    /// <summary>
    /// Its width is set in ShowDetail to the exp fraction times 108.
    /// </summary>
    public RectTransform expbar;
    public RectTransform skillroot;

    /// <summary>
    /// Holds at most one preview model, as child 0; ShowDetail replaces it on every selection.
    /// </summary>
    public Transform modelRoot;
    public Transform page_item;
    /// <summary>
    /// Press-and-hold target that shows the exp tip through OnDownEXP and hides it through OnUpEXP.
    /// </summary>
    public Transform expdown;
    /// <summary>
    /// Shown instead of the grid when petsStorage is empty.
    /// </summary>
    public Transform temproot;
    public Transform data2grid;
    /// <summary>
    /// Hidden whenever no evolution qualifies, or when any evolution fails a check in
    /// ShowDetail_Evolve.
    /// </summary>
    public Transform butuseitem;
    public Transform moodandhunger;

    /// <summary>
    /// Six filter buttons filled in Awake; index i matches nature value i, with 0 meaning all
    /// natures.
    /// </summary>
    public List<Transform> but_natures = new List<Transform>();
    /// <summary>
    /// Pets from petsStorage that pass the current nature filter; FillStorageIcon builds one icon
    /// per entry.
    /// </summary>
    private List<PLPPetData> petstorageShow = new List<PLPPetData>();
    public Text txtTeamName;
    public Text txtName;
    public Text txtlvle;
    public Text txtDes;
    public Text txtcondition1;
    public Text txtcondition2;
    public Text txtEvolveRate;
    public Text txtItemDes;
    public Text txtEvolveName;
    public Text txtMood;
    public Text txtHunger;

    public Text txtMainItem;
    public Text txtSecItem;

    /// <summary>
    /// Counter for ClickChange; only its value modulo 3 picks which data page is visible.
    /// </summary>
    public int changeIndex = 0;
    public Text petPrice;
    public RawImage modelImage;
    /// <summary>
    /// Given modelImage's texture whenever the item page is built, so both views show the same
    /// preview.
    /// </summary>
    public RawImage modelImageItem;

    /// <summary>
    /// 当前选择的宠物数据
    /// </summary>
    public PLPPetData currPetData;
    /// <summary>
    /// 选择宠物所有可进化结果
    /// </summary>
    public List<PLPEvolveData> petEvolves;

    /// <summary>
    /// Item button chosen for the main slot; its evolveData decides the evolved form, and
    /// ClickEvolveOK refuses to start without it.
    /// </summary>
    public PanelPublic_EvolutionItem itemMainObj;
    /// <summary>
    /// Item button chosen for the optional secondary slot, which only adds its rate.
    /// </summary>
    public PanelPublic_EvolutionItem itemSecObj;

    /// <summary>
    /// Template item button: Awake uses it without looking it up, so it must already be assigned on
    /// the prefab, and as child 0 of its parent it survives the rebuild in Init_PageItem.
    /// </summary>
    public Transform itemInsMain;
    /// <summary>
    /// Every item button built by Init_PageItem; entries whose objects were destroyed after use
    /// stay in the list and read as null.
    /// </summary>
    private List<PanelPublic_EvolutionItem> itamAll;

    /// <summary>
    /// Selected nature filters; the value 0 alone means show every pet and is never mixed with
    /// other values.
    /// </summary>
    public List<int> selectNature = new List<int>() { 0 };
    /// <summary>
    /// Index into petsStorage of the selected pet, or -1 for none; FillStorageIcon auto-selects the
    /// first icon while it is negative.
    /// </summary>
    public int storageSelect = -1;
    public int battleSelect = -1;

    /// <summary>
    /// Ends true after ShowDetail_Evolve when at least one evolution passes the level and skill
    /// checks; UseItem refuses to open the item page while it is false.
    /// </summary>
    public bool canevolve = true;//是否可以进化
    public Transform fxObj;
    /// <summary>
    /// 1 MainType 2SecType
    /// </summary>
    public int itemType = 1;//1 main 2 sec
    /// <summary>
    /// 当前进化概率
    /// </summary>
    public float rateEvolve = 0;

    /// <summary>
    /// 进化数据
    /// </summary>
    PLPEvolveData selectEvolve;

    /// <summary>
    /// 进化中
    /// </summary>
    bool isplaying;

    #region 初始化
    /// <summary>
    /// Looks up widgets by fixed child paths, so renaming children in the prefab breaks these
    /// lookups with a null reference; the storage template is hidden so that only its clones show.
    /// </summary>
    void Awake()
    {
        //resources
        temproot = transform.FindChild("root/temp");
        petStorageIns = transform.FindChild("root/Area_storage/dragarea/girdroot/itempetins").GetComponent<RectTransform>();
        petStorageIns.gameObject.SetActive(false);
        skillroot = transform.FindChild("root/detail/skillarea").GetComponent<RectTransform>();
        expdown = transform.FindChild("root/detail/expdown");
        butuseitem = transform.FindChild("root/detail/but_useitem");
        modelImage = transform.FindChild("root/detail/model").GetComponent<RawImage>();
        modelRoot = transform.FindChild("root/detail/modelroot/camera/temp").GetComponent<Transform>();
        expbar = transform.FindChild("root/detail/expbar/bar").GetComponent<RectTransform>();
        txtName = transform.FindChild("root/detail/txtName").GetComponent<Text>();
        txtlvle = transform.FindChild("root/detail/txtlvle").GetComponent<Text>();
        txtDes = transform.FindChild("root/detail/txtdes").GetComponent<Text>();
        txtMood = transform.FindChild("root/detail/txtmood").GetComponent<Text>();
        txtHunger = transform.FindChild("root/detail/txthunger").GetComponent<Text>();
        moodandhunger = transform.FindChild("root/detail/m+h");
        // Buttons are expected at root/filter/But0 to But5; ClickFiler reads the trailing digit of
        // each name as the nature value.
        for (int i = 0; i < 6; i++)
        {
            but_natures.Add(transform.FindChild("root/filter/But" + i));
            PLPEventTriggerListener.Get(but_natures[i].gameObject).onClick = ClickFiler;
        }
        itemInsMain.gameObject.SetActive(false);
        txtMainItem = transform.FindChild("root/page_item/txtmain").GetComponent<Text>();
        txtSecItem = transform.FindChild("root/page_item/txtsec").GetComponent<Text>();
    }
    void Start()
    {
        if (!isInited)
        {
            Init();
        }
    }
    /// <summary>
    /// Refreshes the two slot labels every frame from the chosen items and falls back to a
    /// placeholder text when a slot is empty, so no other method has to keep these labels in sync.
    /// </summary>
    void Update()
    {
        if (itemMainObj != null)
        {
            txtMainItem.text = itemMainObj.itemData.Name;
        }
        else
        {
            txtMainItem.text = "无";
        }
        if (itemSecObj != null)
        {
            txtSecItem.text = itemSecObj.itemData.Name;
        }
        else
        {
            txtSecItem.text = "无";
        }
    }
    /// <summary>
    /// With an empty storage it only shows the placeholder and returns before wiring the exp
    /// listeners or the filter, so the panel stays blank.
    /// </summary>
    public void Init()
    {
        isInited = true;
        changeIndex = 0;
        if (PLPGameContainer.Instance.plpPlayerData.petsStorage.Count < 1)
        {
            temproot.gameObject.SetActive(true);
            return;
        }
        temproot.gameObject.SetActive(false);
        PLPEventTriggerListener.Get(expdown.gameObject).onDown = OnDownEXP;
        PLPEventTriggerListener.Get(expdown.gameObject).onUp = OnUpEXP;
        // Resetting the filter to all fills the grid, and because storageSelect is still -1 the
        // first icon becomes selected and its details are shown.
        ClickFiler(but_natures[0].gameObject);
        // Still negative only if no icon was built, in which case the detail area is cleared.
        if (storageSelect < 0)
        {
            ShowDetail(null);
        }
    }
    #endregion

    //所有宠物信息
    void ShowDetail(PLPPetData petdata)
    {
        // A null pet clears every detail widget, the model and the condition texts, resets
        // currPetData and petEvolves, and leaves the use-item button hidden.
        if (petdata == null)
        {
            butuseitem.gameObject.SetActive(false);
            txtName.text = string.Empty;
            txtlvle.text = string.Empty;
            txtDes.text = string.Empty;
            txtMood.text = string.Empty;
            txtHunger.text = string.Empty;
            moodandhunger.gameObject.SetActive(false);
            modelImage.gameObject.SetActive(false);
            if (modelRoot.childCount > 0)
            {
                // DestroyImmediate is used because a new model may be parented in the same frame;
                // a deferred Destroy would leave the old model as child 0 until the frame ends.
                DestroyImmediate(modelRoot.GetChild(0).gameObject);
            }
            ShowDetail_Skill(null);
            currPetData = null;
            petEvolves = new List<PLPEvolveData>();
            txtcondition1.text = string.Empty;
            txtcondition2.text = string.Empty;
            return;
        }
        currPetData = petdata;
        ShowDetail_Skill(petdata);
        txtlvle.text = string.Empty + petdata.Level;
        txtName.text = petdata.Name;
        txtDes.text = petdata.Desc;
        txtMood.text = "心情值：" + petdata.MoodValue;
        txtHunger.text = "饱腹值：" + petdata.HungerValue;
        moodandhunger.gameObject.SetActive(true);
        moodandhunger.GetComponent<UIPublicMoodAndHunger>().Init(petdata.MoodValue, petdata.HungerValue);
        if (modelRoot.childCount > 0)
        {
            DestroyImmediate(modelRoot.GetChild(0).gameObject);
        }
        // The unit prefab is placed at the root's origin with unit scale and no rotation, so every
        // model sits the same way in the preview.
        GameObject temp = PLPResources.PLPGetUnit(petdata.ModelId);
        temp.name = "model";
        temp.transform.parent = modelRoot;
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localScale = Vector3.one;
        temp.transform.localRotation = Quaternion.identity;
        PLPTools.SetObjLayer(temp, "FX");
        modelImage.gameObject.SetActive(true);
        txtName.text = petdata.Name;
        txtlvle.text = string.Empty + petdata.Level;
        // Bar width is the exp share of this level's requirement scaled to 108; for example, 50
        // exp of 200 needed gives 0.25 * 108 = 27.
        expbar.sizeDelta = new Vector2(((float)petdata.petExp / PLPFunctionContainer.ExpByLevel(petdata.Level, petdata.Rarity)) * 108, expbar.sizeDelta.y);
        // Runs last so the use-item button visibility it sets is final.
        ShowDetail_Evolve(petdata);
    }
    void ShowDetail_Evolve(PLPPetData petdata)
    {
        // Shows the button first; any evolution that fails a check below hides it again.
        butuseitem.gameObject.SetActive(true);
        // Every evolution whose source is this pet's Id; the list is narrowed further down to the
        // ones the pet qualifies for.
        petEvolves = PLPVersionContainer.Instance.GetEvolveDataByFrom(petdata.Id);
        List<PLPEvolveData> templist = new List<PLPEvolveData>();
        if (petEvolves.Count < 1)
        {
            txtcondition1.text = "无法进化";
            txtcondition2.text = "无法进化";
            txtcondition1.color = Color.gray;
            txtcondition2.color = Color.gray;
            butuseitem.gameObject.SetActive(false);
            return;
        }
        txtcondition2.text = "宠物等级：MAX";
        Color tempcolor = new Color(0.04f, 0.73f, 0.12f);
        // Each Skill entry is a pair of skill id and level, and every entry must be at or above
        // that skill's LevelLimit; this skill check is the same for every evolution, while the
        // level check uses each evolution's own needlevel.
        for (int i = 0; i < petEvolves.Count; i++)
        {
            canevolve = true;
            foreach (List<int> item in petdata.Skill)
            {
                //判断技能是否达标
                var temps = PLPVersionContainer.Instance.GetBattleSkillDataById(item[0]);
                if (item[1] < temps.LevelLimit)
                {
                    canevolve = false;
                    break;
                }
            }
            if (!canevolve)
            {
                txtcondition2.color = Color.gray;
                butuseitem.gameObject.SetActive(false);
            }
            else
            {
                txtcondition2.color = tempcolor;
            }
            // When there are several evolutions, only the last one's needlevel stays in this
            // label.
            txtcondition1.text = "宠物等级：" + petEvolves[i].needlevel;
            // For example, a level 18 pet against needlevel 20 greys the label and drops this
            // evolution, while needlevel 15 keeps it if the skills pass.
            if (petdata.Level < petEvolves[i].needlevel)
            {
                butuseitem.gameObject.SetActive(false);
                txtcondition1.color = Color.gray;
                canevolve = false;
            }
            else
            {
                txtcondition1.color = tempcolor;
            }
            if (canevolve)
            {
                templist.Add(petEvolves[i]);
            }
        }
        // From here on petEvolves holds only qualifying evolutions, which Init_PageItem and
        // ShowItemMain use to find usable items.
        petEvolves = templist;
        // The last iteration may have cleared canevolve, so it is set again when any evolution
        // qualified; if none did, it stays false.
        if (petEvolves.Count > 0)
        {
            canevolve = true;
        }
    }
    void ShowDetail_Skill(PLPPetData petdata)
    {
        // All three slots are hidden first; slot i-1 then shows Skill entry i, so entry 0 never
        // appears in these slots.
        for (int i = 0; i < 3; i++)
        {
            skillroot.GetChild(i).gameObject.SetActive(false);
        }
        if (petdata == null)
        {
            return;
        }
        for (int i = 1; i < petdata.Skill.Count; i++)
        {
            BattleSkillData temps = PLPGameContainer.Instance.versionContainer.GetBattleSkillDataById(petdata.Skill[i][0]);
            Transform itemtemp = skillroot.GetChild(i - 1);
            UISkillButton uitemp = itemtemp.gameObject.GetComponent<UISkillButton>();
            // The button component is added once and reused on later calls.
            if (uitemp == null)
                uitemp = itemtemp.gameObject.AddComponent<UISkillButton>();
            uitemp.skillData = temps;
            uitemp.skillLv = petdata.Skill[i][1];
            itemtemp.gameObject.SetActive(true);
            itemtemp.name = temps.Id + string.Empty;
            itemtemp.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPUIBattleSkillIconSprite(temps.Icon);
            itemtemp.FindChild("name").GetComponent<Text>().text = temps.SkillName;
            itemtemp.FindChild("lv").GetComponent<Text>().text = "Lv." + petdata.Skill[i][1];
            // Listeners go on the icon child, so OnDownSkillIcon climbs to the parent slot to find
            // its UISkillButton.
            PLPEventTriggerListener.Get(itemtemp.FindChild("icon").gameObject).onDown = OnDownSkillIcon;
            PLPEventTriggerListener.Get(itemtemp.FindChild("icon").gameObject).onUp = OnUpSkillIcon;
        }
    }
    /// <summary>
    /// tips显示技能
    /// </summary>
    /// <param name="o"></param>
    public void OnDownSkillIcon(GameObject o)
    {        
        // GetComponentInParent checks the icon itself and then its parents, so it finds the
        // UISkillButton on the slot.
        var ui = o.GetComponentInParent<UISkillButton>();
        PageTips.ShowSkillTip(ui.skillData, ui.skillLv,o.transform.position);
    }
    public void OnUpSkillIcon(GameObject o)
    {
        PageTips.Hide();
    }

    //逻辑
    /// <summary>
    /// 点击切换界面
    /// </summary>
    public void ClickChange()
    {
        // Hides data0 to data2, then shows the next one in turn; starting from changeIndex 0, the
        // clicks show data1, data2, data0 and so on.
        for (int i = 0; i < 3; i++)
        {
            transform.FindChild("root/data" + i).gameObject.SetActive(false);
        }
        changeIndex++;
        transform.FindChild("root/data" + changeIndex % 3).gameObject.SetActive(true);
    }
    /// <summary>
    /// 填充所有宠物的头像
    /// </summary>
    void FillStorageIcon()
    {
        // i is decremented and incremented on each pass, so it stays 1 and child 1 is destroyed at
        // once until only the hidden template at child 0 is left.
        for (int i = 1; i < petStorageIns.parent.childCount; i--, i++)
        {
            Transform itemtemp = petStorageIns.parent.GetChild(i);
            if (itemtemp != null)
            {
                DestroyImmediate(itemtemp.gameObject);
            }
        }
        // Only an empty storage shows the placeholder; a filter that matches nothing just leaves
        // the grid empty.
        if (PLPGameContainer.Instance.plpPlayerData.petsStorage.Count < 1)
        {
            temproot.gameObject.SetActive(true);
            return;
        }
        for (int i = 0; i < petstorageShow.Count; i++)
        {
            var temprect = GameObject.Instantiate<RectTransform>(petStorageIns);
            // Icons are named by their index in petsStorage, not in petstorageShow, so
            // PetStoragePressUp and SelectStorage can find both the pet and its icon by that
            // number.
            temprect.name = string.Empty + PLPGameContainer.Instance.plpPlayerData.petsStorage.IndexOf(petstorageShow[i]);
            temprect.transform.parent = petStorageIns.transform.parent;
            temprect.transform.localScale = Vector3.one;
            temprect.gameObject.SetActive(true);
            PLPEventTriggerListener.Get(temprect.gameObject).onUp = PetStoragePressUp;
            temprect.FindChild("icon").gameObject.SetActive(true);
            temprect.FindChild("attr/name").GetComponent<Text>().text = petstorageShow[i].Name;
            temprect.FindChild("attr/lv").GetComponent<Text>().text = "Lv." + petstorageShow[i].Level;
            temprect.FindChild("select").gameObject.SetActive(false);
            temprect.FindChild("select/name").GetComponent<Text>().text = petstorageShow[i].Name;
            temprect.FindChild("select/lv").GetComponent<Text>().text = "Lv." + petstorageShow[i].Level;
            temprect.FindChild("icon/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", petstorageShow[i].ModelId);
            temprect.FindChild("icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(petstorageShow[i].Nature);
            // Only the first built icon reaches this, because PetStoragePressUp sets storageSelect
            // to that icon's index.
            if (storageSelect < 0)
            {
                PetStoragePressUp(temprect.gameObject);
                temprect.FindChild("select").gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 获取当前宠物所有可以进化结果
    /// </summary>
    /// <param name="pet"></param>
    /// <returns></returns>
    public List<PLPEvolveData> GetCanUseEvolve(PLPPetData pet)
    {
        // Applies the same skill-level and level checks as ShowDetail_Evolve but touches no UI and
        // leaves petEvolves alone; a pet with no evolutions gives an empty list.
        List<PLPEvolveData> templist = new List<PLPEvolveData>();
        List<PLPEvolveData> temp = PLPVersionContainer.Instance.GetEvolveDataByFrom(pet.Id);
        for (int i = 0; i < temp.Count; i++)
        {
            bool temp2 = true;
            foreach (List<int> item in pet.Skill)
            {
                //判断技能是否达标
                var temps = PLPVersionContainer.Instance.GetBattleSkillDataById(item[0]);
                if (item[1] < temps.LevelLimit)
                {
                    temp2 = false;
                    break;
                }
            }
            if (pet.Level < temp[i].needlevel)
            {
                temp2 = false;
            }
            if (temp2)
            {
                templist.Add(temp[i]);
            }
        }
        return templist;
    }
    /// <summary>
    /// 显示exp
    /// </summary>
    /// <param name="o"></param>
    public void OnDownEXP(GameObject o)
    {
        // Nothing is shown while no pet is selected.
        if (currPetData == null)
        {
            return;
        }
        // Tip text reads current exp over the exp needed at this level and rarity, for example
        // 50/200.
        string s = currPetData.petExp + "/" + PLPFunctionContainer.ExpByLevel(currPetData.Level, currPetData.Rarity) + string.Empty;
        PageTips.ShowEXPTip(s, o.transform.position);
    }
    public void OnUpEXP(GameObject o)
    {
        PageTips.Hide();
    }
    /// <summary>
    /// 选择宠物
    /// </summary>
    /// <param name="o"></param>
    public void PetStoragePressUp(GameObject o)
    {
        // FillStorageIcon sets icon names to storage indices, so parsing the name gives the pet's
        // index.
        int indexnum = int.Parse(o.name);
        SelectStorage(indexnum);
    }
    void SelectStorage(int index)
    {
        // Selecting the pet that is already selected does nothing.
        if (storageSelect == index)
        {
            return;
        }
        if (storageSelect >= 0)
        {
            // The previous icon may be gone after a rebuild, so a missing select marker is
            // skipped.
            var item = petStorageIns.parent.FindChild(storageSelect + "/select");
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
        storageSelect = index;
        petStorageIns.parent.FindChild(storageSelect + "/select").gameObject.SetActive(true);
        ShowDetail(PLPGameContainer.Instance.plpPlayerData.petsStorage[index]);
    }

    //page_item
    void Init_PageItem()
    {
        // Child 0 is the template and is kept; Destroy is deferred to the end of the frame, so the
        // old buttons still exist while the new ones are added.
        itamAll = new List<PanelPublic_EvolutionItem>();
        for (int i = 1; i < itemInsMain.parent.childCount; i++)
        {
            Destroy(itemInsMain.parent.GetChild(i).gameObject);
        }
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.itemData.Count; i++)
        {
            // Items with this Id are never listed on the item page.
            if (PLPGameContainer.Instance.plpPlayerData.itemData[i].Id == 27000032)
            {
                continue;
            }
            var temp2 = Instantiate(itemInsMain);
            temp2.gameObject.SetActive(true);
            temp2.parent = itemInsMain.parent;
            temp2.localScale = Vector3.one;
            var temp = temp2.gameObject.AddComponent<PanelPublic_EvolutionItem>();
            itamAll.Add(temp);
            temp.itemData = PLPGameContainer.Instance.plpPlayerData.itemData[i];
            // 20 is the rate of an item that matches no evolution condition.
            temp.evolveRate = 20f;
            // Each condition entry pairs an item Id with its rate, and break leaves only the inner
            // loop, so when several evolutions list the same item the last one wins; for example,
            // an item listed with 30 in the first evolution and 50 in the second gets rate 50 and
            // the second evolution.
            foreach (PLPEvolveData item in petEvolves)
            {
                foreach (List<int> itemer in item.condition)
                {
                    if (PLPGameContainer.Instance.plpPlayerData.itemData[i].Id == itemer[0])
                    {
                        temp.evolveRate = itemer[1];
                        temp.evolveData = item;
                        break;
                    }
                }
            }
            PLPEventTriggerListener.Get(temp2.gameObject).onClick = ClickItem;
        }
        page_item.FindChild("but_itemmain/Text").GetComponent<Text>().text = PLPTextContainer.GetText("00004304");
        page_item.FindChild("but_itemsec/Text").GetComponent<Text>().text = PLPTextContainer.GetText("00004305");
        ShowItemMain();
        ShowEvolveRate();
        // Copies the preview so the item page shows the same model.
        modelImageItem.texture = modelImage.texture;
    }
    void ShowItemMain()
    {
        transform.FindChild("root/page_item/Area_item/bg/Image (2)").gameObject.SetActive(false);
        // Destroyed buttons left in itamAll compare equal to null and are skipped.
        foreach (var item in itamAll)
        {
            if (item == null)
            {
                continue;
            }
            item.gameObject.SetActive(false);
            // An item already taken as the secondary item with only one left is hidden, so a
            // single item cannot fill both slots.
            if (itemSecObj != null)
            {
                if (itemSecObj.itemData == item.itemData && item.itemData.Num == 1)
                {
                    continue;
                }
            }
            // Only items named in the conditions of some qualifying evolution become visible as
            // main items.
            foreach (PLPEvolveData file in petEvolves)
            {
                foreach (List<int> itemer in file.condition)
                {
                    if (item.itemData.Id == itemer[0])
                    {
                        item.gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }
        itemType = 1;
        if (itemMainObj == null)
        {
            txtItemDes.text = string.Empty;
        }
        else
        {
            txtItemDes.text = itemMainObj.itemData.Des;
        }
        // The select marker follows the slot being edited: off on the secondary pick, on for the
        // main pick.
        if (itemSecObj != null)
        {
            itemSecObj.transform.FindChild("select").gameObject.SetActive(false);
        }
        if (itemMainObj != null)
        {
            itemMainObj.transform.FindChild("select").gameObject.SetActive(true);
        }
    }
    void ShowItemSec()
    {
        transform.FindChild("root/page_item/Area_item/bg/Image (2)").gameObject.SetActive(true);
        // Unlike the main list, every item is offered here, except the main pick when only one of
        // it is left.
        foreach (var item in itamAll)
        {
            if (item == null)
            {
                continue;
            }
            else if (itemMainObj != null)
            {
                if (itemMainObj.itemData == item.itemData && item.itemData.Num == 1)
                {
                    item.gameObject.SetActive(false);
                    continue;
                }
            }
            item.gameObject.SetActive(true);
        }
        itemType = 2;
        if (itemSecObj == null)
        {
            txtItemDes.text = string.Empty;
        }
        else
        {
            txtItemDes.text = itemSecObj.itemData.Des;
        }
        if (itemMainObj != null)
        {
            itemMainObj.transform.FindChild("select").gameObject.SetActive(false);
        }
        if (itemSecObj != null)
        {
            itemSecObj.transform.FindChild("select").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 点击道具
    /// </summary>
    /// <param name="o"></param>
    void ClickItem(GameObject o)
    {
        // Clicking the item already in the active slot clears that slot and restores its default
        // label; clicking another item releases the old one with UnUse and takes the new one with
        // BeUse. The rate is recomputed afterwards in both cases.
        switch (itemType)
        {
            case 1:
                if (itemMainObj != null)
                {
                    itemMainObj.transform.FindChild("select").gameObject.SetActive(false);
                }
                if (itemMainObj != o.GetComponent<PanelPublic_EvolutionItem>())
                {
                    if (itemMainObj != null)
                    {
                        itemMainObj.UnUse();
                    }
                    o.transform.FindChild("select").gameObject.SetActive(true);
                    itemMainObj = o.GetComponent<PanelPublic_EvolutionItem>();
                    itemMainObj.BeUse();
                    page_item.FindChild("but_itemmain/Text").GetComponent<Text>().text = itemMainObj.itemData.Name;
                    txtItemDes.text = itemMainObj.itemData.Des;
                    //显示进化名字
                    var temp = PLPVersionContainer.Instance.GetBattleUnitDataEntityById(itemMainObj.evolveData.toid);
                    if (temp != null)
                    {
                        txtEvolveName.text = temp.Name;
                    }
                }
                else
                {
                    page_item.FindChild("but_itemmain/Text").GetComponent<Text>().text = PLPTextContainer.GetText("00004304");
                    itemMainObj.UnUse();
                    itemMainObj = null;
                    txtEvolveName.text = string.Empty;
                }
                break;
            case 2:
                if (itemSecObj != null)
                {
                    itemSecObj.transform.FindChild("select").gameObject.SetActive(false);
                }
                if (itemSecObj != o.GetComponent<PanelPublic_EvolutionItem>())
                {
                    if (itemSecObj != null)
                    {
                        itemSecObj.UnUse();
                    }
                    o.transform.FindChild("select").gameObject.SetActive(true);
                    itemSecObj = o.GetComponent<PanelPublic_EvolutionItem>();
                    itemSecObj.BeUse();
                    page_item.FindChild("but_itemsec/Text").GetComponent<Text>().text = itemSecObj.itemData.Name;
                    txtItemDes.text = itemSecObj.itemData.Des;
                }
                else
                {
                    page_item.FindChild("but_itemsec/Text").GetComponent<Text>().text = PLPTextContainer.GetText("00004305");
                    itemSecObj.UnUse();
                    itemSecObj = null;
                }
                break;
            default:
                break;
        }
        ShowEvolveRate();
    }
    void DragItem(GameObject o)
    {
        // Stopping by name first keeps only one drag running at a time.
        StopCoroutine("DragItemMov");
        StartCoroutine("DragItemMov", o);
    }
    /// <summary>
    /// While the left button is held, the parent moves vertically by the mouse's movement each
    /// frame; after release, the last speed shrinks by a factor of 0.8 each frame until it is at
    /// most 0.01, for example 10, 8, 6.4 and so on for about 31 frames.
    /// </summary>
    IEnumerator DragItemMov(GameObject o)
    {
        float speed = 0;
        var temppos = Input.mousePosition;
        while (Input.GetMouseButton(0))
        {
            speed = Input.mousePosition.y - temppos.y;
            o.transform.parent.localPosition += new Vector3(0, speed, 0);
            temppos = Input.mousePosition;
            yield return null;
        }
        while (Mathf.Abs(speed) > 0.01f)
        {
            speed *= 0.8f;
            o.transform.parent.localPosition += new Vector3(0, speed, 0);
            yield return null;
        }
    }
    /// <summary>
    /// 显示进化概率
    /// </summary>
    void ShowEvolveRate()
    {
        // Recomputed from zero so that a cleared slot drops its rate; for example, rates 35 and 20
        // show 55%, and the int cast cuts off any fraction.
        rateEvolve = 0;
        if (itemMainObj != null)
        {
            rateEvolve += itemMainObj.evolveRate;
        }
        if (itemSecObj != null)
        {
            rateEvolve += itemSecObj.evolveRate;
        }
        txtEvolveRate.text = ((int)rateEvolve) + "%";
    }
    /// <summary>
    /// 点击属性选择
    /// </summary>
    /// <param name="o"></param>
    public void ClickFiler(GameObject o)
    {
        // The button name's last character is the nature value, so But3 gives 3.
        int val = int.Parse(o.name.Substring(o.name.Length - 1, 1));
        if (val == 0)
        {
            //全部
            selectNature = new List<int>() { 0 };
        }
        else
        {
            // Picking a nature removes the all marker and toggles that nature; for example, from
            // {0}, But2 gives {2}, But4 then gives {2,4}, and But2 again gives {4}.
            if (selectNature.Contains(0))
            {
                selectNature.Remove(0);
            }
            if (selectNature.Contains(val))
            {
                selectNature.Remove(val);
            }
            else
            {
                selectNature.Add(val);
            }
            // Toggling off the last nature falls back to showing all pets.
            if (selectNature.Count < 1)
            {
                selectNature = new List<int>() { 0 };
            }
        }
        // Button i is highlighted when its nature value is in the selection, which relies on
        // button index equalling nature value.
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
        //屏蔽属性
        FilterNature();
    }
    public void ClickFilter_all()
    {
        // Same effect as clicking But0; called after an evolution to rebuild the grid with all
        // pets.
        selectNature = new List<int>() { 0 };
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
        //屏蔽属性
        FilterNature();
    }
    /// <summary>
    /// 显示过滤属性
    /// </summary>
    void FilterNature()
    {
        // With the all marker the selection is kept as it is, since every pet is shown.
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
        // If the selected pet is filtered out, storageSelect is cleared so that FillStorageIcon
        // selects the first pet still shown.
        if (storageSelect > -1)
        {
            if (!petstorageShow.Contains(PLPGameContainer.Instance.plpPlayerData.petsStorage[storageSelect]))
            {
                storageSelect = -1;
            }
        }
        FillStorageIcon();
    }

    //玩家操作
    /// <summary>
    /// 道具界面
    /// </summary>
    public void UseItem()
    {
        // Does nothing unless the current pet has at least one qualifying evolution.
        if (canevolve == false)
        {
            return;
        }
        page_item.gameObject.SetActive(true);
        Init_PageItem();
    }
    public void ClosePageItem()
    {
        page_item.gameObject.SetActive(false);
    }
    /// <summary>
    /// 选择主道具
    /// </summary>
    public void SelectMainItem()
    {
        ShowItemMain();
    }
    /// <summary>
    /// 选择副道具
    /// </summary>
    public void SelectSecItem()
    {
        ShowItemSec();
    }
    /// <summary>
    /// 确认进化按钮
    /// </summary>
    public void ClickEvolveOK()
    {
        if (itemMainObj == null)
        {
            PageConfirm.ShowMessage("请选择主道具");
            return;
        }
        // Blocks a second roll while an evolution is running; the result coroutine clears the
        // flag.
        if (isplaying)
        {
            return;
        }
        isplaying = true;
        // Range with int arguments returns 0 to 100, so success covers rateEvolve of 101 outcomes;
        // for example, rate 55 succeeds on rolls 0 to 54, rate 0 never succeeds, and any rate
        // above 100 always does.
        if (UnityEngine.Random.Range(0, 101) < rateEvolve)
        {
            StartCoroutine("Evolve_Movie", true);
        }
        else
        {
            StartCoroutine("Evolve_Movie", false);
        }
    }
    IEnumerator Evolve_Movie(bool issuccess)
    {
        // Shows the evolution scene with the current pet's model, fades the overlay in, plays
        // Jinhua1, and after 1.5 seconds starts the result coroutine together with Jinhua2 for
        // success or Jinhua3 for failure.
        transform.FindChild("root/evoluScene").gameObject.SetActive(true);
        GameObject jinhua1 = transform.FindChild("root/evoluScene/model/Camera_evoluScene/Jinhua1").gameObject;
        GameObject jinhua2 = transform.FindChild("root/evoluScene/model/Camera_evoluScene/Jinhua2").gameObject;
        GameObject jinhua3 = transform.FindChild("root/evoluScene/model/Camera_evoluScene/Jinhua3").gameObject;
        jinhua1.SetActive(false);
        jinhua2.SetActive(false);
        jinhua3.SetActive(false);
        Transform petroot = transform.FindChild("root/evoluScene/model/modelroot");
        for (int i = 0; i < petroot.childCount; i++)
        {
            Destroy(petroot.GetChild(i).gameObject);
        }
        GameObject pettemp = PLPResources.PLPGetUnit(currPetData.ModelId);
        pettemp.transform.parent = petroot;
        pettemp.transform.localPosition = Vector3.zero;
        pettemp.transform.localRotation = Quaternion.identity;
        pettemp.transform.localScale = Vector3.one;
        RawImage rtimage = transform.FindChild("root/evoluScene/RawImage").GetComponent<RawImage>();
        rtimage.color = new Color(1, 1, 1, 0);
        // 20 steps of 0.05 take alpha from 0 to 1.
        for (int i = 0; i < 20; i++)
        {
            rtimage.color += new Color(0, 0, 0, 0.05f);
            yield return null;
        }
        jinhua1.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        if (issuccess)
        {
            StartCoroutine(Evolve_Success());
            jinhua2.SetActive(true);
        }
        else
        {
            StartCoroutine(Evolve_Failed());
            jinhua3.SetActive(true);
        }
        // The result coroutine runs in parallel and finishes its changes after one frame, well
        // before this wait and the fade-out end.
        yield return new WaitForSeconds(3);
        for (int i = 0; i < 20; i++)
        {
            rtimage.color -= new Color(0, 0, 0, 0.05f);
            yield return null;
        }
        transform.FindChild("root/evoluScene").gameObject.SetActive(false);
    }

    /// <summary>
    /// 进化成功
    /// </summary>
    /// <returns></returns>
    IEnumerator Evolve_Success()
    {
        yield return null;
        // The evolved pet is built from the target of the main item's evolveData, and Evolution is
        // then given the old pet.
        PLPPetData temppet = new PLPPetData();
        temppet.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(itemMainObj.evolveData.toid), 1);
        temppet.Evolution(currPetData);
        Transform petroot = transform.FindChild("root/evoluScene/model/modelroot");
        for (int i = 0; i < petroot.childCount; i++)
        {
            Destroy(petroot.GetChild(i).gameObject);
        }
        GameObject pettemp = PLPResources.PLPGetUnit(temppet.ModelId);
        pettemp.transform.parent = petroot;
        pettemp.transform.localPosition = Vector3.zero;
        pettemp.transform.localRotation = Quaternion.identity;
        pettemp.transform.localScale = Vector3.one;
        // Each used item loses one count; its button is destroyed when Num drops below 1 and
        // refreshed otherwise, and the slot is cleared either way.
        if (itemMainObj != null)
        {
            PLPGameContainer.Instance.plpPlayerData.RemoveItem(itemMainObj.itemData, 1);
            itemMainObj.UnUse();
            if (itemMainObj.itemData.Num < 1)
            {
                Destroy(itemMainObj.gameObject);
            }
            else
            {
                itemMainObj.Refresh();
            }
            itemMainObj = null;
        }
        if (itemSecObj != null)
        {
            PLPGameContainer.Instance.plpPlayerData.RemoveItem(itemSecObj.itemData, 1);
            itemSecObj.UnUse();
            if (itemSecObj.itemData.Num < 1)
            {
                Destroy(itemSecObj.gameObject);
            }
            else
            {
                itemSecObj.Refresh();
            }
            itemSecObj = null;
        }
        rateEvolve = 0;
        txtEvolveRate.text = "0%";
        page_item.FindChild("but_itemmain/Text").GetComponent<Text>().text = PLPTextContainer.GetText("00004304");
        page_item.FindChild("but_itemsec/Text").GetComponent<Text>().text = PLPTextContainer.GetText("00004305");
        // Replacing at the same index keeps the storage order, so icon names that hold indices
        // stay consistent.
        int pindex = PLPGameContainer.Instance.plpPlayerData.petsStorage.IndexOf(currPetData);
        PLPGameContainer.Instance.plpPlayerData.petsStorage.RemoveAt(pindex);
        PLPGameContainer.Instance.plpPlayerData.petsStorage.Insert(pindex, temppet);
        PLPGameContainer.Instance.AddBookData_CollectPet(temppet.Id);
        PLPGameContainer.Instance.gameSaveData.SaveData_Petstorage();
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        // ClickFilter_all rebuilds the grid while storageSelect still holds the old index, so no
        // icon is auto-selected; the details are then cleared and storageSelect reset, leaving no
        // pet selected.
        ClickFilter_all();
        ShowDetail(null);
        storageSelect = -1;
        modelImageItem.texture = modelImage.texture;
        // Clears the guard set in ClickEvolveOK.
        isplaying = false;
    }
    /// <summary>
    /// 进化失败
    /// </summary>
    /// <returns></returns>
    IEnumerator Evolve_Failed()
    {
        // Consumes the items exactly as on success but leaves the pet and the selection as they
        // were.
        yield return null;
        if (itemMainObj != null)
        {
            PLPGameContainer.Instance.plpPlayerData.RemoveItem(itemMainObj.itemData, 1);
            itemMainObj.UnUse();
            if (itemMainObj.itemData.Num < 1)
            {
                Destroy(itemMainObj.gameObject);
            }
            else
            {
                itemMainObj.Refresh();
            }
            itemMainObj = null;
        }
        if (itemSecObj != null)
        {
            PLPGameContainer.Instance.plpPlayerData.RemoveItem(itemSecObj.itemData, 1);
            itemSecObj.UnUse();
            if (itemSecObj.itemData.Num < 1)
            {
                Destroy(itemSecObj.gameObject);
            }
            else
            {
                itemSecObj.Refresh();
            }
            itemSecObj = null;
        }
        rateEvolve = 0;
        txtEvolveRate.text = "0%";
        page_item.FindChild("but_itemmain/Text").GetComponent<Text>().text = PLPTextContainer.GetText("00004304");
        page_item.FindChild("but_itemsec/Text").GetComponent<Text>().text = PLPTextContainer.GetText("00004305");
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        isplaying = false;
    }

    #region 面板相关代码
    /// <summary>
    /// 显示宠物进化panel
    /// </summary>
    public static void ShowPanel()
    {
        // Only one panel can be open at a time: returns while panelobj is set, or when the scene
        // has no Canvas.
        if (panelobj != null)
        {
            return;
        }
        Canvas canv = FindObjectOfType<Canvas>();
        if (canv == null)
        {
            return;
        }
        Transform pre = canv.transform;
        if (pre == null)
        {
            return;
        }
        RectTransform rect = PLPResources.PLPUIObj("PanelCity_Evolution");
        rect.SetParent(pre);
        rect.localScale = Vector3.one;
        // Anchors from 0 to 1 with a zero sizeDelta make the panel fill the canvas.
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.localPosition = Vector3.zero;
        rect.sizeDelta = Vector2.zero;
        panelobj = rect.gameObject;
    }
    /// <summary>
    /// 点击关闭按钮，关闭自身
    /// </summary>
    public void ClosePanel()
    {
        Destroy(gameObject);
    }
    IEnumerator ClosePanelMov()
    {
        // Same as ClosePanel, but after half a second.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
    public void ShowHatchCloseSelf()
    {
        // Destroy is deferred to the end of the frame, so the hatch panel opens in the same frame.
        ClosePanel();
        PanelCity_Hatch.ShowPanel();
    }
    #endregion
}
