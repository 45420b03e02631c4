/*
 * Runs the team-setup screen. It lists the owned battle pets, shows the chosen pet's stats,
 * rendered model and skills, and edits which pets sit in each team's slots and where each slot
 * stands on a 2-row by 4-column formation grid. All state lives in the shared player data from
 * PLPGameContainer. Each team slot in teamBattle holds an index into petsBattle, and a negative
 * value marks an empty slot. teamBattlePos holds the [row, column] cell for each slot. Every edit
 * writes to that data, rebuilds the affected icons through FillTeamIcon, FillPetIcon or FillRaid,
 * saves the player data, and then refreshes the battle and rest buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SampleClassLibrary;

public class PanelPublic_TeamConfig : MonoBehaviour
{
	/// <summary>
	/// Single-instance guard: ShowPanel returns early while this holds a panel object.
	/// </summary>
	public static GameObject panelobj;

	/// <summary>
	/// Set by Init so that Start skips initialisation when Init has already run.
	/// </summary>
	public bool isInited;
	public RectTransform petTeamIns;
	public RectTransform petLeftIns;
	public RectTransform expbar;

	public RectTransform petTeamRoot, petLeftRoot;

	public RectTransform dragicon;

	public RectTransform skillIconRoot;

	public RectTransform petdetail;
	public RectTransform But_XQ;
	
	public Transform teamGrid, teamPetTemp, teamSelect;
	public Text txtTeamName;

	public GameObject currButPet;
	public Transform petGrid, petTemp;
	/// <summary>
	/// Sibling index of the selected pet cell in petGrid. FillPetIcon adds cells in petsBattle
	/// order, so the cell index is compared directly against teamBattle entries.
	/// </summary>
	public int petSelectIndex;
	public Transform petSkillGrid;
	
	public Transform petModelRoot,petMH;

	public GameObject butBattle, butRest;
	
	public Camera petModelCamera;
	public Text txtPetName;
	public Text txtPetLv, txtPetPote, txtPetHp, txtPetMp, txtPetExp, txtPetAckM, txtPetAckP, txtPetDefP, txtPetDefM, txtPetRate, txtPetMiss, txtPetCrit;

	public Image imagePetHp, imagePetMp, imagePetExp;
	public RawImage imagePetModel;

	public Transform modelRoot;
	public Transform expdown;
	public Transform moodandhunger;
	public PLPPetData currTeamPetData = new PLPPetData();
	public PLPPetData currPetData;
	public RawImage modelImage;

	/// <summary>
	/// Selected left-list and team-slot names parsed to ints, with -1 meaning nothing selected.
	/// TeamSelect uses the two-digit team*10+slot form.
	/// </summary>
	public int leftSelect = -1;
	public int TeamSelect = -1;

	public PLPPlayerData playerData;
	/// <summary>
	/// Caches the child widgets by fixed hierarchy paths, so renaming any of these children breaks
	/// the lookups. It also hides the templates and the popups.
	/// </summary>
	void Awake()
	{
		txtTeamName = transform.FindChild("root/Area_Team/name").GetComponent<Text>();
		teamPetTemp = transform.FindChild("root/Area_Team/temp");
		teamGrid = transform.FindChild("root/Area_Team/grid");
		
		teamSelect = transform.FindChild("root/Area_Team/select");
		teamPetTemp.gameObject.SetActive(false);
		teamSelect.gameObject.SetActive(false);
		
		petGrid = transform.FindChild("root/Area_Pet/view/mask/grid");
		petTemp = transform.FindChild("root/Area_Pet/temp");
		petTemp.gameObject.SetActive(false);

		txtPetName = transform.FindChild("root/Area_Page1/txtname").GetComponent<Text>();
		txtPetLv = transform.FindChild("root/Area_Page1/txtlv").GetComponent<Text>();
		txtPetPote = transform.FindChild("root/Area_Page1/txtpote").GetComponent<Text>();
		txtPetHp = transform.FindChild("root/Area_Page1/txthp").GetComponent<Text>();
		txtPetMp = transform.FindChild("root/Area_Page1/txtmp").GetComponent<Text>();
		txtPetExp = transform.FindChild("root/Area_Page1/txtexp").GetComponent<Text>();
		txtPetAckP = transform.FindChild("root/Area_Page1/txtackp").GetComponent<Text>();
		txtPetAckM = transform.FindChild("root/Area_Page1/txtackm").GetComponent<Text>();
		txtPetDefP = transform.FindChild("root/Area_Page1/txtdefp").GetComponent<Text>();
		txtPetDefM = transform.FindChild("root/Area_Page1/txtdefm").GetComponent<Text>();
		txtPetRate = transform.FindChild("root/Area_Page1/txtrate").GetComponent<Text>();
		txtPetMiss = transform.FindChild("root/Area_Page1/txthide").GetComponent<Text>();
		txtPetCrit = transform.FindChild("root/Area_Page1/txtcrit").GetComponent<Text>();
		imagePetHp = transform.FindChild("root/Area_Page1/bar_hp").GetComponent<Image>();
		imagePetMp = transform.FindChild("root/Area_Page1/bar_mp").GetComponent<Image>();
		imagePetExp = transform.FindChild("root/Area_Page1/bar_exp").GetComponent<Image>();
		imagePetModel = transform.FindChild("root/Area_Page1/model").GetComponent<RawImage>();
		petModelRoot = transform.FindChild("root/Area_Page1/modelroot/camera/model");
		petModelCamera = transform.FindChild("root/Area_Page1/modelroot/camera").GetComponent<Camera>();
		petMH = transform.FindChild("root/Area_Page1/m+h");

		petSkillGrid = transform.FindChild("root/Area_Page1/skillArea");

		butBattle = transform.FindChild("root/Area_Page1/But_battle").gameObject;
		butRest = transform.FindChild("root/Area_Page1/But_rest").gameObject;
		
		dragicon = transform.FindChild("root/Area_Page2/dragicon").GetComponent<RectTransform>();
		dragicon.gameObject.SetActive(false);
	}


	// Use this for initialization
	void Start()
	{
		if (!isInited) {
			Init();
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Mouse-up handler: runs a UI raycast and, if the topmost hit sits under a UIPetButton,
		// selects that pet. Empty cells get no UIPetButton, so clicks on them are ignored.
		if (Input.GetMouseButtonUp(0)){
			//UI射线检测
			PointerEventData eventData = new PointerEventData(EventSystem.current);
			eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			List<RaycastResult> list = new List<RaycastResult>();
			EventSystem.current.RaycastAll(eventData, list);
			//如果拾取到
			if (list.Count > 0){
				if(list[0].gameObject.GetComponentInParent<UIPetButton>()!=null){

					ClickPet(list[0].gameObject.GetComponentInParent<UIPetButton>());
				}
				
			}
		}
		// Mouse-down on a skill icon opens its tip. OnDownSkillIconMov closes the tip on release.
		if (Input.GetMouseButtonDown(0)){
			//UI射线检测
			PointerEventData eventData = new PointerEventData(EventSystem.current);
			eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			List<RaycastResult> list = new List<RaycastResult>();
			EventSystem.current.RaycastAll(eventData, list);
			//如果拾取到
			if (list.Count > 0){
				if(list[0].gameObject.GetComponentInParent<UISkillButton>()!=null){
					
					OnDownSkillIcon(list[0].gameObject.GetComponentInParent<UISkillButton>().gameObject);
				}
				
				
				
			}
		}
	}

	public void Show()
	{

	}

	public void Hide()
	{


	}

	/// <summary>
	/// Must run before any other method, because they all read playerData. The pet grid is filled
	/// before the team icons because FillTeamIcon updates the pet cells' team markers, and the
	/// first cell is then selected to fill the detail page.
	/// </summary>
	public void Init()
	{
		playerData = PLPGameContainer.Instance.plpPlayerData;
		isInited = true;
		FillPetIcon();
		FillTeamIcon();
		ClickPet(petGrid.GetChild(0).GetComponent<UIPetButton>());
	}
	/// <summary>
	/// Finds the last non-empty slot of the current team and selects it by its two-digit name. For
	/// example, team 1 with slots [4, -1, 7] gives 1*10+2 = 12, which is the object named "12".
	/// </summary>
	void SelectTeamLast()
	{
		int testindex = -1;
		for (int i=0; i<PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex].Count;i++)
		{
			if (PLPGameContainer.Instance.plpPlayerData.teamBattle [PLPGameContainer.Instance.plpPlayerData.teamIndex] [i] > -1) {
				testindex = PLPGameContainer.Instance.plpPlayerData.teamIndex * 10 + i;
			}
		}
		if (testindex > -1) {
		
		PetTeamPressUp (petTeamRoot.FindChild(testindex.ToString("d2")).gameObject);
		}
	}

	/// <summary>
	/// Rebuilds the current team's slot icons from the template. Empty slots keep the cell but hide
	/// all of its children, so the slot positions stay fixed.
	/// </summary>
	void FillTeamIcon()
	{
		txtTeamName.text = "队伍"+(playerData.teamIndex+1);
		int teamIndex = playerData.teamIndex;
		for (int i=0; i<teamGrid.childCount; i++)
		{
			Destroy (teamGrid.GetChild(i).gameObject);
		}
		
		for (int i=0; i<playerData.teamBattle[teamIndex].Count;i++)
		{
			Transform icon = GameObject.Instantiate(teamPetTemp) as Transform;
			icon.gameObject.SetActive(true);
			icon.SetParent(teamGrid);
			icon.localScale = Vector3.one;
			if(playerData.teamBattle[teamIndex][i]<0)
			{
				for (int k=0; k<icon.childCount; k++)
				{
					icon.GetChild(k).gameObject.SetActive(false);
				}
				
				continue;
			}
			// The slot value is an index into petsBattle, not a pet id.
			PLPPetData currIconData = playerData.petsBattle[playerData.teamBattle[teamIndex][i]];
			icon.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role",currIconData.ModelId);
			icon.FindChild("nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(currIconData.Nature);
			icon.FindChild("lv").GetComponent<Text>().text = "Lv"+currIconData.Level;

		}
		
		UpdatePetIcon ();
	}
	/// <summary>
	/// Shows the team marker only on pet cells whose grid index appears in the current team.
	/// </summary>
	void UpdatePetIcon()
	{
		
		for (int i=0; i<petGrid.childCount; i++)
		{
			petGrid.GetChild(i).FindChild("team").gameObject.SetActive(false);
			if(IsInTeam(i))
			{
				petGrid.GetChild(i).FindChild("team").gameObject.SetActive(true);
			}
		}
		
		ClickIconShowButon();
	}
	/// <summary>
	/// Always creates petBattleLimit cells. Cells past the owned pets show the "wu" child and carry
	/// no UIPetButton or data.
	/// </summary>
	void FillPetIcon()
	{

		for (int i=0; i<petGrid.childCount; i++)
		{
			Destroy(petGrid.GetChild(i).gameObject);
		}

		for (int i=0; i<playerData.petBattleLimit; i++)
		{
			if(i<playerData.petsBattle.Count)
			{
			PLPPetData icondata = playerData.petsBattle[i];
				Transform icon = GameObject.Instantiate(petTemp) as Transform;
				icon.gameObject.SetActive(true);
				
				UIPetButton uipet = icon.gameObject.AddComponent<UIPetButton>();
				uipet.data = icondata;
				icon.SetParent(petGrid);
				icon.localScale = Vector3.one;
				icon.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role",icondata.ModelId);
				icon.FindChild("nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(icondata.Nature);
				icon.FindChild("lv").GetComponent<Text>().text = "Lv"+icondata.Level;
				if(IsInTeam(i))
				{
					icon.FindChild("team").gameObject.SetActive(true);
				}
			}
			else
			{
				Transform icon = GameObject.Instantiate(petTemp) as Transform;
				icon.gameObject.SetActive(true);
				icon.SetParent(petGrid);
				icon.localScale = Vector3.one;
				icon.FindChild("wu").gameObject.SetActive(true);
				
			}

		}

	
		
	}

	/// <summary>
	/// True when testindex, an index into petsBattle, occupies any slot of the current team.
	/// </summary>
	public bool IsInTeam(int testindex)
	{

		int teamindex = playerData.teamIndex;
		for(int k=0;k<playerData.teamBattle[teamindex].Count;k++)
		{

			if(testindex ==playerData.teamBattle[teamindex][k])
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same check as IsInTeam, but across teams 0 to 2.
	/// </summary>
	bool IsInAllTeam(int testindex)
	{
		for(int j=0;j<3;j++)
		{
		for(int k=0;k<playerData.teamBattle[j].Count;k++)
		{
			
			if(testindex ==playerData.teamBattle[j][k])
			{
				return true;
			}
		}
		}
		return false;
	}
	
	/// <summary>
	/// Fills the detail page. A null argument returns at once and changes nothing. Bar fills are
	/// the current value over the maximum after truncating both to int, so HpNow 30 of HP 120 gives
	/// 0.25.
	/// </summary>
	public void ShowDetail(PLPPetData data)
	{
		if(data==null)
		{
			return;
		}

		txtPetName.text = data.Name;
		txtPetLv.text = "" + data.Level;
		txtPetPote.text = "" + data.PoteBase;
		txtPetHp.text = string.Format("{0}/{1}", (int)data.HpNow, (int)data.HP);
		txtPetMp.text =  string.Format("{0}/{1}", (int)data.MpNow, (int)data.MP);
		txtPetExp.text = string.Format("{0}/{1}",data.petExp, data.LevelEXP());
		imagePetHp.fillAmount = (int)data.HpNow * 1.0f /(int) data.HP*1.0f;
		imagePetMp.fillAmount = (int)data.MpNow * 1.0f / (int)data.MP * 1.0f;
		imagePetExp.fillAmount = (float)data.petExp / (float)data.LevelEXP();
		txtPetAckP.text = "" + (int)data.AckPNow;
		txtPetAckM.text = "" + (int)data.AckMNow;
		txtPetDefP.text = "" + (int)data.DefP;
		txtPetDefM.text = "" + (int)data.DefM;
		txtPetRate.text = "" + (int)data.HitRate;
		txtPetMiss.text = "" + (int)data.Avoid;
		// The "0%" format scales by 100, so a Crit of 0.15 shows as "15%".
		txtPetCrit.text = "" + data.Crit.ToString("0%");
		
		
		// Removes the previous model before spawning the new one, so only one model sits under the
		// camera.
		for (int i = 0; i < petModelRoot.childCount; i++)
		{
			Destroy(petModelRoot.GetChild(i).gameObject);
		}
		
		GameObject obj = PLPResources.PLPGetUnit(data.ModelId);
		obj.transform.SetParent(petModelRoot);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		// The model is moved to the FX layer so that petModelCamera renders it into the texture
		// shown by imagePetModel.
		PLPTools.SetObjLayer(obj, "FX");
		
		// A 256x256 render texture is created on the first call and reused afterwards.
		if (petModelCamera.targetTexture == null) {
			petModelCamera.targetTexture = new RenderTexture(256, 256, 1);
		}
		imagePetModel.texture = petModelCamera.targetTexture;
		
		petMH.GetComponent<UIPublicMoodAndHunger>().Init(data.MoodValue, data.HungerValue);
		
		for(int i=0;i<petSkillGrid.childCount;i++)
		{
			petSkillGrid.GetChild(i).gameObject.SetActive(false);
		}
		
		// Skill entry 0 is skipped. Each later entry is [skill id, level] and fills grid child
		// i-1, so a pet with 4 entries fills the first 3 icons.
		for (int i= 1; i<data.Skill.Count; i++)
		{
			Transform icon = petSkillGrid.GetChild(i-1);
			icon.gameObject.SetActive(true);
			BattleSkillData currData =  PLPVersionContainer.Instance.GetBattleSkillDataById(data.Skill[i][0]);
			icon.GetComponent<UISkillButton>().skillData = new BattleSkillData();
			icon.GetComponent<UISkillButton>().skillData = currData;
			icon.GetComponent<UISkillButton>().skillLv = data.Skill[i][1];
			icon.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Battle_SkillIcon", currData.Icon);
			icon.FindChild("Text").GetComponent<Text>().text = currData.SkillName;
	
		}

		ClickIconShowButon ();
	}
	
	
	public void OnDownSkillIcon(GameObject o)
	{
		UISkillButton uis = o.GetComponent<UISkillButton>();
		PageTips.ShowSkillTip(uis.skillData,uis.skillLv,o.transform.position);
		StartCoroutine("OnDownSkillIconMov");
	}
	
	
	/// <summary>
	/// Keeps the skill tip open while the left button is held, and hides it on the first frame
	/// after release.
	/// </summary>
	IEnumerator OnDownSkillIconMov()
	{
		while(Input.GetMouseButton(0))
		{
			yield return null;
		}
		PageTips.Hide();
	}
	/// <summary>
	/// The button's name is parsed as an index into petsBattle. Any team-slot highlight is cleared
	/// first, so only one selection is lit at a time.
	/// </summary>
	public void PetLeftPressUp(GameObject o)
	{
		int testindex = int.Parse(o.name);
		if (leftSelect == testindex) {
			return;
		}
		if (TeamSelect > -1) {
			Transform find = petTeamRoot.FindChild (TeamSelect.ToString ("d2") + "/select");
			if(find!=null)
			{
				find.gameObject.SetActive (false);
			}
			TeamSelect = -1;
		}
		o.transform.FindChild ("select").gameObject.SetActive (true);
		
		transform.FindChild ("root/page1/But_remove").gameObject.SetActive (false);
		if (leftSelect > -1) {
			petLeftRoot.FindChild (leftSelect + "/select").gameObject.SetActive (false);
			
		}
		ShowDetail (PLPGameContainer.Instance.plpPlayerData.petsBattle [testindex]);
		leftSelect = testindex;
		ClickIconShowButon ();
	}
	
	/// <summary>
	/// The name encodes team*10+slot, so "12" reads teamBattle[1][2]. Pressing an empty slot or the
	/// slot already selected does nothing.
	/// </summary>
	public void PetTeamPressUp(GameObject o)
	{
		int testindex = int.Parse(o.name);
		if (TeamSelect == testindex) {
			return;
		}
		int petindex = PLPGameContainer.Instance.plpPlayerData.teamBattle [Mathf.FloorToInt (testindex / 10.0f)] [testindex % 10];


		if (petindex < 0) {
			return;
		}
		if (leftSelect > -1) {
			Transform temp = petLeftRoot.FindChild (leftSelect + "/select");
			if(temp!=null)
			{
				temp.gameObject.SetActive (false);
			}
			leftSelect = -1;
		}
		if (TeamSelect > -1) {
			petTeamRoot.FindChild (TeamSelect.ToString ("D2")).FindChild("select").gameObject.SetActive (false);

		}

		TeamSelect = testindex;
		petTeamRoot.FindChild (TeamSelect.ToString ("D2") + "/select").gameObject.SetActive (true);
		ShowDetail(PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex]);

		ClickIconShowButon ();
	}
	
	public void PetTeamPressDown(GameObject o)
	{
		
		StartCoroutine ("PetTeamPressDownMov");
	}
	
	/// <summary>
	/// A swipe longer than 20 screen units moves teamIndex: to the right it goes down, to the left
	/// it goes up, clamped to 0..2. The team row and formation are then redrawn.
	/// </summary>
	IEnumerator PetTeamPressDownMov()
	{
		Vector3 tempbegin = Input.mousePosition;
		Vector3 tempover = Input.mousePosition;
		
		while(Input.GetMouseButton(0))
		{
			tempover = Input.mousePosition;
			yield return null;
		}
		if((tempover - tempbegin).magnitude>20)
		{
			if((tempover - tempbegin).x>0)
			{
				if(PLPGameContainer.Instance.plpPlayerData.teamIndex!=0)
				{
					PLPGameContainer.Instance.plpPlayerData.teamIndex--;
				}
			}
			else
			{
				if(PLPGameContainer.Instance.plpPlayerData.teamIndex!=2)
				{
					PLPGameContainer.Instance.plpPlayerData.teamIndex++;
				}
			}
			FillTeamIcon ();
			FillRaid ();
		}
		
	}


	/// <summary>
	/// Shows exactly one of the battle and rest buttons: rest when the selected pet is in the
	/// current team, battle otherwise. It does nothing before any pet has been selected.
	/// </summary>
	void ClickIconShowButon()
	{
		if(currPetData == null)
		{
			return;
		}
		
		butBattle.SetActive(false);
		butRest.SetActive(false);
		if(IsInTeam(petSelectIndex))
		{
			butRest.SetActive(true);
		}
		else
		{
			butBattle.SetActive(true);
		}
	}

	/// <summary>
	/// Counts filled slots over all teams. As a side effect it resets any slot whose index is past
	/// the end of petsBattle to -1. For example, with 5 pets, a slot holding 5 becomes -1 and is
	/// not counted.
	/// </summary>
	int GetTeamPetAmount()
	{

		int amount = 0;
		for (int j=0; j<PLPGameContainer.Instance.plpPlayerData.teamBattle.Count;j++)
		{
			for (int i=0; i<PLPGameContainer.Instance.plpPlayerData.teamBattle[j].Count; i++) {

				if (PLPGameContainer.Instance.plpPlayerData.teamBattle [j] [i] >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count) {
					PLPGameContainer.Instance.plpPlayerData.teamBattle [j] [i] = -1;
				} else {
					if (PLPGameContainer.Instance.plpPlayerData.teamBattle [j] [i] > -1) {
						amount++;
					}
				}
			}
		}

		return amount;
	}

	/// <summary>
	/// Same cleanup, limited to one team, and returns the pet indices it keeps rather than a count.
	/// </summary>
	List<int> GetTeamPetAmount(int teamindex)
	{
		
		List<int> petindexs = new List<int>();
		
		for (int i=0; i<PLPGameContainer.Instance.plpPlayerData.teamBattle[teamindex].Count; i++) {
			
			if (PLPGameContainer.Instance.plpPlayerData.teamBattle [teamindex] [i] >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count) {
				PLPGameContainer.Instance.plpPlayerData.teamBattle [teamindex] [i] = -1;
			} else {
				if (PLPGameContainer.Instance.plpPlayerData.teamBattle [teamindex] [i] > -1) {
					petindexs.Add( PLPGameContainer.Instance.plpPlayerData.teamBattle [teamindex] [i]);
				}
			}
		}
		
		return petindexs;
	}
	/// <summary>
	/// Returns the first of slots 0..2 that is negative or points past petsBattle, or -1 when all
	/// three hold valid pets.
	/// </summary>
	int GetTeamPetEmtpyIndex(int teamindex)
	{
		int value = -1;
		for (int i=0; i<3; i++) {
			
			if (PLPGameContainer.Instance.plpPlayerData.teamBattle [teamindex] [i] >= PLPGameContainer.Instance.plpPlayerData.petsBattle.Count) {
				return i;
			} else {
				if (PLPGameContainer.Instance.plpPlayerData.teamBattle [teamindex] [i] < 0) {
					return i;
				}
			}
		}
		
		return value;
	}
	/// <summary>
	/// Maps a petsBattle index to its slot in the current team, or -1 if the pet is not on it.
	/// </summary>
	int GetTeamIndexByBattleIndex(int index)
	{
		for (int i=0; i<playerData.teamBattle[playerData.teamIndex].Count; i++) {
			
			if (playerData.teamBattle [playerData.teamIndex] [i] == index) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Steps to the previous team, stopping at 0. It redraws both the slot row and the formation,
	/// then saves.
	/// </summary>
	public void TeamL()
	{

		if(PLPGameContainer.Instance.plpPlayerData.teamIndex<1)
			return;

		PLPGameContainer.Instance.plpPlayerData.teamIndex--;
		this.FillTeamIcon ();
		FillRaid ();
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();
		ClickIconShowButon ();
	}
	/// <summary>
	/// Steps to the next team, stopping at teamAmount-1.
	/// </summary>
	public void TeamR()
	{
		if(PLPGameContainer.Instance.plpPlayerData.teamIndex>=PLPGameContainer.Instance.plpPlayerData.teamAmount-1)
			return;

		PLPGameContainer.Instance.plpPlayerData.teamIndex++;
		this.FillTeamIcon ();
		FillRaid ();
		PLPGameContainer.Instance.gameSaveData.SaveData_Player ();
		ClickIconShowButon ();
	}

	public void ClickTeamSelect()
	{
		if(teamSelect.gameObject.activeSelf)
		{
			teamSelect.gameObject.SetActive(false);
		}
		else
		{
			teamSelect.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// The clicked entry's name is parsed as the team index to switch to.
	/// </summary>
	public void Click2FillTeam(GameObject o)
	{
		int testi = int.Parse(o.name);
		playerData.teamIndex = testi;
		teamSelect.gameObject.SetActive(false);
		FillTeamIcon();

	}

	public void ClickPet(UIPetButton pet)
	{
		
		if (pet.data == null) {
			return;
		}
		if (currPetData == pet.data) {

			return;
		}
		if(currButPet!=null)
		{
			currButPet.transform.FindChild("select").gameObject.SetActive(false);
		}
		currButPet = pet.gameObject;
		currPetData = pet.data;
		currButPet.transform.FindChild("select").gameObject.SetActive(true);
		petSelectIndex = pet.transform.GetSiblingIndex();

		ShowDetail(currPetData);
		
	}
	public void OpenEatPanel()
	{
		PLPGameContainer.Instance.currPetdata = currPetData;
		PanelPublicStorageOperateEat.ShowPanel();
	}
	/// <summary>
	/// Puts the selected pet into the first free slot of the current team. A pet that is already in
	/// any team, or a team with no free slot, only produces a tip.
	/// </summary>
	public void Click2Team()
	{
		 
		if(IsInAllTeam(petSelectIndex))	//检测是否在队伍内
		{
			PageTips.ShowTextTip("该宠物已经在其他队伍中");
			return;
		}
		int index = GetTeamPetEmtpyIndex(PLPGameContainer.Instance.plpPlayerData.teamIndex);	//得到空的队伍位置
		if( index<0)
		{
			PageTips.ShowTextTip("当前队伍已满");
			return;
		}
		PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][index] = petSelectIndex;
		
		// A newly used slot may keep a stored cell that another slot already occupies, so
		// positions are deduplicated before redrawing.
		DetectInSamePos ();//检测站位是否相同
		
		FillTeamIcon();
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();
		ClickIconShowButon();
	}
	/// <summary>
	/// Removes the current pet from the team data and adds it to storage. Both the pet list and the
	/// team data change, so both saves are needed.
	/// </summary>
	public void SetPet2Storage()
	{
		PLPGameContainer.Instance.plpPlayerData.RemoveTeamBattle(currPetData);
		PLPGameContainer.Instance.plpPlayerData.petsStorage.Add(currPetData);
		leftSelect = -1;
		ShowDetail(null);
		FillTeamIcon();
		FillPetIcon();
		PLPGameContainer.Instance.gameSaveData.SaveData_Pet();
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();
		ClickIconShowButon();
	}
	public void Click2Storage()
	{
		ClosePanel ();
		PanelPublic_Storage.ShowPanel();
	}
	/// <summary>
	/// Gives every filled slot a distinct formation cell. Cells are keyed as row*10+column (0..3
	/// and 10..13). Empty slots get keys -1, -2, and so on, which never match a real key or each
	/// other. When a later slot repeats an earlier key, it takes a random cell from those still
	/// free. For example, if slots 0 and 1 both sit at [1,2], slot 1 moves to a random unused cell.
	/// </summary>
	void DetectInSamePos()
	{
		List<int> rawpos = new List<int>();
		for (int i=0; i<2; i++) {
			for (int j=0; j<4; j++) {
				rawpos.Add(i*10+j);
			}
		}

		List<int> teamPets = PLPGameContainer.Instance.plpPlayerData.teamBattle [PLPGameContainer.Instance.plpPlayerData.teamIndex];
		List<int> currPosKey = new List<int> ();
		for (int i=0; i<PLPGameContainer.Instance.plpPlayerData.teamBattlePos[PLPGameContainer.Instance.plpPlayerData.teamIndex].Count; i++) {

			if(teamPets[i]<0)
			{
				currPosKey.Add(-i-1);
				continue;
			}
			int tempint = PLPGameContainer.Instance.plpPlayerData.teamBattlePos [PLPGameContainer.Instance.plpPlayerData.teamIndex] [i] [0] * 10 + PLPGameContainer.Instance.plpPlayerData.teamBattlePos [PLPGameContainer.Instance.plpPlayerData.teamIndex] [i] [1];
			
			currPosKey.Add(tempint);
			// Remove deletes only one occurrence, so a duplicated cell leaves the free list once.
			rawpos.Remove(tempint);
		}
		
		for (int i=1; i<currPosKey.Count; i++)
		{
			for(int j=i-1;j>-1;j--)
			{
				if(currPosKey[i] == currPosKey[j])
				{
					int keyindex = UnityEngine.Random.Range(0,rawpos.Count);

					currPosKey[i] = rawpos[keyindex];
					rawpos.RemoveAt(keyindex);
					PLPGameContainer.Instance.plpPlayerData.teamBattlePos[PLPGameContainer.Instance.plpPlayerData.teamIndex][i][0] = Mathf.FloorToInt(currPosKey[i]/10.0f);
					PLPGameContainer.Instance.plpPlayerData.teamBattlePos[PLPGameContainer.Instance.plpPlayerData.teamIndex][i][1] = currPosKey[i]%10;
				}
			}
		}
		
	}
	/// <summary>
	/// Refuses when only one pet is placed across all teams. Otherwise it clears the selected pet's
	/// slot in the current team.
	/// </summary>
	public void ClickOutTeam()
	{
		if(GetTeamPetAmount()==1)
		{
			PageTips.ShowTextTip("队伍中至少要有一个宠物");
			return;
		}

		TeamSelect = playerData.teamIndex;
		int tempi = GetTeamIndexByBattleIndex (petSelectIndex);
		if (tempi >= 0) {
			playerData.teamBattle[TeamSelect][tempi] = -1;
			FillTeamIcon();
			
			PLPGameContainer.Instance.gameSaveData.SaveData_Player();
			ClickIconShowButon();
		}
	}
	public void GotoRaid()
	{
		transform.FindChild("root/Area_Page1").gameObject.SetActive(false);
		transform.FindChild("root/Area_Page2").gameObject.SetActive(true);
		FillRaid();
	}
	public void GotoDetail()
	{
		transform.FindChild("root/Area_Page1").gameObject.SetActive(true);
		transform.FindChild("root/Area_Page2").gameObject.SetActive(false);
	}
	/// <summary>
	/// Hides all 8 formation cells and binds their press and release handlers, then shows an icon
	/// at the stored cell of each of slots 0..2 that holds a pet. Cell objects are named by row
	/// then column, such as "13".
	/// </summary>
	public void FillRaid()
	{
		for (int i=0; i<2; i++) {
			for (int j=0; j<4; j++) {
				Transform slot =  transform.FindChild("root/Area_Page2/" +i+""+j);
				slot.FindChild("icon").gameObject.SetActive(false);
				
				PLPEventTriggerListener.Get(slot.gameObject).onDown = RaidIconPress;
				PLPEventTriggerListener.Get(slot.gameObject).onUp = RaidIconUp;
			}

		}
			for (int j=0; j<3; j++)
		{
			int index = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][j];
			if(index<0)
			{
				continue;
			}
			List<int> rawpos = PLPGameContainer.Instance.plpPlayerData.teamBattlePos[PLPGameContainer.Instance.plpPlayerData.teamIndex][j];
			Transform icontemp =  transform.FindChild("root/Area_Page2/" + rawpos[0] + "" + rawpos[1] + "/icon" );
			icontemp.gameObject.SetActive(true);
			
			icontemp.FindChild("lv").GetComponent<Text>().text = "Lv"+PLPGameContainer.Instance.plpPlayerData.petsBattle[index].Level;
			icontemp.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role",PLPGameContainer.Instance.plpPlayerData.petsBattle[index].ModelId); 			
			icontemp.FindChild("nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(PLPGameContainer.Instance.plpPlayerData.petsBattle[index].Nature);
		}
	}

	public void RaidIconPress(GameObject o)
	{
		StartCoroutine(RaidIconMove (o));
	}


	/// <summary>
	/// Drag handler. The pressed cell's name is matched to a team slot through its stored position.
	/// An unmatched cell or an empty slot ends the drag at once. While the button is held, the drag
	/// icon follows the mouse.
	/// </summary>
	IEnumerator RaidIconMove(GameObject pressIcon)
	{
		int raidindex = GetTeamIndexByRaidpos (pressIcon.name);

		if (raidindex < 0) {
			yield break;
		}
		int petindex = PLPGameContainer.Instance.plpPlayerData.teamBattle [PLPGameContainer.Instance.plpPlayerData.teamIndex] [raidindex];
		if (petindex < 0) {
			yield break;
		}
		PLPPetData tempdata = PLPGameContainer.Instance.plpPlayerData.petsBattle [petindex];
		dragicon.gameObject.SetActive (true);
		dragicon.FindChild ("lv").GetComponent<Text> ().text = "Lv" + tempdata.Level;
		dragicon.FindChild ("icon").GetComponent<Image> ().sprite = PLPResources.PLPSpriteByType ("Icon_Role", tempdata.ModelId); 			
		dragicon.FindChild ("nature").GetComponent<Image> ().sprite = PLPResources.GetNatureSpriteById (tempdata.Nature);
		
		while(Input.GetMouseButton(0))
		{
			dragicon.anchoredPosition = PLPTools.MouseToUIposition(Input.mousePosition);
			
			yield return null;
		}
		dragicon.gameObject.SetActive(false);
		
		
		// On release, any cell within 50 world units of the drop point becomes that slot's new
		// position, which is then redrawn and saved.
		for(int i=0;i<2;i++)
		{
			for(int j=0; j<4; j++)
			{
				Transform temp = transform.FindChild("root/Area_Page2/" + i + "" + j);
				if((dragicon.position - temp.position).magnitude<50)
				{
					PLPGameContainer.Instance.plpPlayerData.teamBattlePos[PLPGameContainer.Instance.plpPlayerData.teamIndex][raidindex][0] = i;
					PLPGameContainer.Instance.plpPlayerData.teamBattlePos[PLPGameContainer.Instance.plpPlayerData.teamIndex][raidindex][1] = j;
					
					FillRaid();
					PLPGameContainer.Instance.gameSaveData.SaveData_Player();
				}
			}
		}

	}
	public void RaidIconUp(GameObject o)
	{
	}

	/// <summary>
	/// Returns the first slot of the current team whose stored row and column concatenate to
	/// posname, or -1. Empty slots are skipped.
	/// </summary>
	int GetTeamIndexByRaidpos(string posname)
	{
		int value = -1;
		for (int i=0; i<PLPGameContainer.Instance.plpPlayerData.teamBattlePos[PLPGameContainer.Instance.plpPlayerData.teamIndex].Count; i++) {
			List<int> pos = PLPGameContainer.Instance.plpPlayerData.teamBattlePos [PLPGameContainer.Instance.plpPlayerData.teamIndex] [i];

			if(PLPGameContainer.Instance.plpPlayerData.teamBattle [PLPGameContainer.Instance.plpPlayerData.teamIndex] [i] >= 0 && posname == "" + pos[0] + "" + pos[1])
			{
				return i;
			}
		}

		return value;
	}
	/// <summary>
	/// Creates the panel under the first Canvas found, stretched to fill it. If a storage panel
	/// exists, the new panel takes its sibling index, which puts it just below the storage panel in
	/// draw order. The panel is then registered with whichever UI controllers exist.
	/// </summary>
	public static void ShowPanel()
	{
		if (panelobj != null) {
			return;
		}
		Transform canvas = GameObject.FindObjectOfType<Canvas>().transform;
		PanelPublic_Storage findpanel = GameObject.FindObjectOfType<PanelPublic_Storage> ();
		if(canvas==null){
			return;
		}
		RectTransform temp = PLPResources.PLPUIObj ("PanelPublic_TeamConfig");
		temp.SetParent (canvas);
		if(findpanel != null)
		{
			temp.SetSiblingIndex(findpanel.transform.GetSiblingIndex());
		}
		temp.localScale = Vector3.one;
		temp.anchorMin = Vector2.zero;
		temp.anchorMax = Vector2.one;
		temp.localPosition = Vector3.zero;
		temp.sizeDelta = Vector2.zero;
		panelobj = temp.gameObject; 
		if (ExplorUIController.Instance != null) {
			ExplorUIController.Instance.panelPublic_TeamConfig = temp.GetComponent<PanelPublic_TeamConfig> ();
			ExplorUIController.Instance.IsOpenUI = true;
		}
		if(CityUIController.Instance != null)
		{
			CityUIController.Instance.panelPublic_TeamConfig = temp.GetComponent<PanelPublic_TeamConfig>();
		}
	}

	/// <summary>
	/// Before closing, if the current team has no valid pets, teamIndex switches to the first team
	/// that has one and is saved. The main screens' pet icons are then refreshed.
	/// </summary>
	public void ClosePanel()
	{
		if (GetTeamPetAmount (PLPGameContainer.Instance.plpPlayerData.teamIndex).Count < 1) {
			for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.teamBattle.Count; i++)
			{
				if(GetTeamPetAmount(i).Count>0)
				{
					PLPGameContainer.Instance.plpPlayerData.teamIndex = i;
					PLPGameContainer.Instance.gameSaveData.SaveData_Player();
					break;
				}
			}
		}
		if (CityUIController.Instance != null) {
			CityUIController.Instance.cityMain.UpdatePetIcon();
		}
		if(WorldUIController.Instance!=null)
		{
			WorldUIController.Instance.worldUiPanelMain.UpdatePetIcon();
		}
		if(ExplorUIController.Instance!=null)
		{
			ExplorUIController.Instance.explorUiPanelMain.UpdatePetIcon();
		}
		
		GetComponent<Animator>().Play("hide");
		if (ExplorUIController.Instance != null) {

			ExplorUIController.Instance.IsOpenUI = false;
		}
		StartCoroutine("ClosePanelMov");
	}
	
	/// <summary>
	/// Waits 0.3 seconds so the "hide" animation can play before the object is destroyed.
	/// </summary>
	IEnumerator ClosePanelMov()
	{
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}
	
	
}
