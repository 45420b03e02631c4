/*
 * After the base hit, the caster moves one cell toward the first target on each axis that differs.
 * The step happens only if that cell is on the field and open to the caster's tag.
 */
using UnityEngine;


public class BattleUnitSkill10300001 : BattleUnitSkillBase
{
	
	/// <summary>
	/// 放技能特效
	/// </summary>
	public override void SkillEC(BattleSkillBullet bullet)
	{

		base.SkillEC(bullet);
		BattleFieldFrag casterFrag = battleUnitController.battleUnitfragBase;
		BattleFieldFrag targetFrag = bullet.targetObj[0].GetComponent<BattleUnitController>().battleUnitfragBase;
		int x =  targetFrag.X - casterFrag.X;
		int y =  targetFrag.Y - casterFrag.Y;
		
		int targetpoint_X = casterFrag.X;
		int targetpoint_Y = casterFrag.Y;
		// For example, with the caster at (3,2) and the target at (5,4), the step goes to (4,3).
		if (x < 0) {		// 目标在我左边
			targetpoint_X--;
		} else if (x > 0) { // 目标在我右边
			targetpoint_X++;
		}
		if (y < 0) {		// 目标在我下边
			targetpoint_Y--;
		} else if (y > 0) { // 目标在我上边
			targetpoint_Y++;
		}
		// 目标不在战斗场，不能移动。
		if (targetpoint_X >= BattleSceneManager.Instance.battleField.fieldX || targetpoint_X < 0 || targetpoint_Y >= BattleSceneManager.Instance.battleField.fieldY || targetpoint_Y < 0)
			return;
		
		if (BattleSceneManager.Instance.battleField.field [targetpoint_X, targetpoint_Y].CanMoveTo (gameObject.tag) == false)
			return;
		BattleSceneManager.RepelEvent (gameObject, BattleSceneManager.Instance.battleField.field [targetpoint_X, targetpoint_Y]);


		
		
	}
}
