/*
 * Stuns every unit hit by the skill for five seconds. SkillEC schedules the bullet's removal, then
 * gives each bullet target a five-second effect and a BattleUnitBuff10000000 whose timer counts
 * time instead of rounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10400001 : BattleUnitSkillBase
{
    public override IEnumerator InitialProperty()
    {
        StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("shenwei_EA");
        yield return null;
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


            print("眩晕23333");
            BattleUnitBuff10000000 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10000000>();
            // Paired with timerType Time below, the 5 is a duration, not a round count.
            buff.bufTimer = 5;
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufName = "xuanyun";
            buff.timerType = BattleUnitBuffTimerType.Time;


            Destroy(fx, 5f);
        }
    }
}
