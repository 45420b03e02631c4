/*
 * Runs only the base setup and waits for it to finish; nothing else changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100014 : BattleUnitSkillBase
{

	public override IEnumerator InitialProperty()
	{
		yield return StartCoroutine(base.InitialProperty());
	}
}
