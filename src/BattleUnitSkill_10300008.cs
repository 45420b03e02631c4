/*
 * Grants allies, meaning units with the caster's tag, one extra tile of movement for
 * SkillParam[Level][0] + 1 rounds. Manual targeting accepts every ally. AI targeting removes units
 * that already carry the buff. Each buff adds exactly 1 in BufBegin and subtracts exactly 1 in
 * BufEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/**
 * 战斗单位技能-顺水推舟
 * */
public class BattleUnitSkill10300008 : BattleUnitSkillBase
{


	public override List<GameObject> GetSkillAreaTarget (List<BattleFieldFrag> fieldfrags)
	{
		List<GameObject> gs = new List<GameObject> ();
		for (int i = 0; i < fieldfrags.Count; i++) {
			for (int j = 0; j < fieldfrags [i].objs.Count; j++) {
				if (fieldfrags [i].objs [j].tag != gameObject.tag)
					continue;
				if (!gs.Contains (fieldfrags [i].objs [j]))
					gs.Add (fieldfrags [i].objs [j]);
			}
		}
		return gs;

	}

	/// <summary>
	/// Filters the base AI list in place. The index is stepped back after RemoveAt because the next
	/// element shifts into slot i and would otherwise be skipped.
	/// </summary>
	public override List<GameObject> GetSkillAreaTarget_AI (BattleFieldFrag previewfrag)
	{
		List<GameObject> gs =base.GetSkillAreaTarget_AI(previewfrag);
		for (int i = 0; i < gs.Count; i++) {
			if(gs[i].GetComponent<BattleUnitBuff10300008>()!=null){
				gs.RemoveAt(i);
			i--;
			}
		}
		return gs;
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

			print ("移动距离增加1格");

			BattleUnitBuff10300008 bufTemp = bullet.targetObj [i].AddComponent<BattleUnitBuff10300008> ();
			// Example: a parameter of 2 gives a timer of 3.
			bufTemp.bufTimer = (SkillParam [Level] [0] + 1);
			bufTemp.ownerUnit = bullet.targetObj [i].GetComponent<BattleUnitController> ();
			bufTemp.skillBase = this;
			bufTemp.bufType = 1;
			bufTemp.bufName = "Buff_10300008";
			bufTemp.timerType = BattleUnitBuffTimerType.Round;
		}
	
	}

}

public class BattleUnitBuff10300008 : BattleUnitBuffBase
{
	private GameObject temp;

	public BattleUnitBuff10300008 () : base ()
	{
		
	}

	public override void BufBegin ()
	{
		// The bonus is a flat 1, so several copies on one unit add up, and each copy takes back
		// only its own 1 when it ends.
		ownerUnit.MovRangenow += 1;
		temp = AddFx ("10300008_buff", gameObject);
		base.BufBegin ();
	}

	public override void BufEnd ()
	{
		ownerUnit.MovRangenow -= 1;
		if (temp != null)
			MonoBehaviour.Destroy (temp);
		MonoBehaviour.Destroy (this);


	}

	public override void BufCancel ()
	{
		BufEnd ();
	}
}
