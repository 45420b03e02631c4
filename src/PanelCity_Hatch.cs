/*
 * Runs the hatching screen, which shows the player's busy hatch slots and unhatched eggs as cards
 * in one grid that is split into sliding pages. Init builds the cards, and the filter path
 * (ClickFiler or ClickFilter_all, then FilterNature, FillStorageIcon and MutilPages) decides which
 * cards show and pages them again. Update turns clicks into a selection of an egg or a slot, which
 * opens the confirm, speed-up or result tip. The buttons on those tips change the shared player
 * data and save it. Every change to the cards ends in FillStorageIcon so the pages stay in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelCity_Hatch : MonoBehaviour {
    /// <summary>
    /// Holds the open panel, and ShowPanel checks it so only one exists at a time. After the object
    /// is destroyed, Unity's null comparison makes it read as null again.
    /// </summary>
    public static GameObject panelobj;

    /// <summary>
    /// Filter buttons But0 to But5. The list index equals the nature id the button stands for, and
    /// 0 means all.
    /// </summary>
    public List<Transform> but_natures = new List<Transform>();
    public bool isInited;
    /// <summary>
    /// Template card, kept inactive. Every egg and slot card is cloned from it into its parent,
    /// which is page 0.
    /// </summary>
    public Transform itemIns;
    /// <summary>
    /// Page 0 is the template's parent. Later pages are copies made by MutilPages, and
    /// FillStorageIcon removes them again.
    /// </summary>
    public List<Transform> itemPages = new List<Transform>();
    /// <summary>
    /// Resting position of the visible page. Pages to the left or right sit 1280 units away from
    /// it.
    /// </summary>
    private Vector3 pagePos0;
    public int pageIndex;
    public PanelCity_HatchItem selectEgg;
    public PanelCity_HatchSlot selectSlot;

    private Transform modelRoot;
    private Transform pickupResult;
    Transform modelObj;
    private UnityEngine.UI.Text petName;
    private UnityEngine.UI.Text eggHatchPrice;
    private UnityEngine.UI.Text eggHatchTime;

    private UnityEngine.UI.Text playerGold;
    /// <summary>
    /// Gold shown on screen. Update eases it toward the real amount, so changes count up or down.
    /// </summary>
    private float goldnow;

    /// <summary>
    /// eggStorageShow is the filtered part of eggAll that is currently visible. eggAll holds every
    /// egg card that is not yet hatching.
    /// </summary>
    List<PanelCity_HatchItem> eggStorageShow = new List<PanelCity_HatchItem>(); //蛋仓库
    List<PanelCity_HatchItem> eggAll = new List<PanelCity_HatchItem>(); //蛋仓库

    /// <summary>
    /// Slot cards for busy hatch slots. They count toward the page total along with the visible
    /// eggs.
    /// </summary>
    public List<PanelCity_HatchSlot> sloAll = new List<PanelCity_HatchSlot>();

    /// <summary>
    /// Selected nature ids. 0 always stands alone and means no filter.
    /// </summary>
    public List<int> selectNature = new List<int> { 0 };

    PLPPetData newpet;
    public Transform tip_Confim;
    public Transform tip_Speed;
    /// <summary>
    /// Guard that stops a second start-hatch click from starting anything while the hatch coroutine
    /// has not yet reached its next frame.
    /// </summary>
    bool Click_StartHatching;


    public PLPDelegate_VoidFunction backFunction;

    public float debugf = 10f;
    /// <summary>
    /// Finds the six buttons But0 to But5 and routes their clicks to ClickFiler, which reads the id
    /// back from the last character of the name.
    /// </summary>
    void Awake() {
        for (int i = 0; i < 6; i++) {
            but_natures.Add(transform.FindChild("root/filter/But" + i));
            PLPEventTriggerListener.Get(but_natures[i].gameObject).onClick = ClickFiler;
        }

        itemIns.gameObject.SetActive(false);

        pickupResult = transform.FindChild("root/Tip_Result");
        modelRoot = pickupResult.FindChild("modelroot");
        petName = pickupResult.FindChild("petname").GetComponent<UnityEngine.UI.Text>();

        //显示蛋的信息
        eggHatchPrice = transform.FindChild("root/Tip_Confim/gold").GetComponent<UnityEngine.UI.Text>();
        eggHatchTime = transform.FindChild("root/Tip_Confim/time").GetComponent<UnityEngine.UI.Text>();

        playerGold = transform.FindChild("root/gold/Text").GetComponent<UnityEngine.UI.Text>();


        tip_Confim = transform.FindChild("root/Tip_Confim");
        tip_Speed = transform.FindChild("root/Tip_Speed");

        // Records page 0 and its position before any paging, because ChangePage lays out every
        // page relative to this spot.
        itemPages.Add(itemIns.parent);
        pagePos0 = itemIns.parent.localPosition;
    }

    // Use this for initialization
    void Start() {
        // Init only runs here if nothing called it before Start.
        if (!isInited) Init();
    }

    public void Init() {
        // The displayed gold starts at the real amount, so it does not count up from zero.
        goldnow = PLPGameContainer.Instance.plpPlayerData.goldNum;
        //初始化的时候
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.hatchSlot.Count; i++) {
            // Empty slots get no card. Busy ones are cloned before any eggs, so slot cards lead
            // the grid.
            if (PLPGameContainer.Instance.plpPlayerData.hatchSlot[i].isEmpty) {
                continue;
            }
            //生成蛋的条目
            Transform r = Instantiate(itemIns) as Transform;
            r.parent = itemIns.parent;
            r.gameObject.SetActive(true);
            r.localScale = Vector3.one;
            PanelCity_HatchSlot s = r.gameObject.AddComponent<PanelCity_HatchSlot>();
            s.Init(PLPGameContainer.Instance.plpPlayerData.hatchSlot[i], Click_SlotUseItem);

            sloAll.Add(s);
        }


        eggAll = new List<PanelCity_HatchItem>();
        for (int j = 0; j < PLPGameContainer.Instance.plpPlayerData.itemData.Count; j++) {
            // An item counts as an egg when its Type is 2 and Attr[0] is 1. Attr[1] is the pet id
            // looked up for the card, and Attr[2] is its level.
            if (PLPGameContainer.Instance.plpPlayerData.itemData[j].Type == ItemType.HatchBall && PLPGameContainer.Instance.plpPlayerData.itemData[j].Attr[0] == 1) {

                //批量生成蛋
                Transform r = Instantiate(itemIns) as Transform;
                r.SetParent(itemIns.parent);
                r.gameObject.SetActive(true);
                r.localScale = Vector3.one;
                PanelCity_HatchItem item = r.gameObject.AddComponent<PanelCity_HatchItem>();
                BattleUnitDataEntity entity = PLPVersionContainer.Instance.GetBattleUnitDataEntityById(PLPGameContainer.Instance.plpPlayerData.itemData[j].Attr[1]);
                item.Init(PLPGameContainer.Instance.plpPlayerData.itemData[j], entity, 1);
                eggAll.Add(item);
            }
        }

        eggStorageShow.AddRange(eggAll);
        // Resets the filter to all, which also builds the pages.
        ClickFilter_all();
    }

    /// <summary>
    /// Rebuilds the paging from scratch. Every page after the first is emptied back into page 0 and
    /// destroyed, card visibility is set from eggStorageShow, and MutilPages splits the cards
    /// again.
    /// </summary>
    private void FillStorageIcon() {
        // ii never advances. RemoveAt shifts the next page into index 1, so the loop ends only
        // when page 0 is the only page left.
        for (int ii = 1; ii < itemPages.Count; ) {
            List<Transform> ts = new List<Transform>();
            foreach (Transform t in itemPages[ii]) {
                ts.Add(t);
            }
            foreach (Transform t in ts) {
                t.parent = itemIns.parent;
            }
            // DestroyImmediate removes the page now, before MutilPages copies pages in this same
            // frame.
            DestroyImmediate(itemPages[ii].gameObject);
            itemPages.RemoveAt(ii);
        }

        //调整显示
        for (int ii = 0; ii < eggAll.Count; ii++) {
            if (eggStorageShow.Contains(eggAll[ii])) {
                eggAll[ii].gameObject.SetActive(true);
            } else {
                eggAll[ii].gameObject.SetActive(false);
            }
        }

        pageIndex = 0;
        itemIns.parent.localPosition = pagePos0;
        MutilPages();
    }

    private void MutilPages() {
        // One extra page is made for every ten cards. With 3 slot cards and 15 shown eggs, (3 + 15
        // - 1) / 10 is 1 in integer division, so one page is added. The division is already whole
        // before FloorToInt.
        int pages = Mathf.FloorToInt((sloAll.Count + eggStorageShow.Count - 1) / 10);
        for (int i = 0; i < pages; i++) {
            //复制页面
            Transform r = Instantiate(itemPages[i]) as Transform;
            foreach (Transform t in r) {
                Destroy(t.gameObject);
            }
            r.parent = itemPages[i].parent;
            // Every new page starts one screen width (1280) to the right of page 0, and ChangePage
            // moves it later.
            r.localPosition = itemIns.parent.localPosition + new Vector3(1280, 0, 0);
            r.localScale = itemIns.parent.localScale;

            //移动10个
            int count = 0;
            // Page 0 keeps its first ten visible cards. Children after the tenth visible card move
            // to the new page until ten visible cards have moved. Each move shifts the following
            // children down, so the loop keeps reading the same index.
            int start = 0;
            int seen = 0;
            while (start < itemIns.parent.childCount && seen < 10) {
                if (itemIns.parent.GetChild(start).gameObject.activeSelf) seen++;
                start++;
            }
            while (start < itemIns.parent.childCount && count < 10) {
                Transform c = itemIns.parent.GetChild(start);
                if (c.gameObject.activeSelf) count++;
                c.parent = r;
            }
            itemPages.Add(r);
        }
        PageButShow();
    }

    //切换页
    private IEnumerator ChangePage(int pageoffset) {
        List<Vector3> pagepos = new List<Vector3>();
        // The clamp keeps the index on a real page, so pressing past either end stays on the edge
        // page. Earlier pages then get a target one width to the left, the current page gets
        // pagePos0, and later pages get a target one width to the right.
        pageIndex = Mathf.Clamp(pageIndex + pageoffset, 0, itemPages.Count - 1);
        PageButShow();
        for (int i = 0; i < itemPages.Count; i++) {
            if (i < pageIndex) {
                pagepos.Add(pagePos0 + new Vector3(-1280, 0, 0));
            }
            if (i == pageIndex) {
                pagepos.Add(pagePos0);
            }
            if (i > pageIndex) {
                pagepos.Add(pagePos0 + new Vector3(1280, 0, 0));
            }
        }


        // Each frame every page covers 30% of its remaining distance. After 20 frames about 0.08%
        // of the gap is left, and the loop below snaps it away.
        for (int t = 0; t < 20; t++) {
            for (int i = 0; i < itemPages.Count; i++) {
                itemPages[i].localPosition += (pagepos[i] - itemPages[i].localPosition) * 0.3f;
            }
            yield return null;
        }

        for (int i = 0; i < itemPages.Count; i++) {
            itemPages[i].localPosition = pagepos[i];
        }

    }

    //把前面空位补上
    private void SortPage() {
        // From the current page on, the first card of each following page moves onto the page
        // before it, so a gap on one page is filled from the next. Afterwards an empty last page
        // is destroyed and dropped from the list.
        if (pageIndex < itemPages.Count - 1) {
            for (int i = pageIndex; i < itemPages.Count - 1; i++) {
                itemPages[i + 1].GetChild(0).parent = itemPages[i];

                // Turning the GridLayoutGroup off and on makes the page lay out its remaining
                // cards again.
                itemPages[i + 1].GetComponent<GridLayoutGroup>().enabled = false;
                itemPages[i + 1].GetComponent<GridLayoutGroup>().enabled = true;
            }
        }

        //最后一页如果为空，干掉
        if (itemPages[itemPages.Count - 1].childCount == 0) {
            Destroy(itemPages[itemPages.Count - 1].gameObject);
            itemPages.RemoveAt(itemPages.Count - 1);
        }
    }

    private void PageButShow() {
        // The child named 0 under each page button is shown only when no page exists in that
        // direction. With a single page, both are shown.
        if (pageIndex == 0) {
            transform.FindChild("root/but_pageL/0").gameObject.SetActive(true);
        }
        else {
            transform.FindChild("root/but_pageL/0").gameObject.SetActive(false);
        }
        if (pageIndex == itemPages.Count - 1) {
            transform.FindChild("root/but_pageR/0").gameObject.SetActive(true);
        } else {
            transform.FindChild("root/but_pageR/0").gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update() {
        // On release, only the topmost raycast hit counts. Egg cards are checked before slot
        // cards. A card that is hatching carries only a slot component, because its egg component
        // was destroyed when hatching began.
        if(Input.GetMouseButtonUp(0)) {
            UnityEngine.EventSystems.PointerEventData ped = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            ped.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(ped, results);
            if (results.Count > 0) {
                PanelCity_HatchItem item = results[0].gameObject.GetComponentInParent<PanelCity_HatchItem>();
                if(item != null) {
                    SelectEggItem(item);
                } else {
                    PanelCity_HatchSlot slot = results[0].gameObject.GetComponentInParent<PanelCity_HatchSlot>();
                    if (slot != null) {
                        SelectEggItem(slot);
                    }
                }
            }
        }
        // On press, only egg cards start the hold timer that shows the egg tip.
        if (Input.GetMouseButtonDown(0)) {
            UnityEngine.EventSystems.PointerEventData ped = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            ped.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(ped, results);
            if (results.Count > 0) {
                PanelCity_HatchItem item = results[0].gameObject.GetComponentInParent<PanelCity_HatchItem>();
                if (item != null) {
                    PressEggItem(item);
                }
            }
        }
        // Each frame closes half the gap between the shown gold and the real gold. Going from 100
        // toward 60 it shows 80, 70, 65, 62 and so on, cast to int.
        goldnow += (PLPGameContainer.Instance.plpPlayerData.goldNum - goldnow) * 0.5f;
        playerGold.text = string.Empty + (int)goldnow;
    }

    /// <summary>
    /// Opens the confirm tip for this egg. The price turns red when the player can't afford it, and
    /// the check is repeated when confirming.
    /// </summary>
    private void SelectEggItem(PanelCity_HatchItem egg) {
        tip_Confim.gameObject.SetActive(true);
        tip_Confim.GetComponent<Animator>().Play("show");

        selectEgg = egg;
        eggHatchPrice.text = string.Empty + selectEgg.eggPrice;
        if (selectEgg.eggPrice <= PLPGameContainer.Instance.plpPlayerData.goldNum) {
            eggHatchPrice.color = Color.white;
        } else {
            eggHatchPrice.color = Color.red;
        }

        // eggTime is in seconds and is shown as hh:mm:ss. For example, 3725 gives 01:02:05,
        // because 3725 / 3600 = 1, 125 / 60 = 2 and 3725 % 60 = 5.
        eggHatchTime.text = Mathf.FloorToInt(selectEgg.eggTime / 3600).ToString("d2") + ":" + Mathf.FloorToInt((selectEgg.eggTime % 3600) / 60).ToString("d2") + ":" + (selectEgg.eggTime % 60).ToString("d2");
    }

    /// <summary>
    /// A finished slot (now at or past endTime) shows the result tip with a preview of the pet. An
    /// unfinished slot opens the speed-up tip, but only if the player holds a catalyst, item
    /// 27050006.
    /// </summary>
    private void SelectEggItem(PanelCity_HatchSlot slotData) {
        if (slotData.slotData.isEmpty) return;
        selectSlot = slotData;
        if (System.DateTime.Now >= slotData.slotData.endTime) {
            //提取物品
            pickupResult.gameObject.SetActive(true);
            pickupResult.GetComponent<Animator>().Play("show");
            // Only one preview model lives under modelRoot, so the previous one is destroyed
            // first.
            if (modelObj != null) Destroy(modelObj.gameObject);
            // This pet is built only for the preview. PickUpEgg builds the one that is actually
            // stored.
            newpet = new PLPPetData();
            newpet.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(slotData.slotData.petId), slotData.slotData.petLv);
            modelObj = PLPResources.PLPGetUnit(newpet.ModelId).transform;
            PLPTools.SetObjLayer(modelObj.gameObject, "FX");
            modelObj.parent = modelRoot;
            modelObj.localPosition = Vector3.zero;
            modelObj.localRotation = Quaternion.identity;
            modelObj.localScale = Vector3.one;

            petName.text = newpet.petName;
            pickupResult.FindChild("nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(newpet.Nature);
            pickupResult.FindChild("lv").GetComponent<UnityEngine.UI.Text>().text = "Lv" + slotData.slotData.petLv.ToString();

        } else {
            //选中孵化物品
            //物品判定
            PLPItemData item = PLPGameContainer.Instance.plpPlayerData.GetItemById(27050006);
            if (item == null) {
                PageConfirm.ShowMessage("没有催化剂!请到商店购买");
                return;
            }
            tip_Speed.gameObject.SetActive(true);
            tip_Speed.GetComponent<Animator>().Play("show");
        }
    }

    //按住宠物时显示宠物信息
    private void PressEggItem(PanelCity_HatchItem egg) {
        StartCoroutine(PressEggItemMov(egg));
    }
    /// <summary>
    /// Counts frames while the button is held. The egg tip appears on the 20th frame, and the tip
    /// is hidden whenever the button is released.
    /// </summary>
    IEnumerator PressEggItemMov(PanelCity_HatchItem egg) {
        int t = 0;
        while (Input.GetMouseButton(0)) {
            t++;
            if (t == 20) {
                //显示宠物信息
                PageTips.ShowTipEgg(egg);
            }
            yield return null;
        }
        PageTips.Hide();
    }
    //按住宠物时显示宠物信息
    private void PressSlotItem(GameObject o) {
        PanelCity_HatchSlot egg = o.GetComponent<PanelCity_HatchSlot>();
        StartCoroutine(PressSlotItemMov(egg));
    }
    /// <summary>
    /// Same hold timing as PressEggItemMov, but for a slot card.
    /// </summary>
    IEnumerator PressSlotItemMov(PanelCity_HatchSlot egg) {
        int t = 0;
        while (Input.GetMouseButton(0)) {
            t++;
            if (t == 20) {
                //显示宠物信息
                PageTips.ShowTipEgg(egg);
            }
            yield return null;
        }
        PageTips.Hide();
    }

    /// <summary>
    /// Forces the filter back to {0}, marks only button 0 as selected, and applies the filter
    /// again.
    /// </summary>
    public void ClickFilter_all() {
        selectNature = new List<int> { 0 };
        for (int i = 0; i < but_natures.Count; i++) {
            if (selectNature.Contains(i)) {
                but_natures[i].FindChild("select").gameObject.SetActive(true);
                but_natures[i].FindChild("unselect").gameObject.SetActive(false);
            } else {
                but_natures[i].FindChild("unselect").gameObject.SetActive(true);
                but_natures[i].FindChild("select").gameObject.SetActive(false);
            }
        }
        FilterNature();
    }

    /// <summary>
    /// Rebuilds eggStorageShow from eggAll, taking all eggs when 0 is selected and otherwise only
    /// those whose nature is in the set. It then lays out the pages again.
    /// </summary>
    private void FilterNature() {
        if (selectNature.Contains(0)) {
            eggStorageShow = new List<PanelCity_HatchItem>();
            eggStorageShow.AddRange(eggAll);
            FillStorageIcon();
        } else {
            eggStorageShow = new List<PanelCity_HatchItem>();
            for (int i = 0; i < eggAll.Count; i++) {
                if (selectNature.Contains(eggAll[i].eggNatue)) {
                    eggStorageShow.Add(eggAll[i]);
                }
            }
            FillStorageIcon();
        }
    }
    //属性过滤
    public void ClickFiler(GameObject o) {
        //属性过滤
        int natureid = int.Parse(o.name.Substring(o.name.Length - 1, 1));
        // The nature id is the last character of the button name, so But3 gives 3. Button 0 resets
        // the filter to all. Any other id removes 0 and toggles itself, and an empty set falls
        // back to {0}. Starting from {0}: clicking 2 gives {2}, then 4 gives {2,4}, then 2 gives
        // {4}, then 4 gives {0}.
        if (natureid == 0) {
            selectNature = new List<int> { 0 };
        } else {
            if (selectNature.Contains(0)) selectNature.Remove(0);
            if (selectNature.Contains(natureid)) {
                selectNature.Remove(natureid);
            } else {
                selectNature.Add(natureid);
            }
            if (selectNature.Count < 1) {
                selectNature = new List<int> { 0 };
            }
        }

        //所有按钮复位
        for (int i = 0; i < but_natures.Count; i++) {
            if (selectNature.Contains(i)) {
                but_natures[i].FindChild("select").gameObject.SetActive(true);
                but_natures[i].FindChild("unselect").gameObject.SetActive(false);
            } else {
                but_natures[i].FindChild("unselect").gameObject.SetActive(true);
                but_natures[i].FindChild("select").gameObject.SetActive(false);
            }
        }
        FilterNature();
    }

    /// <summary>
    /// 点击开始孵化
    /// </summary>
    public void Click_StartHatch() {
        // The checks run in order: an egg must be selected, the player must be able to afford it,
        // and a free slot must exist. Each failure shows a message and changes nothing.
        if (selectEgg == null) {
            PageConfirm.ShowMessage("请先选中宠物蛋");
            return;
        } else {
            if (selectEgg.eggPrice > PLPGameContainer.Instance.plpPlayerData.goldNum) {
                PageConfirm.ShowMessage("金币不足");
                return;
            }
            if (GetEmptySlot() < 0) {
                PageConfirm.ShowMessage("没有多余的孵化槽了");
                return;
            }
        }
        // The flag stays set until the coroutine's next frame.
        if (Click_StartHatching) return;
        Click_StartHatching = true;
        //开始孵化
        StartCoroutine(Click_StartHatchMov());
    }

    /// <summary>
    /// Returns the index of the first empty hatch slot, or -1 when every slot is busy.
    /// </summary>
    int GetEmptySlot() {
        int r = -1;
        //寻找一个最前面的空槽
        for (int i=0;i<PLPGameContainer.Instance.plpPlayerData.hatchSlot.Count;i++) {
            if (PLPGameContainer.Instance.plpPlayerData.hatchSlot[i].isEmpty) {
                return i;
            }
        }
        return r;
    }

    //从前面找一个空槽开始孵化
    IEnumerator Click_StartHatchMov() {
        // Callers check the price and a free slot before starting this, so it deducts the gold and
        // fills the slot directly.
        FX_UIImage_ClickScale.ShowFx(transform.FindChild("root/gold").GetComponent<Image>());

        PLPGameContainer.Instance.plpPlayerData.goldNum -= selectEgg.eggPrice;
        PLPHatchSlotData newslot = new PLPHatchSlotData();
        // The new slot takes its pet id from Attr[1] and its level from Attr[2] of the egg item.
        // It finishes eggTime seconds from now.
        newslot.petId = selectEgg.itemData.Attr[1];
        newslot.petLv = selectEgg.itemData.Attr[2];
        newslot.startTime = System.DateTime.Now;
        newslot.isEmpty = false;
        newslot.endTime = System.DateTime.Now.AddSeconds(selectEgg.eggTime);


        // GetEmptySlot runs again here and returns the same first free slot the caller checked.
        PLPGameContainer.Instance.plpPlayerData.hatchSlot[GetEmptySlot()] = newslot;

        eggAll.Remove(selectEgg);

        PLPGameContainer.Instance.plpPlayerData.itemData.Remove(selectEgg.itemData);
        

        // The egg's card becomes the slot card. A slot component is added to the same object and
        // only the egg component is destroyed, so the card stays in the grid.
        PanelCity_HatchSlot slot = selectEgg.gameObject.AddComponent<PanelCity_HatchSlot>();
        slot.Init(newslot,null);

        sloAll.Add(slot);

        Destroy(selectEgg);
        selectEgg = null;
        FillStorageIcon();

        // Both the hatch slots and the player data are saved, because the gold and the item list
        // both changed.
        PLPGameContainer.Instance.gameSaveData.SaveData_Hatch();
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();

        // The guard is cleared and the tip hidden only after one frame has passed.
        yield return null;
        Click_StartHatching = false;
        tip_Confim.GetComponent<Animator>().Play("hide");
    }

    //金币掉落效果
    IEnumerator CoinFly() {
        // Clones the FxCoin template with a random rotation, restarts its show animation from the
        // beginning, and attaches a GoldCoin object. The clone is destroyed after half a second.
        Transform tins = transform.FindChild("FxCoin");
        Transform t = Instantiate(tins) as Transform;
        t.parent = tins.parent;
        t.localPosition = tins.localPosition;
        t.localScale = tins.localScale;
        t.localEulerAngles = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));

        t.GetComponent<Animator>().Play("show", 0, 0);
        t.gameObject.SetActive(true);

        GameObject o = PLPResources.PLPToolObj("GoldCoin");
        o.transform.parent = t.transform;
        o.transform.localPosition = Vector3.zero;
        o.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.5f);
        Destroy(t.gameObject);
    }

    //提取蛋
    public void PickUpEgg() {
        //物品可提取 取出宠物数据
        if (selectSlot == null) {
            return;
        }
        // A pickup needs a selected slot whose endTime has passed. Otherwise the method returns
        // silently.
        if (System.DateTime.Now < selectSlot.slotData.endTime) {
            return;
        }

        //判断仓库是否还有位置
        if (PLPGameContainer.Instance.plpPlayerData.petsStorage.Count > PLPGameContainer.Instance.plpUtilityContainer.GetIntByName("StorageMax")) {
            // The pet is refused while the number of stored pets is above the StorageMax utility
            // value.
            PageConfirm.ShowMessage("宠物牧场已满，请主人清理一下再领取");
            return;
        }


        // A new pet is built from the slot's pet id and level and added to the player's storage.
        newpet = new PLPPetData();
        newpet.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(selectSlot.slotData.petId), selectSlot.slotData.petLv);
        PLPGameContainer.Instance.plpPlayerData.AddPetData(newpet);

        //强制结束孵化
        selectSlot.slotData.isEmpty = true;
        // Marking the shared slot data empty lets GetEmptySlot hand that slot out again.
        selectSlot.ClearData();

        selectSlot = null;
        pickupResult.GetComponent<Animator>().Play("hide");
        FillStorageIcon();

        // Saves the hatch slots and the pet storage, then sends the task message of type 1 and
        // runs the scenario's task-complete check.
        PLPGameContainer.Instance.gameSaveData.SaveData_Hatch();
        PLPGameContainer.Instance.gameSaveData.SaveData_Petstorage();
        PLPGameContainer.Instance.ShowTaskMesByType(1);
        PLPScenarioContainer.Instance.ScenarioCondition_TaskComplete();
    }

    //选中某个孵化物品的回调
    public void Click_SlotUseItem(GameObject o) {
    }

    public void Click_CloseResult() {
        pickupResult.GetComponent<Animator>().Play("hide");
    }

    /// <summary>
    /// ClosePanel's Destroy takes effect at the end of the frame, so PickUpEgg still runs on this
    /// panel before the storage panel opens.
    /// </summary>
    public void Click_GotoStorage() {
        ClosePanel();
        PickUpEgg();
        PanelPublic_StorageOperate.ShowPanel();
    }



    /// <summary>
    /// Runs the same price and free-slot checks as Click_StartHatch and starts the same hatch
    /// coroutine. SelectEggItem sets selectEgg before this tip is shown.
    /// </summary>
    public void Tip_Confim_OK() {

        if (selectEgg.eggPrice > PLPGameContainer.Instance.plpPlayerData.goldNum) {
            PageConfirm.ShowMessage("金币不足");
            return;
        }
        if (GetEmptySlot() < 0) {
            PageConfirm.ShowMessage("没有多余的孵化槽了");
            return;
        }
        if (Click_StartHatching) return;
        Click_StartHatching = true;
        StartCoroutine(Click_StartHatchMov());
    }

    public void Tip_Confim_No() {
        tip_Confim.GetComponent<Animator>().Play("hide");
    }


    /// <summary>
    /// Consumes one catalyst and saves the player data. Setting endTime to now makes the slot count
    /// as finished, so the next click on it opens the result tip.
    /// </summary>
    public void Tip_Speed_OK() {
        PLPItemData item = PLPGameContainer.Instance.plpPlayerData.GetItemById(27050006);
        if (item == null) {
            PageTips.ShowTextTip("没有催化剂!请到商店购买");
            return;
        }
        PLPGameContainer.Instance.plpPlayerData.RemoveItem(27050006, 1);
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        //清除时间
        selectSlot.slotData.endTime = System.DateTime.Now;
        PLPGameContainer.Instance.gameSaveData.SaveData_Hatch();

        tip_Speed.GetComponent<Animator>().Play("hide");
    }
    public void Tip_Speed_No() {
        tip_Speed.GetComponent<Animator>().Play("hide");
    }

    /// <summary>
    /// The page coroutine is started by name so that StopCoroutine with the same name can halt a
    /// slide already in progress.
    /// </summary>
    public void PageL() {
        StopCoroutine("ChangePage");
        StartCoroutine("ChangePage", -1);
    }

    public void PageR() {
        StopCoroutine("ChangePage");
        StartCoroutine("ChangePage", 1);
    }

    /// <summary>
    /// Returns if a panel is already open. Otherwise it loads PanelCity_Hatch under the first
    /// Canvas found, stretches it to fill that Canvas, and registers it with CityUIController when
    /// one exists.
    /// </summary>
    public static void ShowPanel() {
        if (panelobj != null) return;
        Transform t = GameObject.FindObjectOfType<Canvas>().transform;
        if (t == null) return;

        RectTransform r = PLPResources.PLPUIObj("PanelCity_Hatch");
        r.SetParent(t);
        r.localScale = Vector3.one;
        r.anchorMin = Vector2.zero;
        r.anchorMax = Vector2.one;
        r.localPosition = Vector3.zero;
        r.sizeDelta = Vector2.zero;

        panelobj = r.gameObject;

        if (CityUIController.Instance != null) {
            CityUIController.Instance.panelCity_Hatch = r.GetComponent<PanelCity_Hatch>();
        }
    }
    public void ClosePanel() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Waits half a second, calls backFunction once and clears it, then destroys the panel.
    /// </summary>
    IEnumerator ClosePanelMov() {

        yield return new WaitForSeconds(0.5f);
        if (backFunction != null) {
            backFunction();
            backFunction = null;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Closes this panel and opens the evolution panel.
    /// </summary>
    public void ShowEvolutinCloseSelf() {
        ClosePanel();
        PanelCity_Evolution.ShowPanel();
    }
}
