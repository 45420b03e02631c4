/*
 * Waits for the base initialisation to finish, then loads this skill's hit effect into fxEC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10400003 : BattleUnitSkillBase
{
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("10400003");
    }
}
