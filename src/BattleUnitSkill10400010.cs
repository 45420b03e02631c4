/*
 * Grants allies a buff that repeats their basic attack a set number of times. Targeting keeps only
 * same-tag units without duplicates, and the AI variant drops allies already holding the buff.
 * SkillEC attaches BattleUnitBuff10400010 with count from SkillParam[Level][0] and a 999-round
 * timer. The buff hooks delegateUseSkill: a basic attack at index 0 runs count UseSkill calls one
 * second apart. BufEnd or BufCancel unhooks the handler and removes the effect and component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10400010 : BattleUnitSkillBase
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
            if (skillTargets[i].GetComponent<BattleUnitBuff10400010>() != null)
            {
                // Stepping i back after RemoveAt re-checks the element that moved into the removed
                // slot.
                skillTargets.RemoveAt(i);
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

            print("连续攻击");
            BattleUnitBuff10400010 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10400010>();
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufName = "buff10400010";
            buff.bufType = 1;
            // A 999-round timer keeps the buff for most of a battle; unlike the three-attack buff,
            // this one does not remove itself after its attacks.
            buff.bufTimer = 999f;
            buff.timerType = BattleUnitBuffTimerType.Round;
            // The parameter is truncated, so a value of 2.9 gives two attacks.
            buff.count = (int)SkillParam[Level][0];
            Destroy(fx, 2f);
        }
    }



}

/// <summary>
/// 持续N次攻击
/// </summary>
public class BattleUnitBuff10400010 : BattleUnitBuffBase
{
    GameObject fx;

    public int count;

    public override void BufBegin()
    {
        fx = AddFx("", ownerUnit.gameObject);
        ownerUnit.battleUnitEvent.delegateUseSkill += PlayAttackMoreCount;
    }
    public void PlayAttackMoreCount()
    {
        print("连续攻击");
        if (ownerUnit.selectSkillIndex != 0)//以免编辑技能时调用技能
            ownerUnit.UseSkill();
        else
            StartCoroutine("PlayAttackMoreCountMov");
    }

    IEnumerator PlayAttackMoreCountMov()
    {
        // With count 3, UseSkill fires at 0 s, 1 s and 2 s; the break skips the wait after the
        // last attack, and a count of 0 or less fires nothing.
        for (int i = 0; i < count; i++)
        {
            ownerUnit.UseSkill();
            ownerUnit.selectSkillIndex = 0;

            if (i == count - 1)
                break;
            yield return new WaitForSeconds(1f);
        }

    }


    public override void BufEnd()
    {
        ownerUnit.battleUnitEvent.delegateUseSkill -= PlayAttackMoreCount;
        if (fx != null)
            DestroyImmediate(fx);
        Destroy(this);
    }

    public override void BufCancel()
    {
        BufEnd();
    }
}
