/*
 * Runs a shop panel that works in one of two modes: an item shop where goods are bought and bag
 * items are sold, and a pet shop where stored pets are inspected and sold in bulk. ShowPanel
 * instantiates the prefab, Awake caches the child widgets, and the caller then picks a mode with
 * InitItemShop or InitPetShop. Update eases the displayed gold toward the player's real gold and
 * routes raw mouse presses to the tip, selection and item handlers. Gold and inventory changes are
 * written straight to the shared player data, saved one frame later, and followed by a grid
 * rebuild that waits a frame for destroyed children to disappear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MainCityUIPanelShop : MonoBehaviour {

	public static GameObject panelobj;

	public Text goldNum;
	public Text txtShopName;
	public Text txtsellprice;

	public Text txtPetName;
	public Text txtPetPote;
	public Text txtPetDes;
	public Text txtPetSell;
	public Transform petdetail;
	public Transform peticon;
	public Transform skillIconRoot;

	public Transform pettemp;
	public Transform petgrid;

	public Transform But_XQ;

	public Transform itemGrid;
	public Transform itemtemp;


	public Transform goodGrid;
	public Transform goodtemp;

	/// <summary>
	/// Holds the icon child of a pet slot, not the slot itself; the slot's "select" marker is
	/// reached through its parent.
	/// </summary>
	private GameObject currPetBut;	// 选中的宠物图标
	private GameObject currItemBut;

	/// <summary>
	/// Set by BagItemPressDown and read by SellItem and SellItemYes; it is the data of the bag slot
	/// that is currently highlighted.
	/// </summary>
	public PLPItemData currItemdata;



	public PLPPetData currPetData;

	public List<int> goodIds = new List<int> ();	// 商城物品
	/// <summary>
	/// A snapshot of the player's pet storage taken in FillPet; slot names are indexes into this
	/// list, so it must stay unchanged until the grid is rebuilt.
	/// </summary>
	public List<PLPPetData> petstorageShow = new List<PLPPetData>();	// 可出售宠物
	/// <summary>
	/// petstorageShow indexes of the pets marked for sale; it is rebuilt empty on every FillPet.
	/// </summary>
	public List<int> petstorageSell = new List<int>();	// 出售名单

	public bool isInit;


	public PLPShopData shopData = new  PLPShopData ();




	/// <summary>
	/// All widget references are looked up by fixed hierarchy paths here, so renaming a child in
	/// the prefab breaks the panel at load.
	/// </summary>
	void Awake(){
		
		txtShopName = transform.FindChild ("root/itemshop/shopname").GetComponent<Text>();

		itemGrid = transform.FindChild ("root/itemshop/bagarea/mask/scroll/grid");
		itemtemp = transform.FindChild ("root/itemshop/bagarea/itemtemp");
		// The templates are hidden so that they never show as real entries; the fill methods clone
		// them and activate the clones.
		itemtemp.gameObject.SetActive (false);


		goodGrid = transform.FindChild ("root/itemshop/goodarea/area/area/goodarea");
		goodtemp = transform.FindChild ("root/itemshop/goodarea/goodtemp");
		goodtemp.gameObject.SetActive (false);

		goldNum = transform.FindChild ("root/gold/Text").GetComponent<Text> ();

		txtsellprice = transform.FindChild ("root/itemshop/sellprice").GetComponent<Text> ();

		// 出售按钮
		PLPEventTriggerListener.Get (
			transform.FindChild ("root/itemshop/butsell").gameObject).onClick = SellItem;

		PLPEventTriggerListener.Get (
			transform.FindChild ("root/close").gameObject).onClick = ClosePanel;
		
		// pet
		petdetail = transform.FindChild ("root/petshop/pet/data/detail");
		peticon = transform.FindChild ("root/petshop/pet/data/icon");
		skillIconRoot = transform.FindChild ("root/petshop/pet/data/skillArea");
		pettemp = transform.FindChild ("root/petshop/pet/pettemp");
		petgrid = transform.FindChild ("root/petshop/pet/petarea/area/grid");

		But_XQ = transform.FindChild ("root/petshop/pet/data/But_detail");

		txtPetName = transform.FindChild ("root/petshop/pet/data/name").GetComponent<Text> ();
		txtPetPote = transform.FindChild ("root/petshop/pet/data/pote").GetComponent<Text> ();
		txtPetDes = transform.FindChild ("root/petshop/pet/data/des").GetComponent<Text> ();
		txtPetSell = transform.FindChild ("root/petshop/pet/sellprice").GetComponent<Text> ();
	}

	/// <summary>
	/// Set by BuyItem and read by BuyItemYes, so BuyItemYes only works after BuyItem has run for
	/// the same good.
	/// </summary>
	public MainCityUIPanelShopGood currgoodInfo;



	void Start(){

	}


	/// <summary>
	/// The gold value on display, which trails the real gold so that changes roll up or down
	/// instead of jumping.
	/// </summary>
	public float tempgold;

	void Update(){
		// Closes half of the remaining gap every frame and snaps once the gap is below 1. Example:
		// real gold 100 and shown 0 gives 50, 75, 87.5, 93.75, 96.88, 98.44, 99.22, and then it
		// snaps to 100.
		tempgold += (PLPGameContainer.Instance.plpPlayerData.goldNum - tempgold) * 0.5f;
		if (Mathf.Abs (PLPGameContainer.Instance.plpPlayerData.goldNum - tempgold) < 1) {
			tempgold = PLPGameContainer.Instance.plpPlayerData.goldNum;
		}
		// 金币UI显示
		ShowGoldNum ();

		// 物品UI显示、移动等效果
		if (Input.GetMouseButtonUp (0)) {
			PointerEventData newPointerEventData = new PointerEventData (UnityEngine.EventSystems.EventSystem.current);
			newPointerEventData.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult> ();
			UnityEngine.EventSystems.EventSystem.current.RaycastAll (newPointerEventData, results);
			if (results.Count > 0) {
				// 此时点击的是背包栏
				// 如果是宠物id
				UIPetButton petButton = results [0].gameObject.GetComponentInParent<UIPetButton> ();
				if (petButton != null) {
					ClickPetIcon (petButton.gameObject);
				}

				// 如果是道具id
				UIItemButton itemButton = results [0].gameObject.GetComponentInParent<UIItemButton> ();
				if (itemButton != null) {
					BagItemPressDown (itemButton.gameObject);
				}
				ClickItemUp (null);

			}
		}
		// On press, a shop good starts its hold-to-show tip and a bag item shows its tip right
		// away; both tips are hidden by the release branch above.
		if (Input.GetMouseButtonDown (0)) {
			PointerEventData newPointerEventData = new PointerEventData (UnityEngine.EventSystems.EventSystem.current);
			newPointerEventData.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult> ();
			UnityEngine.EventSystems.EventSystem.current.RaycastAll (newPointerEventData, results);
			if (results.Count > 0) {
				// 此时点击的是背包栏 

				// 布局物品button
				if (results [0].gameObject.GetComponent<MainCityUIPanelShopGood>()!=null) {
					ClickGoodDown (results [0].gameObject);
				}

				// 如果是道具id
				UIItemButton itemButton = results [0].gameObject.GetComponentInParent<UIItemButton> ();
				if (itemButton != null) {
					ClickItemDown (itemButton.gameObject);
				}

			}

		}
	}



	#region 道具商店
	public void InitItemShop(int shopid){
		// 数据
		shopData = PLPVersionContainer.Instance.GetShopDataById (shopid);

		// Opening the item shop also hides the pet section, so the two modes share one panel.
		txtShopName.text = shopData.Name;

		// 显示道具商店
		transform.FindChild ("root/petshop").gameObject.SetActive (false);

		// 显示玩家金币
		tempgold = PLPGameContainer.Instance.plpPlayerData.goldNum;	// 直接显示，不要滚动
		txtsellprice.text = string.Empty;

		// 实际显示
		ShowUI ();

		ShowGoldNum ();

		// 显示p背包物品
		StartCoroutine("FillItemMov",0);

		// 显示商城物品
		FillGood();

	}
	#endregion

	#region 宠物商店
	public void InitPetShop(){
		// 显示宠物商店
		transform.FindChild ("root/petshop").gameObject.SetActive (true);

		FillPet ();

		// The detail button shows the full stat sheet only while it is held: press fills and shows
		// it, release hides it.
		PLPEventTriggerListener.Get (But_XQ.gameObject).onDown = OnDownXQ;
		PLPEventTriggerListener.Get (But_XQ.gameObject).onUp = OnUpXQ;

		txtsellprice.text = string.Empty;
	}
	#endregion

	#region 道具操作相关

	public void SortBag(){
		PLPGameContainer.Instance.plpPlayerData.SortBag ();

		// Rebuilds the bag after sorting and reselects slot 0, because the old selection no longer
		// matches its place.
		StartCoroutine("FillItemMov",0);
	}

	public void BagItemPressDown(GameObject o){

		// Pressing the slot that is already selected does nothing, so the price text and the
		// highlight stay as they are.
		if(o==currItemBut){
			return;
		}
		if(currItemBut!=null && o!=currItemBut){
			currItemBut.transform.FindChild ("select").gameObject.SetActive (false);
		}
		currItemBut = o;

		// 点击选中
		o.transform.FindChild ("select").gameObject.SetActive (true);

		currItemdata = o.GetComponent<UIItemButton>().itemdata;
		txtsellprice.text =currItemdata.SellPrice+string.Empty;
	}

	public void SellItem(GameObject o){
		// Selling needs a selected slot that holds an item with a nonzero count.
		if (currItemBut == null || currItemdata == null) {
			return;
		}
		if (currItemdata.Num == 0) {
			return;
		}
		SellItemYes (null);

	}

	public void SellItemYes(GameObject o){
		int price = currItemdata.SellPrice;

		// 记录
		int oldinex = int.Parse(currItemBut.name);

		txtsellprice.text = string.Empty;

		StartCoroutine( SellItemAni (price,oldinex));

		bool deleted = currItemBut.GetComponent<UIItemButton> ().RemoveItem ();

		// If RemoveItem reports true the slot is gone and the bag is rebuilt with a nearby slot
		// selected; otherwise the price shown is the same item's price again.
		if (deleted) {
			StartCoroutine("FillItemMov",oldinex);
		} else {
			txtsellprice.text = currItemdata.SellPrice+string.Empty;
		}
	}


	/// <summary>
	/// Plays the coin effect and credits and saves the gold only at the end, after about half a
	/// second, so the displayed gold starts rolling once the coin has landed.
	/// </summary>
	IEnumerator SellItemAni(int price,int oldinex){
		FX_UIImage_ClickScale.ShowFx (transform.FindChild ("root/itemshop/sellbg").GetComponent<Image> ());

		Transform tins = transform.FindChild ("FxCoin");
		Transform t= Instantiate (tins);
		t.parent = tins.parent;
		t.localPosition = tins.localPosition;
		t.localScale = tins.localScale;
		// A random rotation on each clone makes repeated sales look different from one another.
		t.localEulerAngles = new Vector3 (
			UnityEngine.Random.Range (0f, 360f),
			UnityEngine.Random.Range (0f, 360f),
			UnityEngine.Random.Range (0f, 360f)
		);
		t.GetComponent<Animator> ().Play ("show", 0, 0);
		// Waits one frame after restarting the animation before activating the clone.
		yield return null;

		t.gameObject.SetActive (true);
		GameObject o = PLPResources.PLPToolObj ("GoldCoin");
		o.transform.parent = t.transform;
		o.transform.localPosition = Vector3.zero;
		o.transform.localScale = Vector3.one;

		yield return new WaitForSeconds (0.5f);

		Destroy (t.gameObject);

		FX_UIImage_ClickScale.ShowFx (transform.FindChild ("root/gold").GetComponent<Image> ());

		// Only the real gold changes here; Update then rolls the displayed value up to it.
		PLPGameContainer.Instance.plpPlayerData.goldNum += price;
		PLPGameContainer.Instance.gameSaveData.SaveData_Player ();
	}

	/// <summary>
	/// Saves pets before the player record; it is always started through StartCoroutine so the save
	/// happens one frame later.
	/// </summary>
	IEnumerator SaveData(){
		yield return null;
		PLPGameContainer.Instance.gameSaveData.SaveData_Pet ();
		PLPGameContainer.Instance.gameSaveData.SaveData_Player ();
	}






	public void BuyItem(GameObject o){
		// 被买的物品
		currgoodInfo = o.GetComponentInParent<MainCityUIPanelShopGood>();

		// The good's data is found on a parent of the clicked buy button, because FillGood adds
		// the component to the good's root clone.
		int price = o.GetComponentInParent<MainCityUIPanelShopGood> ().data.Price;
		PLPItemDataEntity itemEntity = o.GetComponentInParent<MainCityUIPanelShopGood> ().data.ItemData;

		// 金钱判定
		if (PLPGameContainer.Instance.plpPlayerData.goldNum < price) {
			// 提示
			PageTips.ShowTextTip("金币不足");
			return;
		}

		// 物品栏判断
		if (PLPGameContainer.Instance.plpPlayerData.itemData.Count > PLPGameContainer.Instance.plpPlayerData.itemLimit-1 &&
			itemEntity.OverAdd == 0) {
			PageTips.ShowTextTip("物品栏已满");
			return;
		}

		// 可叠加判定
		if (PLPGameContainer.Instance.plpPlayerData.itemData.Count > PLPGameContainer.Instance.plpPlayerData.itemLimit-1 &&
			itemEntity.OverAdd == 1) {

			// 判定有无满足条件的可添加空位
			bool haveRoom = false;
			for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.itemData.Count; i++) {
				// id相同 && 有余量
				if (PLPGameContainer.Instance.plpPlayerData.itemData [i].Id == itemEntity.Id
					&&PLPGameContainer.Instance.plpPlayerData.itemData [i].Num < PLPGameContainer.Instance.plpPlayerData.itemData [i].MaxNum) {
					haveRoom = true;
					break;
				}
			}
			// 没位置
			if (!haveRoom) {
				PageTips.ShowTextTip("物品栏已满");
				return;
			}
		}
		BuyItemYes (null);
	}

	public void BuyItemYes(GameObject o){

		PLPItemData plpitemdata = new PLPItemData ();
		PLPGoodData currgoodData = currgoodInfo.data;
		plpitemdata.Init (currgoodData.ItemData);
		// The purchase quantity comes from the good, not from the item definition.
		plpitemdata.Num = currgoodData.Num;

		// 扣钱
		PLPGameContainer.Instance.plpPlayerData.goldNum -= currgoodData.Price;

		// 钱更改
		ShowGoldNum();
		FX_UIImage_ClickScale.ShowFx (transform.FindChild ("root/gold").GetComponent<Image> ());

		// 数据加入玩家
		PLPGameContainer.Instance.plpPlayerData.AddItem (plpitemdata);

		// goodLog keeps each good id once, with the most recently bought good first; a repeat
		// purchase moves its id to the front.
		if (PLPGameContainer.Instance.plpPlayerData.goodLog.Contains (currgoodData.Id)) {
			PLPGameContainer.Instance.plpPlayerData.goodLog.Remove (currgoodData.Id);
			PLPGameContainer.Instance.plpPlayerData.goodLog.Insert (0, currgoodData.Id);
		} else {
			PLPGameContainer.Instance.plpPlayerData.goodLog.Insert (0, currgoodData.Id);
		}



		// 过一帧保存，不然数据异常
		StartCoroutine("SaveData");


		// 刷新显示
		StartCoroutine("FillItemMov",0);
	}

	public void ShowGoldNum(){
		// Shows the eased value rounded, so amounts in the middle of a roll display as whole
		// numbers.
		goldNum.text = string.Empty + Mathf.RoundToInt(tempgold);
	}

	IEnumerator FillItemMov(int oldindex){
		// The first yield lets the current frame end before the rebuild.
		yield return null;
		FillItem ();
		// Destroy only takes effect at the end of the frame, so this wait makes sure GetChild
		// below sees the new slots and not the old ones.
		yield return null;

		if (PLPGameContainer.Instance.plpPlayerData.itemData.Count > 0) {
			// Clamps the old index to the last item. Example: after selling from slot 5 with 5
			// items left, slot 4 is selected.
			BagItemPressDown (itemGrid.GetChild(Mathf.Min(oldindex, PLPGameContainer.Instance.plpPlayerData.itemData.Count-1)).gameObject);
		}
	}

	/// <summary>
	/// 重新生成玩家物品栏（有物品的格子显示物品，其余显示空格子）
	/// </summary>
	void FillItem(){
		// 清空当前
		for (int i = 0; i < itemGrid.childCount; i++) {
			Destroy (itemGrid.GetChild (i).gameObject);
		}

		// Every slot up to itemLimit is created; only the first itemData.Count slots get a
		// UIItemButton, and the rest stay as empty slots with icon, count and lock hidden.
		for (int i = 0,max = PLPGameContainer.Instance.plpPlayerData.itemLimit; i < max; i++) {
			Transform t = GameObject.Instantiate (itemtemp);
			// The slot index is stored in the name, which SellItemYes later reads back with
			// int.Parse.
			t.name = string.Empty+ i;

			t.SetParent (itemGrid);
			t.transform.localScale = Vector3.one;
			t.gameObject.SetActive (true);
			t.FindChild ("icon").gameObject.SetActive (false);
			t.FindChild ("num").gameObject.SetActive (false);
			t.FindChild ("lock").gameObject.SetActive (false);

			if (i < PLPGameContainer.Instance.plpPlayerData.itemData.Count) {
				
				UIItemButton button = t.gameObject.AddComponent<UIItemButton>();
				button.Init (PLPGameContainer.Instance.plpPlayerData.itemData [i]);
			}
		}


	}




	void FillGood(){
		goodIds = new List<int> ();
		// Copies the shop's list, so later changes to goodIds do not touch shopData.
		goodIds.AddRange (shopData.Goods);

		for (int i = 0; i < goodIds.Count; i++) {
			Transform t = Instantiate (goodtemp);
			t.parent = goodGrid;
			t.localScale = Vector3.one;
			t.gameObject.SetActive (true);

			MainCityUIPanelShopGood good = t.gameObject.AddComponent<MainCityUIPanelShopGood> ();
			good.Init (goodIds[i]);
		}


		// Buy handlers are wired in a second pass over every child of the grid, after all goods
		// are created.
		for (int i = 0; i < goodGrid.childCount; i++) {
			PLPEventTriggerListener.Get (goodGrid.GetChild (i).FindChild ("root/buybut").gameObject).onClick = BuyItem;
		}

	}

	public void ClickGoodDown(GameObject o){
		StartCoroutine (ClickGoodDownMov (o));
	}

	/// <summary>
	/// Shows the good's tip on the first frame of a hold and keeps it only while the button stays
	/// down and the cursor moves less than one pixel; a drag or a release hides it.
	/// </summary>
	IEnumerator ClickGoodDownMov(GameObject o){
		int t = 0;
		Vector3 start = Input.mousePosition;

		// 点击相关
		while (Input.GetMouseButton (0)) {
			if ((Input.mousePosition - start).magnitude > 1) {
				break;
			}
			t++;
			if (t == 1) {
				PageTips.ShowGoodTip (o.GetComponent<MainCityUIPanelShopGood> ().data.ItemData.Id, o.transform.position);
			}
			yield return null;
		}
		ClickItemUp (o);
	}

	public void ClickItemDown(GameObject o){
		PageTips.ShowItemTip (o.GetComponent<UIItemButton> ().itemdata.Id, o.transform.position);
	}

	/// <summary>
	/// The argument is ignored; every call hides whatever tip is open.
	/// </summary>
	public void ClickItemUp(GameObject o){
		PageTips.Hide ();
	}

	#endregion


	#region 宠物操作相关

	public void FillPet(){
		// Clears the old slots and all selection and sale state, so every rebuild starts with
		// nothing marked and a total of zero.
		for (int i = 0; i < petgrid.childCount; i++) {
			Destroy (petgrid.GetChild (i).gameObject);
		}

		currPetData = null;
		currPetBut = null;
		txtPetSell.text = string.Empty;

		petsellgold = 0;

		petstorageSell = new List<int> ();
		petstorageShow = new List<PLPPetData> ();
		petstorageShow.AddRange(PLPGameContainer.Instance.plpPlayerData.petsStorage);


		// With no pets the "wu" child is shown and the details are cleared further down; the sell
		// button listener is only wired when there are pets.
		if (petstorageShow.Count < 1) {
			// 如果没有宠物
			transform.FindChild ("root/petshop/pet/wu").gameObject.SetActive (true);
		} else {
			// 添加出售监听
			PLPEventTriggerListener.Get (
				transform.FindChild ("root/petshop/pet/butsell").gameObject).onClick = ClickButSellPet;

			for (int i = 0; i < petstorageShow.Count; i++) {
				Transform t = Instantiate (pettemp);
				t.name = string.Empty + i;
				t.transform.parent = petgrid;
				t.transform.localScale = Vector3.one;
				t.gameObject.SetActive (true);
				// UIPetButton sits on the "icon" child, so a click lands on the icon, and its
				// parent's name gives the index into petstorageShow.
				UIPetButton petbut = t.FindChild ("icon").gameObject.AddComponent<UIPetButton> ();

				petbut.data = petstorageShow [i];

				// 卖出按钮
				PLPEventTriggerListener.Get (
					t.FindChild ("sell").gameObject).onClick = ClickPetSell;

				t.FindChild ("icon").gameObject.SetActive (true);
				t.FindChild ("lv").GetComponent<Text> ().text = "Lv" + petstorageShow [i].Level;
				t.FindChild ("select").gameObject.SetActive (false);
				t.FindChild ("sell/ok").gameObject.SetActive (false);

				t.FindChild ("icon").GetComponent<Image> ().sprite = PLPResources.PLPSpriteByType("Icon_Role",petstorageShow [i].ModelId );
				t.FindChild ("icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById (petstorageShow [i].Nature);
			}
		}

		if (petstorageShow.Count > 0) {
			// Selecting the first pet is deferred one frame so that the destroyed old slots are no
			// longer child 0.
			StartCoroutine("ClickPetIconOneMov");

		} else {
			ShowPetDetail (null);
		}
	}
	IEnumerator ClickPetIconOneMov(){
		yield return null;
		ClickPetIcon (petgrid.GetChild (0).FindChild ("icon").gameObject);
	}

	// 显示宠物详细
	public void ClickPetIcon(GameObject o){
		// The index comes from the slot name set in FillPet and is only valid for the current
		// petstorageShow.
		int index = int.Parse (o.transform.parent.name);

		if (currPetBut == null) {
			currPetBut = o;
		} 
		// Moves the highlight: the old slot's "select" is turned off before the new one is turned
		// on.
		if (currPetBut != o) {
			currPetBut.transform.parent.FindChild ("select").gameObject.SetActive (false);
			currPetBut = o;
		} 
		o.transform.parent.FindChild ("select").gameObject.SetActive (true);
		currPetData = petstorageShow [index];
		ShowPetDetail (currPetData);
	}

	public void ClickPetSell(GameObject o){
		int index = int.Parse (o.transform.parent.name);
		// The "ok" marker is the toggle state; its visibility decides whether this click adds the
		// pet to the sale list or removes it, and petsellgold is kept as a running total.
		if (o.transform.FindChild ("ok").gameObject.activeSelf) {
			o.transform.FindChild ("ok").gameObject.SetActive (false);
			petstorageSell.Remove (index);
			petsellgold -= PLPFunctionContainer.GetPetPrice (petstorageShow[index].Level, petstorageShow[index].Rarity);
		} else {
			o.transform.FindChild ("ok").gameObject.SetActive (true);
			petstorageSell.Add (index);
			petsellgold += PLPFunctionContainer.GetPetPrice (petstorageShow[index].Level, petstorageShow[index].Rarity);
		}


		txtPetSell.text = string.Empty+petsellgold;

	}
	public int petsellgold;//出售所获金币

	public void ClickButSellPet(GameObject o){
		// The confirmation only appears when at least one pet is marked.
		if (petstorageSell.Count < 1) {
			return;
		}
		PageConfirm.ShowConfirm (PLPTextContainer.GetText ("00000204"), ClickSellPetYes, null);
	}

	public void ClickSellPetYes(GameObject o){
		for (int i = 0; i < petstorageSell.Count; i++) {
			// Removes the storage entry that is the marked pet itself and stops.
			for (int j = 0; j < PLPGameContainer.Instance.plpPlayerData.petsStorage.Count; j++) {
				if (petstorageShow [petstorageSell [i]] == PLPGameContainer.Instance.plpPlayerData.petsStorage [j]) {
					PLPGameContainer.Instance.plpPlayerData.petsStorage.RemoveAt (j);
					break;
				}
			}
		}

		// The full total is credited before SaveData runs and before FillPet resets petsellgold to
		// zero; the animation only plays the coin effect.
		PLPGameContainer.Instance.plpPlayerData.goldNum += petsellgold;
		StartCoroutine(SellItemAni(0, -1));

		StartCoroutine("SaveData");
		FillPet ();
	}

	public void ShowPetDetail(PLPPetData data){
		// A null pet hides the icon, the level and every skill slot, and clears the texts.
		if (data == null) {
			peticon.FindChild ("icon").gameObject.SetActive (false);
			peticon.FindChild ("lv").gameObject.SetActive (false);
			txtPetName.text = string.Empty;
			txtPetPote.text = string.Empty;
			txtPetDes.text = string.Empty;

			for (int i = 0; i < skillIconRoot.childCount; i++) {
				skillIconRoot.GetChild (i).gameObject.SetActive (false);
			}

			return;
		}

		txtPetName.text = data.petName;
		txtPetPote.text = "潜力： " + data.PoteBase;
		txtPetDes.text = data.Desc;

		peticon.FindChild ("icon").gameObject.SetActive (true);
		peticon.FindChild ("lv").gameObject.SetActive (true);

		peticon.FindChild ("icon/icon").GetComponent<Image> ().sprite = PLPResources.PLPSpriteByType ("Icon_Role",data.ModelId);
		peticon.FindChild ("icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById (data.Nature);
		peticon.FindChild ("lv").GetComponent<Text> ().text = "Lv" + data.Level;

		// 技能显示
		for (int i = 0; i < skillIconRoot.childCount; i++) {
			skillIconRoot.GetChild (i).gameObject.SetActive (false);
		}

		// Skill entries start at index 1 and entry i goes into slot i-1, each entry being [skill
		// id, level]. Example: three entries fill slots 0 and 1 from entries 1 and 2.
		for (int i = 1; i < data.Skill.Count; i++) {
			BattleSkillData skillData = PLPGameContainer.Instance.versionContainer.GetBattleSkillDataById (data.Skill [i] [0]);

			Transform tf = skillIconRoot.GetChild (i-1);

			// The skill button component is reused if the slot already has one, so reselecting
			// pets does not stack components.
			UISkillButton skillbutton = tf.gameObject.GetComponent<UISkillButton> ();
			if (skillbutton == null) {
				skillbutton = tf.gameObject.AddComponent<UISkillButton> ();
			}
			skillbutton.skillData = skillData;
			skillbutton.skillLv = data.Skill [i] [1];

			// The slot is renamed to the skill id each time it is filled.
			tf.name = skillData.Id+string.Empty;
			tf.FindChild ("icon").GetComponent<Image> ().sprite = PLPResources.PLPUIBattleSkillIconSprite( skillData.Icon);
			tf.FindChild ("Text").GetComponent<Text> ().text = skillData.SkillName;

			PLPEventTriggerListener.Get (skillIconRoot.GetChild (i-1).gameObject).onDown = OnDownSkillIcon;
			PLPEventTriggerListener.Get (skillIconRoot.GetChild (i-1).gameObject).onUp = OnUpSkillIcon;

			skillIconRoot.GetChild (i - 1).gameObject.SetActive (true);
		}
	}

	public void OnDownSkillIcon(GameObject o){
		UISkillButton skillbutton = o.GetComponent<UISkillButton> ();
		PageTips.ShowSkillTip (skillbutton.skillData, skillbutton.skillLv, o.transform.position);
	}

	public void OnUpSkillIcon(GameObject o){
		PageTips.Hide ();
	}


	public void ShowDetail_XQ(){

		// Nothing is shown while no pet is selected, for example right after a bulk sale has
		// emptied the storage.
		if (currPetData == null) {
			return;
		}

		petdetail.FindChild ("name").GetComponent<Text> ().text = currPetData.Name;
		petdetail.FindChild ("lv").GetComponent<Text> ().text = "等级： <color=#ffffffff>" + currPetData.Level + "</color>";
		petdetail.FindChild ("naturetext").GetComponent<Text> ().text = "属性： <color=#ffffffff>" + PLPTools.GetNatrueName (currPetData.Nature) + "</color>";
		petdetail.FindChild ("natureicon").GetComponent<Image> ().sprite = PLPResources.GetNatureSpriteById (currPetData.Nature);

		// The stats are cast to int, which drops the fraction. Crit is a fraction shown as a
		// percent, so 0.15 shows as 15%.
		petdetail.FindChild ("Text (1)").GetComponent<Text> ().text = "物理攻击： <color=#ffffffff>" + (int)currPetData.AckP + "</color>";
		petdetail.FindChild ("Text (2)").GetComponent<Text> ().text = "魔法攻击： <color=#ffffffff>" + (int)currPetData.AckM + "</color>";
		petdetail.FindChild ("Text (3)").GetComponent<Text> ().text = "物理防御： <color=#ffffffff>" + (int)currPetData.DefP + "</color>";
		petdetail.FindChild ("Text (4)").GetComponent<Text> ().text = "魔法防御： <color=#ffffffff>" + (int)currPetData.DefM + "</color>";
		petdetail.FindChild ("Text (5)").GetComponent<Text> ().text = "命中： <color=#ffffffff>" + (int)currPetData.HitRate + "</color>";
		petdetail.FindChild ("Text (6)").GetComponent<Text> ().text = "暴击： <color=#ffffffff>" + currPetData.Crit.ToString("0%") + "</color>";
		petdetail.FindChild ("Text (7)").GetComponent<Text> ().text = "闪避： <color=#ffffffff>" + (int)currPetData.Avoid + "</color>";
		petdetail.FindChild ("Text (8)").GetComponent<Text> ().text = "潜力： <color=#ffffffff>" + (currPetData.PoteBase) + "</color>";

		petdetail.gameObject.SetActive (true);
	}

	public void OnDownXQ(GameObject o){
		ShowDetail_XQ ();
	}

	public void OnUpXQ(GameObject o){
		petdetail.gameObject.SetActive (false);
	}

	#endregion



	#region 显示
	public void OpenPetShop(){
		transform.FindChild("root/petshop").gameObject.SetActive (true);
		FillPet ();
	}

	public void OpenGoodShop(){
		transform.FindChild("root/petshop").gameObject.SetActive (false);
	}

	public void ClosePanel(GameObject o){
		#region 返回到大世界地图surface
		// Before closing, refreshes the world panel's text if that panel exists, so it reflects
		// changes made in the shop.
		if (FindObjectOfType<WorldUIPanelMain> () != null) {
			FindObjectOfType<WorldUIPanelMain> ().UpdateTxt ();
		}
		#endregion
			
		HideUI ();
	}

	void ShowUI(){
		gameObject.SetActive (true);
	}

	void HideUI(){
		StartCoroutine ("HideUIMov");
	}

	IEnumerator HideUIMov(){
		// The hide animation plays before the panel is destroyed; destroying the panel also ends
		// its running coroutines.
		GetComponent<Animator> ().Play ("hide");
		yield return new WaitForSeconds (0.5f);

		Destroy (gameObject);
	}

	#endregion

	public static void ShowPanel(){

		Transform t = FindObjectOfType<Canvas> ().transform;

		if (t == null) {
			return;
		}

		// 宠物主panel弹出
		RectTransform panel = PLPResources.PLPUIObj ("MainCityUIPanelShop") ;

		panel.SetParent (t);
		panel.localScale = Vector3.one;
		panel.anchorMin = Vector2.zero;
		panel.anchorMax = Vector2.one;
		panel.localPosition = Vector3.zero;
		panel.sizeDelta = Vector2.zero;
		// panelobj keeps the newest instance for static access; it is not cleared when the panel
		// destroys itself.
		panelobj = panel.gameObject;
	}
}
