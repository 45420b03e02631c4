/*
 * A passive that, after the unit takes damage and is left alive below 20% of max HP, heals it one
 * second later by a percentage of max HP. It does this at most SkillParam[Level][1] times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100018:BattleUnitSkillBase
{
    public int addHPTi =0;
    
    public override void BeginAddExtra(){
        battleUnitController.delegateCostDamage+=AddHp;  
    }

    public void AddHp()
    {
        if (battleUnitController.HPnow > 0 && battleUnitController.HPnow < battleUnitController.HPMax * 0.2f)
        {
            // The limit is checked and addHPTi rises when the heal starts, before the
            // one-second wait.
            if (addHPTi >= SkillParam[Level][1]){
                return;
            }
            
            addHPTi++;
            StartCoroutine("AddHpMov");
        }
    }

    IEnumerator AddHpMov()
    {
        yield return new WaitForSeconds(1f);
        int _num = (int)(((SkillParam[Level][0] / 100)) * battleUnitController.HPMax);
        // Type 2 is the hit type used for healing, with the unit as both attacker and target.
        BattleSceneManager.HitEvent(new BattleUnitDamage(_num, 2) { attacker = gameObject, behiter = gameObject });
    }
}
