/*
 * Keeps a floating health bar over one unit. The bar is built lazily from a player or enemy prefab
 * under the canvas HPSet node, moved each LateUpdate to the unit's UI body part, and faded in or
 * out by the show flag. The HP fill eases toward current HP. While the selected unit's chosen
 * skill targets this unit, it also overlays a damage or heal preview. Extra skill icons fill a
 * fixed set of slots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BattleUnitHPBar : MonoBehaviour {


	private BattleUnitController battleUnitController;
	public GameObject battleHPUI ;

	public Image[] images;

	public RectTransform hpdamage;
	public bool showhpdamage = false;
	public Image hpdamage_bg;
	public Image hpdamage_fg;
	public Image hpdamage_n;
	public bool show = true;


	public float temphp;

	public BattleUnitDamage tempDamage;
	private int tempDamageRawNum;
	private Text lvtxt;
	public GameObject buffUI;


	public Transform extraSkillUI;
	void Awake () {
		battleUnitController = GetComponent<BattleUnitController>();

	}

	void LateUpdate () {
		if( battleHPUI == null){
			SetBattleHPUI();
		}

		if(battleUnitController == null ||  battleHPUI == null  ){
			return ;
		}

		if(images == null) {
			images = battleHPUI.GetComponentsInChildren<Image>(true);
		}

		// With show on, each image moves 30% of the way to opaque white per frame; with it off,
		// only alpha moves 10% toward 0. Either way the level text copies the first image's colour.
		if(images.Length > 0){
			if(show){
				foreach(Image eimg in images){
					eimg.color +=( Color.white - eimg.color ) * 0.3f;
				}
			}else{
				foreach(Image eimg in images){
					eimg.color +=(  new Color(eimg.color.r , eimg.color.g , eimg.color.b , 0) - eimg.color ) * 0.1f;
				}
			}

			lvtxt.color = images[0].color  ;
		}


		battleHPUI.transform.localPosition = BattleTools.WorldToScreen(battleUnitController.battleUnitBodyPart.GetPartByType(BattleUnitBodyPartType.UI).position);



		// temphp eases 10% toward HPnow per frame, e.g. from 1000 toward 500 it reads 950, 905,
		// 864.5, so the bar slides rather than jumps.
		temphp +=( battleUnitController.HPnow - temphp ) * 0.1f;
		battleHPUI.transform.FindChild("ui/hp").GetComponent<Image>().fillAmount = temphp /battleUnitController.HPMax;

		bool havepreview = false;
		/*in skilling show the preview*/
		if( BattleSceneManager.Instance.selectUnit != null && BattleSceneManager.Instance.selectUnit.selectSkillIndex > -1  && BattleSceneManager.Instance.selectUnit.battleUnitSkillBases[BattleSceneManager.Instance.selectUnit.selectSkillIndex].targetObjs.Contains(gameObject)){
			BattleUnitDamage previewdamage = BattleSceneManager.Instance.selectUnit.battleUnitSkillBases[BattleSceneManager.Instance.selectUnit.selectSkillIndex].BattleUnitDamage(this.gameObject);
			havepreview = true;

			// && binds tighter than ||: the preview is rebuilt when none is shown, or when the
			// number changed and the selected unit is Ready.
			if(!showhpdamage ||  tempDamageRawNum != previewdamage.Num  && BattleSceneManager.Instance.selectUnit.sta == BattleUnitStatus.Ready ){

				ShowDamagePreview(previewdamage);

			}
			// For Type 2 the front fill follows the eased HP; for other types the back fill does.
			if(tempDamage.Type  == 2){
                hpdamage_fg.fillAmount = temphp / battleUnitController.HPMax ;
            }else{
                hpdamage_bg.fillAmount = temphp / battleUnitController.HPMax ;
            }
		}

		if(showhpdamage && !havepreview){
			HideDamagePreview();
		}

	}
	/* Set The BattleHPUIPrefab and  Create BattleHPUI into UpCanvas*/
	public void SetBattleHPUI(){
		
		if(battleHPUI != null){
			return;
		}

		RectTransform pf = new RectTransform() ;
		if(battleUnitController.tag == "Player"){
			pf = PLPResources.PLPUIObj( "Battle_HP_Player");
		}else{
			pf = PLPResources.PLPUIObj( "Battle_HP_Enemy");
		}
		pf.SetParent( BattleUIContoller.instance.canvas.FindChild("HPSet"));
		pf.localPosition = BattleTools.WorldToScreen(battleUnitController.battleUnitBodyPart.UI.position);
		pf.localScale = Vector3.one;
		pf.localRotation = Quaternion.identity;
		
		battleHPUI = pf.gameObject;
		buffUI = pf.FindChild("buffui").gameObject;
		extraSkillUI = pf.FindChild("buffui/extraskill");
		// All extra skill slots start hidden so ShowExtraSkillUI can take the first inactive one.
		for(int i= extraSkillUI.childCount; i> 0 ;i -- ){
			extraSkillUI.GetChild(i - 1 ).gameObject.SetActive(false);
		}
		pf.FindChild("ui/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById( battleUnitController.Nature);
		lvtxt = pf.FindChild("ui/lv/Text").GetComponent<Text>();
		lvtxt.text = battleUnitController.Level + "";

		hpdamage = pf.FindChild("ui/hpd").GetComponent<RectTransform>();

			hpdamage_bg = hpdamage.GetComponent<Image>();
			hpdamage_fg = hpdamage.FindChild("hpdfg").GetComponent<Image>();

		hpdamage_n = pf.FindChild("ui/naturere").GetComponent<Image>();
		hpdamage_n.sprite = PLPResources.PLPSpriteByType( "Battle_HP" , "n" + BattleTools.GetRestrainNature( battleUnitController.Nature));

		images = battleHPUI.GetComponentsInChildren<Image>(true);
	}

	public void AddExtraSkillUI(BattleUnitSkillBase skillbase){
		if(battleHPUI == null){
			return;
		}
		// Only skills with SkillType 5 get an icon, and two ids are left out.
		if(skillbase.SkillType !=5){
			return;
		}
		if(skillbase.Id != 10400012 && skillbase.Id != 10400013){
			ShowExtraSkillUI(skillbase.Id);
		}
	}

	/// <summary>
	/// Returns null when every slot is already in use.
	/// </summary>
	public GameObject ShowExtraSkillUI(int skillid){
		for(int i = 0 ; i< extraSkillUI.childCount ; i++){
			if(!extraSkillUI.GetChild(i).gameObject.activeSelf){
				extraSkillUI.GetChild(i).GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Battle_SkillIcon" , skillid + "");
				extraSkillUI.GetChild(i).gameObject.SetActive(true);
				return extraSkillUI.GetChild(i).gameObject;
			}
		} return null;
	}

	public void HideUI(){
		show = false;

		


	}
	public void ShowUI(){
		show = true;


	}

	/// <summary>
	/// Restarting the coroutine means repeated calls keep the bar visible for 2 s after the last
	/// call.
	/// </summary>
	public void SetUIShowShort(){
		StopCoroutine("SetUIShowShortMov");
		StartCoroutine("SetUIShowShortMov");
	}

	IEnumerator SetUIShowShortMov(){

		ShowUI();
		yield return new WaitForSeconds(2f);
		HideUI();
	}


	public  bool IsActive() {
		return show;
	}

	/// <summary>
	/// Type 1 loses a third of Num and NatureValue, e.g. 90 becomes 60; the behiter's
	/// delegate_CostDamage then runs on the preview so its changes show. For Type 2 the back fill
	/// reaches eased HP plus the amount. Otherwise the front fill drops to eased HP minus the
	/// amount, e.g. (800 - 300) / 1000 = 0.5, clamped to 0..1.
	/// </summary>
	public void ShowDamagePreview( BattleUnitDamage tempdamage ){
		tempDamage = tempdamage;
		tempDamageRawNum = tempdamage.Num;
		showhpdamage = true;
		hpdamage.gameObject.SetActive(true);
		if(tempDamage.Type == 1){
			tempDamage.Num -= tempDamage.Num/3;
			tempDamage.NatureValue -= tempDamage.NatureValue / 3;
		}
		if( tempDamage.behiter.GetComponent<BattleUnitEvent>() != null){
			if(tempDamage.behiter.GetComponent<BattleUnitEvent>().delegate_CostDamage != null){
				tempDamage.behiter.GetComponent<BattleUnitEvent>().delegate_CostDamage(tempDamage);
			}
		}
		float damgenum = tempDamage.Num + tempDamage.NatureValue;
		if(tempDamage.Type == 2){
			hpdamage.GetComponent<Animator>().Play("cure");
			hpdamage_fg.fillAmount = Mathf.Clamp01( battleUnitController.HPnow / battleUnitController.HPMax);
			hpdamage_bg.fillAmount = Mathf.Clamp01( (temphp+ damgenum) / battleUnitController.HPMax);
		}else{
			hpdamage.GetComponent<Animator>().Play("show");
			hpdamage_fg.fillAmount = Mathf.Clamp01( (temphp - damgenum)  / battleUnitController.HPMax );
		}

	}
	public void ShowNature(int skillnature){
		// The nature icon shows only when GetNatureFuncion with base 100 returns more than 1.
		float ns = BattleTools.GetNatureFuncion(100f , skillnature , battleUnitController.Nature );
		if(ns >1f){
			hpdamage_n.gameObject.SetActive(true);
		}else{
			hpdamage_n.gameObject.SetActive(false);
		}
	}
	public void HideNature(){
		hpdamage_n.gameObject.SetActive(false);
	}

	public void HideDamagePreview(){
		showhpdamage = false;
		hpdamage.gameObject.SetActive(false);
	}
}
