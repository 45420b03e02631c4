/*
 * Entry point for what happens to one unit in battle: selection, turn flow, movement, damage,
 * death and skills all pass through here to its BattleUnitController. Public delegates let other
 * code hook in. Some run alongside the default handling, and some replace it when set. Releasing M
 * or N sends a fixed damage through CostDamage, the same path a real hit takes.
 */
using UnityEngine;

public class BattleUnitEvent : MonoBehaviour {


	private BattleUnitController battleUnitController;


	public PLPDelegate_VoidFunction delegateRoundStart;
	public PLPDelegate_VoidFunction delegateRoundStartReturn;

	public PLPDelegate_ChangeFieldFrag delegate_ChangeFieldFrag;
	public delegate void PLPDelegate_ChangeFieldFrag(BattleUnitController unit,BattleFieldFrag nowfieldfrag);
	public PLPDelegate_CostDamage delegate_CostDamage;
	public delegate void PLPDelegate_CostDamage(BattleUnitDamage damage);
	public PLPDelegate_UnitDead delegate_UnitDead;
	public delegate void PLPDelegate_UnitDead(BattleUnitController unit);

	public PLPDelegate_VoidFunction delegateUseSkill;
	public PLPDelegate_VoidFunction delegateRoundEnd;


	void Awake(){

		battleUnitController = GetComponent<BattleUnitController> ();
	}
	void Update(){
		if(Input.GetKeyUp(KeyCode.M) ){
			
			BattleUnitDamage damagezx = new BattleUnitDamage(986 , 0);
			damagezx.NatureValue = 10;
			
			CostDamage( damagezx );
		}
		if(Input.GetKeyUp(KeyCode.N) ){
			
			BattleUnitDamage damagezx = new BattleUnitDamage(486 , 1);
			damagezx.NatureValue = 169;
			
			CostDamage( damagezx );
		}
	}

	public void InputTartgetObj(GameObject target){
	}

		public void SelectUnit(){

			battleUnitController.SelectUnit ();

		}

		public void UnSelectUnit(){

			battleUnitController.UnSelectUnit ();

		}

		public void ClickFieldFrag(BattleFieldFrag clickfrag){
			battleUnitController.ClickFieldFrag (clickfrag);
		}


		//when round start
		public void RoundStart(){
			// delegateRoundStart always runs; if delegateRoundStartReturn is set, it takes the
			// place of the controller's own RoundStart.
			if(delegateRoundStart != null){
				delegateRoundStart ();
			}
			if(delegateRoundStartReturn != null){
				delegateRoundStartReturn ();
			}else{
				battleUnitController.RoundStart ();
			}

		}

		//start to move to the posision where int battlefildfrag
		public void MoveStart(Vector3 pos){
			//can not move to the place where it is ocuppation
			BattleFieldFrag endfrag = BattleSceneManager.Instance.battleField.GetPos (pos);
			if(endfrag.objs.Count > 0 ){
				return;
			}
			//can not move to the place wh she cann`t move in
			if(!battleUnitController.battleUnitMove.CanMoveTo(pos)){
				return;
			}
			// The controller's move state is set before the Run animation and the path move begin.
			battleUnitController.MoveStart ();
			battleUnitController.battleUnitAnimator.PlayAnimation("Run");

			battleUnitController.battleUnitMove.BeginMove (pos);

		}

		//when onestep moved to one fragment
		public void ChangeFieldFrag(BattleFieldFrag nowfieldfrag){
			if(delegate_ChangeFieldFrag != null){
				delegate_ChangeFieldFrag(battleUnitController ,nowfieldfrag);
			}
		}

		public void CostDamage(BattleUnitDamage damage){
			// Listeners see the damage first, then the UI shows it and the controller applies it.
			// A breaking hit cancels the selected skill only while the unit is in ReadySkill or
			// ReadyMove, and the shake plays on every hit.
			if( delegate_CostDamage != null){
				delegate_CostDamage(damage);
			}
			if(BattleUIContoller.instance != null){
				BattleUIContoller.instance.AddDamage(gameObject,damage);
			}
			battleUnitController.CostDamage (damage);
			if(battleUnitController.sta == BattleUnitStatus.ReadySkill || battleUnitController.sta == BattleUnitStatus.ReadyMove  ){


				if(damage.isbreak && battleUnitController.selectSkillIndex > -1){

					battleUnitController.battleUnitSkillBases[battleUnitController.selectSkillIndex].BreakSkill();
				}
			}




			battleUnitController.battleUnitAnimator.PlayAnimation("battleShake",true);
		}

		public void SucceedDamage(BattleUnitDamage damage){
			battleUnitController.SucceedDamage (damage);
		}

		public void UnitDead(){


            // The kill log is updated only here; UnitCaptrue skips both the log and
            // delegate_UnitDead but still raises DieEvent and the controller's death.
            PLPGameContainer.Instance.plpPlayerData.UpdateKillLog(this.battleUnitController.battleUnitData.Id);

			if( delegate_UnitDead != null){
				delegate_UnitDead(battleUnitController);
			}
            BattleSceneManager.DieEvent(battleUnitController);
			battleUnitController.UnitDead ();
		}
		public void UnitCaptrue(){
            BattleSceneManager.DieEvent(battleUnitController);
			battleUnitController.UnitDead ();
		}
		public void UnitFlee() {
			print ("逃跑");

		}

		public void Repel(BattleFieldFrag repelfrag){
			battleUnitController.battleUnitMove.Repel (repelfrag);
		}








		public void SelectSkill(int skillIndex ){
			battleUnitController.SelectSkill (skillIndex);
		}

		public void SelectSkillUp(){
			battleUnitController.SelectSkillUp ();
		}

		public void UnSelectSkill(){
			battleUnitController.UnSelectSkill ();
		}

		public void UseSkill(){
			// Ignored while the unit is already Skilling; if delegateUseSkill is set, it replaces
			// the controller's UseSkill.
			if( battleUnitController.sta == BattleUnitStatus.Skilling){
				return;
			}

			if(delegateUseSkill != null){
				delegateUseSkill();
			}else{
				battleUnitController.UseSkill();
			}
		}

		public void SkipRound(){
			battleUnitController.SkipRound ();
		}


		public void RoundEnd(){
			// Runs in this order: the delegate, the action reset, the controller's RoundEnd, then
			// BactionResum and re-sorting the top bar for this unit.
			if(delegateRoundEnd!= null){
				delegateRoundEnd ();
			}
			battleUnitController.battleUnitBction.ReSetBction();
			battleUnitController.RoundEnd ();
			

			BattleSceneManager.BactionResum(battleUnitController);
			BattleUIContoller.instance.panelBattle_TopInfo.SortTopUI(battleUnitController);

		}

}
