/*
 * An ally heal: the base SkillEC applies to the targets, and half a second later the caster heals
 * itself for a share of its own magic attack. The AI version scores each cell in range by how many
 * wounded allies its area holds and shows the best area.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class BattleUnitSkill10200002 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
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
        // Keeps every object on the cells that shares the caster's tag, each only once; unlike the
        // AI filter, it does not check for a BattleUnitController.
        List<GameObject> targetobjs = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0;j< fieldfrags[i].objs.Count;j++){
                if(fieldfrags[i].objs[j].tag != gameObject.tag){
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
		// Allies with a controller and no more than 70% HP. For example, 80 of 100 HP gives a
		// ratio of 0.8, which is skipped.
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
		// A strictly greater count replaces the best, so ties keep the first cell, and an empty
		// result shows no area.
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
		base.SkillEC(bullet);

		// 增加回血Buff
		StartCoroutine ("AddHp");
    }
	/// <summary>
	/// The self-heal is SkillParam[Level][1] percent of this unit's AckMnow, read after the delay.
	/// For example, 120 at 25 gives a Type 2 hit of 30.
	/// </summary>
	IEnumerator AddHp(){
		yield return new WaitForSeconds (0.5f);
		BattleUnitController con = gameObject.GetComponent<BattleUnitController>();
		BattleSceneManager.HitEvent( new BattleUnitDamage(){
			Num = (int)(SkillParam[Level][1]/100f*con.AckMnow),
			Type=2,
			attacker = gameObject,
			behiter = gameObject,
		});
	}
}
