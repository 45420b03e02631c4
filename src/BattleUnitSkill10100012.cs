/*
 * Waits for the base setup to complete, then assigns fxEB from the 10100012 effect resource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100012 : BattleUnitSkillBase
{

	public override IEnumerator InitialProperty()
	{
		yield return StartCoroutine(base.InitialProperty());
        fxEB = PLPResources.SAOFXObj("10100012");
	}
}
