/*
 * Loads effect "10300004" after the base setup has finished. Each bullet target gets the effect,
 * standard skill damage and a one-round Buff10300004. The effect object is removed after two
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class BattleUnitSkill10300004 : BattleUnitSkillBase
{
	public override IEnumerator InitialProperty ()
	{
		// Waits for the base setup to complete before assigning fxEC.
		yield return StartCoroutine (base.InitialProperty ());
		fxEC =PLPResources.SAOFXObj("10300004");
	}

	public override void SkillEC (BattleSkillBullet bullet)
	{
		MonoBehaviour.Destroy (bullet.gameObject, 1);
		if (targetObjs == null) {
			return;
		}

		for (int i = 0; i < bullet.targetObj.Count; i++) {
			GameObject fx = MonoBehaviour.Instantiate (fxEC);
			fx.SetActive (true);
			SetAttachUnit (fx, bullet.targetObj [i]);
		
			BattleSceneManager.HitEvent (BattleUnitDamage (bullet.targetObj [i]));
			MonoBehaviour.Destroy (fx, 2);
			Buff10300004 buff = bullet.targetObj [i].AddComponent<Buff10300004> ();
			buff.bufTimer = 1;
			buff.ownerUnit = bullet.targetObj [i].GetComponent<BattleUnitController> ();
			buff.skillBase = this;
			buff.timerType = BattleUnitBuffTimerType.Round;
			buff.bufName = "Buff10300004";
		}
	}

}
