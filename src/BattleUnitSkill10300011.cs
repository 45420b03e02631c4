/*
 * After the base effect, the caster steps one tile toward the first target. The move happens only
 * if that tile is inside the field and CanMoveTo accepts the caster's tag.
 */
using UnityEngine;


/**
 * 战斗单位技能-借力打力
 * */
public class BattleUnitSkill10300011 : BattleUnitSkillBase
{

	public override void  SkillEC (BattleSkillBullet bullet)
	{
		base.SkillEC (bullet);
		BattleFieldFrag bff = battleUnitController.battleUnitfragBase;
		BattleFieldFrag bfftarget = bullet.targetObj [0].GetComponent<BattleUnitController> ().battleUnitfragBase;
		int dx = bfftarget.X - bff.X;
		int dy = bfftarget.Y - bff.Y;

		// Each axis moves by -1, 0 or +1. Example: caster at (2,3) and target at (5,1) give a tile
		// of (3,2).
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
		
}
