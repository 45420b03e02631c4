/*
 * Loads effect prefab "10300006" once the base setup has finished. All other behaviour comes from
 * the base skill.
 */
using UnityEngine;
using System.Collections;

public class BattleUnitSkill10300006 : BattleUnitSkillBase
{
	public override IEnumerator InitialProperty ()
	{
		yield return StartCoroutine (base.InitialProperty ());
		fxEC =PLPResources.SAOFXObj("10300006");
	}

}
