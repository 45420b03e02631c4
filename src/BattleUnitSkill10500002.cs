/*
 * Gives allied units a buff that scales down the damage they take. Targeting keeps only same-tag
 * units without duplicates, and the AI variant skips allies already holding
 * BattleUnitBuff10500002. SkillEC attaches the buff with bufTimer from SkillParam[Level][1] and
 * param equal to one minus SkillParam[Level][0] percent. The buff subscribes ReduceDamage to
 * delegate_CostDamage, which scales both Num and NatureValue by param. BufEnd unsubscribes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitSkill10500002 : BattleUnitSkillBase
{
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {

        List<GameObject> skillTargets = new List<GameObject>();
        for (int k = 0; k < fieldfrags.Count; k++)
        {

            //如果目标在技能范围内地块上
            for (int i = 0; i < fieldfrags[k].objs.Count; i++)
            {
                //只对友方有效
                if (fieldfrags[k].objs[i].tag != gameObject.tag)
                    continue;

                //增加目标时要检查是否已经存在这个单位
                if (!skillTargets.Contains(fieldfrags[k].objs[i]))
                    skillTargets.Add(fieldfrags[k].objs[i]);
            }
        }

        return skillTargets;
    }

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> skillTargets = base.GetSkillAreaTarget_AI(previewfrag);
        for (int i = 0; i < skillTargets.Count; i++)
        {
            if (skillTargets[i].GetComponent<BattleUnitBuff10500002>() != null)
            {
                skillTargets.RemoveAt(i);
                // Stepping i back after RemoveAt re-checks the element that slid into the removed
                // slot.
                i--;
            }
        }
        return skillTargets;
    }

    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1f);


        //如果没有目标战斗单位
        if (targetObjs == null)
            return;


        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            GameObject fx = Instantiate(fxEC);
            fx.SetActive(true);
            SetAttachUnit(fx, bullet.targetObj[i]);

            print("降低伤害");
            BattleUnitBuff10500002 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10500002>();
            buff.bufTimer = SkillParam[Level][1];
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufName = "Buff_10500002";
            buff.bufType = 1;
            buff.timerType = BattleUnitBuffTimerType.Round;
            // Example: SkillParam[Level][0] of 30 gives param 0.7, so a 100-point hit becomes 70.
            buff.param = (1f - SkillParam[Level][0] / 100f);

            Destroy(fx, 5f);
        }
    }
}

/// <summary>
/// 降低所受伤害
/// </summary>
public class BattleUnitBuff10500002 : BattleUnitBuffBase
{
    GameObject fx;

    public float param;

    public override void BufBegin()
    {
        if (ownerUnit.gameObject == skillBase.gameObject)
        {
            // When the caster buffs itself, the timer gets one extra round.
            bufTimer++;
        }
        fx = AddFx("", gameObject);
        ownerUnit.battleUnitEvent.delegate_CostDamage += ReduceDamage;
    }

    public override void BufEnd()
    {
        ownerUnit.battleUnitEvent.delegate_CostDamage -= ReduceDamage;
        if (fx != null)
            Destroy(fx);
        Destroy(this);
    }

    public void ReduceDamage(BattleUnitDamage damage)
    {
        // Both values are truncated after scaling, so 0.7 times 15 gives 10, not 10.5.
        damage.Num = (int)(param * damage.Num);
        damage.NatureValue = (int)(param * damage.NatureValue);
    }

    public override void BufCancel()
    {
        BufEnd();
    }
}
