/*
 * Pushes each hit target one tile further from the attacker, then damages it. On each axis the
 * push direction is the sign of the tile offset, so a diagonal neighbour is pushed diagonally. The
 * push and its effect happen only when the destination lies inside the field and CanMoveTo accepts
 * the target's tag. Damage is dealt either way.
 */
using UnityEngine;

public class BattleUnitSkill10400007 : BattleUnitSkillBase
{
    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1f);

        //如果没有目标战斗单位
        if (targetObjs == null)
            return;

        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            BattleFieldFrag selfFrag = battleUnitController.battleUnitfragBase;
            BattleFieldFrag targetFrag = bullet.targetObj[i].GetComponent<BattleUnitController>().battleUnitfragBase;

            //求出被攻击目标新的位置
            int victimx, victimy;
            victimx = targetFrag.X;
            victimy = targetFrag.Y;
            // Example: attacker at (2,3) and target at (4,3) give dx=2 and dy=0, so the
            // destination is (5,3); a zero offset on an axis leaves that coordinate unchanged.
            int dx = targetFrag.X - selfFrag.X, dy = targetFrag.Y - selfFrag.Y;
            if (dx < 0)
                victimx -= 1;
            else if (dx > 0)
                victimx += 1;

            if (dy < 0)
                victimy -= 1;
            else if (dy > 0)
                victimy += 1;

            //当新地块在场内且可通过时
            if (victimx < BattleSceneManager.Instance.battleField.fieldX && victimx >= 0 && victimy < BattleSceneManager.Instance.battleField.fieldY && victimy >= 0
                && BattleSceneManager.Instance.battleField.field[victimx, victimy].CanMoveTo(bullet.targetObj[i].tag))
            {
                GameObject fx = Instantiate(fxEC);
                fx.SetActive(true);
                SetAttachUnit(fx, bullet.targetObj[i]);
                Destroy(fx, 0.5f);

                BattleSceneManager.RepelEvent(bullet.targetObj[i], BattleSceneManager.Instance.battleField.field[victimx, victimy]);
            }
            BattleSceneManager.HitEvent(BattleUnitDamage(bullet.targetObj[i]));

        }
    }
}
