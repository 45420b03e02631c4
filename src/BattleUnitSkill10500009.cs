/*
 * After the base hit, places a BattleUnitFieldSkill10500009 on the tile under each target. It
 * carries the tile, this skill, a count from SkillParam[Level][2] and the caster's current
 * roundCount. Targets without a BattleUnitController are skipped.
 */
using UnityEngine;

public class BattleUnitSkill10500009 : BattleUnitSkillBase
{

    public override void SkillEC(BattleSkillBullet bullet)
    {

        base.SkillEC(bullet);

        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            BattleUnitController victimController = bullet.targetObj[i].GetComponent<BattleUnitController>();
            if (victimController == null)
                continue;

            BattleUnitFieldSkill10500009 fieldSkill = victimController.battleUnitfragBase.gameObject.AddComponent<BattleUnitFieldSkill10500009>();

            fieldSkill.frag = victimController.battleUnitfragBase;
            fieldSkill.skillbase = this;
            fieldSkill.fxName = "";
            fieldSkill.count = (int)SkillParam[Level][2];
            fieldSkill.currRound = battleUnitController.roundCount;
        }
    }
}
