/*
 * Hooks every skill of its unit the same way as 10300012 and applies the bleed
 * BattleUnitBuff10300015. Each round end, a host below 20% of max HP has a 30% chance of taking
 * lethal damage. Otherwise it takes SkillParam[Level][0], capped so that 1 HP remains. This bleed
 * shows no HP-bar counter.
 */
using System;
using UnityEngine;


public class BattleUnitSkill10300015 : BattleUnitSkillBase
{

	public override void BeginAddExtra ()
	{
		for (int i=0; i<battleUnitController.battleUnitSkillBases.Length; i++) {
			battleUnitController.battleUnitSkillBases [i].delegate_CostSkillDamageExtra += AddBuff;
		}
	}
	
	public void AddBuff (BattleUnitDamage damage)
	{
		
		damage.extraFunc += AddBuff2;
	}
	
	public void AddBuff2 (BattleUnitDamage damage)
	{
		if (damage.attacker == gameObject) {
			print ("流血");
			BattleUnitBuff10300015 bufTemp = damage.behiter.AddComponent<BattleUnitBuff10300015> ();
			bufTemp.bufTimer = SkillParam [Level] [1];
			bufTemp.ownerUnit = damage.behiter.GetComponent<BattleUnitController> ();
			bufTemp.skillBase = this;
			bufTemp.bufType = 0;
			// Uses the same name as 10300012's bleed, so HasBuff("Buff_liuxue") in 10300013
			// detects either one.
			bufTemp.bufName = "Buff_liuxue";
			bufTemp.timerType = BattleUnitBuffTimerType.Round;
			
		}
	}
	
}

public class BattleUnitBuff10300015 : BattleUnitBuffBase
{
	public GameObject fx;
	
	public BattleUnitBuff10300015 () : base ()
	{
		
	}
	
	public override void BufBegin ()
	{
		fx = AddFx ("", gameObject);
	}
	
	public override void RoundEnd ()
	{
		base.RoundEnd ();
		//低于20%血
		if (ownerUnit.HPnow < ownerUnit.HPMax * 0.2f) {
			float ti = UnityEngine.Random.Range (0f, 1f);
			// The float overload of Random.Range includes both ends, so this succeeds for about
			// 30% of rolls.
			if (ti <= 0.3f) {
				BattleUnitDamage dd = new BattleUnitDamage ();
				// One more than the current HP, so the hit takes the unit past zero.
				dd.Num = (int)(ownerUnit.HPnow) + 1;
				dd.Type = DamageType.Illusion;//伤害类型
				dd.attacker = ownerUnit.gameObject;
				dd.behiter = gameObject;
				BattleSceneManager.HitEvent (dd);
			}
		} else {
			BattleUnitDamage dd = new BattleUnitDamage ();
			dd.Num = (int)(skillBase.SkillParam [skillBase.Level] [0]);
			// Example: HPnow 10 and a parameter of 40 cap the tick at 9.
			if (dd.Num >= ownerUnit.HPnow) {
				dd.Num = Mathf.Max (0, (int)(ownerUnit.HPnow - 1));
			}
			dd.Type = DamageType.Illusion;//伤害类型
			dd.attacker = ownerUnit.gameObject;
			dd.behiter = gameObject;
			BattleSceneManager.HitEvent (dd);
		}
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
		
		MonoBehaviour.Destroy (this);
	}
}
