/*
 * Deals fixed Illusion damage to the unit carrying this buff at the end of every round. The amount
 * is column 0 of the owning skill's parameter row for its current level.
 */
using UnityEngine;
using System;

public class BattleUnitBuff10300002 : BattleUnitBuffBase
{
	public GameObject fx;



	public BattleUnitBuff10300002 () : base ()
	{
	}

	public override void BufBegin ()
	{
		fx = AddFx ("", gameObject);

	}

	public override void RoundEnd ()
	{
		base.RoundEnd ();
	
		BattleUnitDamage dd = new BattleUnitDamage ();
		dd.Num = (int)(skillBase.SkillParam [skillBase.Level] [0]);
		dd.Type = DamageType.Illusion;//伤害类型
		dd.attacker = ownerUnit.gameObject;
		dd.behiter = gameObject;
		BattleSceneManager.HitEvent (dd);
	}

	public override void BufEnd ()
	{
		// Round-timed buffs are hooked to the owner's round delegates, so they are unhooked here
		// before the component is destroyed.
		if (timerType == BattleUnitBuffTimerType.Round) {
			ownerUnit.battleUnitEvent.delegateRoundStart -= RoundStart;
			ownerUnit.battleUnitEvent.delegateRoundEnd -= RoundEnd;
		}

		if (fx != null) {
			MonoBehaviour.DestroyImmediate (fx);
		}

		MonoBehaviour.Destroy (this);
	}
}
