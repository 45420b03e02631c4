/*
 * When the extra skill starts, adds SkillParam[Level][0] to the owner's Bctionnow and
 * SkillParam[Level][1] to its MovRangenow.
 */
using UnityEngine;

public class BattleUnitSkill10400011 : BattleUnitSkillBase
{
    public override void BeginAddExtra()
    {
        battleUnitController.Bctionnow += SkillParam[Level][0];
        battleUnitController.MovRangenow += SkillParam[Level][1];
    }
}
