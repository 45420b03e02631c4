/*
 * After the base hit, the caster steps one cell away from the first target, diagonally if both
 * axes differ. The step is taken only if the cell is on the field and the caster's tag can move
 * there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BattleUnitSkill10300000 : BattleUnitSkillBase
{
	public override IEnumerator InitialProperty()
	{
		StartCoroutine(base.InitialProperty());
		fxEC = PLPResources.SAOFXObj("mubiaoqiang_ec");
		yield return null;
		// The hit effect is set at once, but the other effect is loaded only after one frame.
		fxEB = PLPResources.SAOFXObj("mubiaoqiang_eb");
		
	}

	/// <summary>
	/// 放技能特效
	/// </summary>
	public override void SkillEC(BattleSkillBullet bullet){
		base.SkillEC(bullet);
		BattleFieldFrag casterFrag = battleUnitController.battleUnitfragBase;
		BattleFieldFrag targetFrag = bullet.targetObj[0].GetComponent<BattleUnitController>().battleUnitfragBase;
		int x = casterFrag.X - targetFrag.X;
		int y = casterFrag.Y - targetFrag.Y;
		int targetpoint_X = casterFrag.X;
		int targetpoint_Y = casterFrag.Y;
		// For example, with the caster at (3,2) and the target at (5,2), x is -2, so the caster
		// moves to (2,2).
		if (x < 0) {		// 我在目标左边
			targetpoint_X--;
		} else if (x > 0) { // 我在目标右边
			targetpoint_X++;
		}
		if (y < 0) {		// 我在目标下边
			targetpoint_Y--;
		} else if (y > 0) { // 我在目标上边
			targetpoint_Y++;
		}
		// 目标不在战斗场，不能移动。
		if (targetpoint_X >= BattleSceneManager.Instance.battleField.fieldX || targetpoint_X < 0 || targetpoint_Y >= BattleSceneManager.Instance.battleField.fieldY || targetpoint_Y < 0)
			return;
		// The step is skipped if the cell refuses units with the caster's tag.
		if (BattleSceneManager.Instance.battleField.field [targetpoint_X, targetpoint_Y].CanMoveTo (gameObject.tag) == false)
			return;
		BattleSceneManager.RepelEvent (gameObject, BattleSceneManager.Instance.battleField.field [targetpoint_X, targetpoint_Y]);
		
		
		
		
	}

}
