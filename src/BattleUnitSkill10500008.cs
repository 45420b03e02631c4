/*
 * Only runs the base initialisation, so all other behaviour comes from BattleUnitSkillBase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10500008 : BattleUnitSkillBase
{
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
    }
}
