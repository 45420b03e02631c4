/*
 * Waits for the base initialisation to finish, then loads two effects, one into fxEA and one into
 * fxEC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10500006 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("10500006_1");
        fxEC = PLPResources.SAOFXObj("10500006_2");
    }
}
