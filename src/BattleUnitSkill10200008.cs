/*
 * A skill that waits for base setup to finish, then loads its "10200008" hit effect; everything
 * else comes from the base.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BattleUnitSkill10200008 : BattleUnitSkillBase
{
	
	public override IEnumerator InitialProperty(){
		yield return StartCoroutine(base.InitialProperty());
		fxEC=PLPResources.SAOFXObj("10200008");	
	}
	
}
