/*
 * Creates a lasting field on grid cells that changes the stats of units standing on it. The skill
 * targets cells, and SkillEC gives each one a BattleUnitFieldSkill10100017 that counts rounds.
 * While that field lives, its Update hands a BattleUnitBuff10100017 to every unit on the cell. The
 * buff applies a stat change that depends on the unit's Nature and undoes exactly that change when
 * the unit leaves the field or the field goes away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BattleUnitSkill10100017 : BattleUnitSkillBase
{
    public override IEnumerator InitialProperty()
    {
        // The base setup finishes first, so the effect and range settings below are not
        // overwritten by it.
        yield return StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("10100017");
        SetPlayRangeEc(true);

    }

    /// <summary>
    /// 计算技能影响范围
    /// </summary>
    /// <returns></returns>
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        // The targets are the cells themselves, not units, so the field can go on empty cells too.
        List<GameObject> targetobjs = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            targetobjs.Add(fieldfrags[i].gameObject);
        }
        return targetobjs;
    }

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> targetobjs = base.GetSkillAreaTarget_AI(previewfrag);
        for (int i = 0; i < targetobjs.Count; i++)
        {
            BattleFieldFrag _frag = targetobjs[i].GetComponent<BattleFieldFrag>();
            // If any cell in the area already carries this skill, the AI gets an empty list and
            // will not stack a second field there.
            if (_frag != null && _frag.HaveSkill(this))
            {
                targetobjs = new List<GameObject>();
                return targetobjs;
            }
        }
        return targetobjs;
    }

    /// <summary>
    /// 放技能特效
    /// </summary>
    public override void SkillEC(BattleSkillBullet bullet){

        Destroy(bullet.gameObject,1f); 

        if( targetObjs == null)
        {
            return;
        }

        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            BattleUnitFieldSkill10100017 fieldskill = bullet.targetObj[i].AddComponent<BattleUnitFieldSkill10100017>();
            fieldskill.frag = bullet.targetObj[i].GetComponent<BattleFieldFrag>();
            fieldskill.skillbase = this;
            fieldskill.fxName = "10100017";
            // The field lasts SkillParam[Level][2] rounds, counted from the caster's round at cast
            // time.
            fieldskill.count = (int)SkillParam[Level][2];
            fieldskill.currRound = battleUnitController.roundCount;
	    }
    }
}

/// <summary>
/// A field component on one cell that ends itself after its round count and buffs every unit found
/// on the cell each frame.
/// </summary>
public class BattleUnitFieldSkill10100017 : BattleUnitSkillFieldBase
{
    public int count;
    public int currRound;

    void Update()
    {
        // Ends only on the exact round where the difference equals count + 1. For example,
        // currRound 4 and count 2 end the field at round 7.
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
            // The component check stops a unit from getting a second buff while it stays on the
            // cell.
            if (buc != null && buc.gameObject.GetComponent<BattleUnitBuff10100017>() == null)
            {
                BattleUnitBuff10100017 buff = buc.gameObject.AddComponent<BattleUnitBuff10100017>();
                buff.ownerUnit = buc;
                // Nature 1 gets bufType 1 and Nature 3 gets bufType 0; any other Nature keeps the
                // default value.
                if (buc.Nature == 1)
                {
                    buff.bufType = 1;
                }
                if (buc.Nature == 3)
                {
                    buff.bufType = 0;
                }
                buff.skillBase = skillbase;
                buff.skillfieldbase = this;
                buff.frag = frag;
            }
        }
    }
}

/// <summary>
/// A stat buff tied to a field cell. The amounts it adds or removes are stored in its fields so
/// that BufEnd can reverse the same numbers.
/// </summary>
public class BattleUnitBuff10100017 : BattleUnitBuffBase
{
    public GameObject fx;
    public BattleFieldFrag frag;
    public BattleUnitSkillFieldBase skillfieldbase;
    public bool isGotoEnd;
    public float huoackp;
    public float huoackm;
    public float muackp;
    public float muackm;
    public float mudefp;
    public float mudefm;

    public override void BufBegin()
    {
        if (ownerUnit.Nature == 1)
        {
            // Nature 1 gains SkillParam[Level][0] percent attack. For example, AckPnow 200 at 20
            // gives +40, and BufEnd later takes 40 off.
            huoackp = ownerUnit.AckPnow * (skillBase.SkillParam[skillBase.Level][0] / 100f);
            huoackm = ownerUnit.AckMnow * (skillBase.SkillParam[skillBase.Level][0] / 100f);
            ownerUnit.AckPnow += huoackp;
            ownerUnit.AckMnow += huoackm;
        }
        if (ownerUnit.Nature == 3)
        {
            // Nature 3 loses attack by SkillParam[Level][1] percent and defence by
            // SkillParam[Level][2] percent, each computed from the current value.
            muackp = ownerUnit.AckPnow * (skillBase.SkillParam[skillBase.Level][1] / 100f);
            muackm = ownerUnit.AckMnow * (skillBase.SkillParam[skillBase.Level][1] / 100f);
            ownerUnit.AckPnow -= muackp;
            ownerUnit.AckMnow -= muackm;
            mudefp = ownerUnit.DefPnow * (skillBase.SkillParam[skillBase.Level][2] / 100f);
            mudefm = ownerUnit.DefMnow * (skillBase.SkillParam[skillBase.Level][2] / 100f);
            ownerUnit.DefPnow -= mudefp;
            ownerUnit.DefMnow -= mudefm;
        }
    }

    public override void Update()
    {
        if (skillfieldbase == null)
        {
            BufEnd();
        }
        // The buff ends once the unit's current cell no longer holds the field's skill, so it ends
        // when the unit walks off.
        if (!ownerUnit.battleUnitfragBase.HaveSkill(skillfieldbase.skillbase))
        {
            BufEnd();
        }
    }

    public override void BufEnd()
    {
        // Update keeps calling BufEnd until Destroy takes effect at the end of the frame. Without
        // this flag the stat changes would be reversed more than once.
        if (isGotoEnd)
        {
            return;
        }
        isGotoEnd = true;
        if (ownerUnit.Nature == 1)
        {
            ownerUnit.AckPnow -= huoackp;
            ownerUnit.AckMnow -= huoackm;
        }
        if (ownerUnit.Nature == 3)
        {
            ownerUnit.AckPnow += muackp;
            ownerUnit.AckMnow += muackm;
            ownerUnit.DefPnow += mudefp;
            ownerUnit.DefMnow += mudefm;
        }
        Destroy(this);
        print("删除Buff10100017");
    }
}
