/*
 * Leaves a burning field on the tile under each unit hit, and every enemy standing there gets a
 * buff that deals damage at each of its round ends. After the base effect, the skill adds
 * BattleUnitFieldSkill10100004 to the tile. Each frame the field checks its round limit and tags
 * enemy occupants with BattleUnitBuff10100004. Each buff removes itself once its field is gone or
 * its unit's tile no longer holds that skill.
 */
using UnityEngine;

public class BattleUnitSkill10100004 : BattleUnitSkillBase
{

    public override void SkillEC(BattleSkillBullet bullet)
    {
        base.SkillEC(bullet);
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            BattleUnitController buc = bullet.targetObj[i].GetComponent<BattleUnitController>();
            if (buc == null)
            {
                continue;
            }
            BattleUnitFieldSkill10100004 fieldskill = buc.battleUnitfragBase.gameObject.AddComponent<BattleUnitFieldSkill10100004>();
            fieldskill.frag = buc.battleUnitfragBase;
            fieldskill.skillbase = this;
            fieldskill.fxName = "diyan_EB";
            // The lifetime in rounds comes from the level's third parameter and is counted from
            // the caster's round at cast time.
            fieldskill.count = (int)SkillParam[Level][2];
            fieldskill.currRound = battleUnitController.roundCount;
        }
    }
}


public class BattleUnitFieldSkill10100004 : BattleUnitSkillFieldBase
{
    public int count;
    public int currRound;
    void Update()
    {
        // Ends when exactly count+1 rounds have passed: cast in round 5 with count 2, it ends when
        // the caster's roundCount reaches 8.
        if (skillbase.battleUnitController.roundCount - currRound == count + 1)
        {
            SkillEnd();
        }

        AddTargets();
    }

    void AddTargets()
    {
        for (int i = 0; i < frag.objs.Count; i++)
        {
            BattleUnitController buc = frag.objs[i].gameObject.GetComponent<BattleUnitController>();
            // Only units whose tag differs from the caster's get the buff. A unit that already
            // holds it is left alone, so running every frame doesn't stack it.
            if (buc != null && buc.tag != skillbase.gameObject.tag)
            {
                if (buc.gameObject.GetComponent<BattleUnitBuff10100004>() == null)
                {
                    BattleUnitBuff10100004 buff = buc.gameObject.AddComponent<BattleUnitBuff10100004>();
                    buff.ownerUnit = buc;
                    buff.bufType = 0;
                    buff.skillBase = skillbase;
                    buff.skillfieldbase = this;
                    buff.frag = frag;
                }
            }
        }
    }
}
public class BattleUnitBuff10100004 : BattleUnitBuffBase
{
    public GameObject fx;
    public BattleFieldFrag frag;
    public BattleUnitSkillFieldBase skillfieldbase;
    public bool isGotoEnd;
    public override void BufBegin()
    {
        ownerUnit.battleUnitEvent.delegateRoundEnd += CostDamage;
    }

    public override void Update()
    {
		// Under Unity a destroyed field compares equal to null, which ends this buff too.
		if (skillfieldbase == null) 
		{
			BufEnd ();
			return;
		}
        // Once the unit leaves the tile, the damage stops.
        if (!ownerUnit.battleUnitfragBase.HaveSkill(skillfieldbase.skillbase))
        {
            BufEnd();
        }
    }

    public void CostDamage()
    {
        // The skill builds the damage from the owner, a factor of 1 and the level's second
        // parameter (the third is the field's round count).
        BattleUnitDamage Damage = skillBase.BattleUnitDamage(ownerUnit.gameObject, 1f, skillBase.SkillParam[skillBase.Level][1]);
        BattleSceneManager.HitEvent(Damage);
    }
    public override void BufEnd()
    {
        // Update can call BufEnd again on later frames before Destroy takes effect; this flag
        // makes the unsubscribe and Destroy run only once.
        if (isGotoEnd)
        {
            return;
        }
        isGotoEnd = true;
        ownerUnit.battleUnitEvent.delegateRoundEnd -= CostDamage;
        Destroy(this);
    }
}
