/*
 * Flat record form of a creature's data, with list fields held as strings, and Init converts a
 * BattleUnitData back into it. Potential and ResCap go through int2str, while Skill and both food
 * lists go through int22str, so skill levels are written along with the ids. HP through Avoid are
 * copied as already scaled by level and enemy or boss passes, not as raw table values.
 */
using System;

//战斗中单位的信息（单位脚本、ColliderRadius
//单位id、单位名字、单位属性、单位稀有度、单位最大血量、单位最大魔力、单位攻击、单位防御、户口命中、单位闪避、单位暴击、单位移动范围、单位移动速度、单位行动值）
public class BattleUnitDataEntity
{
    public int Id;
    public string Name;
    public string ModelId;
    public float ColliderRadius;

    public int Nature;
    public int Type;
    public float Alert;
    public int Rarity;
    /// <summary>
    /// Text that BattleUnitData turns into an int list; the controller reads its first two entries
    /// as the potential range.
    /// </summary>
    public string Potential;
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
    public string ResCap;
    /// <summary>
    /// Text form of the skill list; BattleUnitData reads it as plain ids, while Init writes it from
    /// [id, level] pairs.
    /// </summary>
    public string Skill;
    public string Desc;
    public string LikeFood;
    public string HateFood;

    public BattleUnitDataEntity()
    {

    }

    public BattleUnitDataEntity(BattleUnitData unitdata)
    {
        Init(unitdata);
    }


    public virtual void Init(BattleUnitData unitdata)
    {
        Id = unitdata.Id;
        Name = unitdata.Name;
        Nature = unitdata.Nature;
        Type = unitdata.Type;
        ColliderRadius = unitdata.ColliderRadius;
        Alert = unitdata.Alert;
        Rarity = unitdata.Rarity;
        Potential = PLPTools.int2str(unitdata.Potential);
        Egg = unitdata.Egg;
        HP =unitdata.HP;
        MP = unitdata.MP;
        AckP = unitdata.AckP;
        DefP = unitdata.DefP;
        AckM = unitdata.AckM;
        DefM = unitdata.DefM;
        HitRate = unitdata.HitRate;
        Avoid = unitdata.Avoid;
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
        ResCap = PLPTools.int2str(unitdata.ResCap);
        Skill = PLPTools.int22str(unitdata.Skill);
        Desc = unitdata.Desc;
        LikeFood = PLPTools.int22str(unitdata.LikeFood);
        HateFood = PLPTools.int22str(unitdata.HateFood);
    }
}
