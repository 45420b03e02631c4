/*
 * Waits for the base initialisation to finish, then loads this skill's effect into fxEB.
 */
using UnityEngine;
using System.Collections;

public class BattleUnitSkill10500005 : BattleUnitSkillBase
{
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEB = PLPResources.SAOFXObj("10500005");
    }
}
