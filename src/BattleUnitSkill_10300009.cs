/*
 * Damages each target and marks it with a stacking BattleUnitBuff_NianYe. The first hit deals
 * plain damage and creates the mark. Later hits scale damage by the current count and then add one
 * stack. The mark is a Time-type buff with timer 999. Skill 10300010 uses the same mark, so stacks
 * from either skill count together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/**
 * 战斗单位技能-怨夜
 * */
public class BattleUnitSkill10300009 : BattleUnitSkillBase
{


	public override IEnumerator  InitialProperty ()
	{
		yield return StartCoroutine (base.InitialProperty ());
		// Two prefabs are loaded: fxEA from "10300009_1" and fxEC from "10300009_2".
		fxEA = PLPResources.SAOFXObj ("10300009_1");
		fxEC = PLPResources.SAOFXObj ("10300009_2");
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
				// The scaling uses the count before it is raised. Example: count 2 and a parameter
				// of 30 give factor 1.6, so Num 100 becomes 160. NatureValue is scaled by the same
				// factor.
				dama.Num = (int)(((float)dama.Num) * (cinum * xishu + 1));
				dama.NatureValue = (int)(((float)dama.NatureValue) * (cinum * xishu + 1));
				bullet.targetObj [i].GetComponent<BattleUnitBuff_NianYe> ().AddCount ();
			} else {
				// The mark's count starts at 0. BufBegin raises it to 1, so this first hit is
				// unscaled.
				BattleUnitBuff_NianYe bufTemp = bullet.targetObj [i].AddComponent<BattleUnitBuff_NianYe> ();
				bufTemp.bufTimer = 999;
				bufTemp.bufType = 0;
				bufTemp.ownerUnit = bullet.targetObj [i].GetComponent<BattleUnitController> ();
				bufTemp.skillBase = this;
				bufTemp.timerType = BattleUnitBuffTimerType.Time;
				bufTemp.bufName = "Buff_NianYe";
			}
		
			// Damage is sent only after the mark has been created or updated.
			BattleSceneManager.HitEvent (dama);
		}
	
	}
}

public class BattleUnitBuff_NianYe : BattleUnitBuffBase
{

	private Transform tempo;
	public int count = 0;

	public BattleUnitBuff_NianYe () : base ()
	{

	}

	/// <summary>
	/// Shows "+1" through the UI. If BufBegin has not yet found the icon, only the count changes.
	/// </summary>
	public void AddCount ()
	{
		count += 1;
		if (tempo == null)
			return;
		Text temptext = tempo.GetComponentInChildren<Text> ();
		temptext.text = "" + count;

		string os = string.Format ("{0}+{1}", skillBase.battleSkillData.BuffDes [0], 1);
		BattleUIContoller.instance.AddBuff_1 (ownerUnit, new List<string>{os});
	}

	/// <summary>
	/// A negative num removes stacks. Example: count 2 with num -3 gives -1, which ends the mark.
	/// </summary>
	public void AddCount(int num)
	{
		count+=num;
		if(count<=0){
				BufEnd ();

			return;
		}
		
			if (tempo == null)
				return;
			Text temptext = tempo.GetComponentInChildren<Text> ();
			temptext.text = "" + count;
			
			string os = string.Format ("{0}+{1}", skillBase.battleSkillData.BuffDes [0], num);
			BattleUIContoller.instance.AddBuff_1 (ownerUnit, new List<string>{os});
	}

	public override void BufBegin ()
	{

		// tempo is assigned before AddCount, so the first call already writes 1 into the icon's
		// text.
		tempo = ownerUnit.GetComponent<BattleUnitHPBar> ().buffUI.transform.FindChild ("grid/nianye");
		tempo.gameObject.SetActive (true);

		AddCount ();
		
	}

	public override void BufEnd ()
	{
		// BufEnd relies on BufBegin having found the icon.
		MonoBehaviour.Destroy (this);
		tempo.gameObject.SetActive (false);//去除显示图标
	}

	public override void BufCancel ()
	{
		BufEnd ();
	}

}
