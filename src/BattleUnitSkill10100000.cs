/*
 * Puts a two-round charm buff on each target the skill bullet hits and shows fxEC on that target
 * for two seconds.
 */
using UnityEngine;
public class BattleUnitSkill10100000 : BattleUnitSkillBase
{
    public override void SkillEC(BattleSkillBullet bullet)
    {
        // The bullet object is removed one second later, whichever branch runs.
        Destroy(bullet.gameObject, 1f);
        if (targetObjs == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            GameObject effect = Instantiate(fxEC) as GameObject;
            effect.SetActive(true);
            SetAttachUnit(effect, bullet.targetObj[i]);
            print("魅惑");
            // If the target already has the buff, that buff is cancelled rather than renewed. Only
            // a target without it gets a fresh one.
            BattleUnitBuff10100000 buff = bullet.targetObj[i].GetComponent<BattleUnitBuff10100000>();
            if (buff != null)
            {
                buff.BufCancel();
            }
            else
            {
                BattleUnitBuff10100000 buff2 = bullet.targetObj[i].AddComponent<BattleUnitBuff10100000>();

                buff2.bufTimer = 2;
                buff2.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
                buff2.skillBase = this;
                buff2.bufName = "meihuo";
                buff2.timerType = BattleUnitBuffTimerType.Round;
            }
            Destroy(effect, 2f);
        }
    }
}
