/*
 * Grants another action after a kill, like 10300014, but only on a chance roll and with no crit
 * bonus.
 */
using System;
using UnityEngine;


public class BattleUnitSkill10300016 : BattleUnitSkillBase
{
	
	public override void BeginAddExtra ()
	{
		
		battleUnitController.delegateSucceedDamage += AddBuff;
		
	}
	
	public void AddBuff (BattleUnitDamage damage)
	{
		//如果对方挂了有概率执行济制动作
		if (damage.behiter.GetComponent<BattleUnitController>().sta == BattleUnitStatus.Dead) {
			// The int overload of Random.Range excludes its upper bound, so ee ranges over 1 to
			// 99. Example: a parameter of 30 succeeds when ee is 1 to 29, a chance of 29 in 99.
			int ee = UnityEngine.Random.Range (1, 100);
			if (ee < SkillParam [Level] [0]) {
				print("再次行动");
				for (int i=0; i<battleUnitController.battleUnitSkillBases.Length; i++) {
					battleUnitController.battleUnitSkillBases[i].BreakSkill();
				}
				BattleSceneManager.Instance.bactionRate = 0;
				battleUnitController.battleUnitBction.bctionTi =30- battleUnitController.Bctionnow * 0.1f;
				battleUnitController.battleUnitEvent.RoundStart();
			}
		}
	}
	
}
