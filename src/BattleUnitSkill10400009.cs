/*
 * After the base hit, attaches a round-timed BattleUnitBuff10100015 to each target. It lasts
 * SkillParam[Level][2] and takes damageNum from SkillParam[Level][1], truncated to an int.
 */
using UnityEngine;

public class BattleUnitSkill10400009 : BattleUnitSkillBase
{

    public override void SkillEC(BattleSkillBullet bullet)
    {
        base.SkillEC(bullet);

        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            print("灼烧");
            BattleUnitBuff10100015 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10100015>();
            buff.bufTimer = SkillParam[Level][2];
            buff.damageNum = (int)SkillParam[Level][1];
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufType = 0;
            buff.bufName = "Buff_zhuoshao";
            buff.timerType = BattleUnitBuffTimerType.Round;
        }
    }
}
