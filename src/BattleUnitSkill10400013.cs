/*
 * Counterattacks when this unit is hit while its HP is above zero and below SkillParam[Level][0]
 * percent of HPMax. It follows the same flow as skill 10400012 but adds no debuff to the counter.
 * At higher HP it hides the extra-skill marker again. AttackMov sets bactionRate to 0 and plays
 * the attack between two half-second waits. It then sends damage built from SkillParam[Level][1]
 * and sets bactionRate back to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10400013 : BattleUnitSkillBase
{
    public GameObject extraskilluiobj;
    public override void BeginAddExtra()
    {
        battleUnitController.delegateCostDamageObj += AddBuff;
    }

    //挨打时的额外技能效果

    public void AddBuff(BattleUnitDamage damage)
    {
        if (damage.attacker == gameObject)
            return;
        if (battleUnitController.HPnow > 0 && battleUnitController.HPnow < battleUnitController.HPMax * SkillParam[Level][0] / 100f)
        {
            if (extraskilluiobj == null)
                extraskilluiobj = battleUnitController.battleUnitHPBar.ShowExtraSkillUI(Id);

            BattleUIContoller.instance.panelBattle_SelectRoleInfo.ResetButtonColorByExtraSkill();

            StartCoroutine(AttackMov(damage.attacker));
        }
        else
        {
            BattleUIContoller.instance.panelBattle_SelectRoleInfo.ResetButtonColorByExtraSkill();
            if (extraskilluiobj != null)
            {
                extraskilluiobj.SetActive(false);
                extraskilluiobj = null;
            }
        }
    }

    IEnumerator AttackMov(GameObject target)
    {
        BattleSceneManager.Instance.bactionRate = 0;
        yield return new WaitForSeconds(0.5f);
        {

            battleUnitController.battleUnitAnimator.PlayAnimation("Attack");

            yield return new WaitForSeconds(0.5f);

            //伤害
            BattleUnitDamage damage = BattleUnitDamage(target, 1, SkillParam[Level][1]);

            BattleSceneManager.HitEvent(damage);
            BattleSceneManager.Instance.bactionRate = 1;
        }
    }
}
