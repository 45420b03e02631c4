/*
 * Starts the base setup without waiting for it and loads the penhuo effect into fxEA.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100005 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
        StartCoroutine(base.InitialProperty());
        fxEA = PLPResources.SAOFXObj("penhuo");
        yield return null;
    }
}
