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

    public int graveExplorId = -1;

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

        graveExplorId = data.graveExplorId;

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
            // A Type 2 item with more than two Attr entries is stored as [Id, Num, Attr[1],
            // Attr[2]]. Every other item is stored as [Id, Num].
            if (tempitem.Type == ItemType.HatchBall)
            {
                if (tempitem.Attr.Count > 2)
                {
                    itemdata.Add(new List<int>() { tempitem.Id, tempitem.Num, tempitem.Attr[1], tempitem.Attr[2] });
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
            // As in the inventory loop, a Type 2 grave item with more than two Attr entries keeps
            // Attr[1] and Attr[2], and every other item is stored as [Id, Num].
            if (tempitem.Type == ItemType.HatchBall && tempitem.Attr.Count > 2)
            {
                itemGraveData.Add(new List<int>() { tempitem.Id, tempitem.Num, tempitem.Attr[1], tempitem.Attr[2] });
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

/// <summary>
/// The player's live data, added to the game container by StreamLoaded and filled by Init from the
/// stored entity; PLPPlayerDataEntity turns it back into the stored form. The pet lists, hatch
/// slots and picked boxes are filled from their own files by PLPGameSaveData. Team slots hold
/// indexes into petsBattle, with -1 for an empty slot.
/// </summary>
public class PLPPlayerData : MonoBehaviour
{
    public int goldNum;

    public List<PLPItemData> itemData = new List<PLPItemData>();

    public List<PLPItemData> itemGraveData = new List<PLPItemData>();

    public List<List<int>> teamBattle = new List<List<int>>();

    public List<List<List<int>>> teamBattlePos = new List<List<List<int>>>();

    public int teamIndex;

    public int teamAmount = 3;

    public List<PLPPetData> petsBattle = new List<PLPPetData>();

    public List<PLPPetData> petsStorage = new List<PLPPetData>();

    public List<PLPHatchSlotData> hatchSlot = new List<PLPHatchSlotData>();

    public List<ExplorTrapData> pickBox = new List<ExplorTrapData>();

    /// <summary>
    /// Last saved position [x, y, z] on the world map; empty until the first save.
    /// </summary>
    public List<float> unitPos = new List<float>();

    /// <summary>
    /// Last saved position [x, y, z] in a city; null until the first save there.
    /// </summary>
    public List<float> unitPosCity;

    public List<float> gravePosition;

    public int graveFloor = -1;

    public int graveExplorId = -1;

    public int graveSceneIndex = -1;

    /// <summary>
    /// Area of the last saved position: a city id (above 14900000) or -1 for the world map.
    /// </summary>
    public int explorAreaId;

    public List<int> goodLog = new List<int>();

    public List<int> petLog = new List<int>();

    public List<int> foodLog = new List<int>();

    /// <summary>
    /// Rows [id, count].
    /// </summary>
    public List<List<int>> explorLog = new List<List<int>>();

    public List<List<int>> killLog = new List<List<int>>();

    /// <summary>
    /// Rows [id, count, time of the row's first entry], all as text; the time is read back with
    /// DateTime.Parse by IsNextDay.
    /// </summary>
    public List<List<string>> todayexplorLog = new List<List<string>>();

    public List<List<string>> todaykillLog = new List<List<string>>();

    public DateTime gameInstallTime;

    public List<int> completeScenario = new List<int>();

    /// <summary>
    /// Bag slots. The grave panel and the grave pick-up treat 12 entries as a full bag.
    /// </summary>
    public int itemLimit = 12;

    /// <summary>
    /// Battle list size; PanelPublic_StorageOperate refuses a ninth battle pet.
    /// </summary>
    public int petBattleLimit = 8;

    /// <summary>
    /// Takes the entity's lists by reference, as the entity's own constructor does, and rebuilds
    /// the bag and grave items from their stored rows. Today's logs that began on an earlier day
    /// are dropped here, since the entity's logs are only replaced after this runs.
    /// </summary>
    public void Init(PLPPlayerDataEntity data)
    {
        if (data == null)
        {
            return;
        }

        goldNum = data.goldNum;

        teamBattle = data.teamBattle;

        teamBattlePos = data.teamBattlePos;

        teamIndex = data.teamIndex;

        teamAmount = data.teamAmount;

        itemData = new List<PLPItemData>();
        foreach (List<int> row in data.itemdata)
        {
            itemData.Add(new PLPItemData(row));
        }

        itemGraveData = new List<PLPItemData>();
        foreach (List<int> row in data.itemGraveData)
        {
            itemGraveData.Add(new PLPItemData(row));
        }

        gravePosition = data.gravePosition;

        graveFloor = data.graveFloor;

        graveExplorId = data.graveExplorId;

        goodLog = data.goodLog;

        petLog = data.petLog;

        foodLog = data.foodLog;

        explorLog = data.explorLog;

        killLog = data.killLog;

        todayexplorLog = data.todayexplorLog;
        if (IsTodayLogOld(todayexplorLog))
        {
            todayexplorLog = new List<List<string>>();
        }

        todaykillLog = data.todaykillLog;
        if (IsTodayLogOld(todaykillLog))
        {
            todaykillLog = new List<List<string>>();
        }

        explorAreaId = data.explorAreaId;

        unitPos = data.unitPos;

        unitPosCity = data.unitPosCity;

        // Read back in the same format and culture the entity writes it with.
        if (!DateTime.TryParseExact(data.gameInstallTime, "yyyy-M-d HH:mm", CultureInfo.CurrentCulture,
            DateTimeStyles.None, out gameInstallTime))
        {
            gameInstallTime = DateTime.Now;
        }

        completeScenario = data.completeScenario;
    }

    /// <summary>
    /// Adds the item to the bag the way PanelPublic_Task.AddItem does. An item with OverAdd 0 takes
    /// one slot per unit. A stackable item first tops up the first stack of its id that is not
    /// full and then opens new stacks of MaxNum. Nothing is added, and false is returned, when the
    /// bag cannot take every unit within itemLimit. data.Num is used up in the process.
    /// </summary>
    public bool AddItem(PLPItemData data)
    {
        if (data.OverAdd == 0)
        {
            if (itemData.Count + data.Num > itemLimit)
            {
                return false;
            }
            for (int i = 0; i < data.Num; i++)
            {
                // A copy keeps Attr, so a stored egg's pet id and level stay with it.
                PLPItemData one = new PLPItemData();
                one.Clone(data);
                one.Num = 1;
                itemData.Add(one);
            }
            return true;
        }

        // The stacks of this id plus the free slots give the room: limit 12, 10 slots used, two
        // stacks of this id holding 15 and MaxNum 10 give 10 × (12 − 10 + 2) = 40.
        int index = 0;
        int result = 0;
        for (int i = 0; i < itemData.Count; i++)
        {
            if (itemData[i].Id == data.Id)
            {
                index++;
                result += itemData[i].Num;
            }
        }
        if (result + data.Num > data.MaxNum * (itemLimit - itemData.Count + index))
        {
            return false;
        }

        for (int i = 0; i < itemData.Count; i++)
        {
            if (itemData[i].Id != data.Id || itemData[i].Num >= itemData[i].MaxNum)
            {
                continue;
            }
            if (itemData[i].Num + data.Num <= itemData[i].MaxNum)
            {
                itemData[i].Num += data.Num;
                data.Num = 0;
                return true;
            }
            data.Num -= itemData[i].MaxNum - itemData[i].Num;
            itemData[i].Num = itemData[i].MaxNum;
            break;
        }

        // What is left becomes full stacks and one remainder: 25 with MaxNum 10 gives 10, 10, 5.
        int fullNum = data.Num / data.MaxNum;
        int leftNum = data.Num % data.MaxNum;
        for (int k = 0; k < fullNum; k++)
        {
            PLPItemData stack = new PLPItemData();
            stack.Init(data.ItemDataEntity);
            stack.Num = stack.MaxNum;
            itemData.Add(stack);
        }
        if (leftNum > 0)
        {
            PLPItemData stack = new PLPItemData();
            stack.Init(data.ItemDataEntity);
            stack.Num = leftNum;
            itemData.Add(stack);
        }
        data.Num = 0;
        return true;
    }

    /// <summary>
    /// Takes num units from this stack and drops the stack from the bag when none are left.
    /// </summary>
    public void RemoveItem(PLPItemData item, int num)
    {
        if (item == null)
        {
            return;
        }
        item.Num -= num;
        if (item.Num <= 0)
        {
            itemData.Remove(item);
        }
    }

    /// <summary>
    /// Takes num units of the id from the bag, starting with the last stack, as BattleCaptrue
    /// spends capture balls, and drops emptied stacks. Holding fewer takes all there are.
    /// </summary>
    public void RemoveItem(int id, int num)
    {
        for (int i = itemData.Count - 1; i >= 0 && num > 0; i--)
        {
            if (itemData[i].Id != id)
            {
                continue;
            }
            int take = Mathf.Min(num, itemData[i].Num);
            itemData[i].Num -= take;
            num -= take;
            if (itemData[i].Num <= 0)
            {
                itemData.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// First bag stack of the id, or null.
    /// </summary>
    public PLPItemData GetItemById(int id)
    {
        for (int i = 0; i < itemData.Count; i++)
        {
            if (itemData[i].Id == id)
            {
                return itemData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Units of the id over all bag stacks.
    /// </summary>
    public int GetItemNumById(int id)
    {
        int num = 0;
        for (int i = 0; i < itemData.Count; i++)
        {
            if (itemData[i].Id == id)
            {
                num += itemData[i].Num;
            }
        }
        return num;
    }

    /// <summary>
    /// The bag's stacks of one Type, in bag order; the list is new but the stacks are the bag's
    /// own, so using one changes the bag.
    /// </summary>
    public List<PLPItemData> GetPLPItemDataByType(int type)
    {
        List<PLPItemData> items = new List<PLPItemData>();
        for (int i = 0; i < itemData.Count; i++)
        {
            if (itemData[i].Type == type)
            {
                items.Add(itemData[i]);
            }
        }
        return items;
    }

    /// <summary>
    /// Orders the bag by Type, then Id, then fuller stacks first; equal items keep their order.
    /// </summary>
    public void SortBag()
    {
        for (int i = 1; i < itemData.Count; i++)
        {
            PLPItemData temp = itemData[i];
            int j = i - 1;
            while (j >= 0 && CompareBagItem(itemData[j], temp) > 0)
            {
                itemData[j + 1] = itemData[j];
                j--;
            }
            itemData[j + 1] = temp;
        }
    }

    private int CompareBagItem(PLPItemData a, PLPItemData b)
    {
        if (a.Type != b.Type)
        {
            return a.Type.CompareTo(b.Type);
        }
        if (a.Id != b.Id)
        {
            return a.Id.CompareTo(b.Id);
        }
        return b.Num.CompareTo(a.Num);
    }

    public void AddMoney(int num)
    {
        goldNum += num;
    }

    /// <summary>
    /// New pets go to storage and their kind into the collection book; callers check StorageMax
    /// and save storage themselves.
    /// </summary>
    public void AddPetData(PLPPetData data)
    {
        petsStorage.Add(data);
        PLPGameContainer.Instance.AddBookData_CollectPet(data.Id);
    }

    /// <summary>
    /// Takes the pet out of petsBattle. Team slots holding its index become -1 and higher indexes
    /// move down by one, so removing 2 turns [0,2,3] into [0,-1,2]. If the current team is left
    /// empty, teamIndex moves to the first team that still has a pet. The caller puts the pet
    /// where it goes next.
    /// </summary>
    public void RemoveTeamBattle(PLPPetData data)
    {
        int index = petsBattle.IndexOf(data);
        if (index < 0)
        {
            return;
        }
        foreach (List<int> team in teamBattle)
        {
            for (int i = 0; i < team.Count; i++)
            {
                if (team[i] == index)
                {
                    team[i] = -1;
                }
                else if (team[i] > index)
                {
                    team[i]--;
                }
            }
        }
        petsBattle.RemoveAt(index);

        if (!TeamHasPet(teamIndex))
        {
            for (int i = 0; i < teamBattle.Count; i++)
            {
                if (TeamHasPet(i))
                {
                    teamIndex = i;
                    break;
                }
            }
        }
    }

    private bool TeamHasPet(int team)
    {
        if (team < 0 || team >= teamBattle.Count)
        {
            return false;
        }
        for (int i = 0; i < teamBattle[team].Count; i++)
        {
            if (teamBattle[team][i] > -1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether the petsBattle index sits in a slot of the current team.
    /// </summary>
    public bool IsInCurrTeam(int index)
    {
        if (teamIndex < 0 || teamIndex >= teamBattle.Count)
        {
            return false;
        }
        return teamBattle[teamIndex].Contains(index);
    }

    /// <summary>
    /// The battle pet with this unit Id, looking at the current team first, since that is the team
    /// that fights, then at the rest of petsBattle. Null when no battle pet has the Id.
    /// </summary>
    public PLPPetData GetBattlePLPPetDataById(int id)
    {
        if (teamIndex >= 0 && teamIndex < teamBattle.Count)
        {
            for (int i = 0; i < teamBattle[teamIndex].Count; i++)
            {
                int index = teamBattle[teamIndex][i];
                if (index > -1 && index < petsBattle.Count && petsBattle[index].Id == id)
                {
                    return petsBattle[index];
                }
            }
        }
        for (int i = 0; i < petsBattle.Count; i++)
        {
            if (petsBattle[i].Id == id)
            {
                return petsBattle[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Restores value HP and value MP to every pet in the current team, each capped at its maximum.
    /// </summary>
    public void AddCurrTeamHMP(float value)
    {
        for (int i = 0; i < teamBattle[teamIndex].Count; i++)
        {
            int index = teamBattle[teamIndex][i];
            if (index > -1 && index < petsBattle.Count)
            {
                petsBattle[index].AddHP(value);
                petsBattle[index].AddMP(value);
            }
        }
    }

    /// <summary>
    /// Records where the unit stands. A city (area id above 14900000) keeps its own position in
    /// unitPosCity, anything else, such as -1 for the world map, goes to unitPos. explorAreaId
    /// remembers which, so the city scene only restores unitPosCity when the last save was there.
    /// </summary>
    public void SetUnitPos(Transform t, int areaId)
    {
        List<float> pos = new List<float>() { t.position.x, t.position.y, t.position.z };
        if (areaId > 14900000)
        {
            unitPosCity = pos;
        }
        else
        {
            unitPos = pos;
        }
        explorAreaId = areaId;
    }

    public void SetGravePos(Transform t)
    {
        gravePosition = new List<float>() { t.position.x, t.position.y, t.position.z };
    }

    /// <summary>
    /// Records a pet id as seen, once.
    /// </summary>
    public void UpdatePetLog(int id)
    {
        if (!petLog.Contains(id))
        {
            petLog.Add(id);
        }
    }

    /// <summary>
    /// Records a food id as found, once.
    /// </summary>
    public void UpdateFoodLog(int id)
    {
        if (!foodLog.Contains(id))
        {
            foodLog.Add(id);
        }
    }

    /// <summary>
    /// Counts one kill of the unit id in the lasting and in today's kill log.
    /// </summary>
    public void UpdateKillLog(int id)
    {
        killLog = AddCountLog(killLog, id);
        todaykillLog = AddTodayLog(todaykillLog, id);
    }

    /// <summary>
    /// Counts one clear of the area id in the lasting and in today's exploration log.
    /// </summary>
    public void UpdateExplorLog(int id)
    {
        explorLog = AddCountLog(explorLog, id);
        todayexplorLog = AddTodayLog(todayexplorLog, id);
    }

    private List<List<int>> AddCountLog(List<List<int>> log, int id)
    {
        for (int i = 0; i < log.Count; i++)
        {
            if (log[i][0] == id)
            {
                log[i][1]++;
                return log;
            }
        }
        log.Add(new List<int>() { id, 1 });
        return log;
    }

    /// <summary>
    /// A log whose first row began on an earlier day is replaced by a new one before counting.
    /// </summary>
    private List<List<string>> AddTodayLog(List<List<string>> log, int id)
    {
        if (IsTodayLogOld(log))
        {
            log = new List<List<string>>();
        }
        string idstr = id.ToString();
        for (int i = 0; i < log.Count; i++)
        {
            if (log[i][0] == idstr)
            {
                log[i][1] = (int.Parse(log[i][1]) + 1).ToString();
                return log;
            }
        }
        log.Add(new List<string>() { idstr, "1", DateTime.Now.ToString() });
        return log;
    }

    /// <summary>
    /// Same test as PLPGameSaveData.LoadData_Player: the first row's time, read by IsNextDay.
    /// </summary>
    private bool IsTodayLogOld(List<List<string>> log)
    {
        return log != null && log.Count > 0 && PLPGameContainer.Instance.IsNextDay(log[0][2]);
    }
}
