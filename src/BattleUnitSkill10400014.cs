/*
 * At the start of each of its owner's rounds, heals allies and strips their debuffs. Only same-tag
 * units whose Nature equals 4 are healed, sent through HitEvent as drug-type damage. Every
 * same-tag unit then has RemoveUnitDeBuff called with SkillParam[Level][1].
 */
using UnityEngine;

public class BattleUnitSkill10400014 : BattleUnitSkillBase
{
    public override void BeginAddExtra()
    {

        battleUnitController.battleUnitEvent.delegateRoundStart += AddBuff;
    }



    public void AddBuff()
    {


        //单位加血 
        for (int i = 0; i < BattleSceneManager.Instance.battleUnits.Count; i++)
        {
            if (BattleSceneManager.Instance.battleUnits[i].tag != gameObject.tag)
                continue;
            if (BattleSceneManager.Instance.battleUnits[i].Nature != 4)
                continue;
            {
                BattleUnitDamage damage = new BattleUnitDamage();
                damage.attacker = this.gameObject;
                damage.behiter = BattleSceneManager.Instance.battleUnits[i].gameObject;
                damage.Type = (int)BattleUnitDamageNum.damageType.drug;
                // The heal is a percentage of this unit's current HP, not the target's; 20 percent
                // of 450 gives 90, and fractions are truncated.
                damage.Num = (int)(SkillParam[Level][0] / 100f * battleUnitController.HPnow);
                BattleSceneManager.HitEvent(damage);
            }
        }
        //清除单位减益
        for (int i = 0; i < BattleSceneManager.Instance.battleUnits.Count; i++)
        {
            if (BattleSceneManager.Instance.battleUnits[i].tag != gameObject.tag)
                continue;
            BattleSceneManager.Instance.battleUnits[i].battleUnitBuffManager.RemoveUnitDeBuff((int)SkillParam[Level][1]);
        }
    }
}
