/*
 * Waits for the base setup to complete, then assigns fxEC from the 10100011 effect resource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100011 : BattleUnitSkillBase
{

	public override IEnumerator InitialProperty()
	{
		yield return StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("10100011");
	}
}
