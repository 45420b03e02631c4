/*
 * Raw exploration area row. List columns stay as delimited strings until
 * PLPExploAreaData.InitialData parses them; the enemy and time formats are described in its
 * parsers.
 */
using UnityEngine;


public class PLPExploAreaDataEntity {

    public int Id;
    public string Name;
    public int Random;         //随机地图 0 否 1是

    public string SceneName;
    public string Density;
    public string Enter;
    public string RoadMap;

    public int MinCount;
    public int MaxCount;
    public int BestCount;

    public string ExplorConnect;
    
    public int MinLevel;
    public int MaxLevel;
    /// <summary>
    /// Read by GetEnemyList, like EliteList.
    /// </summary>
    public string EnemyList;
    public string BossList;
    public string EliteList;
    public int MinEnemyCount;
    public int MaxEnemyCount;
    public string TrapList;
    public string PickUpList;
    public string ConditionWeath;   // 天气条件
    /// <summary>
    /// Read by GetTimeList as start,end pairs.
    /// </summary>
    public string ConditionTime;
    public string ConditionPreExplor;
    public string ConditionPet;
    
   
    public PLPExploAreaDataEntity()
    { }
}
