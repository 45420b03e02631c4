/*
 * Applies the same stacking NianYe mark and damage scaling as 10300009, sharing the mark component
 * with it. Setup loads only fxEA, from "10300010_1".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/**
 * 战斗单位技能-点到为止
 * */
public class BattleUnitSkill10300010 : BattleUnitSkillBase
{


	public override IEnumerator  InitialProperty ()
	{
		yield return StartCoroutine (base.InitialProperty ());
		fxEA =PLPResources.SAOFXObj("10300010_1");
	}

	/**
	 * 技能造成效果
	 * */
	public override void SkillEC (BattleSkillBullet bullet)
	{
		MonoBehaviour.Destroy (bullet.gameObject, 1);
		if (targetObjs == null)
			return;
	
		for (int i = 0; i < bullet.targetObj.Count; i++) {
			GameObject fx = MonoBehaviour.Instantiate (fxEC);
			fx.SetActive (true);
			SetAttachUnit (fx, bullet.targetObj [i]);
			MonoBehaviour.Destroy (fx, 5);

			BattleUnitDamage dama = BattleUnitDamage (bullet.targetObj [i]);
			if (bullet.targetObj [i].GetComponent<BattleUnitBuff_NianYe> () != null) {
				int cinum = bullet.targetObj [i].GetComponent<BattleUnitBuff_NianYe> ().count;
				float xishu = SkillParam [Level] [1] / 100f;
				// Example: count 1 and a parameter of 50 give factor 1.5, so NatureValue 40
				// becomes 60. Only after this is the stack added.
				dama.Num = (int)(((float)dama.Num) * (cinum * xishu + 1));
				dama.NatureValue = (int)(((float)dama.NatureValue) * (cinum * xishu + 1));
				bullet.targetObj [i].GetComponent<BattleUnitBuff_NianYe> ().AddCount ();
			} else {
				// A target without a mark takes unscaled damage and starts with one stack.
				BattleUnitBuff_NianYe bufTemp = bullet.targetObj [i].AddComponent<BattleUnitBuff_NianYe> ();
				bufTemp.bufTimer = 999;
				bufTemp.bufType = 0;
				bufTemp.ownerUnit = bullet.targetObj [i].GetComponent<BattleUnitController> ();
				bufTemp.skillBase = this;
				bufTemp.timerType = BattleUnitBuffTimerType.Time;
				bufTemp.bufName = "Buff_NianYe";
			}
		
			BattleSceneManager.HitEvent (dama);
		}
	
	}
}
