/*
 * Movement boost for units sharing the caster's tag. AI targeting leaves out units already
 * boosted. On hit, each target shows an effect for 2 s and gets a buff lasting 2 rounds that adds
 * SkillParam[Level][0] to MovRangenow. BattleUnitMove.RounStart reads MovRangenow to size the
 * reachable area, so the boost widens the range for the rounds it lasts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BattleUnitSkill10000004 : BattleUnitSkillBase
{

    #region 实现方法
    //初始化技能参数
    public override IEnumerator InitialProperty()
    {
        StartCoroutine(base.InitialProperty());
        yield return null;
        fxEC = PLPResources.SAOFXObj("10000004"); //获取释放粒子
    }

    //返回范围内的目标
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        // Any object on the tiles with the caster's tag qualifies, the caster included. Contains
        // stops a unit listed on several tiles from being added twice.
        List<GameObject> target = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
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
            if (target[i].GetComponent<BattleUnitBuff10000004>() != null)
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

            GameObject fx = Instantiate(fxEC) as GameObject;
            fx.SetActive(true);
            SetAttachUnit(fx, bullet.targetObj[i]);
            Destroy(fx, 2);
        }
        // All effects are spawned in the first loop, then every target gets its buff in this one.
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            print("下回合移动距离增加2格");
            BattleUnitBuff10000004 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10000004>(); //添加Buff
            // With the Round timer type, bufTimer counts rounds rather than seconds.
            buff.bufTimer = 2f;
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufName = "10000004";
            buff.timerType = BattleUnitBuffTimerType.Round;
        }
    }

    #endregion
    #region buff
    public class BattleUnitBuff10000004 : BattleUnitBuffBase
    {
        public override void BufBegin()
        {
            // BufEnd subtracts the same SkillParam entry, so the range returns to its earlier
            // value. For example, with a value of 2 the range goes 3 → 5 → 3.
            ownerUnit.MovRangenow += skillBase.SkillParam[skillBase.Level][0]; //加移动范围
            base.BufBegin();
        }
        public override void BufEnd()
        {
            ownerUnit.MovRangenow -= skillBase.SkillParam[skillBase.Level][0];
            Destroy(this);
        }
        public override void BufCancel()
        {
            BufEnd();
        }
    }
    #endregion

}
