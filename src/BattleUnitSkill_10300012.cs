/*
 * Passive skill that hooks every skill of its unit when BeginAddExtra runs. Every damage those
 * skills produce gets AddBuff2 as an extra function, and when this unit is the attacker the target
 * gains a bleed. The bleed lasts SkillParam[Level][1] rounds. It ticks SkillParam[Level][0]
 * Illusion damage at each round end and shows a "grid/liuxue" counter on the HP bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BattleUnitSkill10300012 : BattleUnitSkillBase
{

	public override void BeginAddExtra ()
	{
		for (int i=0; i<battleUnitController.battleUnitSkillBases.Length; i++) {
			battleUnitController.battleUnitSkillBases [i].delegate_CostSkillDamageExtra += AddBuff;
		}
	}

	/// <summary>
	/// Registers the extra function on each damage object, rather than applying the bleed directly.
	/// </summary>
	public void AddBuff (BattleUnitDamage damage)
	{

		damage.extraFunc += AddBuff2;
	}

	public void AddBuff2 (BattleUnitDamage damage)
	{
		if (damage.attacker == gameObject) {
			print ("流血");
			// Each qualifying hit adds another component. Nothing here merges it with an existing
			// bleed.
			BattleUnitBuff10300012 bufTemp = damage.behiter.AddComponent<BattleUnitBuff10300012> ();
			bufTemp.bufTimer = SkillParam [Level] [1];
			bufTemp.ownerUnit = damage.behiter.GetComponent<BattleUnitController> ();
			bufTemp.skillBase = this;
			bufTemp.bufType = 0;
			bufTemp.bufName = "Buff_liuxue";
			bufTemp.timerType = BattleUnitBuffTimerType.Round;
		}
	}

}


public class BattleUnitBuff10300012 : BattleUnitBuffBase
{
	public GameObject fx;
	private Transform tempo;

	public BattleUnitBuff10300012 () : base ()
	{
	}

	public override void BufBegin ()
	{
		fx = AddFx ("", gameObject);

		string os = string.Format ("{0} {1}回合", skillBase.battleSkillData.BuffDes [0], bufTimer);
		BattleUIContoller.instance.AddBuff_1 (ownerUnit, new List<string>{os});

		tempo = ownerUnit.GetComponent<BattleUnitHPBar> ().buffUI.transform.FindChild ("grid/liuxue");
		tempo.gameObject.SetActive (true);

		Text temptext = tempo.GetComponentInChildren<Text> ();
		temptext.text = "" + bufTimer;

	}

	public override void RoundEnd ()
	{
		base.RoundEnd ();

		// Refreshes the counter after base.RoundEnd has run, so it shows bufTimer as the base
		// leaves it.
		Text temptext = tempo.GetComponentInChildren<Text> ();
		temptext.text = "" + bufTimer;

		BattleUnitDamage dd = new BattleUnitDamage ();
		dd.Num = (int)(skillBase.SkillParam [skillBase.Level] [0]);
		// The tick never takes the unit below 1 HP. Example: HPnow 30 and a parameter of 50 give
		// 29 damage. With HPnow at 1 or less the damage is 0.
		if (dd.Num >= ownerUnit.HPnow) {
			dd.Num = Mathf.Max (0, (int)(ownerUnit.HPnow - 1));
		}
		dd.Type = DamageType.Illusion;//伤害类型
		dd.attacker = ownerUnit.gameObject;
		dd.behiter = gameObject;
		BattleSceneManager.HitEvent (dd);
	}

	public override void BufEnd ()
	{
		if (timerType == BattleUnitBuffTimerType.Round) {
			ownerUnit.battleUnitEvent.delegateRoundStart -= RoundStart;
			ownerUnit.battleUnitEvent.delegateRoundEnd -= RoundEnd;
		}

		if (fx != null) {
			MonoBehaviour.DestroyImmediate (fx);
		}
		// Hides the counter that BufBegin found, so BufBegin must have run first.
		tempo.gameObject.SetActive (false);
		MonoBehaviour.Destroy (this);
	}
}
