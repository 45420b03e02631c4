/*
 * Loads effect prefab "10300007" once the base setup has finished. All other behaviour comes from
 * the base skill.
 */
using UnityEngine;
using System.Collections;

public class BattleUnitSkill10300007 : BattleUnitSkillBase
{

	public override IEnumerator InitialProperty ()
	{
		yield return StartCoroutine (base.InitialProperty ());
		fxEC =PLPResources.SAOFXObj("10300007");
	}



}
