/*
 * A pet the player owns: the levelled stats of its species, as BattleUnitData builds them, plus
 * the pet's own state, which is its name, experience, current HP and MP, mood, hunger, potential,
 * training points and the attribute points trained so far. Init makes a new pet from a table row
 * at a level. The PLPPetDataEntity constructor rebuilds a saved pet from its table row at the saved
 * level and puts its own state back. LevelUp adds experience and rebuilds the levelled stats,
 * keeping skill levels and trained points. BattleUnitController takes the pet as its
 * battleUnitData, and BattleSceneManager casts it back to write HP and MP after a battle.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLPPetData : BattleUnitData
{
    public string petName;
    /// <summary>
    /// Experience gathered inside the current level; LevelEXP is what the level needs.
    /// </summary>
    public int petExp;
    public float HpNow;
    public float MpNow;
    /// <summary>
    /// 0 to 100; below 30 the pet may skip its turn in battle.
    /// </summary>
    public int MoodValue;
    /// <summary>
    /// 0 to 100; below 30 both attacks are weakened, see AckPNow.
    /// </summary>
    public int HungerValue;
    /// <summary>
    /// Potential rolled from the species' Potential range; each level gained adds it to PoteAdd.
    /// </summary>
    public int PoteBase;
    /// <summary>
    /// Potential not yet turned into training points.
    /// </summary>
    public int PoteAdd;
    /// <summary>
    /// Training points still to spend on the five attributes.
    /// </summary>
    public int ExecAdd;
    /// <summary>
    /// Working value of the training panel: what this pet would yield if used up. Not saved.
    /// </summary>
    public int PoteChange;

    /// <summary>
    /// Attribute points trained so far. Rebuilding the levelled stats resets the attributes to the
    /// table's values, so these are added back each time.
    /// </summary>
    public int StrAdd;
    public int ItlAdd;
    public int ConAdd;
    public int DexAdd;
    public int SprAdd;

    /// <summary>
    /// Game time runs ten times faster than real time (PLPGameContainer.GetCurrentTime), so 360
    /// seconds are one game hour. The rate itself is not given anywhere; one point of hunger per
    /// game hour is the plain choice.
    /// </summary>
    private const float HungerSeconds = 360f;

    private float hungerTime;

    /// <summary>
    /// Attack as it enters a battle: BattleUnitController.Init scales both attacks by 0.7 + 0.01 ×
    /// hunger while hunger is below 30.
    /// </summary>
    public float AckPNow
    {
        get { return HungerValue >= 30 ? AckP : AckP * (0.7f + 0.01f * HungerValue); }
    }

    public float AckMNow
    {
        get { return HungerValue >= 30 ? AckM : AckM * (0.7f + 0.01f * HungerValue); }
    }

    public PLPPetData()
    {

    }

    /// <summary>
    /// The stats are rebuilt from the table row of data.Id at the saved level, not read from the
    /// save, so the model, the skill list and any table change come from the current table. Skill
    /// levels, trained points and the pet's own values come from the save.
    /// </summary>
    public PLPPetData(PLPPetDataEntity data)
    {
        base.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(data.Id), data.Level);
        CopySkillLevels(PLPTools.str2int2(data.Skill));

        petName = data.petName;
        petExp = data.petExp;
        HpNow = data.HpNow;
        MpNow = data.MpNow;
        MoodValue = data.MoodValue;
        HungerValue = data.HungerValue;
        PoteBase = data.PoteBase;
        PoteAdd = data.PoteAdd;
        ExecAdd = data.ExecAdd;
        StrAdd = data.StrAdd;
        ItlAdd = data.ItlAdd;
        ConAdd = data.ConAdd;
        DexAdd = data.DexAdd;
        SprAdd = data.SprAdd;
        AddTrainedPram();
    }

    /// <summary>
    /// Makes a new pet of this species at this level: full HP and MP, full mood and hunger, no
    /// experience, no training, and a potential rolled the way BattleUnitController rolls it.
    /// </summary>
    public override void Init(BattleUnitDataEntity unitdata, int level)
    {
        base.Init(unitdata, level);

        petName = Name;
        petExp = 0;
        HpNow = HP;
        MpNow = MP;
        MoodValue = 100;
        HungerValue = 100;
        PoteBase = 0;
        if (Potential.Count > 0)
        {
            // Both bounds are int, so the upper one is excluded: [3,6] gives 3, 4 or 5.
            PoteBase = Random.Range(Potential[0], Potential[Mathf.Min(1, Potential.Count - 1)]);
        }
        PoteAdd = 0;
        ExecAdd = 0;
        PoteChange = 0;
        StrAdd = 0;
        ItlAdd = 0;
        ConAdd = 0;
        DexAdd = 0;
        SprAdd = 0;
        hungerTime = 0;
    }

    /// <summary>
    /// 宠物升级
    /// Adds exp and takes levels while petExp reaches LevelEXP, carrying the rest over; each level
    /// adds PoteBase to PoteAdd. Example: Level 1, rarity 1, petExp 100 and exp 80 give 180, which
    /// passes the 160 of level 1, so the pet reaches level 2 with 20. On a level up the levelled
    /// stats are rebuilt, HpNow and MpNow stay as they were, and true is returned.
    /// </summary>
    public bool LevelUp(int exp)
    {
        petExp += exp;
        bool levelup = false;
        while (petExp >= LevelEXP())
        {
            petExp -= LevelEXP();
            Level++;
            PoteAdd += PoteBase;
            levelup = true;
        }
        if (levelup)
        {
            RebuildLevel(Level);
        }
        return levelup;
    }

    /// <summary>
    /// Experience the current level needs, the same ExpByLevel the result panels show.
    /// </summary>
    public int LevelEXP()
    {
        return PLPFunctionContainer.ExpByLevel(Level, Rarity);
    }

    /// <summary>
    /// Lowers hunger by one for every HungerSeconds of time passed, never below 0; leftover
    /// seconds carry over to the next call.
    /// </summary>
    public void Hunger_TimePass(float seconds)
    {
        hungerTime += seconds;
        while (hungerTime >= HungerSeconds)
        {
            hungerTime -= HungerSeconds;
            HungerValue = Mathf.Max(0, HungerValue - 1);
        }
    }

    /// <summary>
    /// Called after the battle wrote HP and MP back; keeps both between 0 and their maximum.
    /// </summary>
    public void OutOfBattle()
    {
        HpNow = Mathf.Clamp(HpNow, 0, HP);
        MpNow = Mathf.Clamp(MpNow, 0, MP);
    }

    /// <summary>
    /// This pet, just made from the evolved species, takes over the old pet: its level and
    /// experience, mood, hunger, unspent potential and training points, trained attributes and the
    /// levels of the skills both species share. Its stats are rebuilt at that level, it starts
    /// with full HP and MP, and it keeps the potential rolled for its own species.
    /// </summary>
    public void Evolution(PLPPetData oldpet)
    {
        if (oldpet == null)
        {
            return;
        }
        petExp = oldpet.petExp;
        MoodValue = oldpet.MoodValue;
        HungerValue = oldpet.HungerValue;
        PoteAdd = oldpet.PoteAdd;
        ExecAdd = oldpet.ExecAdd;
        StrAdd = oldpet.StrAdd;
        ItlAdd = oldpet.ItlAdd;
        ConAdd = oldpet.ConAdd;
        DexAdd = oldpet.DexAdd;
        SprAdd = oldpet.SprAdd;

        base.Init(dataEntity, oldpet.Level);
        CopySkillLevels(oldpet.Skill);
        AddTrainedPram();
        HpNow = HP;
        MpNow = MP;
    }

    /// <summary>
    /// Heals by value, kept between 0 and HP.
    /// </summary>
    public void AddHP(float value)
    {
        HpNow = Mathf.Clamp(HpNow + value, 0, HP);
    }

    public void AddMP(float value)
    {
        MpNow = Mathf.Clamp(MpNow + value, 0, MP);
    }

    /// <summary>
    /// The training panels add the points to Str and the others themselves; these calls record
    /// them so that a level-up rebuild or a reload adds them again.
    /// </summary>
    public void AddPramStr(int value)
    {
        StrAdd += value;
    }

    public void AddPramItl(int value)
    {
        ItlAdd += value;
    }

    public void AddPramCon(int value)
    {
        ConAdd += value;
    }

    public void AddPramDex(int value)
    {
        DexAdd += value;
    }

    public void AddPramSpr(int value)
    {
        SprAdd += value;
    }

    /// <summary>
    /// Rebuilds the levelled stats from the species row, keeping this pet's skill levels and
    /// trained attributes.
    /// </summary>
    private void RebuildLevel(int level)
    {
        List<List<int>> oldskill = Skill;
        base.Init(dataEntity, level);
        CopySkillLevels(oldskill);
        AddTrainedPram();
    }

    /// <summary>
    /// Takes each skill's level from the [id, level] entry with the same id in skills; skills
    /// without one keep their level.
    /// </summary>
    private void CopySkillLevels(List<List<int>> skills)
    {
        if (skills == null)
        {
            return;
        }
        for (int i = 0; i < Skill.Count; i++)
        {
            for (int j = 0; j < skills.Count; j++)
            {
                if (skills[j].Count > 1 && skills[j][0] == Skill[i][0])
                {
                    Skill[i][1] = skills[j][1];
                    break;
                }
            }
        }
    }

    private void AddTrainedPram()
    {
        Str += StrAdd;
        Itl += ItlAdd;
        Con += ConAdd;
        Dex += DexAdd;
        Spr += SprAdd;
    }
}
