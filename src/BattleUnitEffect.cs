/*
 * Drives a unit's look in battle by editing the materials found on its child renderers: outline
 * colour and width for focus, fades for spawn and death, an additive flash, and swapping to a
 * temporary material. Awake wraps each renderer in a RenderPart that keeps its materials and
 * starting colours, so every later effect and RecoverColor work on those same materials. Start
 * picks a selection marker by layer, and Update keeps the marker on the unit and sets focus from
 * the battle UI's selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitEffect : MonoBehaviour {


	public BattleUnitController battleUnitController;

	public Transform boundObj;

	public bool isShineing = false;

	public Color normalC;
		public Color selectC;
		/// <summary>
		/// Tracks the current focus state so Update calls FoucsChange only when the state changes.
		/// </summary>
		public bool beFoucs;

		private GameObject click;

	public List<RenderPart> renderParts = new List<RenderPart>();


	void Awake(){

		FillRender ();

		battleUnitController = GetComponent<BattleUnitController> ();

	}


	/// <summary>
	/// Only renderers under active objects are found, since GetComponentsInChildren skips inactive
	/// ones by default; normalC takes the _outcolor of the first material that has it.
	/// </summary>
	void FillRender(){

		
		renderParts = new List<RenderPart> ();
		Renderer[] r = GetComponentsInChildren<Renderer> ();
		bool havoutline = false;
		for(int i = 0;i<r.Length;i++){
			renderParts.Add(new RenderPart(r[i]));
			if(r[i].material.HasProperty("_outcolor") && !havoutline){
				normalC = r[i].material.GetColor("_outcolor");
				havoutline = true;
			}
		}
	}

	void Start(){

		// The marker depends on layer: Player gets selectrole and Enemy gets selectrole_e.
		if(boundObj == null){
			if(gameObject.layer == LayerMask.NameToLayer("Player")){
				boundObj = PLPResources.PLPToolObj("selectrole").transform;
			}
			if(gameObject.layer == LayerMask.NameToLayer("Enemy")){
				boundObj = PLPResources.PLPToolObj("selectrole_e").transform;
			}
			
			PLPTempContainer.PutIn(boundObj.gameObject);

		}

	}

		void Update(){
			if( boundObj != null){
				boundObj.position = transform.position;
				boundObj.rotation = Quaternion.identity;
			}
			// The check on beFoucs matters because FoucsChange scales the outline width
			// multiplicatively, so calling it every frame would grow or shrink the width without
			// limit.
			if( BattleUIContoller.instance != null){
				if( BattleUIContoller.instance.panelBattle_SelectRoleInfo.selectUnit == battleUnitController || BattleUIContoller.instance.panelBattle_SelectRoleInfo.enemyUnit == battleUnitController){
					if( !beFoucs){
						FoucsChange ( true );
					}
				}else{
					if( beFoucs){
						FoucsChange ( false );
					}
				}
			}


		}
		/// <summary>
		/// Focus makes the outline red-orange for enemies and cyan otherwise and doubles _amount;
		/// unfocus makes it near-black and halves it, so one on/off pair returns the width to its
		/// start, e.g. 0.01 to 0.02 and back to 0.01.
		/// </summary>
		public void FoucsChange(bool isfoucs){
			beFoucs = isfoucs;
			if(isfoucs){
				if(gameObject.layer == LayerMask.NameToLayer("Enemy")){
					OutLineChange ( new Color( 1f ,0.22f,0.1f ) );
				}else{
					OutLineChange ( new Color( 0f ,0.92f,1f ) );
				}
				OutLineChangeScale ( 2f);
			}else{
				OutLineChange ( new Color( 0.1f ,0.1f,0.1f ) );
				OutLineChangeScale ( 0.5f );

			}
		}
		public void OutLineChange(Color c1){
			foreach(RenderPart obj in renderParts){
				foreach( Material sh in obj.oldMet ){
					if(sh.HasProperty("_outcolor")){
						sh.SetColor("_outcolor",c1);
					}
				}
			}
		}
		public void OutLineChange(float size){
			foreach(RenderPart obj in renderParts){
				foreach( Material sh in obj.oldMet ){
					if(sh.HasProperty("_amount")){
						sh.SetFloat("_amount",size);
					}
				}
			}
		}
		
		public void OutLineChangeScale(float scale){
			foreach(RenderPart obj in renderParts){
				foreach( Material sh in obj.oldMet ){
					if(sh.HasProperty("_amount")){
						sh.SetFloat("_amount",sh.GetFloat("_amount") * scale );
					}
				}
			}
		}
	
	public void ChangeColor(Color colorend){
		foreach(RenderPart obj in renderParts){
			foreach( Material sh in obj.oldMet ){
				if(sh.HasProperty("_Color")){
					sh.SetColor("_Color",colorend);
				}
			}
		}
	}
	/// <summary>
	/// Restores each _Color from the values RenderPart saved, undoing ChangeColor and the fades.
	/// </summary>
	public void RecoverColor(){
		foreach(RenderPart obj in renderParts){
			for(int i = 0 ;i< obj.oldMet.Length ; i++){
				if(obj.oldMet[i].HasProperty("_Color")){
					obj.oldMet[i].SetColor("_Color",obj.oldColor[i]);
				}
			}
		}
	}

			public void UnitBorn(){

				StartCoroutine ("UnitBornMov");
			}

			 /// <summary>
			 /// Only objects tagged Enemy fade in: the tag is Born during the effect, colours start
			 /// at alpha 0, and the spawn effect is destroyed after 3 s. After 1 s, alpha rises by
			 /// 0.1 per frame for 10 frames to reach 1. Other units go straight to restoring the
			 /// tag and calling SetBornOff.
			 /// </summary>
			 IEnumerator UnitBornMov(){
				string temptag = battleUnitController.gameObject.tag;

				if(battleUnitController.gameObject.tag == "Enemy"){
					battleUnitController.gameObject.tag = "Born";
					foreach(RenderPart obj in renderParts){
						foreach(Material m in obj.oldMet){
							if(m.HasProperty("_Color")){
								m.SetColor("_Color",new Color(1f,1f,1f,0f));
							}
							if(m.HasProperty("_outcolor")){
								m.SetColor("_outcolor",m.GetColor("_outcolor") - new Color(0f,0f,0f,1f) );
							}
						}
					}
					GameObject enemyBornFx = PLPResources.PLPToolObj("guaiwuchusheng");
					enemyBornFx.GetComponent<BattleSkillFXAttach>().attachUnit = this.gameObject;

					Destroy(enemyBornFx,3f);
					yield return new WaitForSeconds(1f);
					for(int i = 0 ; i< 10 ;i++){
						foreach(RenderPart obj in renderParts){
							foreach(Material m in obj.oldMet){
								if(m.HasProperty("_Color")){
									m.SetColor("_Color",m.GetColor("_Color") + new Color(0f,0f,0f,0.1f));
								}
								if(m.HasProperty("_outcolor")){
									m.SetColor("_outcolor",m.GetColor("_outcolor") + new Color(0f,0f,0f,0.1f) );
								}
							}
						}
						yield return null;
					}
				}

				battleUnitController.gameObject.tag = temptag;
				battleUnitController.battleUnitBction.SetBornOff();
			}

			public void UnitDead(){
				StartCoroutine ("UnitDeadMov");

				if( boundObj != null){
					boundObj.GetComponent<Animator>().SetBool("show",false);
				}

			}

			 /// <summary>
			 /// Over 100 frames _Color loses 0.01 in every channel, so white ends black at alpha 0,
			 /// and the outline alpha falls by 0.01 per frame; the renderers are then disabled.
			 /// </summary>
			 IEnumerator UnitDeadMov(){
				for(int i = 0 ; i< 100 ;i++){
					foreach(RenderPart obj in renderParts){
						foreach(Material m in obj.oldMet){
							if(m.HasProperty("_Color")){
								m.SetColor("_Color",m.GetColor("_Color") - new Color(0.01f,0.01f,0.01f,0.01f));
							}
							if(m.HasProperty("_outcolor")){
								m.SetColor("_outcolor",m.GetColor("_outcolor") - new Color(0f,0f,0f,0.01f) );
							}
						}
					}
					yield return null;
				}
				foreach(RenderPart obj in renderParts){
					obj.renderPart.enabled = false;
				}
			}
	
	public void ShineFX(Color shinecolor , float str , float speed){
		if(isShineing){
			return;
		}

		StartCoroutine(ShineFXMov(shinecolor , str , speed));
	}
	 /// <summary>
	 /// _AddStr climbs by speed each frame while below str, then falls while above 0; e.g. str 1
	 /// and speed 0.25 write 0, 0.25, 0.5, 0.75, then 1, 0.75, 0.5, 0.25.
	 /// </summary>
	 IEnumerator ShineFXMov(Color shinecolor , float str , float speed ){
		isShineing = true;
		float ti = 0f;
		foreach(RenderPart obj in renderParts){
			
			foreach(Material m1 in obj.oldMet){
				if(m1.HasProperty("_AddColor")){
					m1.SetColor("_AddColor",shinecolor);
				}
				if(m1.HasProperty("_AddStr")){
					m1.SetFloat("_AddStr",ti);
				}
			}
		}
		while(ti < str){
			foreach(RenderPart obj in renderParts){
				foreach(Material m1 in obj.oldMet){
					if(m1.HasProperty("_AddStr")){
						m1.SetFloat("_AddStr",ti);
					}
				}
			}
			
			ti += speed;
			yield return null;
		}
		while(ti > 0 ){
			foreach(RenderPart obj in renderParts){
				foreach(Material m1 in obj.oldMet){
					if(m1.HasProperty("_AddStr")){
						m1.SetFloat("_AddStr",ti);
					}
				}
			}
			
			ti -= speed ;
			yield return null;
		}
		isShineing = false;
	}

		/// <summary>
		/// A widget made earlier is reused by reactivating its ui child; otherwise the battle UI
		/// controller creates one for this unit.
		/// </summary>
		public void SetUIClickOn(){
			if(click != null){
				click.transform.FindChild("ui").gameObject.SetActive(true);
				return ;
			}
			click = BattleUIContoller.instance.AddBattleClick(battleUnitController);
		}
		public void SetUIClickOff(){
			if(click != null){
				Destroy(click);
			}
		}
		public void HideUIClick(){
			if(click != null){
				click.transform.FindChild("ui").gameObject.SetActive(false);
			}
		}

	public void SetNewMaterial( Material newmet ){
		foreach(RenderPart obj in renderParts){
			obj.renderPart.material = newmet;
			Material[] mets = new Material[obj.renderPart.sharedMaterials.Length];
			for(int i =0;i<mets.Length;i++){
				mets[i] = newmet;
			}
			obj.renderPart.materials = mets;
			
		}
	}

	public void SetOldMaterial(){

		foreach(RenderPart obj in renderParts){
			obj.renderPart.material = obj.oldMetMain;
			for(int i =0;i<obj.renderPart.materials.Length;i++){
				obj.renderPart.materials[i] = obj.oldMet[i];
			}
			obj.renderPart.materials = obj.oldMet;
			
		}
	}


	/// <summary>
	/// Snapshot of one renderer: its main material, its material array and each material's _Color,
	/// with white where a material has none, so oldColor lines up index by index with oldMet.
	/// </summary>
	public class RenderPart{
		public  Renderer renderPart;
		public  Material oldMetMain;
		public  Material[] oldMet;
		public  Color[] oldColor;

		public RenderPart(Renderer renderpart ){
			this.renderPart = renderpart;
			oldMetMain = renderPart.material;
			oldMet = renderPart.materials;
			oldColor = new Color[oldMet.Length];
			for(int i= 0 ; i< oldMet.Length ; i++){
				if(oldMet[i].HasProperty("_Color")){
					oldColor[i] = oldMet[i].GetColor("_Color");
				}else{
					oldColor[i] = Color.white;
				}
				
			}
		}
	}
}
