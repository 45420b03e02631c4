/*
 * Applies the base skill's hit, then stuns targets that already carry a buff with bufType 0. For
 * each target it scans BattleUnitBuffManager.unitBuffs and stops at the first match. Only then
 * does it attach a BattleUnitBuff10400008, timed by SkillParam[Level][1]. That class, below,
 * sets its owner's battleUnitBction.isStop and shows a status
 * icon when it begins. BufEnd clears the flag, removes the effect and destroys the component, and
 * cancelling takes the same path.
 */
using UnityEngine;

public class BattleUnitSkill10400008 : BattleUnitSkillBase
{



    public override void SkillEC(BattleSkillBullet bullet)
    {
        base.SkillEC(bullet);

        //如果有睡眠BUFF则
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            bool isShuimianOwn = false;

            BattleUnitBuffManager buffManager = bullet.targetObj[i].GetComponent<BattleUnitBuffManager>();
            for (int k = 0; k < buffManager.unitBuffs.Count; k++)
            {
                if (buffManager.unitBuffs[k].bufType == 0)
                {
                    isShuimianOwn = true;
                    break;
                }
            }

            if (isShuimianOwn == true)
            {
                print("眩晕几秒");
                BattleUnitBuff10400008 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10400008>();
                buff.bufTimer = SkillParam[Level][1];
                buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
                buff.skillBase = this;
                buff.bufType = 0;
                buff.bufName = "Buff_10400008";
                buff.timerType = BattleUnitBuffTimerType.Time;
            }




        }
    }
}

public class BattleUnitBuff10400008 : BattleUnitBuffBase
{
    GameObject fx;

    public override void BufBegin()
    {
        fx = AddFx("10400008_buff", ownerUnit.gameObject);
        BattleUIContoller.instance.AddBuff(ownerUnit, BattleUnitBuff.xuanyun);
        ownerUnit.battleUnitBction.isStop = true;
    }

    public override void BufEnd()
    {
        ownerUnit.battleUnitBction.isStop = false;
        if (fx != null)
            DestroyImmediate(fx);
        Destroy(this);
    }

    public override void BufCancel()
    {
        BufEnd();
    }
}
