/*
 * Holds one skill definition in parsed form, built from a BattleSkillDataEntity whose list columns
 * arrive as delimited text. The converting constructor and InitialData copy the scalar columns
 * across unchanged and turn the text columns into lists. Range and area text become Vector2 offset
 * pairs, and damage times and rates become float lists, all through this class's own comma
 * splitter. Cost, buff and parameter columns go through PLPTools instead.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BattleSkillData {
    public int Id;

    public string SkillName;

    public int Rarity;

    public int LevelLimit;

    public int SkillType;

    public int Nature;

    public int Height;

    public int Redir;

    public List<float> CostMP;

    public string Icon;

    public string Desc;

    public List<string> BuffDes;

    public string FxEA;

    public string FxEB;

    public string FxEC;

    /// <summary>
    /// Offset pairs parsed from text such as "0,1;0,2" into (0,1) and (0,2).
    /// </summary>
    public List<Vector2> SkillRange;

    public List<Vector2> SkillArea;

    public string Script;

    public List<List<float>> SkillParam;

    public List<float> DamageTime;

    public List<float> DamageRate;

    public BattleSkillData() {
    }

    /// <summary>
    /// The SkillRange, SkillArea, DamageTime and DamageRate columns must not be null, because the
    /// local parsers call string methods on them and would throw NullReferenceException.
    /// </summary>
    public BattleSkillData(BattleSkillDataEntity battleSkillData) {
        this.Id = battleSkillData.Id;
        this.SkillName = battleSkillData.SkillName;
        this.Rarity = battleSkillData.Rarity;
        this.LevelLimit = battleSkillData.LevelLimit;
        this.SkillType = battleSkillData.SkillType;
        this.Nature = battleSkillData.Nature;
        this.Height = battleSkillData.Height;
        this.Redir = battleSkillData.Redir;
        this.CostMP = PLPTools.str2float(battleSkillData.CostMP);
        this.Icon = battleSkillData.Icon;
        this.Desc = battleSkillData.Desc;
        this.BuffDes = PLPTools.str2strlist(battleSkillData.BuffDes);
        this.SkillRange = this.str2vec2(battleSkillData.SkillRange);
        this.SkillArea = this.str2vec2(battleSkillData.SkillArea);
        this.Script = battleSkillData.Script;
        this.SkillParam = PLPTools.str2float2(battleSkillData.SkillParam);
        this.DamageTime = this.str2float(battleSkillData.DamageTime);
        this.DamageRate = this.str2float(battleSkillData.DamageRate);
    }

    /// <summary>
    /// Overwrites every field exactly as the converting constructor does, so an instance made with
    /// the empty constructor can be filled in later.
    /// </summary>
    public void InitialData(BattleSkillDataEntity battleSkillData) {
        this.Id = battleSkillData.Id;
        this.SkillName = battleSkillData.SkillName;
        this.Rarity = battleSkillData.Rarity;
        this.LevelLimit = battleSkillData.LevelLimit;
        this.SkillType = battleSkillData.SkillType;
        this.Nature = battleSkillData.Nature;
        this.Height = battleSkillData.Height;
        this.Redir = battleSkillData.Redir;
        this.CostMP = PLPTools.str2float(battleSkillData.CostMP);
        this.Icon = battleSkillData.Icon;
        this.Desc = battleSkillData.Desc;
        this.BuffDes = PLPTools.str2strlist(battleSkillData.BuffDes);
        this.SkillRange = this.str2vec2(battleSkillData.SkillRange);
        this.SkillArea = this.str2vec2(battleSkillData.SkillArea);
        this.Script = battleSkillData.Script;
        this.SkillParam = PLPTools.str2float2(battleSkillData.SkillParam);
        this.DamageTime = this.str2float(battleSkillData.DamageTime);
        this.DamageRate = this.str2float(battleSkillData.DamageRate);
    }

    /// <summary>
    /// Semicolons between pairs become commas and spaces are removed, so "1,0; 2,0" flattens to
    /// "1,0,2,0" and pairs up as (1,0) and (2,0). The value count must be even, because an odd
    /// count makes list2[i + 1] throw ArgumentOutOfRangeException.
    /// </summary>
    private List<Vector2> str2vec2(string str) {
        List<Vector2> list = new List<Vector2>();
        string str2 = str.Replace(";", ",");
        str2 = str2.Replace(" ", string.Empty);
        List<float> list2 = this.str2float(str2);
        for (int i = 0; i < list2.Count; i += 2) {
            list.Add(new Vector2(list2[i], list2[i + 1]));
        }
        return list;
    }

    /// <summary>
    /// Each comma-separated piece is parsed with float.Parse, and the check after the loop parses
    /// the tail. So "1.5,2" gives 1.5 and 2, and an empty string gives an empty list. A piece that
    /// is not a number throws FormatException.
    /// </summary>
    private List<float> str2float(string str) {
        List<float> list = new List<float>();
        int i = 0;
        int num = str.IndexOf(",", i);
        while (num > 0) {
            list.Add(float.Parse(str.Substring(i, num - i), CultureInfo.InvariantCulture));
            i = num + 1;
            num = str.IndexOf(",", i);
        }
        if (i < str.Length) {
            list.Add(float.Parse(str.Substring(i, str.Length - i), CultureInfo.InvariantCulture));
        }
        return list;
    }

    private List<string> str2strlist(string str) {
        List<string> list = new List<string>();
        int i = 0;
        int num = str.IndexOf(",", i);
        while (num > 0) {
            list.Add(str.Substring(i, num - i));
            i = num + 1;
            num = str.IndexOf(",", i);
        }
        if (i < str.Length) {
            list.Add(str.Substring(i, str.Length - i));
        }
        return list;
    }
}
