/*
 * Whenever damage from this unit leaves the target dead, the unit acts again. It breaks every
 * skill it has, resets bactionRate and sets bctionTi to 30 - Bctionnow * 0.1. It then starts a new
 * round for itself and permanently adds SkillParam[Level][0] / 100 to Critnow for that kill.
 */
using UnityEngine;


public class BattleUnitSkill10300014 : BattleUnitSkillBase
{
	
	public override void BeginAddExtra ()
	{
		
		battleUnitController.delegateSucceedDamage += AddBuff;
		
	}
	
	public void AddBuff (BattleUnitDamage damage)
	{
		if (damage.behiter.GetComponent<BattleUnitController>().sta == BattleUnitStatus.Dead) {
			print("再次行动");
			for (int i=0; i<battleUnitController.battleUnitSkillBases.Length; i++) {
				battleUnitController.battleUnitSkillBases[i].BreakSkill();
			}
			BattleSceneManager.Instance.bactionRate = 0;
			battleUnitController.battleUnitBction.bctionTi =30- battleUnitController.Bctionnow * 0.1f;
			battleUnitController.battleUnitEvent.RoundStart();
			battleUnitController.Critnow+=SkillParam [Level] [0]/100f;
		}
	}
	
}
