/*
 * Defines save-game records and converts them between their runtime form and their stored form.
 * PLPPlayerDataEntity either flattens a PLPPlayerData into plain lists and a formatted time
 * string, or CreateEmptyData fills it with new-game defaults. The shop, task and trap types come
 * in pairs: one side holds stored text and the other holds parsed lists or values, converted
 * through PLPTools, and the parsed side keeps a reference to the record it came from.
 * PLPUtilityContainer loads tuning records on Awake, so its Instance and lookups are usable only
 * after that component has woken.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// 玩家数据结构
/// </summary>
public class PLPPlayerDataEntity
{
    public int goldNum;

    public List<List<int>> teamBattle = new List<List<int>>();

    public List<List<List<int>>> teamBattlePos;

    public int teamIndex;

    public int teamAmount = 3;

    public List<List<int>> itemdata = new List<List<int>>();

    public List<List<int>> itemGraveData = new List<List<int>>();

    public List<float> gravePosition;

    public int graveFloor = -1;

    public List<int> goodLog;

    public List<int> petLog;

    public List<int> foodLog;

    public List<List<int>> explorLog;

    public List<List<int>> killLog;

    public List<List<string>> todayexplorLog;

    public List<List<string>> todaykillLog;

    public int explorAreaId;

    public List<float> unitPos;

    public List<float> unitPosCity;

    public string gameInstallTime; // 游戏创建时间 格式 : "2016-5-25 09:06"

    public List<int> completeScenario;

    public PLPPlayerDataEntity() { }

    /// <summary>
    /// Lists such as teamBattle, the logs and the positions are assigned by reference, so this
    /// entity shares them with data and any edit through one shows in the other. Only the inventory
    /// and grave items are rebuilt here as new int lists.
    /// </summary>
    public PLPPlayerDataEntity(PLPPlayerData data)
    {
        goldNum = data.goldNum;

        teamBattlePos = data.teamBattlePos;

        teamBattle = data.teamBattle;

        teamIndex = data.teamIndex;

        teamAmount = data.teamAmount;

        graveFloor = data.graveFloor;

        gravePosition = data.gravePosition;

        goodLog = data.goodLog;

        petLog = data.petLog;

        explorLog = data.explorLog;

        killLog = data.killLog;

        foodLog = data.foodLog;

        todayexplorLog = data.todayexplorLog;

        todaykillLog = data.todaykillLog;

        completeScenario = data.completeScenario;

        explorAreaId = data.explorAreaId;

        unitPos = data.unitPos;

        unitPosCity = data.unitPosCity;

        // The custom format leaves month and day unpadded and pads hour and minute to two digits.
        // The ':' takes the current culture's time separator.
        gameInstallTime = data.gameInstallTime.ToString("yyyy-M-d HH:mm", CultureInfo.CurrentCulture);

        // 转换为int[]
        foreach (PLPItemData tempitem in data.itemData)
        {
            // A Type 2 item with more than one Attr entry is stored as [Id, Num, Attr[1],
            // Attr[2]], each Attr rounded to the nearest int, so Attr values 3.6 and 2.4 store as
            // 4 and 2. Every other item is stored as [Id, Num].
            if (tempitem.Type == 2)
            {
                if (tempitem.Attr.Count > 1)
                {
                    itemdata.Add(new List<int>() { tempitem.Id, tempitem.Num, Mathf.RoundToInt((float)tempitem.Attr[1]), Mathf.RoundToInt((float)tempitem.Attr[2]) });
                }
                else
                {
                    itemdata.Add(new List<int>() { tempitem.Id, tempitem.Num });
                }
            }
            else
            {
                itemdata.Add(new List<int>() { tempitem.Id, tempitem.Num });
            }
        }

        // 墓地物品转换为int[]
        foreach (PLPItemData tempitem in data.itemGraveData)
        {
            // Unlike the inventory loop, this one has no Attr count check, so every Type 2 grave
            // item must carry at least three Attr entries.
            if (tempitem.Type == 2)
            {
                itemGraveData.Add(new List<int>() { tempitem.Id, tempitem.Num, Mathf.RoundToInt((float)tempitem.Attr[1]), Mathf.RoundToInt((float)tempitem.Attr[2]) });
            }
            else
            {
                itemGraveData.Add(new List<int>() { tempitem.Id, tempitem.Num });
            }

        }
           
    }

    /// <summary>
    /// Builds a new game: 300 gold, three teams and a scenario list that starts with 0. itemdata,
    /// itemGraveData and graveFloor keep their field initializers, while gravePosition and
    /// unitPosCity stay null.
    /// </summary>
    public void CreateEmptyData()
    {
        goldNum = 300;

        teamBattle = new List<List<int>>();
        teamBattlePos = new List<List<List<int>>>();

        // Always makes exactly three teams, whatever teamAmount holds. Only slot 0 of team 0 holds
        // 0, and every other slot holds -1.
        for (int i = 0; i < 3; i++)//队伍
        {
            List<int> perTeam = new List<int>();
            if (i == 0)
            {
                perTeam.Add(0);
            }
            else
            {
                perTeam.Add(-1);
            }
            perTeam.Add(-1);
            perTeam.Add(-1);

            teamBattle.Add(perTeam);

            // Each team gets its own copy of the same three coordinate pairs, one per team slot.
            List<List<int>> perTeamBattlePos = new List<List<int>>();
            perTeamBattlePos.Add(new List<int>() { 1, 2 });
            perTeamBattlePos.Add(new List<int>() { 1, 1 });
            perTeamBattlePos.Add(new List<int>() { 0, 0 });
            teamBattlePos.Add(perTeamBattlePos);
        }

        goodLog = new List<int>();

        petLog = new List<int>();

        explorLog = new List<List<int>>();

        killLog = new List<List<int>>();

        foodLog = new List<int>();

        todayexplorLog = new List<List<string>>();

        todaykillLog = new List<List<string>>();

        unitPos = new List<float>();

        gameInstallTime = DateTime.Now.ToString("yyyy-M-d HH:mm", CultureInfo.CurrentCulture);

        // 开启任务 0 
        completeScenario = new List<int>() { 0 };
    }
}

/// <summary>
/// 商店数据结构
/// </summary>
public class PLPShopDataEntity
{
    public int Id;

    public string Name;

    public string Goods;
}

public class PLPShopData
{
    public int Id;

    public string Name;

    public List<int> Goods;

    public PLPShopDataEntity Entity;

    public PLPShopData() { }

    /// <summary>
    /// If data is null, every field stays at its default, including a null Entity and a null Goods.
    /// Otherwise Goods is parsed from the stored text by PLPTools.str2int.
    /// </summary>
    public PLPShopData(PLPShopDataEntity data)
    {
        if (data == null)
        {
            return;
        }

        Entity = data;

        Id = data.Id;

        Name = data.Name;

        Goods = PLPTools.str2int(data.Goods);
    }
}

public class PLPTaskDataEntity
{
    public int Id; // 唯一ID

    public string Name; // 任务名称

    public int Type; // 任务类型(季度，周常，日常，成就)

    public int DetailType; // 任务具体类型

    public int GotoType; // 任务场景类型

    public string Param; // 任务具体参数
    
    public string Des; // 任务描述

    public int Plan; // 任务目标进度

    public string Reward; // 任务奖励

    public int PreId; // 任务前提

    public int State; // 任务状态( 0:不可领取,1:可领取,2:已领取)

    public int PlanNow; // 任务当前进度

    public string TimeGen; // 任务生成时间

    public PLPTaskDataEntity() { }

    /// <summary>
    /// Param and Reward are written back to text with PLPTools.int22str. TimeGen uses the current
    /// culture's default DateTime text, which PLPTaskData later reads back with DateTime.Parse, so
    /// a round trip needs the same culture on both ends.
    /// </summary>
    public PLPTaskDataEntity(PLPTaskData data)
    {
        if (data == null)
        {
            return;
        }

        Id = data.Id;

        Name = data.Name;

        Type = data.Type;

        DetailType = data.DetailType;

        GotoType = data.GotoType;

        Param = PLPTools.int22str(data.Param);

        Plan = data.Plan;

        Des = data.Des;

        Reward = PLPTools.int22str(data.Reward);

        PreId = data.PreId;

        State = data.State;

        PlanNow = data.PlanNow;

        TimeGen = data.TimeGen.ToString();
    }
}

public class PLPTaskData
{
    public int Id; // 唯一ID

    public string Name; // 任务名称

    public int Type; // 任务类型(季度，周常，日常，成就)

    public int DetailType; // 任务具体类型

    public int GotoType; // 任务场景类型

    public List<List<int>> Param; // 任务具体参数
    
    public string Des; // 任务描述

    public int Plan; // 任务目标进度

    public List<List<int>> Reward; // 任务奖励

    public int PreId; // 任务前提

    public int State; // 任务状态( 0:不可领取,1:可领取,2:已领取)

    public int PlanNow; // 任务当前进度
    
    public DateTime TimeGen; // 任务生成时间

    public PLPTaskDataEntity Entity;

    public PLPTaskData() { }

    public PLPTaskData(PLPTaskDataEntity data)
    {
        if (data == null)
        {
            return;
        }

        Entity = data;

        Id = data.Id;

        Name = data.Name;

        Type = data.Type;

        DetailType = data.DetailType;

        GotoType = data.GotoType;

        // Param and Reward are parsed from their stored text into nested int lists by
        // PLPTools.str2int2.
        Param = PLPTools.str2int2(data.Param);

        Plan = data.Plan;

        Des = data.Des;

        Reward = PLPTools.str2int2(data.Reward);

        PreId = data.PreId;

        State = data.State;

        PlanNow = data.PlanNow;

        // A stored task with no generation time is stamped with the moment it is loaded, so each
        // load of such a record gives it a new time.
        if (data.TimeGen == null)
        {
            TimeGen = DateTime.Now;
        }
        else
        {
            TimeGen = DateTime.Parse(data.TimeGen);
        }
    }
}

/// <summary>
/// 陷阱数据结构
/// </summary>
public class PLPTrapDataEntity
{
    public int OrganId;

    public int OrganType;               // OrganType 的枚举，见常量

    public int OrganEffect;             // OrganEffect 的枚举，见常量

    public int Duration;

    public string ModelID;

    public float Radius;

    public PLPTrapDataEntity() { }

    /// <summary>
    /// Copies every field one to one. Unlike the shop and task constructors, it has no null guard,
    /// so a null data throws.
    /// </summary>
    public PLPTrapDataEntity(PLPTrapData data)
    {
        OrganId = data.OrganId;

        OrganType = data.OrganType;

        OrganEffect = data.OrganEffect;

        Duration = data.Duration;

        ModelID = data.ModelID;

        Radius = data.Radius;
    }
}

public class PLPTrapData
{
    public int OrganId;

    public int OrganType;               // OrganType 的枚举，见常量表

    public int OrganEffect;             // OrganEffect 的枚举，见常量表

    public int Duration;

    public string ModelID;

    public float Radius;

    public PLPTrapDataEntity entity;

    public PLPTrapData() { }

    /// <summary>
    /// Copies the same fields back and keeps the source record in entity, so later edits to that
    /// record stay reachable from this object.
    /// </summary>
    public PLPTrapData(PLPTrapDataEntity data)
    {
        OrganId = data.OrganId;

        OrganType = data.OrganType;

        OrganEffect = data.OrganEffect;

        Duration = data.Duration;

        ModelID = data.ModelID;

        Radius = data.Radius;

        entity = data;
    }
}

/// <summary>
/// Instance is set in Awake, so if more than one of these components exists, the last one to wake
/// becomes Instance.
/// </summary>
public class PLPUtilityContainer : MonoBehaviour
{
    public static PLPUtilityContainer Instance;

    public List<PLPUtilityData> plpUtilityData = new List<PLPUtilityData>();   

    void Awake()
    {
        Instance = this;
        UpdateData();
    }

    void UpdateData()
    {
        string data = PLPResources.GetText("PLPUtilityData.txt");
        // Replaces the whole list from the JSON text, dropping any entries set before Awake, such
        // as those assigned in the inspector.
        plpUtilityData = JsonConvert.DeserializeObject<List<PLPUtilityData>>(data);
    }

    /// <summary>
    /// Scans the records in order and returns the Int of the first one whose Name matches exactly,
    /// so a duplicate name after it is never read. A missing name returns 0, which looks the same
    /// as a stored 0.
    /// </summary>
    public int GetIntByName(string name)
    {
        int result = 0;
        foreach (PLPUtilityData tempData in plpUtilityData)
        {
            if (tempData.Name == name)
            {
                result = tempData.Int;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Same scan as GetIntByName, reading Float instead. A missing name returns 0f.
    /// </summary>
    public float GetFloatByName(string name)
    {
        float result = 0f;
        foreach (PLPUtilityData tempData in plpUtilityData)
        {
            if (tempData.Name == name)
            {
                result = tempData.Float;
                break;
            }
        }
        return result;
    }
}

/// <summary>
/// One tuning record as deserialized from the text. The name lookups read only Int and Float.
/// </summary>
public class PLPUtilityData
{
    public int Id;

    public string Name;

    public int Int;

    public float Float;

    public string String;

    public string Desc;
}
