/*
 * A passive bleed. It hooks every skill the unit has, so each damage they make carries AddBuff2.
 * When the hit's attacker is this unit, the target gets a round-timed BattleUnitBuff10300002
 * lasting SkillParam[Level][1] rounds.
 */
using UnityEngine;


public class BattleUnitSkill10300002 : BattleUnitSkillBase
{
	/// <summary>
	/// 初始化方法
	/// </summary>
    public override void BeginAddExtra()
	{
        for (int i = 0; i < battleUnitController.battleUnitSkillBases.Length;i++){
            battleUnitController.battleUnitSkillBases[i].delegate_CostSkillDamageExtra+=AddBuff;
        }
	}
    public void AddBuff(BattleUnitDamage damage){
        damage.extraFunc += AddBuff2;
    }
	public void AddBuff2(BattleUnitDamage damage){
        // Only damage this unit itself deals adds the bleed.
        if (damage.attacker == gameObject)
        {
            print("流血");
            BattleUnitBuff10300002 bub2 = damage.behiter.AddComponent<BattleUnitBuff10300002>();
            bub2.bufTimer = SkillParam[Level][1];
            bub2.ownerUnit = damage.behiter.GetComponent<BattleUnitController>();
            bub2.skillBase = this;
            bub2.bufType = 0;
            bub2.bufName = "Buff_10100015";
            bub2.timerType = BattleUnitBuffTimerType.Round;
        }
	}
}
