/*
 * Puts a time-based BattleUnitBuff10100009 on each target the bullet hits. It also keeps AI
 * previews from choosing units that already have that buff.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitSkill10100009 : BattleUnitSkillBase
{

    public override void SkillEC(BattleSkillBullet bullet)
    {
        // The bullet object is removed one second later.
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
            print("眩晕 5s");
            BattleUnitBuff10100009 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10100009>();
            // The timer uses Time mode, unlike the round-based buffs nearby, and is set to 10.
            buff.bufTimer = 10;
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufName = "shihua";
            buff.timerType = BattleUnitBuffTimerType.Time;
            Destroy(effect, 2f);

        }
    }

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> objs = base.GetSkillAreaTarget_AI(previewfrag);
        for (int i = 0; i < objs.Count; i++)
        {
            // Stepping i back after RemoveAt makes sure the next unit, now in slot i, still gets
            // checked.
            if (objs[i].GetComponent<BattleUnitBuff10100009>() != null)
            {
                objs.RemoveAt(i);
                i--;
            }
        }

        return objs;
    }
}
