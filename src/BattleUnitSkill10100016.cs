/*
 * A strike skill that attaches a short-lived hit effect to each unit the bullet reached and deals
 * the skill's damage. It doubles both damage and nature value on targets that are burning or
 * standing in the skill 10100017 field.
 */
using UnityEngine;



public class BattleUnitSkill10100016 : BattleUnitSkillBase
{

    public override void SkillEC(BattleSkillBullet bullet){

        // The bullet object is removed one second later, whatever happens below.
        Destroy(bullet.gameObject,1f); 

        if( targetObjs == null)
        {
            return;
        }

        for (int i=0;i< bullet.targetObj.Count;i++) {
            GameObject temp = Instantiate(fxEC);           
            temp.SetActive(true);
            SetAttachUnit(temp,bullet.targetObj[i]);
            
            // Doubling applies if the target has a buff named "Buff_zhuoshao" or a
            // BattleUnitBuff10100017 component, for example Num 40 becomes 80.
            if(bullet.targetObj[i].GetComponent<BattleUnitController>().battleUnitBuffManager.HasBuff("Buff_zhuoshao")
               ||bullet.targetObj[i].GetComponent<BattleUnitBuff10100017>() != null){
                BattleUnitDamage damage = BattleUnitDamage(bullet.targetObj[i]);
                damage.Num *=2;
                damage.NatureValue*=2;
                BattleSceneManager.HitEvent(damage);
            }else{
                BattleSceneManager.HitEvent(BattleUnitDamage(bullet.targetObj[i]));
            }

            Destroy(temp, 2f);
	    }
    }
}
