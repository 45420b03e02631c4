/*
 * Drives the bag page shown during exploration: a grid of battle-pet slots with a detail view, and
 * a grid of bag-item slots with use and discard buttons. Awake caches child widgets, Init fills
 * both grids and selects the first pet, and Update turns raw mouse presses into pet or item clicks
 * and shows or hides the item tooltip. UseItem branches on the selected item's Type, applies its
 * effect to the selected pet or the exploration scene, then consumes one unit through UIItemButton
 * and rebuilds the item grid. One instance is kept in the static panelobj, created by ShowPanel
 * and destroyed by ClosePanel after its hide animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 探索的背包页
/// </summary>
public class ExplorUIPanelBag : MonoBehaviour
{
	/// <summary>
	/// Shared handle to the open panel; once ClosePanel destroys it, Unity's overloaded null check
	/// makes it compare equal to null, so ShowPanel builds a fresh one.
	/// </summary>
	public static GameObject panelobj;

    //角色详细信息
    public Text txtName;
    public Text txtlv;
    public Text txtHP;
    public Text txtMP;
    public Text txtPote;
    public Image imageHP;
    public Image imageMP;

    public Transform modelRoot;
    public Transform huifuFx;
    public Transform moodandhunger;
    public RawImage modelImage;
    public Camera modelCamera;

    public Transform petTemp;
    public Transform petGrid;
    public Transform itemGrid;
    public Transform itemTemp;

    public bool isInited;
    /// <summary>
    /// 当前宠物团队
    ///     0-带野队
    ///     1-战斗队
    ///     2-乘骑队
    ///     3-训练队        
    /// </summary>
    public int teamIndex;

    /// <summary>
    /// Sibling index of the selected item slot in itemGrid, kept so FillItemMov can reselect the
    /// same position after rebuilding the grid.
    /// </summary>
    public int currItemIndex;
    private GameObject currPetBut;
    private GameObject currItemBut;

    private GameObject leftBut;
    private GameObject rightBut;

    /// <summary>
    /// The Use button acts on these; ItemIconClick sets currItemdata and ShowDetail sets
    /// currPetdata.
    /// </summary>
    public PLPItemData currItemdata;
    public PLPPetData currPetdata;
    public PLPPlayerData playerData;


    void Awake()
    {
        txtName = transform.FindChild("root/Area_Pet/detail/txtname").GetComponent<Text>();
        txtlv = transform.FindChild("root/Area_Pet/detail/txtlv").GetComponent<Text>();
        txtPote = transform.FindChild("root/Area_Pet/detail/txtpote").GetComponent<Text>();
        txtHP = transform.FindChild("root/Area_Pet/detail/txthp").GetComponent<Text>();
        txtMP = transform.FindChild("root/Area_Pet/detail/txtmp").GetComponent<Text>();
        imageHP = transform.FindChild("root/Area_Pet/detail/bar_hp").GetComponent<Image>();
        imageMP = transform.FindChild("root/Area_Pet/detail/bar_mp").GetComponent<Image>();
        modelImage = transform.FindChild("root/Area_Pet/detail/model").GetComponent<RawImage>();
        modelRoot = transform.FindChild("root/Area_Pet/detail/modelroot/camera/temp");
        modelCamera = transform.FindChild("root/Area_Pet/detail/modelroot/camera").GetComponent<Camera>();

        petTemp = transform.FindChild("root/Area_Pet/scroll/temp");
        petGrid = transform.FindChild("root/Area_Pet/scroll/mask/grid");
        // Pet and item templates stay hidden; clones are activated as they are placed in the
        // grids.
        petTemp.gameObject.SetActive(false);



        itemGrid = transform.FindChild("root/Area_Bag/mask/scroll/grid");
        itemTemp = transform.FindChild("root/Area_Bag/mask/temp");
		itemTemp.gameObject.SetActive(false);
		// Use and discard act on whatever currItemBut and currItemdata hold at click time.
		PLPEventTriggerListener.Get (transform.FindChild ("root/Area_Bag/butuse").gameObject).onClick = UseItem;
		PLPEventTriggerListener.Get (transform.FindChild ("root/Area_Bag/butsell").gameObject).onClick = DelItem;

    }
	void Start () {
        Init();
	}

    void Update()
    {
        // Pressing A sets the shown pet's HP and MP to zero and redraws the detail view.
        if (Input.GetKeyUp(KeyCode.A))
        {
            currPetdata.HpNow = 0;
            currPetdata.MpNow = 0;
            ShowDetail(currPetdata);
        }
        //左键抬起
        if (Input.GetMouseButtonUp(0))
        {
            PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> result = new List<RaycastResult>();

            UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, result);

            // Only the topmost UI hit is checked; GetComponentInParent lets a click on a slot's
            // icon or label reach its button. Any release over UI also hides the tooltip opened on
            // press.
            if (result.Count > 0)
            {
				UIPetButton petbutton = result[0].gameObject.GetComponentInParent<UIPetButton>();
				if(petbutton!=null){
					PetIconClick(petbutton.gameObject);
				}

                UIItemButton itembutton = result[0].gameObject.GetComponentInParent<UIItemButton>();
                if (itembutton != null)
                {
                    ItemIconClick(itembutton.gameObject);
                }
				//关闭物品tips
				ClickItemUp(null);
            }

        }
        //左键按下
        if (Input.GetMouseButtonDown(0))
        {
            PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> result = new List<RaycastResult>();

            UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, result);

            if (result.Count > 0)
            {
                // Pressing over an item slot shows its tooltip, which stays until the mouse button
                // is released.
                UIItemButton itembutton = result[0].gameObject.GetComponentInParent<UIItemButton>();
                if (itembutton != null)
                {
                    ClickItemDown(itembutton.gameObject);
                }
            }

        }

    }

	//初始化
    public void Init()
    {
        // Marks UI as open for the exploration controller; ClosePanel clears the flag.
        if (ExplorUIController.Instance != null)
        {
            ExplorUIController.Instance.IsOpenUI = true;
        }
		playerData = PLPGameContainer.Instance.plpPlayerData;

        FillPetIcon();
        // The item grid is rebuilt a frame later by coroutine, while pet slots are built at once
        // and the first one is selected.
        StartCoroutine("FillItemMov");
        PetIconClick(petGrid.GetChild(0).gameObject);

    }

    private void FillPetIcon()
    {
        // Destroy takes effect at frame end, so old slots still count as children for the rest of
        // this frame.
        for (int i = 0; i < petGrid.childCount; i++)
        {
            Destroy(petGrid.GetChild(i).gameObject);
        }
        // One slot per allowed battle pet: a limit of 6 with 4 pets gives four filled slots, then
        // two empty ones showing the wu child. Only filled slots get a UIPetButton, so empty ones
        // ignore clicks.
        for (int i = 0; i < playerData.petBattleLimit; i++)
        {
            if (i < playerData.petsBattle.Count)
            {
                PLPPetData data = playerData.petsBattle[i];

                Transform s = Instantiate(petTemp);
                s.gameObject.SetActive(true);

                UIPetButton b = s.gameObject.AddComponent<UIPetButton>();
                b.data = data;

                s.SetParent(petGrid);
                s.localScale = Vector3.one;
                s.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", data.ModelId);
                s.FindChild("nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(data.Nature);
                s.FindChild("txtlv").GetComponent<Text>().text = "Lv" + data.Level;
				// The team marker is keyed by the pet's index in petsBattle.
				if(playerData.IsInCurrTeam(i)){
					s.FindChild("team").gameObject.SetActive(true);
				}
            }
            else
            {
                Transform s = Instantiate(petTemp);
                s.gameObject.SetActive(true);
                s.SetParent(petGrid);
                s.localScale = Vector3.one;
                s.FindChild("wu").gameObject.SetActive(true);
            }
        }
    }
    public void PetIconClick(GameObject o)
    {
        // Clicking the selected pet again does nothing; otherwise the highlight moves and the
        // detail view is redrawn.
        if (o == currPetBut)
            return;
        if (currPetBut != null && o != currPetBut)
        {
            currPetBut.transform.FindChild("select").gameObject.SetActive(false);
        }
        currPetBut = o;
        o.transform.FindChild("select").gameObject.SetActive(true);

		ShowDetail(o.GetComponent<UIPetButton>().data);
    }
    public void ItemIconClick(GameObject o)
    {
        // Same reselection guard as for pets; empty slots have no UIItemButton and are ignored.
        if (o == currItemBut)
            return;


        if (o.GetComponent<UIItemButton>() == null)
            return;

        if (currItemBut != null && o != currItemBut)
        {
            currItemBut.transform.FindChild("select").gameObject.SetActive(false);
        }
        currItemBut = o;
        // The index is stored rather than the object because FillItemMov replaces every slot.
        currItemIndex = currItemBut.transform.GetSiblingIndex();

        o.transform.FindChild("select").gameObject.SetActive(true);
        currItemdata = o.GetComponent<UIItemButton>().itemdata;

    }


	IEnumerator SaveData()
    {
        yield return null;
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();
    }


	/// <summary>
	/// Requires a selected item with a count above zero. Types 1, 8 and 9 fall through to
	/// RemoveItem on success and consume one unit; every other type returns before that point,
	/// either with a message or through the return-to-map confirmation.
	/// </summary>
	public void UseItem(GameObject o){
		//没道具
		if (currItemBut == null||currItemdata==null)
		{
			return;
		}
		//数量为零
		if (currItemdata.Num == 0)
		{
			return;
		}
		
		//非道具
		if (currItemdata.Type == ItemType.HatchBall)
		{	
			PageTips.ShowTextTip(PLPTextContainer.GetText("00000203"));
			return;
		}


		//加HP MP 药剂
		if (currItemdata.Type == 1)
		{
			
			//增加的HP
			int addhp = currItemdata.Attr[0];
			//增加的MP
			int addmp = currItemdata.Attr[1];
			
			
			//满Hp，又加hp，和满mp，加mp 返回
			if(addhp>0){
				// Each stat is checked on its own: a potion that restores both HP and MP is
				// refused if either one is already full.
				if(currPetdata.HpNow>=currPetdata.HP)
				{
					PageTips.ShowTextTip("当前血量已满");
					return;
				}
			}
			if(addmp>0){
				if(currPetdata.MpNow>=currPetdata.MP)
				{
					PageTips.ShowTextTip("当前魔法值已满");
					return;
				}
			}
			
			//设计宠物药水
			if(addhp>0)
			{
				// The gain is capped at the maximum: HpNow 80, HP 100 and addhp 50 give 100.
				currPetdata.HpNow=Mathf.Clamp(currPetdata.HpNow+addhp,0,currPetdata.HP);
			}
			if(addmp>0)
			{
				currPetdata.MpNow=Mathf.Clamp(currPetdata.MpNow+addmp,0,currPetdata.MP);
			}
			
			//保存宠物数据
			PLPGameContainer.Instance.gameSaveData.SaveData_PetBattle();

			//更新图标
			ShowDetail(currPetdata);
			// Refreshes the pet icon in whichever scene's main UI exists; each guard tests the
			// scene manager but calls the matching UI controller.
			if (WorldSceneManager.Instance!=null) {
                WorldUIController.Instance.worldUiPanelMain.UpdatePetIcon();
			}
			if (CitySceneManager.Instance!=null) {
                CityUIController.Instance.cityMain.UpdatePetIcon();
			}
			if (ExplorSceneManager.Instance!=null) {
                ExplorUIController.Instance.explorUiPanelMain.UpdatePetIcon();
			}
		}
		//陷阱类型
		else if (currItemdata.Type == 8) {
			// Trap items need the exploration scene; Attr[0] is passed to AddExplorTrap, and a
			// false result stops before the unit is consumed.
			if(ExplorSceneManager.Instance==null){
				Debug.LogError("找不到ExplorSceneManager");
				return;
			}
			if(!ExplorSceneManager.Instance.AddExplorTrap(currItemdata.Attr[0])){
				PageTips.ShowTextTip(PLPTextContainer.GetText("00000205"));
				return;
			}
		}
		//传送类型
		else if (currItemdata.Type == 9) {
			// Type 9 also goes through AddExplorTrap with Attr[0]; on success it starts closing
			// the bag, and the unit is still consumed below.
			if(ExplorSceneManager.Instance==null){
				PageTips.ShowTextTip(PLPTextContainer.GetText("00000206"));
				return;
			}
			if(!ExplorSceneManager.Instance.AddExplorTrap(currItemdata.Attr[0])){
				PageTips.ShowTextTip(PLPTextContainer.GetText("00000205"));
				return;
			}

			ClosePanel();
		}
		//其他类型
		else
		{
			//返回大地图
			if(currItemdata.Id == 27000001){
				// This item id only works in the exploration scene; it is consumed in
				// ClickItemRetrunBigMap after the player confirms, not here.
				if(ExplorSceneManager.Instance==null){
					PageTips.ShowTextTip(PLPTextContainer.GetText("00000206"));
					return;
				}
				PageConfirm.ShowConfirm("确定要返回大地图",ClickItemRetrunBigMap,null);
				return;
			}

			//收集品
			if(currItemdata.Type == 4){
				PageTips.ShowTextTip(PLPTextContainer.GetText("00000207"));
				return;
			}

			PageTips.ShowTextTip(PLPTextContainer.GetText("00000206"));
			return;
		}
		
		//使用后的操作
		bool deleted=currItemBut.GetComponent<UIItemButton>().RemoveItem();
		
		//重新装配道具栏
		if(deleted){
			// The grid is rebuilt only when the stack ran out; otherwise RemoveItem has already
			// updated the slot's count.
			StartCoroutine("FillItemMov");
		}

	}
	//整理背包
	public void SortBag(){
		// Sorts the stored list and rebuilds the grid from it; currItemIndex keeps the same slot
		// position, not the same item.
		PLPGameContainer.Instance.plpPlayerData.SortBag();
		StartCoroutine("FillItemMov");
	}
	//点击返回大地图
	public void ClickItemRetrunBigMap(GameObject o){
		// Removes the whole entry whatever its Num, saves, sets explorResult to 3 and then leaves
		// exploration.
		PLPGameContainer.Instance.plpPlayerData.itemData.Remove(currItemdata);
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();
		PLPGameContainer.Instance.explorResult=3;
		ExplorSceneManager.Instance.GotoWorld(null);
	}
	//扔掉道具
	public void DelItem(GameObject o){
		
		//没道具
		if (currItemBut == null||currItemdata==null)
		{
			return;
		}
		//数量为零
		if (currItemdata.Num == 0)
		{
			return;
		}
		
		// Asks for confirmation; DelItemYes then removes one unit, so a stack is discarded one
		// unit per confirmation.
		PageConfirm.ShowConfirm(PLPTextContainer.GetText("00000202"),DelItemYes,null);
	}

	//确认扔掉
	public void DelItemYes(GameObject o)
	{
		// Removes one unit; the selected data is cleared and the grid rebuilt only when the stack
		// is gone.
		bool deleted=currItemBut.GetComponent<UIItemButton>().RemoveItem();
		//重新装配道具栏
		if(deleted){
			currItemdata=null;
			StartCoroutine("FillItemMov");
		}
	}

	/// <summary>
	/// 填充道具
	/// </summary>
	/// <returns>The item mov.</returns>
	private IEnumerator FillItemMov(){
		// The rebuild waits a frame, and the second wait lets FillItem's Destroy calls finish so
		// that GetChild indices refer only to the new slots.
		yield return null;
		
		FillItem ();
		
		yield return null;
		// Reselects the same slot, or the one before it when that slot is now empty. If slot 4
		// held the last unit of the fifth item, four items remain, slot 4 has no button, and slot
		// 3 is picked.
		if (PLPGameContainer.Instance.plpPlayerData.itemData.Count > 0) {
			if(itemGrid.GetChild(currItemIndex).GetComponent<UIItemButton>()!=null)
			{
				ItemIconClick(itemGrid.GetChild(currItemIndex).gameObject);
			}else{
				ItemIconClick(itemGrid.GetChild(currItemIndex-1).gameObject);
			}
		}
	}
	/// <summary>
	/// 填充道具 
	/// </summary>
	private void FillItem()
	{
		for(int i = 0; i < itemGrid.childCount; i++){
			Destroy (itemGrid.GetChild(i).gameObject);
		}
		// A slot is created for every index up to itemLimit and named by that index; only the
		// first itemData.Count slots get a UIItemButton, in list order.
		int totalCount = playerData.itemLimit;
		for(int i = 0; i < totalCount; i++){
			Transform s = Instantiate(itemTemp)as Transform;
			s.name = "" + i;
			s.transform.SetParent(itemGrid);
			s.transform.localScale = Vector3.one;
			s.gameObject.SetActive(true);
			
			// Icon, count and lock start hidden; UIItemButton.Init turns on what a filled slot
			// needs.
			s.FindChild("icon").gameObject.SetActive(false);
			s.FindChild("num").gameObject.SetActive(false);
			s.FindChild("lock").gameObject.SetActive(false);
			
			if(i<PLPGameContainer.Instance.plpPlayerData.itemData.Count)
			{
				UIItemButton uiitem = s.gameObject.AddComponent<UIItemButton>();
                uiitem.Init(PLPGameContainer.Instance.plpPlayerData.itemData[i]);
			}
		}
	}

	//点击显示物品tips
	public void ClickItemDown(GameObject o)
	{
		// Shows a tooltip keyed by the item Id; Update only calls this for objects that have a
		// UIItemButton.
		PageTips.ShowItemTip (o.GetComponent<UIItemButton>().itemdata.Id, o.transform.position);
	}
	//关闭显示物品tips
	public void ClickItemUp(GameObject o)
	{
		PageTips.Hide ();
	}

       /// <summary>
    /// 显示宠物详细信息
    /// </summary>
    /// <param name="data">Data.</param>
    public void ShowDetail(PLPPetData data)
    {
        currPetdata = data;

        //宠物数值
        txtName.text = data.Name;

        txtlv.text = "" + data.Level;
        txtPote.text = "" + data.PoteBase;

        // HP and MP are shown truncated to int, and the bars use the same ratio: 30 of 120 gives a
        // fill of 0.25.
        txtHP.text = (int)data.HpNow + "/" + (int)data.HP;
        txtMP.text = (int)data.MpNow + "/" + (int)data.MP;

        imageHP.fillAmount = ((int)data.HpNow) * 1f / ((int)data.HP) * 1f;
        imageMP.fillAmount = ((int)data.MpNow) * 1f / ((int)data.MP) * 1f;

        //模型
        if (modelRoot.childCount > 0)
        {
            // Only the first child is removed, so the model root holds a single pet model before
            // the new one is added.
            Destroy(modelRoot.GetChild(0).gameObject);
        }

        GameObject petObj = PLPResources.PLPGetUnit(data.ModelId);

        petObj.transform.parent = modelRoot;
        petObj.transform.localPosition = Vector3.zero;
        petObj.transform.localScale = Vector3.one;
        petObj.transform.localRotation = Quaternion.identity;
        // The model goes on the FX layer; modelCamera renders into a 256x256 texture, made on the
        // first call and reused, which the RawImage displays.
        PLPTools.SetObjLayer(petObj, "FX");

        if (modelCamera.targetTexture == null)
            modelCamera.targetTexture = new RenderTexture(256, 256, 1);
        modelImage.texture = modelCamera.targetTexture;


    }

	public static void ShowPanel(){
		// Reopening an existing panel stops its running coroutines and replays the show animation
		// instead of creating another panel.
		if (panelobj != null) {
			ExplorUIPanelBag p = panelobj.GetComponent<ExplorUIPanelBag>();
			p.StopAllCoroutines();
			p.GetComponent<Animator>().Play("show");
			return;
		}

		Transform canvas=GameObject.FindObjectOfType<Canvas>().transform;
		if (canvas == null) {
			return;
		}

		// The panel is loaded by name, parented to the first Canvas found and stretched to fill it
		// with zero offsets.
		RectTransform panel = PLPResources.PLPUIObj ("ExplorUIPanelBag");
		panel.SetParent (canvas);
		panel.localScale = Vector3.one;

		panel.anchorMin = Vector2.zero;
		panel.anchorMax = Vector2.one;
		panel.localPosition = Vector3.zero;
		panel.sizeDelta = Vector2.zero;
		
		panelobj = panel.gameObject;
	}
	/// <summary>
	/// Plays the hide animation, destroys the object after 0.5 s and clears the open flag set in
	/// Init.
	/// </summary>
	public void ClosePanel(){
		GetComponent<Animator>().Play ("hide");
		StartCoroutine (ClosePanelMov());
		if (ExplorUIController.Instance != null) {
			ExplorUIController.Instance.IsOpenUI = false;
		}
	}

	private IEnumerator ClosePanelMov(){
		yield return new WaitForSeconds(0.5f);
		Destroy (gameObject);
	}

}
