/*
 * Stun skill. Base SkillEC handles the hit itself, then each target gets BattleUnitBuff10000005
 * timed by SkillParam[Level][1]. AI targeting leaves out units already stunned by it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BattleUnitSkill10000005 : BattleUnitSkillBase
{
    #region 字段
    #endregion
    #region  实现方法
    //初始化技能参数
    public override IEnumerator InitialProperty()
    {
        // Waits for base initialisation to finish before loading the effect.
        yield return StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("10000005"); //获取释放粒子
    }

    //返回技能范围内的目标
    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> target = base.GetSkillAreaTarget_AI(previewfrag);

        for (int i = 0; i < target.Count; i++)
        {
            if (target[i].GetComponent<BattleUnitBuff10000005>() != null)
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
        // The base hit logic runs first; the buff loop below only adds the stun.
        base.SkillEC(bullet);

        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            print("眩晕几秒");
            BattleUnitBuff10000005 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10000005>(); //添加Buff
          
            // Duration comes from the second column of the level's SkillParam row.
            buff.bufTimer = SkillParam[Level][1];
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufType = 0;
            buff.bufName = "Buff_10000005";
            buff.timerType = BattleUnitBuffTimerType.Time;
        }
    }
    #endregion
}
