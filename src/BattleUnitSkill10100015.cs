/*
 * Makes this unit's skill hits leave a burning BattleUnitBuff10100015 on the target. BeginAddExtra
 * hooks AddBuff into every skill's extra-damage delegate. AddBuff then attaches AddBuff2 to that
 * damage's extraFunc, and AddBuff2 adds the buff with its duration and damage taken from the
 * level's parameters.
 */
using UnityEngine;

public class BattleUnitSkill10100015 : BattleUnitSkillBase
{
    public override void BeginAddExtra()
    {
        for (int i = 0; i < battleUnitController.battleUnitSkillBases.Length; i++)
        {
            battleUnitController.battleUnitSkillBases[i].delegate_CostSkillDamageExtra += AddBuff;
        }
    }
    public void AddBuff(BattleUnitDamage damage)
    {
        damage.extraFunc += AddBuff2;

    }

    public void AddBuff2(BattleUnitDamage damage)
    {
        // Only damage dealt by this unit applies the burn. Each such hit adds another component
        // instead of refreshing an existing one.
        if (damage.attacker == gameObject)
        {
            print("灼烧");
            BattleUnitBuff10100015 buff = damage.behiter.AddComponent<BattleUnitBuff10100015>();
            buff.bufTimer = SkillParam[Level][1];
            buff.damageNum = (int)SkillParam[Level][0];
            buff.ownerUnit = damage.behiter.GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufType = 0;
            buff.bufName = "Buff_zhuoshao";
            buff.timerType = BattleUnitBuffTimerType.Round;


        }
    }



}
