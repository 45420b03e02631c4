/*
 * Spawns the active team's pets on their saved grid cells, lets the player drag them between empty
 * front cells before the fight, and runs item capture of enemy pets. The static Init restarts
 * CreatePetObj. Update and DrapPet handle dragging until GameStart sets gamestart. CaptureStart
 * toggles a selection coroutine that marks enemies and stores the clicked one in captruePet.
 * CaptureRoundStart then consumes an item and rolls against the target's ResCap range; on success
 * AddPets stores an egg item and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PLPEntityBattle;
using PLPEntityPlayer;
using PLPEntityItem;
public class BattleCaptrue : MonoBehaviour {
	
	public static BattleCaptrue Instance;

	/// <summary>
	/// Pets spawned by CreatePetObj; only objects in this list can be picked up by Update and
	/// dragged.
	/// </summary>
	public List<GameObject> petObjs;
	/// <summary>
	/// Animators of the drop markers placed on cells with X below 2; GameStart fades and destroys
	/// them.
	/// </summary>
	public List<Animator> dropAreas = new List<Animator>();

	public BattleUnitController droppet;
	/// <summary>
	/// Once true, Update ignores clicks, so pets can no longer be dragged.
	/// </summary>
	public bool gamestart;
	/// <summary>
	/// Enemy chosen in CapturestartMove; CaptureRoundStartMov rolls against it and sets it back to
	/// null.
	/// </summary>
	public BattleUnitController captruePet;

	Animator playerunitAni;
	
	void Awake()
	{
		Instance = this;
	}
	void OnDisable()
	{
		// StopAllCoroutines below kills any running capture coroutine, so the flag is reset here;
		// otherwise the next Capturestart would only set captureCancel and no capture could begin.
		capureing = false;
		StopAllCoroutines ();
	}
	public static void Init(){
		Instance.StopAllCoroutines ();
		Instance.StartCoroutine (Instance.CreatePetObj ());
	}
	public IEnumerator CreatePetObj()
	{
		if (PLPGameContainer.Instance == null) {
			PLPGameContainer.CreateInstance();
		}

		if (playerunitAni != null) {
			playerunitAni.gameObject.SetActive(false);
		}


		BattleSceneManager.Instance.battleUnitsPlayer = new List<BattleUnitController>();
		// teamBattle[teamIndex] holds indices into petsBattle, one per slot, and a negative index
		// skips the slot; teamBattlePos[teamIndex] holds the matching [x, y] field cell under the
		// same slot index i.
		for (int i = 0; i<PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex].Count; i++)
		{
			int petindex = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
			if (petindex < 0) { continue;}
			PLPPetData unitdata = PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex];

			GameObject unitbase =  PLPResources.PLPGetUnit(unitdata.ModelId);
			
			petObjs.Add(unitbase);
			
			yield return null;
			
			petObjs[petObjs.Count-1].transform.parent = transform.parent;
			petObjs[petObjs.Count-1].name = unitdata.Name;
			
			List<int> postemp = PLPGameContainer.Instance.plpPlayerData.teamBattlePos[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
			petObjs[petObjs.Count-1].transform.position = BattleSceneManager.Instance.battleField.field[postemp[0],postemp[1]].transform.position;
			petObjs[petObjs.Count-1].transform.localRotation = Quaternion.identity;
			petObjs[petObjs.Count-1].transform.localEulerAngles = new Vector3(0f,90f,0f);
			
			// CapturestartMove tells sides apart by layer, so player pets must be on the Player
			// layer.
			PLPTools.SetObjLayer(petObjs[petObjs.Count-1],"Player");
			petObjs[petObjs.Count-1].tag = "Player";
			
			BattleUnitController conttrol = petObjs[petObjs.Count-1].AddComponent<BattleUnitController>();
			BattleSceneManager.Instance.battleUnitsPlayer.Add(conttrol);
			conttrol.Init(unitdata);
			conttrol.Start();
			conttrol.FindMyFrag();
			
			yield return null;
		}
		
		BattleFieldFrag[,] fields = BattleSceneManager.Instance.battleField.field;
		int fglx = fields.GetLength(0);
		int fgly = fields.GetLength(1);
		for (int firx =0; firx < fglx; firx++) {
			for(int firz =0; firz < fgly; firz++) {
				BattleFieldFrag fragtemp = fields[firx,firz];
				// Cells with X 0 or 1 are the drop zone; DrapPet accepts the same cells.
				if (fragtemp.X < 2) {
					GameObject tempo = PLPResources.PLPToolObj("droparea");
					tempo.transform.SetParent(fragtemp.transform);
					tempo.transform.localPosition = Vector3.zero;
					tempo.transform.localScale = Vector3.one;
					dropAreas.Add(tempo.GetComponent<Animator>());
					yield return null;
				}
			}
		}
		
		
		yield return new WaitForSeconds(1f);


		if (playerunitAni == null) {

			GameObject playerunit = PLPResources.PLPGetExplorPlayer("PLPPlayerUnit");
			playerunit.transform.FindChild("playerCam").gameObject.SetActive(false);

			playerunit.transform.parent = transform;
			playerunitAni = playerunit.GetComponent<Animator> ();
			
			PLPUnitController plpunitcontroller = playerunit.AddComponent<PLPUnitController>();

		}

		playerunitAni.transform.position = transform.FindChild ("playerstage").position + Vector3.up * 3f;
		playerunitAni.transform.eulerAngles = new Vector3 (0f, 90f, 0f);
		playerunitAni.gameObject.SetActive (true);

	}
	
	void Update()
	{
		if (gamestart) { return;}
		
		if (Input.GetMouseButtonDown(0)) {
			RaycastHit hit;
			if (Physics.Raycast(BattleCameraControlS.Instance.mainCa.ScreenPointToRay(Input.mousePosition),out hit))
			{
				if (petObjs.Contains(hit.collider.gameObject)) {
					StartCoroutine(DrapPet(hit.collider.gameObject));
				}
					
			}
		}
	}


	// Static
	public static void AddPets(BattleUnitController petunit)
	{
		print ("抓到宠物：" + petunit.Id + " ");
		// 加入道具
		if (PLPGameContainer.Instance.plpPlayerData.itemData.Count < PLPGameContainer.Instance.plpPlayerData.itemLimit) {

			// Each capture becomes its own entry with Num 1, built from the item named by the
			// pet's Egg; Attr holds the pet Id then Level, also written into the entity's Attr
			// string.
			PLPItemData itemdata = new PLPItemData();
			PLPItemDataEntity itementity = new PLPItemDataEntity();
			itementity.Clone(PLPGameContainer.Instance.versionContainer.GetItemDataEntityById(petunit.battleUnitData.Egg));
			itemdata.Init(itementity);
			itemdata.Num = 1;
			itemdata.Attr.Add(petunit.Id);
			itemdata.Attr.Add(petunit.Level);
			itementity.Attr = PLPTools.int2str(itemdata.Attr);
			PLPGameContainer.Instance.plpPlayerData.itemData.Add(itemdata);


			if (BattleSceneManager.Instance.enabled) {
				BattleSceneManager.Instance.gainitems.Add(itemdata);
			}
			
		}
		// Saving and UnitCaptrue run even when the bag was already at itemLimit and no egg was
		// added.
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();


		petunit.battleUnitEvent.UnitCaptrue ();
	}
	public static void RemovePets(BattleUnitController petunit)
	{
	}

	// Drap
	IEnumerator DrapPet(GameObject petobj)
	{
		Vector3 tempv = petobj.transform.position;
		Vector3 oripos = tempv;
		droppet = petobj.GetComponent<BattleUnitController>();

		droppet.enabled = false;
		
		droppet.OutOfFrag();
		
		RaycastHit hit;
		// While the button is held, only empty cells with X below 2 on movLayer become the target;
		// other hits keep the last one. The pet closes 40% of the gap per frame: 10 units away
		// becomes 6, then 3.6.
		while (Input.GetMouseButton(0))
		{
			if (Physics.Raycast(BattleCameraControlS.Instance.mainCa.ScreenPointToRay(Input.mousePosition),out hit,1000,BattleCameraControlS.Instance.movLayer))
			{
				BattleFieldFrag tempfrag = hit.collider.transform.GetComponent<BattleFieldFrag>();
				if(tempfrag.X<2 && tempfrag.objs.Count < 1) { tempv = hit.collider.transform.position;}
			}
			petobj.transform.position += (tempv - petobj.transform.position) * 0.4f;
			yield return null;
		}
		
		// On release a valid empty front cell takes the pet, and any other cell or no cell at all
		// sends it back to the cell where the drag began, enabled again.
		BattleFieldFrag dropfrag = Physics.Raycast(BattleCameraControlS.Instance.mainCa.ScreenPointToRay(Input.mousePosition),out hit,1000,BattleCameraControlS.Instance.movLayer) ? hit.collider.transform.GetComponent<BattleFieldFrag>() : null;
		if(dropfrag != null && dropfrag.X<2 && dropfrag.objs.Count < 1)
		{
			tempv = hit.collider.transform.position;
			petobj.transform.position = tempv;

			petobj.GetComponent<BattleUnitController>().enabled = true;
			petobj.GetComponent<BattleUnitEffect>().enabled = true;
			// Its own cell takes it back here: FindMyFrag skips the cell that the unit already holds.
			if (dropfrag == petobj.GetComponent<BattleUnitController>().battleUnitfragBase) dropfrag.AddObj(petobj);
			petobj.GetComponent<BattleUnitController>().FindMyFrag();
		}
		else
		{
			petobj.transform.position = oripos;

			petobj.GetComponent<BattleUnitController>().enabled = true;
			petobj.GetComponent<BattleUnitEffect>().enabled = true;
			petobj.GetComponent<BattleUnitController>().battleUnitfragBase.AddObj(petobj);
		}
	}

	// Game Start
	public void GameStart(GameObject o)
	{
		StartCoroutine (GameStartMov ());
	}
	IEnumerator GameStartMov()
	{
		yield return null;
		gamestart = true;
		foreach(Animator anitemp in dropAreas)
		{
			// The bool starts the hide animation; the 1 second delay on Destroy leaves it time to
			// play.
			Destroy(anitemp.gameObject,1f);
			anitemp.SetBool("show",false);
		}
		dropAreas = new List<Animator>();
		BattleSceneManager.GameStart ();
	}
	public void PutPetContinue(GameObject o)
	{
		
	}
	//Capture
	public static void CaptureStart()
	{
		if(Instance == null) { return;}
		Instance.Capturestart ();
	}
	/// <summary>
	/// True from the start of target selection until the roll ends or selection is left; while
	/// true, Capturestart cancels instead of starting.
	/// </summary>
	public bool capureing;
	private bool captureCancel;
	public void Capturestart()
	{
		if (!BattleSceneManager.Instance.initialized) {return;}
		
		if (capureing) {
			captureCancel = true;
		}
		else {
			StartCoroutine(CapturestartMove());
		}
	}
	IEnumerator CapturestartMove()
	{
		BattleSceneManager.Instance.bactionRate = 0f;
		capureing = true;
		captureCancel = false;
		if (BattleSceneManager.Instance.selectUnit != null && BattleSceneManager.Instance.selectUnit.selectSkillIndex > -1) {
			BattleSceneManager.Instance.selectUnit.SelectSkill(BattleSceneManager.Instance.selectUnit.selectSkillIndex );
		}
		yield return null;
		
		// Enemies are found by the Enemy layer; each gets the skillarea mask on its cell and its
		// click marker.
		List<BattleUnitController> enemypets = new List<BattleUnitController>();
		for (int i = 0;i<BattleSceneManager.Instance.battleUnits.Count;i++) {
			if (BattleSceneManager.Instance.battleUnits[i].gameObject.layer == LayerMask.NameToLayer("Enemy")) {
				BattleSceneManager.Instance.battleUnits[i].battleUnitfragBase.SetFieldFragMask("skillarea");
				BattleSceneManager.Instance.battleUnits[i].battleUnitEffect.SetUIClickOn();
				enemypets.Add(BattleSceneManager.Instance.battleUnits[i]);
			}
		}
		
		
		while (true) {
			BattleSceneManager.Instance.bactionRate = 0f;
			if (captureCancel) {
				// skillarea is removed from every cell; on a cell without it the removal changes
				// nothing.
				BattleFieldFrag[,] fields = BattleSceneManager.Instance.battleField.field;
				int glx = fields.GetLength(0);
				int gly = fields.GetLength(1);
				for (int x =0; x < glx; x++) {
					for(int z =0; z < gly; z++) {
						BattleFieldFrag u = fields[x,z];
						u.RemoveFieldFragMask("skillarea");
					}
				}
				foreach(BattleUnitController u  in enemypets) {
					u.battleUnitEffect.HideUIClick();
				}
				capureing  = false;
				break;
			}
			
			// Capture mode ends as soon as any unit has a skill selected.
			if (BattleSceneManager.Instance.selectUnit != null && BattleSceneManager.Instance.selectUnit.selectSkillIndex > -1) {
				BattleFieldFrag[,] fields = BattleSceneManager.Instance.battleField.field;
				int glx = fields.GetLength(0);
				int gly = fields.GetLength(1);
				for (int x =0; x < glx; x++) {
					for(int z =0; z < gly; z++) {
						BattleFieldFrag u = fields[x,z];
						u.RemoveFieldFragMask("skillarea");
					}
				}
				foreach(BattleUnitController u  in enemypets) {
					u.battleUnitEffect.HideUIClick();
				}
				capureing  = false;
				break;
			}
			RaycastHit hit;
			// Selection fires on mouse release over a movLayer cell, with the cell's first
			// occupant as candidate. An empty cell gives null, and null or a non-enemy keeps the
			// loop waiting.
			if (Input.GetMouseButtonUp(0) && Physics.Raycast(BattleCameraControlS.Instance.mainCa.ScreenPointToRay(Input.mousePosition),out hit,1000,BattleCameraControlS.Instance.movLayer))
			{
				BattleFieldFrag clickfrag  = hit.collider.GetComponent<BattleFieldFrag>();
				BattleUnitController clickunit = null;
				if (clickfrag.objs.Count > 0) {
					clickunit = clickfrag.objs[0].GetComponent<BattleUnitController>();
				}
				if ( enemypets.Contains(clickunit)) {
					BattleFieldFrag[,] fields = BattleSceneManager.Instance.battleField.field;
					int glx = fields.GetLength(0);
					int gly = fields.GetLength(1);
					for (int x =0; x < glx; x++) {
						for(int z =0; z < gly; z++) {
							BattleFieldFrag u = fields[x,z];
							u.RemoveFieldFragMask("skillarea");
						}
					}
					foreach(BattleUnitController u  in enemypets) {
						u.battleUnitEffect.HideUIClick();
					}
					captruePet = clickunit;
					// If a Player-layer unit is acting, the roll starts at once; otherwise
					// captruePet stays set, bactionRate stays 1 and capureing stays true until
					// CaptureRoundStart is called.
					BattleSceneManager.Instance.bactionRate = 1f;
					if (BattleSceneManager.Instance.actionUnit != null && BattleSceneManager.Instance.actionUnit.gameObject.layer == LayerMask.NameToLayer("Player")) {
						BattleSceneManager.Instance.bactionRate = 0f;
						CaptureRoundStart();
					}
					break;
				}
			}
			yield return null;
		}
	}
	public bool CaptureRoundStart()
	{
		if (captruePet == null) {
			return false;
		}

		StartCoroutine (CaptureRoundStartMov ());
		return true;
	}
	IEnumerator CaptureRoundStartMov()
	{
		// Consumes one from the last itemData entry whose Id is 27000000, removing the entry at 0;
		// with no such entry nothing is consumed and the roll still happens.
		for (int i = PLPGameContainer.Instance.plpPlayerData.itemData.Count - 1; i > -1; i--) {
			if (PLPGameContainer.Instance.plpPlayerData.itemData [i].Id == 27000000) {
				PLPGameContainer.Instance.plpPlayerData.itemData [i].Num -- ;
				if (PLPGameContainer.Instance.plpPlayerData.itemData [i].Num < 1) {
					PLPGameContainer.Instance.plpPlayerData.itemData.RemoveAt(i);
				}
				break;
			}
		}

		GameObject fx = (GameObject)Instantiate (PLPResources.SAOFXObj ("zhuabu"));
		fx.transform.position = captruePet.battleUnitBodyPart.UI.position;
		yield return new WaitForSeconds (1f);
		// rescap runs from ResCap[0] at 0 HP to ResCap[1] at full HP, or ResCap[0] alone with one
		// entry. Success needs Random.Range(0, 1000) above it: with ResCap [100, 900], full HP
		// needs 901 to 999, 0 HP needs 101 to 999.
		int mincap = captruePet.battleUnitData.ResCap[0];
		int maxcap = captruePet.battleUnitData.ResCap[Mathf.Min(1,captruePet.battleUnitData.ResCap.Count-1)];
		float rescap = captruePet.HPnow / captruePet.HP * (maxcap-mincap) + mincap ;
		print("捕捉几率 " + rescap);
		if (Random.Range (0,1000) > rescap) {
			AddPets(captruePet);
			// CaptureEnd is handed to the dialog as its callback in both outcomes.
			PageConfirm.ShowMessage_CapturePet(captruePet,CaptureEnd);
			captruePet = null;
		} else {
			PageConfirm.ShowMessage("抓捕失败",CaptureEnd);
			captruePet = null;
		}

		Destroy(fx);
		capureing = false;

		}
	public void CaptureEnd(GameObject o)
	{
		// Ends the acting unit's round and lowers the capture item count shown in the battle
		// panel.
		if (BattleSceneManager.Instance.actionUnit != null) {
			BattleSceneManager.Instance.actionUnit.battleUnitEvent.SkipRound();
		}



		BattleUIContoller.instance.panelBattle_SelectRoleInfo.zhuabuItemAmount -- ;
	}
	//Remove
	public void RemoveEnd(GameObject o)
	{
		if (droppet != null) {
			RemovePets(droppet);
		}
	}
}
