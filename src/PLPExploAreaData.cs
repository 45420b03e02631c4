/*
 * Builds a playable exploration area from its raw table row. InitialData turns each text column
 * into a list, using the PLPTools parsers plus two local parsers for enemy spawns and time
 * windows. The constructor only calls InitialData, which can run again on an existing object after
 * the row changes. WorldAreaData is not filled here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

public class PLPExploAreaData
{
    public int Id;
    public string Name;

    public int Random;         //随机地图 0 否 1是
    public List<string> SceneName;
    public List<List<int>> Density;
    public List<int> Enter;
    public List<List<int>> RoadMap;

    public int MinCount;
    public int MaxCount;
    public int BestCount;

    public List<List<string>> ExplorConnect;
    public int MinLevel;
    public int MaxLevel;
    /// <summary>
    /// Built by GetEnemyList; EliteList uses the same format.
    /// </summary>
    public List<PLPExplorEnemyPointEntity> EnemyList;
    public List<List<float>> BossList;
    public List<PLPExplorEnemyPointEntity> EliteList;
    public int MinEnemyCount;
    public int MaxEnemyCount;
    public List<List<int>> TrapList;
    public List<List<int>> PickUpList;
    public List<int> ConditionWeath;    // 天气条件
    /// <summary>
    /// Each entry is a pair of start and end times from GetTimeList.
    /// </summary>
    public List<List<DateTime>> ConditionTime;

    public List<int> ConditionPreExplor;
    public List<int> ConditionPet;
    /// <summary>
    /// Not set by InitialData; it has to be assigned separately.
    /// </summary>
    public PLPWorldAreaData WorldAreaData;

    public PLPExploAreaData()
    {
    }

    public PLPExploAreaData(PLPExploAreaDataEntity areaData)
    {
        InitialData(areaData);        
    }

    /// <summary>
    /// 数据修改后，需调用这重刷数据
    /// </summary>
    public void InitialData(PLPExploAreaDataEntity areaData)
    {
        Id = areaData.Id;
        Name = areaData.Name;

        Random = areaData.Random;

        SceneName = PLPTools.str2strlist(areaData.SceneName);
        Density = PLPTools.str2int2(areaData.Density);
        Enter = PLPTools.str2int(areaData.Enter);

        RoadMap = PLPTools.str2int2(areaData.RoadMap);

        MinCount = areaData.MinCount;
        MaxCount = areaData.MaxCount;
        BestCount = areaData.BestCount;
        ExplorConnect = PLPTools.str2str2(areaData.ExplorConnect);
        MinLevel = areaData.MinLevel;
        MaxLevel = areaData.MaxLevel;
        EnemyList = GetEnemyList(areaData.EnemyList);
        BossList = PLPTools.str2float2(areaData.BossList);
        EliteList = GetEnemyList(areaData.EliteList);
        MinEnemyCount = areaData.MinEnemyCount;
        MaxEnemyCount = areaData.MaxEnemyCount;
        TrapList = PLPTools.str2int2(areaData.TrapList);
        PickUpList = PLPTools.str2int2(areaData.PickUpList);
        ConditionWeath = PLPTools.str2int(areaData.ConditionWeath);
        ConditionTime = GetTimeList(areaData.ConditionTime);
        ConditionPreExplor = PLPTools.str2int(areaData.ConditionPreExplor);
        ConditionPet = PLPTools.str2int(areaData.ConditionPet);
    }

    /// <summary>
    /// Reads lines in the form "scene:enemy,baby,born;enemy,baby,born". For example,
    /// "2:101,0.1,0.5;102,0.2,0.3" gives two points with sceneIndex 2. Null or empty input gives an
    /// empty list.
    /// </summary>
    List<PLPExplorEnemyPointEntity> GetEnemyList(string str)
    {
        var list = new List<PLPExplorEnemyPointEntity>();
        if (str == null)
            return list;
        if (str.Length < 1)
            return list;

        string pattern = "\n";
        var allstr = Regex.Split(str, "\\n");
        for (int i = 0; i < allstr.Length; i++)
        {
            if (allstr[i].Length < 1)
                continue;

            pattern = ":";
            var splitItem = allstr[i].Split(pattern.ToCharArray());
            // Lines that don't have exactly one colon are skipped silently.
            if (splitItem.Length != 2)
                continue;

            pattern = ";";
            var followItem = splitItem[1].Split(pattern.ToCharArray());
            foreach (var v in followItem)
            {
                if (v.Length < 1)
                    continue;

                pattern = ",";
                var arr = v.Split(pattern.ToCharArray());
                // Entries without exactly three values are skipped. A well-shaped entry with
                // non-numeric values makes int.Parse or float.Parse throw.
                if (arr.Length != 3)
                    continue;

                var enemypoint = new PLPExplorEnemyPointEntity();
                enemypoint.sceneIndex = int.Parse(splitItem[0]);
                enemypoint.enemyId = int.Parse(arr[0]);
                enemypoint.babyRate = float.Parse(arr[1], CultureInfo.InvariantCulture);
                enemypoint.bornRate = float.Parse(arr[2], CultureInfo.InvariantCulture);

                list.Add(enemypoint);
            }
        }


        return list;
    }

    /// <summary>
    /// Reads "start,end;start,end" into pairs, and drops a pair when either side fails to parse.
    /// For example, "08:00,12:00;x,13:00" keeps only the first pair. DateTime.TryParse gives
    /// time-only text the current date.
    /// </summary>
    List<List<DateTime>> GetTimeList(string str)
    {
        var list = new List<List<DateTime>>();
        if (str == null)
            return list;
        if (str.Length < 1)
            return list;

        char[] splitSem = ";".ToCharArray();
        var allstr = str.Split(splitSem);
        foreach (var each in allstr)
        {
            char[] splitCom = ",".ToCharArray();
            var fin = each.Split(splitCom);
            if (fin.Length != 2)
                continue;

            var time = new List<DateTime>();
            DateTime d;
            if (DateTime.TryParse(fin[0], out d))
            {
                time.Add(d);
            }
            else
            {
                continue;
            }
            if (DateTime.TryParse(fin[1], out d))
            {
                time.Add(d);
            }
            else
            {
                continue;
            }

            list.Add(time);
        }

        return list;
    }
}

/// <summary>
/// One spawn entry: the scene index it belongs to, the enemy id, and two rates parsed as floats.
/// </summary>
public class PLPExplorEnemyPointEntity
{
    public int sceneIndex;
    public int enemyId;
    public float babyRate;
    public float bornRate;
}
