/*
 * An ally healing skill. SkillEC heals each target at once and adds a buff that heals once more at
 * the next round start, based on the caster's magic attack when the skill was cast. The AI version
 * searches the cells in range for the one whose area covers the most wounded allies and shows that
 * area.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class BattleUnitSkill10200000 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
        // Base setup is started but not waited for, and the heal effect is loaded right away.
        StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("zhiliao");
        yield return null;
    }

    /// <summary>
    /// 计算技能影响范围
    /// </summary>
    /// <returns></returns>
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        // Collects units with a BattleUnitController that share the caster's tag, each only once
        // even if cells overlap.
        List<GameObject> targetobjs = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0;j< fieldfrags[i].objs.Count;j++){
                if(fieldfrags[i].objs[j].tag != gameObject.tag){
                    continue;
                }                
                BattleUnitController buc = fieldfrags[i].objs[j].GetComponent<BattleUnitController>();
                if (buc == null){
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
	//返回AI可用的技能影响范围。

	public List<GameObject> GetSkillAreaTarget_aiuse(List<BattleFieldFrag> fieldfrags){	
		List<GameObject> targetobjs = new List<GameObject>();
		for (int i = 0; i < fieldfrags.Count; i++)
		{
			for (int j = 0;j< fieldfrags[i].objs.Count;j++){
				if(fieldfrags[i].objs[j].tag != gameObject.tag){
					continue;
				}                
				BattleUnitController buc = fieldfrags[i].objs[j].GetComponent<BattleUnitController>();
				if (buc == null){
					continue;
				}
				float hpb = buc.HPnow / buc.HPMax;
				if (hpb > 0.7f) { continue;}
				if (targetobjs.Contains(fieldfrags[i].objs[j]) == false)
				{
					targetobjs.Add(fieldfrags[i].objs[j]);
				}
			}
		}
		return targetobjs;
	}

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
		List<GameObject> _targetlstobj = new List<GameObject>();	
		// 算出技能范围
		List<BattleFieldFrag> _fieldlst = BattleTools.GetSkillRange(previewfrag,gameObject, skillRange,false);		
		AIUseFieldFrag = null;			
		// Each candidate centre is scored by its eligible allies. Only a strictly higher count
		// replaces the best, so on a tie the earlier cell wins, and with no candidates
		// AIUseFieldFrag stays null.
		for(int i=0;i<_fieldlst.Count;i++){
			List<BattleFieldFrag> _fieldlst2 = BattleTools.GetSkillRange(_fieldlst[i],gameObject ,skillArea,reDir);
			List<GameObject> _targetlstobj2 = GetSkillAreaTarget_aiuse(_fieldlst2);
			if(_targetlstobj2.Count > _targetlstobj.Count){
				AIUseFieldFrag = _fieldlst[i];
				_targetlstobj = _targetlstobj2;
			}
		}
		if(_targetlstobj.Count > 0 && AIUseFieldFrag != null) {				
			ShowSkillArea(AIUseFieldFrag,true);	//将这个frag的技能范围展示出来。
		}
		return _targetlstobj;
    }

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

			BattleSceneManager.HitEvent(BattleUnitDamage(bullet.targetObj[i]));
			print ("下回合开始加血");
			// 下回合加血一次。
			BattleUnitBuff10200000 b_a= bullet.targetObj[i].AddComponent<BattleUnitBuff10200000>();
			b_a.bufTimer =2;
			b_a.ownerUnit  = bullet.targetObj[i].GetComponent<BattleUnitController>();
            b_a.skillBase = this;
			b_a.bufName = "xiahuihejiaxue";
			b_a.timerType = BattleUnitBuffTimerType.Round;
			b_a.AckMnow =battleUnitController.AckMnow;
            Destroy(PLPFX_037, 2f);
	    }
    }

	/// <summary>
	/// A one-time delayed heal: at round start it heals SkillParam[Level][1] percent of the stored
	/// AckMnow, for example 150 at 30 gives 45. It then unhooks itself so it fires only once.
	/// </summary>
	public class  BattleUnitBuff10200000: BattleUnitBuffBase {
		public float AckMnow;	// 术者的ACK
		public override void RoundStart(){
			BattleUnitDamage damage = new BattleUnitDamage();
			damage.attacker = skillBase.gameObject;
			damage.behiter =ownerUnit.gameObject;
			damage.Type=2;
			damage.Num = (int)(skillBase.SkillParam[skillBase.Level][1]/100f*AckMnow);
			BattleSceneManager.HitEvent(damage);
			ownerUnit.battleUnitEvent.delegateRoundStart-=RoundStart;
		}
		public override void BufCancel(){
			Destroy(this);
		}
	}	// end BattleUnitBuff10200000

}
