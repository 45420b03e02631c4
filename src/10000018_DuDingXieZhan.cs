/*
 * Gives allied units a round-based buff that cuts incoming damage by a percentage taken from the
 * level's first parameter. Each attacker that hits a buffed unit also gets a BattleUnitBuff_NianYe
 * count. The skill picks same-tag units from the chosen tiles, the AI preview skips units that
 * already hold the buff, and SkillEC attaches BattleUnitBuff10000018. The buff hooks the owner's
 * delegate_CostDamage in BufBegin and unhooks it in BufEnd, so every damage the owner takes goes
 * through ReduceDamage while the buff lasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BattleUnitSkill10000018 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
        // Waits for the base setup to finish, so fxEC is assigned only after it.
        yield return StartCoroutine(base.InitialProperty());

        fxEC = PLPResources.SAOFXObj("10000018");

    }
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> gos = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                // Only units with the caster's tag qualify, and the Contains check stops a unit
                // found on two tiles from being listed twice.
                if (fieldfrags[i].objs[j].tag == gameObject.tag)
                {
					if(!gos.Contains(fieldfrags[i].objs[j]))
					{
						gos.Add(fieldfrags[i].objs[j]);
					}
                }
            }
        }
        return gos;
    }

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> objs = base.GetSkillAreaTarget_AI(previewfrag);
        for (int i = 0; i < objs.Count; i++)
        {
			if (objs [i].GetComponent<BattleUnitBuff10000018> () != null) 
			{
				// Stepping i back after RemoveAt keeps the element that slides into slot i from
				// being skipped: with [buffed A, B], A is removed, i returns to 0 and B is
				// checked.
				objs.RemoveAt (i);
				i--;
			}
        }
        return objs;
    }

    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1f);
        if (targetObjs == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            print("降低受到伤害");
            BattleUnitBuff10000018 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10000018>();
            // The duration comes from the level's second parameter and counts in rounds.
            buff.bufTimer = this.SkillParam[Level][1];
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufType = 1;
            buff.bufName = "Buff_10000018";
            buff.timerType = BattleUnitBuffTimerType.Round;
        }
    }

}

public class BattleUnitBuff10000018 : BattleUnitBuffBase
{
    GameObject fx;
    public override void BufBegin()
    {
        if (gameObject == ownerUnit.gameObject)
        {
            // Adds one extra round when the buff sits on the owner's own object.
            bufTimer = bufTimer + 1f;
        }
        fx = AddFx("10000018_buff", ownerUnit.gameObject);
        ownerUnit.battleUnitEvent.delegate_CostDamage += ReduceDamage;

    }
    public void ReduceDamage(BattleUnitDamage damage)
    {
        // Damage of Type 2 passes through unchanged and adds no count to the attacker.
        if (damage.Type == 2)
        {
            return;
        }

        print (damage.Num);
        // Removes the first-parameter percentage, truncated to int: at 30 with 200 damage, 60 is
        // removed and 140 is left; with 15 damage, 4.5 truncates to 4 and 11 is left.
        damage.Num -= (int)(skillBase.SkillParam [skillBase.Level] [0]/100f*damage.Num);
        print (damage.Num);

        if (damage.NatureValue > 0) 
        {
            damage.NatureValue -= (int)(skillBase.SkillParam [skillBase.Level] [0]/100f*damage.NatureValue);
        }
        // A first hit gives the attacker a new long-timed BattleUnitBuff_NianYe with one default
        // AddCount. Later hits add the level's third parameter to the existing buff.
        var buff = damage.attacker.GetComponent<BattleUnitBuff_NianYe> ();
        if (buff == null) 
        {
            BattleUnitBuff_NianYe buff_niye = damage.attacker.AddComponent<BattleUnitBuff_NianYe> ();
            buff_niye.bufTimer = 999;
            buff_niye.bufType = 0;
            buff_niye.ownerUnit = damage.attacker.GetComponent<BattleUnitController> ();
            buff_niye.skillBase = skillBase;
            buff_niye.timerType = BattleUnitBuffTimerType.Time;
            buff_niye.bufName = "Buff_NianYe";
            buff_niye.AddCount ();
        } 
        else 
        {
            buff.AddCount((int)skillBase.SkillParam[skillBase.Level][2]);
        }
    }
    public override void BufEnd()
    {
        // Unhooking before Destroy stops ReduceDamage from running on a component that is about to
        // be removed.
        ownerUnit.battleUnitEvent.delegate_CostDamage -= ReduceDamage;

        if (fx != null)
        {
            DestroyImmediate(fx);
        }
        Destroy(this);
    }
    public override void BufCancel()
    {
        BufEnd();
    }

}
