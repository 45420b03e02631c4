/*
 * Loads effect "10300005" after the base setup. Every bullet target gets the effect, which is
 * removed after five seconds, then standard skill damage, then a one-round Buff10300005. The
 * buff's strength comes from this skill's parameters.
 */
using UnityEngine;
using System.Collections;


/**
 * 空心球体
 * */
public class BattleUnitSkill10300005 : BattleUnitSkillBase
{

	public override IEnumerator InitialProperty ()
	{
		yield return StartCoroutine (base.InitialProperty ());
		fxEC =PLPResources.SAOFXObj("10300005");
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
			MonoBehaviour.Destroy (fx, 5);
		
			Buff10300005 buff = bullet.targetObj [i].AddComponent<Buff10300005> ();
			buff.bufTimer = 1;
			buff.bufType = 0;//减益
			buff.ownerUnit = bullet.targetObj [i].GetComponent<BattleUnitController> ();
			buff.skillBase = this;
			buff.timerType = BattleUnitBuffTimerType.Round;
			buff.bufName = "Buff10300005";
		
		}
	
	}

}
