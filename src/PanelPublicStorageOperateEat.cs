/*
 * Runs the feeding screen: it lists the player's type-4 items as buttons, keeps one selected, and
 * shows that item's mood and hunger effect after the pet's liked and hated food rules adjust a
 * copy of it. Clicks reach the buttons through a manual UI raycast in Update and then
 * BagItemPressDown. UseItem starts EatFxMov, which applies the adjusted values to the shared pet
 * data at once, then plays a timed animation with digit pop-ups and may raise a skill level;
 * FillItemMov rebuilds the item list when needed. One instance at a time is tracked in panelobj,
 * and closing saves, writes the pet back to the game container and destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelPublicStorageOperateEat : MonoBehaviour
{
	#region FIELD
	/// <summary>
	/// Holds the single open panel; ShowPanel reuses it instead of creating a second one.
	/// </summary>
	public static GameObject panelobj=null;


	public Transform itemgrid;
	public Transform itemtemp;
	public Transform itemWu;
	
	public Text txtPetName;
	public Text txtPetMood;
	public Text txtPetHunger;
	

	public Text txtItemName;
	public Text txtItemDes;
	public Text txtItemMood;
	public Text txtItemHunger;
	
	public GameObject currItemBut;
	/// <summary>
	/// currItemdata is the selected inventory entry; currItemFixdata is a clone with the like and
	/// hate adjustments, and it is what EatFxMov applies.
	/// </summary>
	public PLPItemData currItemdata;
	public PLPItemData currItemFixdata;

	public PLPPetData currPetdata;

	public List<PLPItemData> eatItem = new List<PLPItemData>();

	/// <summary>
	/// Local x offsets for the tens and units digit sprites in the number pop-ups.
	/// </summary>
	public float fshi = 20f;
	public float fge = 35f;

	public GameObject fx;
	public GameObject fxEat;
	public Transform fxmodelPet;
	public Transform fxmodelEat;
	public Transform fxEatUp;
	public Transform fxSkillUp;
	public Transform fxDetail;
	#endregion
	#region FUNCTION
	void Awake ()
	{
		// Every child is bound by path, so these paths must match the prefab hierarchy; the
		// template row and the empty-list marker start hidden.
		itemgrid = transform.FindChild("root/itemarea/mask/scroll/grid");
		itemtemp = transform.FindChild("root/itemarea/mask/scroll/temp");
		itemtemp.gameObject.SetActive(false);
		
		txtPetName = transform.FindChild("root/petarea/name").GetComponent<Text>();
		itemWu = transform.FindChild("root/itemarea/wu");
		itemWu.gameObject.SetActive(false);
		txtItemName = transform.FindChild("root/itemdetail/name").GetComponent<Text>();
		txtItemMood = transform.FindChild("root/itemdetail/m+h/mood").GetComponent<Text>();
		
		txtItemDes = transform.FindChild("root/itemdetail/des").GetComponent<Text>();
		txtItemHunger = transform.FindChild("root/itemdetail/m+h/hunger").GetComponent<Text>();
		
		fxDetail = transform.FindChild("root/petarea/fx");
		fxDetail.gameObject.SetActive(false);
		
		// fx holds the whole feeding animation and stays hidden until EatFxMov runs.
		fx = transform.FindChild("fx").gameObject;
		fx.SetActive(false);
		fxEat = transform.FindChild("fx/weiyang_2").gameObject;
		fxEatUp = transform.FindChild("fx/eat/weiyang_3");
		fxSkillUp = transform.FindChild("fx/skill");
		fxmodelPet = transform.FindChild("fx/model/modelpet");
		fxmodelEat = transform.FindChild("fx/model/modeleat");
	}	
	// Use this for initialization
	void Start ()
	{
		Init(PLPGameContainer.Instance.currPetdata);	
	}
	// Update is called once per frame
	void Update ()
	{
		// On mouse release, the topmost UI element under the pointer goes to BagItemPressDown,
		// which ignores anything that is not an item button.
		if (Input.GetMouseButtonUp (0)) {
			PointerEventData eventData = new PointerEventData (UnityEngine.EventSystems.EventSystem.current);
			eventData.position = new  Vector2 (Input.mousePosition.x, Input.mousePosition.y);
            
			List<RaycastResult> raycastResults = new List<RaycastResult> ();
			EventSystem.current.RaycastAll (eventData, raycastResults);
            
			if (raycastResults.Count > 0) {  
				BagItemPressDown(raycastResults[0].gameObject);
			}  
		}
        
		if (Input.GetMouseButtonDown (0)) {
			PointerEventData eventData = new PointerEventData (UnityEngine.EventSystems.EventSystem.current);
			eventData.position = new  Vector2 (Input.mousePosition.x, Input.mousePosition.y);
            
			List<RaycastResult> raycastResults = new List<RaycastResult> ();
			EventSystem.current.RaycastAll (eventData, raycastResults);
            
			if (raycastResults.Count > 0) {  
			}  
		}
		
		// Releasing the A key sets mood and hunger to 50 and refreshes the display.
		if (Input.GetKeyUp (KeyCode.A)) {
			currPetdata.MoodValue = 50;
			currPetdata.HungerValue = 50;
			ShowPetInfo(currPetdata);
		}
	}
	
	public void Init( PLPPetData data )
	{
		currPetdata = data;
		ShowPetInfo(currPetdata);
		
		// Started by name; the list is built a frame later inside FillItemMov.
		StartCoroutine("FillItemMov");
	}
	
	public void ShowPetInfo(PLPPetData data)
	{
		txtPetName.text = "" + data.Name;
		transform.FindChild("root/petarea/m+h").GetComponent<UIPublicMoodAndHunger>().Init(data.MoodValue,data.HungerValue);
	}
	
	/// <summary>
	/// Each LikeFood entry holds the item id at index 0; index 1 is the percent used for the skill
	/// roll in EatFxMov.
	/// </summary>
	public bool IsLikeFood(int id)
	{
		for(int i=0;i<currPetdata.LikeFood.Count;i++){
			if(id == currPetdata.LikeFood[i][0]){
				return true;
			}
		}
		return false;
	}
	
	public void ShowItemInfo(PLPItemData data)
	{

		// With no item, the detail area shows the empty-inventory message and hides the mood and
		// hunger row.
		if (data == null) {
			txtItemName.text = "";
			txtItemDes.text = "主人还没有获得食物喂养哦！ (⊙o⊙)";
			
			txtItemHunger.transform.parent.gameObject.SetActive(false);
			
			txtItemHunger.text = "";
			
			txtItemMood.text = "";
				return;
		}
		
		// The adjustments go on a clone, so the inventory entry's Attr values stay unchanged.
		currItemFixdata = new PLPItemData ();
		currItemFixdata.Clone (data);
		
		txtItemName.text = "" + currItemFixdata.Name;
		txtItemDes.text = "" + currItemFixdata.Des;
		txtItemHunger.transform.parent.gameObject.SetActive(true);
		
		// Liked food scales both values by 1.5 with rounding; for example, mood 10 and hunger 20
		// become 15 and 30.
		for(int i=0;i<currPetdata.LikeFood.Count;i++){
			if(currItemFixdata.Id == currPetdata.LikeFood[i][0]){
				currItemFixdata.Attr[0] = Mathf.RoundToInt(currItemFixdata.Attr[0] *1.5f);
				currItemFixdata.Attr[1] = Mathf.RoundToInt(currItemFixdata.Attr[1] *1.5f);
			}
		}
		
		// Hated food replaces the mood value with the entry's index 1 value; this runs after the
		// like pass, so hunger keeps any scaling.
		for(int i=0;i<currPetdata.HateFood.Count;i++){
			if(currItemFixdata.Id == currPetdata.HateFood[i][0]){
				currItemFixdata.Attr[0] = currPetdata.HateFood[i][1];
			}
		}
		
		// Only non-negative values need the plus sign; a negative number already prints its minus.
		if (currItemFixdata.Attr [0] >= 0) {
			txtItemMood.text = "+" + currItemFixdata.Attr [0];
		} else {
			txtItemMood.text = ""  + currItemFixdata.Attr [0];
		}
		
		txtItemHunger.text = "+" + currItemFixdata.Attr [1];
		
	}
	
	/// <summary>
	/// Clears both selection fields and returns the detail area to its empty state.
	/// </summary>
	public void CanelItem()
	{
		currItemdata = null;
		currItemFixdata = null;

		ShowItemInfo (null);
	}
	
	public void UseItem()
	{
		
		//防止心情饱腹满之后再喂吃的
		if(currItemdata ==null){
			return;
		}
		// When both bars are full, feeding is refused unless the item is liked food.
		if (currPetdata.MoodValue == 100 && currPetdata.HungerValue == 100 && IsLikeFood(currItemdata.Id) == false) {
			PageTips.ShowTextTip("心情或饱腹已满，请不要再喂食");
			return;
		}
		
		// StartCoroutine runs EatFxMov up to its first yield at once, so the pet values are
		// already updated when ShowPetInfo below runs, and currItemFixdata is read before any list
		// rebuild.
		StartCoroutine("EatFxMov");
		
		// A true result from RemoveItem rebuilds the item list, which reselects the first row or
		// shows the empty state.
		bool isfill = currItemBut.GetComponent<UIItemButton> ().RemoveItem ();

		if (isfill) {
			StartCoroutine("FillItemMov");	
		}

		ShowPetInfo (currPetdata);
	}
	
	System.Collections.IEnumerator EatFxMov()
	{
		// The adjusted values are applied at once and clamped to 0..100, and moodup and hunup hold
		// the actual change; for example, mood 90 with +15 gives 100 and moodup 10.
		int mood   = currItemFixdata.Attr[0];
		int hunger = currItemFixdata.Attr[1];
		int eatId  = currItemFixdata.Id;
		
		
		
		int tempmood = currPetdata.MoodValue;
		int temphun = currPetdata.HungerValue;
		
		currPetdata.MoodValue = Mathf.Clamp (currPetdata.MoodValue + mood, 0, 100);
		currPetdata.HungerValue = Mathf.Clamp (currPetdata.HungerValue + hunger, 0, 100);

		int moodup = currPetdata.MoodValue - tempmood;
		int hunup = currPetdata.HungerValue - temphun;
		
		// Hides all effect parts and removes the pet and food models left by an earlier feeding,
		// so they do not stack.
		fxmodelEat.gameObject.SetActive(false);
		fxEat.SetActive(false);
		fxEatUp.gameObject.SetActive(false);
		fxSkillUp.gameObject.SetActive(false);
		fxDetail.gameObject.SetActive(false);
		

		if(fxmodelPet.childCount >0)
		{
			Destroy(fxmodelPet.GetChild(0).gameObject);
		}
		if(fxmodelEat.FindChild("model") !=null)
		{
			Destroy(fxmodelEat.FindChild("model").gameObject);
		}
		GameObject pettemp = PLPResources.PLPGetUnit(currPetdata.ModelId);
		pettemp.SetActive(true);
		pettemp.transform.SetParent(fxmodelPet);
		pettemp.transform.localPosition = Vector3.zero;
		pettemp.transform.localRotation = Quaternion.identity;
		pettemp.transform.localScale = Vector3.one;
		
		PLPTools.SetObjLayer(pettemp,"FX");
		
		GameObject eattemp = PLPResources.PLPPickUpObj(currItemFixdata.Icon);
		eattemp.SetActive(true);
		// Named model so the next feeding can find and destroy it.
		eattemp.name = "model";
		eattemp.transform.SetParent(fxmodelEat);
		eattemp.transform.localPosition = Vector3.zero;
		eattemp.transform.localRotation = Quaternion.identity;
		eattemp.transform.localScale = Vector3.one;
		
		PLPTools.SetObjLayer(eattemp,"FX");
		
		fx.SetActive(true);
		
		// Timeline: after 1s the food model appears; 2s later it is hidden and fxEat plays; 2s
		// later the mood pop-up appears, then the hunger pop-up, then the skill roll.
		yield return new WaitForSeconds(1f);
		
		fxmodelEat.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(2f);
		eattemp.SetActive(false);
		fxEat.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);

		// The pop-up is a clone of fxEatUp, and the sign picks its up or down branch. Each digit
		// is a clone of the child named by that digit: a change of 15 clones up/1 at fshi and up/5
		// at fge, while 5 clones only up/5 at fge.
		Transform mooduptemp = (Transform)Instantiate(fxEatUp);
		mooduptemp.gameObject.SetActive(true);
		mooduptemp.SetParent(fxEatUp.parent);
		mooduptemp.localPosition = Vector3.zero;
		mooduptemp.localRotation = Quaternion.identity;
		mooduptemp.localScale = Vector3.one;
		
		if(moodup >=0){
			mooduptemp.FindChild("up").gameObject.SetActive(true);
			mooduptemp.FindChild("up/kaixin").gameObject.SetActive(true);
			
			int ge = moodup % 10;
			int shi = moodup / 10;
			if(shi>0){
				
				Transform shitemp = (Transform)Instantiate(mooduptemp.FindChild("up/"+shi));
				shitemp.gameObject.SetActive(true);
				shitemp.SetParent(mooduptemp.FindChild("up/"+shi+"").parent);
				shitemp.localPosition = new Vector3(fshi,0,0);
				shitemp.localRotation = Quaternion.identity;
				shitemp.localScale = Vector3.one;
				
				Transform getemp = (Transform)Instantiate(mooduptemp.FindChild("up/"+ge));
				getemp.gameObject.SetActive(true);
				getemp.SetParent(mooduptemp.FindChild("up/"+ge+"").parent);
				getemp.localPosition =  new Vector3(fge,0,0);
				getemp.localRotation = Quaternion.identity;
				getemp.localScale = Vector3.one;
				
			}else{
				Transform getemp = (Transform)Instantiate(mooduptemp.FindChild("up/"+ge+""));
				getemp.gameObject.SetActive(true);
				getemp.SetParent(mooduptemp.FindChild("up/"+ge+"").parent);
				getemp.localPosition = new Vector3(fge,0,0);
				getemp.localRotation = Quaternion.identity;
				getemp.localScale = Vector3.one;
			}
		}else{
			mooduptemp.FindChild("down").gameObject.SetActive(true);
			mooduptemp.FindChild("down/bukaixin").gameObject.SetActive(true);
			
			// Digits come from the absolute value; for example, -12 clones down/1 and down/2.
			int ge = Mathf.Abs(moodup) % 10;
			int shi  = Mathf.Abs(moodup) / 10;
			if(shi>0){
				
				Transform shitemp = (Transform)Instantiate(mooduptemp.FindChild("down/"+shi+""));
				shitemp.gameObject.SetActive(true);
				shitemp.SetParent(mooduptemp.FindChild("down/"+shi+"").parent);
				shitemp.localPosition = new Vector3(fshi,0,0);
				shitemp.localRotation = Quaternion.identity;
				shitemp.localScale = Vector3.one;
				
				Transform getemp = (Transform)Instantiate(mooduptemp.FindChild("down/"+ge+""));
				getemp.gameObject.SetActive(true);
				getemp.SetParent(mooduptemp.FindChild("down/"+ge+"").parent);
				getemp.localPosition = new Vector3(fge,0,0);
				getemp.localRotation = Quaternion.identity;
				getemp.localScale = Vector3.one;
				
			}else{
				Transform getemp = (Transform)Instantiate(mooduptemp.FindChild("down/"+ge+""));
				getemp.gameObject.SetActive(true);
				getemp.SetParent(mooduptemp.FindChild("down/"+ge+"").parent);
				getemp.localPosition = new Vector3(fge,0,0);
				getemp.localRotation = Quaternion.identity;
				getemp.localScale = Vector3.one;
			}
			
		}
		// Destroyed after 1.5s, before the 2s wait ends, so it is gone when the hunger pop-up
		// appears.
		Destroy(mooduptemp.gameObject,1.5f);
		yield return new WaitForSeconds(2f);
		
		Transform hunuptemp = (Transform)Instantiate(fxEatUp);
		hunuptemp.gameObject.SetActive(true);
		hunuptemp.SetParent(fxEatUp.parent);
		hunuptemp.localPosition = Vector3.zero;
		hunuptemp.localRotation = Quaternion.identity;
		hunuptemp.localScale = Vector3.one;
		
		// Only a non-negative hunger change gets an up branch and digits.
		if(hunup >=0){
			hunuptemp.FindChild("up").gameObject.SetActive(true);
			hunuptemp.FindChild("up/wei").gameObject.SetActive(true);
			
			int ge = hunup % 10;
			int shi = hunup / 10;
			if(shi>0){
				
				Transform shitemp = (Transform)Instantiate(hunuptemp.FindChild("up/"+shi));
				shitemp.gameObject.SetActive(true);
				shitemp.SetParent(hunuptemp.FindChild("up/"+shi+"").parent);
				shitemp.localPosition = new Vector3(fshi,0,0);
				shitemp.localRotation = Quaternion.identity;
				shitemp.localScale = Vector3.one;
				
				Transform getemp = (Transform)Instantiate(hunuptemp.FindChild("up/"+ge));
				getemp.gameObject.SetActive(true);
				getemp.SetParent(hunuptemp.FindChild("up/"+ge+"").parent);
				getemp.localPosition =  new Vector3(fge,0,0);
				getemp.localRotation = Quaternion.identity;
				getemp.localScale = Vector3.one;
				
			}else{
				Transform getemp = (Transform)Instantiate(hunuptemp.FindChild("up/"+ge+""));
				getemp.gameObject.SetActive(true);
				getemp.SetParent(hunuptemp.FindChild("up/"+ge+"").parent);
				getemp.localPosition = new Vector3(fge,0,0);
				getemp.localRotation = Quaternion.identity;
				getemp.localScale = Vector3.one;
			}
		}
		
		Destroy(hunuptemp.gameObject,1.5f);
		
		yield return new WaitForSeconds(2f);
		
		// 有可能会升级技能
		bool isUpSkill = false;
		// Only the first liked entry that matches the item is used, because of the break below.
		for(int i=0;i<currPetdata.LikeFood.Count;i++){
			if(eatId == currPetdata.LikeFood[i][0]){
				if(currPetdata.Skill.Count > 1){
					// Integer Range excludes its upper bound and starts at 1 here, so the skill at
					// index 0 is never picked and the pet needs at least two skills.
					int ran =UnityEngine.Random.Range(1,currPetdata.Skill.Count);
					int currlv = currPetdata.Skill[ran][1];
					// The chance falls by 0.3 per level above 1: a like value of 80 gives 0.8 at
					// level 1 and 0.5 at level 2. At level 4 it is -0.1, so the roll never
					// succeeds.
					float shengjiran = currPetdata.LikeFood[i][1]/100.0f - (currlv -1)*0.3f;
					print("技能索引 " + ran + ", 几率" + shengjiran);
					
					float shengjirantemp = UnityEngine.Random.Range(0f,1f);
					print("随机几率 " + shengjirantemp);
					if(shengjirantemp < shengjiran){
						//这里升级
						BattleSkillData data = PLPGameContainer.Instance.versionContainer.GetBattleSkillDataById(currPetdata.Skill[ran][0]);
						// The level cap is checked only after a successful roll; at the cap
						// nothing changes.
						if(currlv < data.LevelLimit){
							isUpSkill = true;
							currPetdata.Skill[ran][1]++;
							fxSkillUp.FindChild("icon/icon").GetComponent<Image>().sprite = PLPResources.PLPUIBattleSkillIconSprite(data.Icon);
							fxSkillUp.FindChild("icon/Text").GetComponent<Text>().text = data.SkillName;
							
							fxSkillUp.FindChild("txt").GetComponent<Text>().text = "" + currPetdata.Skill[ran][1];
							
							fxSkillUp.gameObject.SetActive(true);
						}
					}
				}
				break;
			}
		}
		
		// The skill-up display gets an extra 2s only when an upgrade happened.
		if(isUpSkill){ yield return new WaitForSeconds(2f); }

		fx.SetActive(false);
		fxDetail.gameObject.SetActive(true);
		ShowPetInfo(currPetdata);
	}
	
	System.Collections.IEnumerator FillItemMov()
	{
		// The second yield lets the rows destroyed in FillItem disappear, because Destroy waits
		// until the end of the frame, so GetChild(0) returns a newly built row.
		yield return null;
		FillItem();
		yield return null;
		if (eatItem.Count > 0) {
			BagItemPressDown (itemgrid.GetChild (0).gameObject);
		} else {
			currItemdata = null;
			ShowItemInfo(null);
		}
	}
	
	void FillItem ()
	{
		for (int i=0; i< itemgrid.childCount; i++) {
			Destroy (itemgrid.GetChild (i).gameObject);
		}
		
		// Loads all items of type 4 and clears the selection, so BagItemPressDown accepts the
		// first row again.
		eatItem = PLPGameContainer.Instance.plpPlayerData.GetPLPItemDataByType (4);
		currItemBut = null;
		currItemdata = null;
		
		int num = eatItem.Count;
		
		if (num == 0) {
			
			// An empty list shows the itemWu marker and builds no rows.
			itemWu.gameObject.SetActive(true);
			return;
		}
		
		for (int i = 0; i<num; i++) {
			

			
			// Each row is a copy of the hidden template, named by its index; its icon, num and
			// like children start hidden, and like is shown for liked food.
			Transform temp = (Transform)Instantiate (itemtemp);
			temp.name = "" + i;
			temp.transform.parent = itemgrid;
			temp.transform.localScale = Vector3.one;
			temp.gameObject.SetActive (true);
			
			temp.FindChild("icon").gameObject.SetActive(false);
			temp.FindChild("num").gameObject.SetActive(false);
			temp.FindChild("like").gameObject.SetActive(false);
			if(IsLikeFood(eatItem[i].Id) == true){ 
				temp.FindChild("like").gameObject.SetActive(true);
			}
			
			if (i < eatItem.Count) {
				// The UIItemButton added here is what BagItemPressDown and the raycast path look
				// for.
				UIItemButton but = temp.gameObject.AddComponent<UIItemButton>();
				but.Init (eatItem[i]);
			}
			
		}
		
	}
	
	public  void BagItemPressDown (GameObject o)
	{
		
		// Clicking the button that is already selected does nothing, and so does clicking anything
		// without a UIItemButton.
		if (o == currItemBut) {
			return;
		}
		
		if (o.GetComponent<UIItemButton> () == null) {
			return;
		}
		
		// Moves the select highlight from the old button to the new one, then shows the new item's
		// adjusted info.
		if (currItemBut != null && o != currItemBut) {
			currItemBut.transform.FindChild ("select").gameObject.SetActive (false);
		}
		
		currItemBut = o;
		o.transform.FindChild ("select").gameObject.SetActive (true);
		currItemdata = o.GetComponent<UIItemButton> ().itemdata;
		
		ShowItemInfo (currItemdata);
	}
	
	public void ClickItemDown (GameObject o)
	{
		
		PageTips.ShowItemTip (o.GetComponent<UIItemButton> ().itemdata.Id, o.transform.position);
	}
	public void ClickItemUp (GameObject o)
	{
		
		PageTips.Hide ();
	}
	#endregion
	
	#region PUBLIC PANEL CONTROLLER
	
	/// <summary>
	/// If a panel already exists, its coroutines are stopped and its show animation is replayed
	/// instead of creating another.
	/// </summary>
	public static void ShowPanel()
	{
		// Once the panel has been destroyed, Unity's equality makes panelobj compare equal to
		// null, so a new panel is built.
		if (panelobj != null) {
			PanelPublicStorageOperateEat ctrl = panelobj.GetComponent<PanelPublicStorageOperateEat>();
			ctrl.StopAllCoroutines();
			ctrl.GetComponent<Animator>().Play("show");
			return;
		}
		// A new panel is parented under the first Canvas found and stretched to fill it.
		Transform uiroot = FindObjectOfType<Canvas>().transform;
		if (uiroot == null) {
			return;
		}
		RectTransform panel = PLPResources.PLPUIObj("PanelPublic_StorageOperate_eat");
		
		panel.SetParent (uiroot);
		panel.localScale = Vector3.one;
		panel.anchorMin = Vector2.zero;
		panel.anchorMax = Vector2.one;
		panel.localPosition = Vector3.zero;
		panel.sizeDelta = Vector2.zero;
		PanelPublicStorageOperateEat.panelobj = panel.gameObject;
	}
	
	public void ClosePanel()
	{
		// Pet and player data are saved before the hide animation starts.
		PLPGameContainer.Instance.gameSaveData.SaveData_Pet();
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();
		
		GetComponent<Animator>().Play("hide");
		StartCoroutine(ClosePanelMov());
	}
	System.Collections.IEnumerator ClosePanelMov()
	{
		// Writes the pet back to the container and refreshes whichever related panels are open,
		// then waits 0.5s for the hide animation before destroying the panel.
		PLPGameContainer.Instance.currPetdata = currPetdata;
		if (PanelPublic_StorageOperate.panelobj != null) {
			PanelPublic_StorageOperate.panelobj.GetComponent<PanelPublic_StorageOperate>().ReShowFromEat();
		}
		if(PanelPublic_TeamConfig.panelobj != null)
		{
			PanelPublic_TeamConfig.panelobj.GetComponent<PanelPublic_TeamConfig>().ShowDetail(PLPGameContainer.Instance.currPetdata);
		}
		
		yield return new WaitForSeconds (0.5f);
		Destroy (gameObject);
	}
	
	#endregion
}
