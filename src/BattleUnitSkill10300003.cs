/*
 * Targets only units with the caster's tag that do not already carry this skill's buff, so the
 * buff cannot stack on one unit. Each hit target gets a four-round buff that raises current
 * physical and magical defence by SkillParam[Level][0] percent of the base values. BufEnd takes
 * the bonus away again, and cancelling ends the buff the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * 战斗单位技能-做个好梦
 * */
public class BattleUnitSkill10300003 : BattleUnitSkillBase
{


	/// <summary>
	/// Starts the base setup as a separate coroutine without waiting for it, then yields a single
	/// frame.
	/// </summary>
	public override IEnumerator  InitialProperty ()
	{
		StartCoroutine (base.InitialProperty ());
		yield return null;
	}

	/// <summary>
	/// A unit standing on several of the given fragments is added only once, because of the
	/// Contains check.
	/// </summary>
	public override List<GameObject>  GetSkillAreaTarget (List<BattleFieldFrag> fieldfrags)
	{
		List<GameObject>  gs = new List<GameObject> ();
		for (int i = 0; i < fieldfrags.Count; i++) {
			for (int j = 0; j < fieldfrags [i].objs.Count; j++) {
				if (fieldfrags [i].objs [j].tag != gameObject.tag)
					continue;
				if (fieldfrags [i].objs [j].GetComponent<BattleUnitBuff10300003> () != null)
					continue;
				if (!gs.Contains (fieldfrags [i].objs [j]))
					gs.Add (fieldfrags [i].objs [j]);
			}
		}
		return gs;
	}

	/**
	 * 技能造成效果
	 * */
	public override void SkillEC (BattleSkillBullet bullet)
	{
		// The bullet object is destroyed one second later, whatever happens below.
		MonoBehaviour.Destroy (bullet.gameObject, 1);
		if (targetObjs == null)
			return;
	
		for (int i = 0; i < bullet.targetObj.Count; i++) {
			GameObject fx = MonoBehaviour.Instantiate (fxEC);
			fx.SetActive (true);
			SetAttachUnit (fx, bullet.targetObj [i]);

			// BufBegin reads ownerUnit and skillBase, so both must be set on the new component
			// before it runs.
			BattleUnitBuff10300003 buffTemp = bullet.targetObj [i].AddComponent<BattleUnitBuff10300003> ();
			buffTemp.bufTimer = 4;
			buffTemp.ownerUnit = bullet.targetObj [i].GetComponent<BattleUnitController> ();
			buffTemp.skillBase = this;
			buffTemp.timerType = BattleUnitBuffTimerType.Round;
			buffTemp.bufName = "mudun";

			MonoBehaviour.Destroy (fx, 2);
		}
	
	}


	/**
	 * 
	 * 状态
	 * */
	public class BattleUnitBuff10300003 : BattleUnitBuffBase
	{

		private GameObject fx;

		public BattleUnitBuff10300003 () : base ()
		{

		}

		public override void BufBegin ()
		{
			fx = AddFx("mukaijia_buff",ownerUnit.gameObject);
			// Example: DefP 200 and a parameter of 15 add 200 * 0.15 = 30. BufEnd recomputes the
			// same expression, so the amount removed matches the amount added only while DefP and
			// Level are unchanged.
			ownerUnit.DefPnow += ownerUnit.DefP * (skillBase.SkillParam [skillBase.Level] [0] / 100f);
			ownerUnit.DefMnow += ownerUnit.DefM * (skillBase.SkillParam [skillBase.Level] [0] / 100f);
		}

		public override void BufEnd ()
		{
		
			ownerUnit.DefPnow -= ownerUnit.DefP * (skillBase.SkillParam [skillBase.Level] [0] / 100f);
			ownerUnit.DefMnow -= ownerUnit.DefM * (skillBase.SkillParam [skillBase.Level] [0] / 100f);
			if (fx != null) {
				MonoBehaviour.DestroyImmediate (fx);
			}
			MonoBehaviour.DestroyImmediate (this);

		}

		public override void BufCancel ()
		{
			BufEnd ();
		}
	}
}
