/*
 * A water shield on allies. Each target gets a Buff that cuts non-healing damage and nature value
 * by a percentage for a set number of rounds. Targeting is limited to units with the caster's tag,
 * and the AI skips allies that already have a shield.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleUnitSkill10200005 : BattleUnitSkillBase
{
    /// <summary>
    /// 计算技能影响范围
    /// </summary>
    /// <returns></returns>
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> targetobjs = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                if (fieldfrags[i].objs[j].tag != gameObject.tag)
                {
                    continue;
                }
                if (targetobjs.Contains(fieldfrags[i].objs[j]) == false)
                {
                    targetobjs.Add(fieldfrags[i].objs[j]);
                }
            }
        }
        return targetobjs;
    }

    /// <summary>
    /// 技能影响范围(敌人使用)
    /// </summary>
    /// <param name="previewfrag"></param>
    /// <returns></returns>
    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> targetobjs = base.GetSkillAreaTarget_AI(previewfrag);
        for (int i = 0; i < targetobjs.Count; i++)
        {
            if(targetobjs[i].GetComponent<Buff>()!=null){
                // Stepping i back after RemoveAt keeps the next element from being skipped.
                targetobjs.RemoveAt(i);
                i--;
            }
        }
        return targetobjs;
    }

    /// <summary>
    /// 播放技能特效
    /// </summary>
    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1f); //先把子弹删掉！

        if (targetObjs == null)
        {
            return;
        }
        
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            Buff ba_buff = bullet.targetObj[i].AddComponent<Buff>();
            // One is added to SkillParam[Level][1], so the buff lasts one timer step longer than
            // the parameter.
            ba_buff.bufTimer = SkillParam[Level][1] + 1;
            ba_buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            ba_buff.skillBase = this;
            ba_buff.timerType = BattleUnitBuffTimerType.Round;
            ba_buff.bufName = "shuidun";
        }
    }

    /// <summary>
    /// The shield: it attaches its effect, hooks ReduceDamage into incoming damage, and unhooks and
    /// cleans up when it ends or is cancelled.
    /// </summary>
    public class Buff : BattleUnitBuffBase 
    {
        private GameObject tempo;//储存特效物体

        public override void BufBegin()
        {
            tempo = Instantiate(PLPResources.SAOFXObj("shuidun")) as GameObject;
            PLPTempContainer.PutIn(tempo);
            skillBase.SetAttachUnit(tempo, gameObject);
            ownerUnit.battleUnitEvent.delegate_CostDamage += ReduceDamage;
        }

        public override void BufEnd()
        {
            ownerUnit.battleUnitEvent.delegate_CostDamage -= ReduceDamage;
            Destroy(this);
            Destroy(tempo);
        }

        public void ReduceDamage(BattleUnitDamage damage)
        {
            // Type 2 hits, which are heals elsewhere in these skills, are not reduced.
            if (damage.Type == 2)
                return;
            //实际伤害减少
            damage.Num -= (int)((skillBase.SkillParam[skillBase.Level][0] / 100f) * damage.Num);
            // Nature value is reduced only when it is positive.
            if(damage.NatureValue > 0){//属性减少
                damage.NatureValue -= (int)((skillBase.SkillParam[skillBase.Level][0] / 100f) * damage.NatureValue);
            }
        }

        public override void BufCancel()
        {
            BufEnd();
        }
    }
}
