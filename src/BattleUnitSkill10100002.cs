/*
 * Starts the base setup without waiting for it and sets the skill's DamageType to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100002 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
        StartCoroutine(base.InitialProperty());
        DamageType = 1;
        yield return null;
    }
}
