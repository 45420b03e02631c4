/*
 * Knockback skill that loads the "jitui" effect. On hit, it pushes each target one tile away from
 * the caster on each axis. If the destination is off the grid or cannot take the target's tag, the
 * target gets BattleUnitBuff10000000 for 3 instead. Every target then takes damage through
 * HitEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BattleUnitSkill10000000 : BattleUnitSkillBase
{
    #region 实现方法
    //初始化技能参数
    public override IEnumerator InitialProperty()
    {
        // Base initialisation is started but not awaited; after one frame the effect is loaded.
        StartCoroutine(base.InitialProperty());
        yield return null;

        fxEC = PLPResources.SAOFXObj("jitui");
    }
    //技能生效
    public override void SkillEC(BattleSkillBullet bullet)
    {
        // The bullet object is removed after one second whatever happens below.
        Destroy(bullet.gameObject, 1);
        if (targetObjs == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            BattleFieldFrag fieldself, fieldaim;
            fieldself = battleUnitController.battleUnitfragBase;
            fieldaim = bullet.targetObj[i].GetComponent<BattleUnitController>().battleUnitfragBase;

            // Example: caster at (2,2) and target at (4,2) give xcha 2 and ycha 0, so the push
            // tile is (5,2). Targets on a diagonal are pushed diagonally.
            int xcha = fieldaim.X - fieldself.X;
            int ycha = fieldaim.Y - fieldself.Y;

            int xrepel, yrepel;
            xrepel = fieldaim.X;
            yrepel = fieldaim.Y;

            if (xcha < 0) xrepel -= 1;
            else if (xcha > 0) xrepel += 1;

            if (ycha < 0) yrepel -= 1;
            else if (ycha > 0) yrepel += 1;

            // Bounds are checked first, so field is never indexed outside fieldX × fieldY.
            if (xrepel >= BattleSceneManager.Instance.battleField.fieldX || xrepel < 0
                || yrepel >= BattleSceneManager.Instance.battleField.fieldY || yrepel < 0
                || !BattleSceneManager.Instance.battleField.field[xrepel, yrepel].CanMoveTo(bullet.targetObj[i].tag))
            {
                print("眩晕");
                BattleUnitBuff10000000 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10000000>(); //添加Buff
                buff.bufTimer = 3f;
                buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
                buff.skillBase = this;
                buff.bufName = "Buff_10000000";
                buff.bufType = 0;
                buff.timerType = BattleUnitBuffTimerType.Time;
            }
            else
            {
                //产生特效
                GameObject fx = Instantiate(fxEC) as GameObject;
                fx.SetActive(true);
                SetAttachUnit(fx, bullet.targetObj[i]);
                Destroy(fx, 0.5f);
                BattleSceneManager.RepelEvent(bullet.targetObj[i], BattleSceneManager.Instance.battleField.field[xrepel, yrepel]); //改变目标状态
            }
           

            BattleSceneManager.HitEvent(BattleUnitDamage(bullet.targetObj[i])); //伤害
        }
       
    }
    #endregion
}
