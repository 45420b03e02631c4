/*
 * Plays an effect on each target. A target with a "Buff_liuxue" bleed first takes burst damage,
 * has that buff ended, and takes the normal hit half a second later. Any other target takes the
 * normal hit at once. Afterwards the caster steps one tile toward the first target under the same
 * bounds and CanMoveTo rules as 10300011.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class BattleUnitSkill10300013 : BattleUnitSkillBase
{


	public override void  SkillEC (BattleSkillBullet bullet)
	{
		MonoBehaviour.Destroy (bullet.gameObject, 1);
		if (targetObjs == null)
			return;
	
		for (int i = 0; i < bullet.targetObj.Count; i++) {
			GameObject fx = MonoBehaviour.Instantiate (PLPResources.SAOFXObj ("10300013"));
			fx.SetActive (true);
			SetAttachUnit (fx, bullet.targetObj [i]);
			
			if(bullet.targetObj[i].GetComponent<BattleUnitController>().battleUnitBuffManager.HasBuff("Buff_liuxue")){
				// Runs as a coroutine so that the normal hit can be delayed.
				StartCoroutine(AddDamage(bullet.targetObj [i]));
			}else{
			BattleSceneManager.HitEvent (BattleUnitDamage (bullet.targetObj [i]));
		}
			MonoBehaviour.Destroy (fx, 2);
		}

		BattleFieldFrag bff = battleUnitController.battleUnitfragBase;
		BattleFieldFrag bfftarget = bullet.targetObj [0].GetComponent<BattleUnitController> ().battleUnitfragBase;
		int dx = bfftarget.X - bff.X;
		int dy = bfftarget.Y - bff.Y;
		
		int tx = bff.X;
		int ty = bff.Y;
		if (dx < 0) {
			tx--;
		} else if (dx > 0) {
			tx++;
		}
		if (dy < 0) {
			ty--;
		} else if (dy > 0) {
			ty++;
		}
		
		if (tx >= BattleSceneManager.Instance.battleField.fieldX || tx < 0 || ty >= BattleSceneManager.Instance.battleField.fieldY || ty < 0 || !BattleSceneManager.Instance.battleField.field [tx, ty].CanMoveTo (gameObject.tag))
			return;
		BattleSceneManager.RepelEvent (gameObject, BattleSceneManager.Instance.battleField.field [tx, ty]);
	}

	private IEnumerator AddDamage(GameObject behit){
		BattleUnitBuffBase buff=behit.GetComponent<BattleUnitController> ().battleUnitBuffManager.GetBuffByName ("Buff_liuxue");

		//额外伤害
		BattleUnitDamage dd = new BattleUnitDamage ();
		// The burst uses the buff's own skill, level and remaining timer. Example: a parameter of
		// 20 with 3 rounds left gives 60.
		dd.Num = (int)(buff.skillBase.SkillParam [buff.skillBase.Level] [0] * buff.bufTimer);
		dd.Type = global::DamageType.Illusion;//伤害类型
		dd.attacker = gameObject;
		dd.behiter = behit;
		BattleSceneManager.HitEvent (dd);

		// Ending the buff before the delayed hit unhooks its round ticks, so the bleed does no
		// further damage.
		buff.BufEnd ();
		yield return new WaitForSeconds(0.5f);
		BattleSceneManager.HitEvent (BattleUnitDamage (behit));
	}
}
