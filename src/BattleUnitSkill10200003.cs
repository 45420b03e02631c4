/*
 * An ally skill that attaches an effect to each target and gives it a one-round
 * BattleUnitBuff10200003. Allies that already have that buff are left out of targeting so it
 * cannot stack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class BattleUnitSkill10200003 : BattleUnitSkillBase
{
    /// <summary>
    /// 放技能特效
    /// </summary>
    public override void SkillEC(BattleSkillBullet bullet){

        Destroy(bullet.gameObject,1f); //先把子弹删掉！

        if( targetObjs == null)
        {
            return;
        }

        for (int i=0;i< bullet.targetObj.Count;i++) {
		    GameObject PLPFX_037 = Instantiate(fxEC);
		    PLPFX_037.SetActive(true);
            SetAttachUnit(PLPFX_037,bullet.targetObj[i]);
		    print("增加行动力");
			BattleUnitBuff10200003 b_a= bullet.targetObj[i].AddComponent<BattleUnitBuff10200003>();
			// The buff lasts one round on the round timer.
			b_a.bufTimer =1 ;
			b_a.ownerUnit  = bullet.targetObj[i].GetComponent<BattleUnitController>();
            b_a.skillBase = this;
			b_a.timerType = BattleUnitBuffTimerType.Round;
            Destroy(PLPFX_037, 2f);
	    }
    }


    /// <summary>
    /// 计算技能影响范围
    /// </summary>
    /// <returns></returns>
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> targetobjs = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
                for(int j = 0; j < fieldfrags[i].objs.Count; j++)
                {
                   if(fieldfrags[i].objs[j].tag != gameObject.tag){
                        continue;
                    }
                    // Allies already carrying the buff are skipped.
                    if (fieldfrags[i].objs[j].GetComponent<BattleUnitBuff10200003>() != null)
                    {
                        continue;
                    }
                    if (targetobjs.Contains(fieldfrags[i].objs[j]) == false)
                    {
                        targetobjs.Add(fieldfrags[i].objs[j]);
                    }
                }
	    }
        return targetobjs;
    }
}
