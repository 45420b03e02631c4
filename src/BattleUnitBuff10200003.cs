/*
 * Adds the skill's first parameter at its current level to the owner's Bctionnow on begin, and
 * subtracts it on end.
 */
using UnityEngine;

public class BattleUnitBuff10200003 : BattleUnitBuffBase
{
    public override void BufBegin()
    {
        ownerUnit.Bctionnow += skillBase.SkillParam[skillBase.Level][0];
    }
    public override void BufCancel()
    {
        BufEnd();
    }
    public override void BufEnd()
    {
        ownerUnit.Bctionnow -= skillBase.SkillParam[skillBase.Level][0];
        base.BufEnd();
    }
}
