/*
 * Stiffen skill that loads the "zhongji" effect. AI targeting leaves out units already carrying
 * its buff. On hit, each target gets the effect for 2 s, a timed BattleUnitBuff10000002 lasting
 * SkillParam[Level][0], and damage. The nested buff behaves like the other stuns: it sets isStop
 * until it ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using BattleUnit;
public class BattleUnitSkill10000002 : BattleUnitSkillBase
{
    #region 实现方法
    //初始化技能参数
    public override IEnumerator InitialProperty()
    {
        StartCoroutine(base.InitialProperty());
        // Unlike most skills here, the effect is loaded before the first yield, while base
        // initialisation runs unawaited.
        fxEC=PLPResources.SAOFXObj("zhongji"); //获取释放粒子
        yield return null;
    }
    //返回技能范围内的目标
    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> target = base.GetSkillAreaTarget_AI(previewfrag);

        // Removing while walking forward needs i-- so the element shifted into slot i is still
        // checked. For example, [A(buffed), B] drops A, then i returns to 0 and B is tested.
        for (int i = 0; i < target.Count; i++)
        {
            if(target[i].GetComponent<BattleUnitBuff10000002>() != null)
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

            print("眩晕");
            BattleUnitBuff10000002 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10000002>();
            // Duration is the first column of the SkillParam row for the current level.
            buff.bufTimer = SkillParam[Level][0];
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufName = "Buff_10000002";
            buff.bufType = 0;
            buff.timerType = BattleUnitBuffTimerType.Time;

            BattleSceneManager.HitEvent(BattleUnitDamage(bullet.targetObj[i])); //伤害
            Destroy(fx, 2);
        }
       
    }
    #endregion

    ///<summary>
    /// 僵直
    /// </summary>
    public class BattleUnitBuff10000002 : BattleUnitBuffBase
    {
        #region 字段

        GameObject fx; //粒子特效
        #endregion

        #region 实现方法
        /// <summary>
        /// Shows the stun effect and icon and blocks the unit's actions until BufEnd.
        /// </summary>
        public override void BufBegin()
        {
            fx = AddFx("xuanyun", ownerUnit.gameObject);
            BattleUIContoller.instance.AddBuff(ownerUnit, BattleUnit.BattleUnitBuff.xuanyun);
            ownerUnit.battleUnitBction.isStop = true;

        }
        public override void BufEnd()
        {
            ownerUnit.battleUnitBction.isStop = false;

            if (fx != null) DestroyImmediate(fx);
            // Removing the component lets GetSkillAreaTarget_AI choose this unit again.
            Destroy(this);
        }
        public override void BufCancel()
        {
            BufEnd();
        }
        #endregion
    }
}
