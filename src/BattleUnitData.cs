/*
 * Holds one creature's stats for a given level, built from a stored table row. Init stores the
 * level first, then scales HP, MP, attacks, defences, hit and avoid through GetBattleUnitRealParam
 * and copies the other stats unchanged. Comma-style strings become int lists and skills become
 * [id, level] pairs. Optional passes then scale stats for ordinary enemies or bosses, and
 * dataEntity keeps the source row.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BattleUnitData
{
    public int Id;
    public string Name;
    public string ModelId;
    public float ColliderRadius;

    public int Nature;
    public int Type;
    public float Alert;
    public int Rarity;
    public List<int> Potential;
    public int Egg;
    public float HP;
    public float MP;
    public float AckP;
    public float DefP;
    public float AckM;
    public float DefM;
    public float HitRate;
    public float Avoid;
    public float Crit;
    public float MovRange;
    public float MovSpeed;
    public float Bction;
    public float Str;
    public float Itl;
    public float Spr;
    public float Con;
    public float Dex;
    public int ResSta;
    public List<int> ResCap;
    /// <summary>
    /// Each entry is [skill id, level]; Init sets every level to 0.
    /// </summary>
    public List<List<int>> Skill;
    public int Level=1;
    public string Desc;
    public List<List<int>> LikeFood;
    public List<List<int>> HateFood;

    public BattleUnitDataEntity dataEntity;

    public BattleUnitData()
    {

    }

    public BattleUnitData(BattleUnitDataEntity unitdata)
    {
        Init(unitdata);
    }

    public BattleUnitData(BattleUnitDataEntity unitdata,int level)
    {
        Init(unitdata, level);
    }

    /// <summary>
    /// enemytype 0 applies the enemy attack scaling, 1 the boss multipliers and 2 the elite
    /// multipliers; any other value keeps plain levelled stats.
    /// </summary>
    public BattleUnitData(BattleUnitDataEntity unitdata, int level,int enemytype)
    {
        Init(unitdata, level);
        if (enemytype==0)
        {
            EnemyValue();
        }
        if (enemytype == 1)
        {
            BossValue();
        }
        if (enemytype == 2)
        {
            ElitValue();
        }
    }

    /// <summary>
    /// Level must be stored before the row is read, because the scaling in Init uses it; the
    /// one-argument path scales at the default level of 1.
    /// </summary>
    public virtual void Init(BattleUnitDataEntity unitdata,int level)
    {
        Level = level;
        Init(unitdata);
    }

    public virtual void Init(BattleUnitDataEntity unitdata)
    {
        
        Id = unitdata.Id;
        Name = unitdata.Name;
        ModelId = unitdata.ModelId.ToString();
        ColliderRadius = unitdata.ColliderRadius;

        Nature = unitdata.Nature;
        Type = unitdata.Type;
        Alert = unitdata.Alert;
        Rarity = unitdata.Rarity;
        Potential =PLPTools.str2int(unitdata.Potential);
        Egg = unitdata.Egg;
        // The last argument is a per-stat factor: 1 for most stats, 2 for both defences and
        // 0.333333 for MP.
        HP = PLPFunctionContainer.GetBattleUnitRealParam(Level, unitdata.Rarity, unitdata.HP, 1f);
        MP = PLPFunctionContainer.GetBattleUnitRealParam(Level, unitdata.Rarity, unitdata.MP, 0.333333f);
        AckP = PLPFunctionContainer.GetBattleUnitRealParam(Level, unitdata.Rarity, unitdata.AckP, 1f);
        DefP = PLPFunctionContainer.GetBattleUnitRealParam(Level, unitdata.Rarity, unitdata.DefP, 2f);
        AckM = PLPFunctionContainer.GetBattleUnitRealParam(Level, unitdata.Rarity, unitdata.AckM, 1f);
        DefM = PLPFunctionContainer.GetBattleUnitRealParam(Level, unitdata.Rarity, unitdata.DefM, 2f);
        HitRate = PLPFunctionContainer.GetBattleUnitRealParam(Level, unitdata.Rarity, unitdata.HitRate, 1f);
        Avoid = PLPFunctionContainer.GetBattleUnitRealParam(Level, unitdata.Rarity, unitdata.Avoid, 1f);
        // Crit, movement, action and the five attributes are copied without level scaling.
        Crit = unitdata.Crit;
        MovRange = unitdata.MovRange;
        MovSpeed = unitdata.MovSpeed;
        Bction = unitdata.Bction;
        Str = unitdata.Str;
        Itl = unitdata.Itl;
        Spr = unitdata.Spr;
        Con = unitdata.Con;
        Dex = unitdata.Dex;
        ResSta = unitdata.ResSta;
        ResCap = PLPTools.str2int(unitdata.ResCap);
        List<int> skillids = PLPTools.str2int(unitdata.Skill);
        Skill = new List<List<int>>();
        for (int i = 0; i < skillids.Count; i++)
        {
            List<int> temp = new List<int>();
            temp.Add(skillids[i]);
            temp.Add(0);
            Skill.Add(temp);
        }
        Desc = unitdata.Desc;
        LikeFood = PLPTools.str2int2(unitdata.LikeFood);
        HateFood = PLPTools.str2int2(unitdata.HateFood);

        dataEntity = unitdata;

    }

    public void EnemyValue()
    {
        // Attack factor = Level^2.2 × 0.001 plus the LevelAttackWeak setting, clamped to [0.01,
        // 1]. At level 10 with a setting of 0.3, this is about 0.158 + 0.3 = 0.458, so low-level
        // enemies hit softer and the factor reaches 1 at high levels.
        float realadd = Mathf.Clamp((Mathf.Pow(Level, 2.2f) * 0.001f + PLPUtilityContainer.Instance.GetFloatByName("LevelAttackWeak")),0.01f,1);
        AckP *= realadd;
        AckM *= realadd;
    }

    public void BossValue()
    {
        // Boss multipliers come from named settings and are applied on top of the level scaling
        // already done by Init.
        HP *= PLPUtilityContainer.Instance.GetFloatByName("BossHP");
        MP *= PLPUtilityContainer.Instance.GetFloatByName("BossMP");
        AckP *= PLPUtilityContainer.Instance.GetFloatByName("BossAckP");
        AckM *= PLPUtilityContainer.Instance.GetFloatByName("BossAckM");
        DefP *= PLPUtilityContainer.Instance.GetFloatByName("BossDefP");
        DefM *= PLPUtilityContainer.Instance.GetFloatByName("BossDefM");
    }

    /// <summary>
    /// Same pattern with the Elite settings; the constructor calls it for enemytype 2.
    /// </summary>
    public void ElitValue()
    {
        HP *= PLPUtilityContainer.Instance.GetFloatByName("EliteHP");
        MP *= PLPUtilityContainer.Instance.GetFloatByName("EliteMP");
        AckP *= PLPUtilityContainer.Instance.GetFloatByName("EliteAckP");
        AckM *=  PLPUtilityContainer.Instance.GetFloatByName("EliteAckM");
        DefP *= PLPUtilityContainer.Instance.GetFloatByName("EliteDefP");
        DefM *= PLPUtilityContainer.Instance.GetFloatByName("EliteDefM");
    }
}
