/*
 * Defence buff for units sharing the caster's tag. AI targeting skips units already carrying it.
 * On hit, each target gets Buff10000007 for 3 rounds, adding 100 to DefPnow and DefMnow. The buff
 * shows its own effect and undoes the bonus when it ends; the skill deals no damage and spawns no
 * hit effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitSkill10000007 : BattleUnitSkillBase
{

    #region 字段
    #endregion
    #region 实现方法


    //返回范围内的目标
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> target = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                // Every object with the caster's tag counts, including the caster; duplicates
                // across tiles are added once.
                if (fieldfrags[i].objs[j].tag != gameObject.tag) continue;
                if (target.Contains(fieldfrags[i].objs[j])) continue;
                target.Add(fieldfrags[i].objs[j]);
            }
        }
        return target;
    }
    //返回技能范围内的目标
    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> target = base.GetSkillAreaTarget_AI(previewfrag);

        for (int i = 0; i < target.Count; i++)
        {
            if (target[i].GetComponent<Buff10000007>() != null)
            {
                target.RemoveAt(i);
                i--;
            }
        }
        return target;
    }
    //技能生效
    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1);
        if (targetObjs == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {

            Buff10000007 buff = bullet.targetObj[i].AddComponent<Buff10000007>();
            // With the Round timer type, this lasts 3 rounds.
            buff.bufTimer = 3;
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.timerType = BattleUnitBuffTimerType.Round;
            buff.bufName = "Buff10000007";
            buff.bufType = 1;

        }
    }
    #endregion
}
public class Buff10000007: BattleUnitBuffBase
{
    GameObject tempo;
    //增加属性
    public override void BufBegin()
    {
        print("增加防御");
        tempo = AddFx("10000007_buff", gameObject);
        // Flat +100 to both defence values, taken back in BufEnd.
        ownerUnit.DefPnow += 100;
        ownerUnit.DefMnow += 100;
    }
    //减少属姓
    public override void BufEnd()
    {
        ownerUnit.DefPnow -= 100;
        ownerUnit.DefMnow -= 100;
        // Removing the component makes the unit a valid AI target again.
        Destroy(this);
        Destroy(tempo);
        print("增加防御-end");
    }

    public override void BufCancel()
    {
        BufEnd();
    }
}
