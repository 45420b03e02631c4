/*
 * Acts as a persistent singleton that boots the game's data, ticks pet hunger and world weather
 * each frame, generates exploration maps, and keeps quest and encyclopedia progress. Awake creates
 * the version container and defers the rest of start-up to its load callback, StreamLoaded.
 * StreamLoaded attaches the other containers, loads every save slice and the config, and only then
 * sets isReady, which Update checks before it touches player data. Map generation runs as a fixed
 * pipeline that fills the shared floor, portal, trap and pick-up lists, and the per-floor lookup
 * methods filter those lists by floor reference or floor id. Task and book methods read the
 * player's logs and pet lists, update the shared task and book lists in place, and persist them
 * through the save component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class PLPGameContainer : MonoBehaviour
{

    /// <summary>
    /// The single live instance; Awake sets it on the first copy and destroys any later GameObject
    /// that carries this component, so every static access reaches the same loaded data.
    /// </summary>
    public static PLPGameContainer Instance = null;

    /// <summary>
    /// Stays false until StreamLoaded finishes; Update returns early while it is false, so nothing
    /// reads plpPlayerData or versionContainer data before they have been added and loaded.
    /// </summary>
    public bool isReady =false;

    public PLPVersionContainer versionContainer;
    public PLPUtilityContainer plpUtilityContainer;
    public PLPPlayerData plpPlayerData;
    public PLPPetData currPetdata;
    public PLPScenarioContainer plpScenarioContainer;
    public PLPGameSaveData gameSaveData;
    public PLPConfig plpConfig;
    /// <summary>
    /// Encyclopedia entries, looked up by Id or itemId; the AddBookData methods append to it or
    /// raise finishAmount, and SaveData_Book persists it.
    /// </summary>
    public List<PLPBookItemData> plpBookData;
    /// <summary>
    /// Task list, which may be null; GetPLPTaskDataByDetailType and UpdateTaskState return early in
    /// that case, while the other task methods iterate it directly.
    /// </summary>
    public List<PLPTaskData> plpTaskData;



    /// <summary>
    /// The area whose current weather is pushed to the city scene after each weather change; it
    /// must be set whenever a CitySceneManager exists, because ChangeWeather reads it then.
    /// </summary>
    public PLPWorldAreaData currWorldAreaData;
    /// <summary>
    /// When not null, AddBookData_Kill adds its Id to a book entry's explorId list, alongside the
    /// current exploration area.
    /// </summary>
    public PLPExploAreaData cityData = null;
    /// <summary>
    /// Seconds of unscaled real time since the last weather check; Update resets it to zero after
    /// each check, so any overshoot past 60 is dropped rather than carried over.
    /// </summary>
    public float weatherChangeTi = 0;


    //探险容器
    public PLPExplorMapContainier explorMapContainier;
    /// <summary>
    /// The area the current map was built from; it is assigned even when null is passed in, and map
    /// generation, trap and pick-up placement, and AddBookData_Kill all read it.
    /// </summary>
    public PLPExploAreaData pLPExploAreaData = null;
    public Vector3 playerPosTemp = new Vector3(0f, -10000f, 0f);
    public Vector3 CityToExplorPoint = new Vector3(0f, -10000f, 0f);

    public int explorResult = 0;

    /// <summary>
    /// Floors of the current map. Random generation first fills it with every rolled floor, and
    /// AddOtherFloor later replaces it with only the floors that got linked in; trap and pick-up
    /// placement read that final list.
    /// </summary>
    public List<ExplorFloorInfo> allfloor;
    /// <summary>
    /// Floors on the main route from the entrance to the boss, in route order; their floorIndex
    /// runs from 1 at the entrance up to the boss.
    /// </summary>
    public List<ExplorFloorInfo> bestfloor;
    /// <summary>
    /// Fixed traps of the current map, rebuilt on every map generation and filtered per floor by
    /// FindTrapByFloor.
    /// </summary>
    public List<ExplorTrapData> allTrap;
    /// <summary>
    /// Gathering points of the current map, stored as trap data with no trap type, rebuilt on every
    /// generation and filtered by FindPickByFloor.
    /// </summary>
    public List<ExplorTrapData> allPick;
    /// <summary>
    /// Enemy points of the current map, queried by floorId; ClearExplorAreaMap empties it, and map
    /// generation leaves it as it is.
    /// </summary>
    public List<ExplorEnemyPointEntity> allFloorEnemy = new List<ExplorEnemyPointEntity>();

    /// <summary>
    /// Recovery points of the current map, matched by floorId in FindRecovyByFloor and emptied by
    /// ClearExplorAreaMap.
    /// </summary>
    public List<ExplorRecoveryPointEntity> allRecovery = new List<ExplorRecoveryPointEntity>();

    /// <summary>
    /// Stores the count passed into CreateMysteryExplorAreaMap; no other method in this class reads
    /// it.
    /// </summary>
    public int explorXin = 0;

    /// <summary>
    /// Floors not chosen for the main route; GetBestRoadMap fills it and AddOtherFloor consumes it,
    /// so both must run in that order on the same map.
    /// </summary>
    private List<ExplorFloorInfo> leftfloor;


    /// <summary>
    /// Filled only by ReloadExplorFloor from a file and emptied by ClearExplorAreaMap; map
    /// generation and GetTeleByFloor use teleportRoadList instead.
    /// </summary>
    public List<ExplorTeleportInfo> allteleport;
    public List<string> teleportAllList;
    public List<string> teleportRoadList_debug;
    /// <summary>
    /// Every linked portal of the current map, one entry for each direction; each link adds both of
    /// its ends, and each end points at the other through gotofloor and gotoIndex.
    /// </summary>
    public List<ExplorTeleportInfo> teleportRoadList;

    /// <summary>
    /// Boss floor: the last floor of the main route in random maps, or the destination of the last
    /// RoadMap row in fixed maps.
    /// </summary>
    public ExplorFloorInfo explorFloorBoss;
    /// <summary>
    /// Entrance floor: a random floor in random maps, or the first floor created from RoadMap in
    /// fixed maps; on the main route its floorIndex is always 1.
    /// </summary>
    public ExplorFloorInfo explorFloorEnter;

    private void Awake()
    {
        // A later copy deletes its whole GameObject and returns before touching Instance, so the
        // first container and its loaded state are kept.
        if (Instance != null)
        {
            //组织被创建出来
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        // Keeps the container alive across scene loads, so loaded data and the current map survive
        // scene changes.
        DontDestroyOnLoad(this.gameObject);

        // The version container is added first, and the rest of start-up is registered as its
        // Acion_AllLoad callback; nothing else in this class initialises the player or save data.
        versionContainer = this.gameObject.AddComponent<PLPVersionContainer>();
        versionContainer.Acion_AllLoad = StreamLoaded;
    }
    public void StreamLoaded()
    {
        //添加新脚本
        plpUtilityContainer = this.gameObject.AddComponent<PLPUtilityContainer>();
        plpScenarioContainer = this.gameObject.AddComponent<PLPScenarioContainer>();
        plpPlayerData = this.gameObject.AddComponent<PLPPlayerData>();
        gameSaveData = this.gameObject.AddComponent<PLPGameSaveData>();
        // Save slices load in this order, player, pets, hatching, tasks, book and pick boxes,
        // after the player data component has been attached above.
        gameSaveData.LoadData_Player();
        gameSaveData.LoadData_Pet();
        gameSaveData.LoadData_Hatch();
        gameSaveData.LoadData_Task();
        gameSaveData.LoadData_Book();
        gameSaveData.LoadData_PickBox();


        // Keeps the device screen from dimming or sleeping for the whole session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Reads the config file when it exists; otherwise a default config is created and saved at
        // once, so the next start finds the file.
        if (PLPResources.ExistFile("plpConfig.txt"))
        {
            plpConfig = JsonConvert.DeserializeObject<PLPConfig>(PLPResources.GetText("plpConfig.txt"));
        }
        else
        {
            plpConfig = new PLPConfig();
            plpConfig.Save();
        }

        // Set last, so Update only starts ticking after every component and data slice above is in
        // place.
        isReady = true;
    }

    /// <summary>
    /// Creates the container on demand; Unity runs Awake as soon as the component is added, and
    /// Awake registers Instance and starts loading. Does nothing if an instance already exists.
    /// </summary>
    public static void CreateInstance()
    {
        if (Instance != null)
        {
            return;
        }
        GameObject cs1 = new GameObject();
        cs1.name = "PLPGameContainer";
        cs1.AddComponent<PLPGameContainer>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!isReady)
        {
            return;
        }
        //这里为了简便，直接更新所有出战宠物的饥饿数据
        for (int i = 0; i < plpPlayerData.petsBattle.Count; i++)
        {
            // Hunger advances with scaled frame time, so it stops when the time scale is zero; the
            // weather timer below uses unscaled time and keeps running.
            plpPlayerData.petsBattle[i].Hunger_TimePass(Time.deltaTime);
        }

        weatherChangeTi += Time.unscaledDeltaTime;
        // Checks the weather about once per real minute. At the tenfold game speed of
        // GetCurrentTime that is roughly every ten game minutes, and ChangeWeather acts only when
        // a check lands in the first ten minutes of one of its hours.
        if (weatherChangeTi > 60)
        {
            ChangeWeather(GetCurrentTime());
            weatherChangeTi = 0;
        }


        // Developer shortcuts: hold Left Shift and release a number key. Keys 1 to 5 add a level-1
        // pet built from the first five PLPUnitData entries, key 6 adds the unit with the fixed id
        // below, and every addition saves pet storage and shows a tip.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                PLPPetData petData = new PLPPetData();
                petData.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(versionContainer.PLPUnitData[0].Id), 1);
                Instance.plpPlayerData.AddPetData(petData);
                Instance.gameSaveData.SaveData_Petstorage();
                PageTips.ShowTextTip("作弊添加" + petData.Name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                PLPPetData petData = new PLPPetData();
                petData.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(versionContainer.PLPUnitData[1].Id), 1);
                Instance.plpPlayerData.AddPetData(petData);
                Instance.gameSaveData.SaveData_Petstorage();
                PageTips.ShowTextTip("作弊添加" + petData.Name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                PLPPetData petData = new PLPPetData();
                petData.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(versionContainer.PLPUnitData[2].Id), 1);
                Instance.plpPlayerData.AddPetData(petData);
                Instance.gameSaveData.SaveData_Petstorage();
                PageTips.ShowTextTip("作弊添加" + petData.Name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                PLPPetData petData = new PLPPetData();
                petData.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(versionContainer.PLPUnitData[3].Id), 1);
                Instance.plpPlayerData.AddPetData(petData);
                Instance.gameSaveData.SaveData_Petstorage();
                PageTips.ShowTextTip("作弊添加" + petData.Name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha5))
            {
                PLPPetData petData = new PLPPetData();
                petData.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(versionContainer.PLPUnitData[4].Id), 1);
                Instance.plpPlayerData.AddPetData(petData);
                Instance.gameSaveData.SaveData_Petstorage();
                PageTips.ShowTextTip("作弊添加" + petData.Name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha6))
            {
                PLPPetData petData = new PLPPetData();
                petData.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12400003), 1);
                Instance.plpPlayerData.AddPetData(petData);
                Instance.gameSaveData.SaveData_Petstorage();
                PageTips.ShowTextTip("作弊添加" + petData.Name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha9))
            {
                // Key 9 adds one level-1 pet for every PLPUnitData entry, saving storage and
                // showing the tip after each one rather than once at the end.
                for (int i = 0; i < versionContainer.PLPUnitData.Count; i++)
                {
                    PLPPetData petData = new PLPPetData();
                    petData.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(versionContainer.PLPUnitData[i].Id), 1);
                    Instance.plpPlayerData.AddPetData(petData);
                    Instance.gameSaveData.SaveData_Petstorage();
                    PageTips.ShowTextTip("添加所有宠物");
                }

            }
        }
    }



    /// <summary>
    /// Rerolls the weather of every world area at the listed game hours, saves the world data, and
    /// refreshes whichever scene managers are active.
    /// </summary>
    public void ChangeWeather(System.DateTime dt)
    {
        // 9：00、12：00、15：00、18：00、21：00 (24时制)
        int hour = dt.Hour;
        int mini = dt.Minute;
        // Minute 10 or later returns at once, so a change needs a check that falls inside the
        // first ten game minutes of the hour. Example: 54 real minutes after install,
        // GetCurrentTime gives 540 game minutes, which is 09:00, and the weather changes; at 55
        // real minutes it is 09:10 and nothing happens.
        if (mini >= 10)
        {
            return;
        }

        if (hour == 9 || hour == 12 || hour == 15 || hour == 18 || hour == 21)
        {
            for (int i = 0; i < versionContainer.PLPWorldAreaData.Count; i++)
            {
                // Random.Range with int arguments excludes the upper bound, so num picks any entry
                // of the area's WeatherList with equal chance; each area is expected to list at
                // least one weather id.
                int num = UnityEngine.Random.Range(0, versionContainer.PLPWorldAreaData[i].WeatherList.Count);
                PLPWeatherData data = Instance.versionContainer.GetWeatherDataById(versionContainer.PLPWorldAreaData[i].WeatherList[num]);
                versionContainer.PLPWorldAreaData[i].CurrWeatherData = data;
                print(versionContainer.PLPWorldAreaData[i].Name + " 天气：" + versionContainer.PLPWorldAreaData[i].CurrWeatherData.Name);
            }

            //存储一下世界数据
            gameSaveData.SaveData_World(versionContainer.PLPWorldAreaData);
            // Scene managers are refreshed only when present: the world scene re-applies its own
            // current area, and the city scene receives the weather of currWorldAreaData.
            if (WorldSceneManager.Instance != null)
            {
                WorldSceneManager.Instance.ChangeCurrWeather(WorldSceneManager.Instance.currworldAreaData);
            }
            if (CitySceneManager.Instance != null)
            {
                CitySceneManager.Instance.ChangeCurrWeather(Instance.currWorldAreaData.CurrWeatherData);
            }
        }

    }














    //-------------------------------探险地图生成-----------------------------------

    public void CreateExplorAreaMap(PLPExploAreaData area)
    {
        // The area is stored before the null check, so passing null also clears pLPExploAreaData
        // and leaves the previous map lists untouched.
        pLPExploAreaData = area;
        if (pLPExploAreaData == null)
        {
            return;
        }
        // Random equal to 1 builds the fixed layout from RoadMap; any other value rolls a random
        // layout, and its three steps must run in this order because each reads lists the previous
        // one filled. Traps and pick-ups are placed afterwards on the final allfloor.
        if (pLPExploAreaData.Random == 1)
        {
            //使用自定地图
            CreateExplorAreaMap_UseData();
        }
        else
        {
            //创建地图参数（楼层，传送点）
            teleportRoadList = new List<ExplorTeleportInfo>();
            CreateExplorAreaMap_GetAllFloorAndTeleport();

            //生成最直路线
            CreateExplorAreaMap_GetBestRoadMap();

            //生成次要楼层路线
            CreateExplorAreaMap_AddOtherFloor(bestfloor);
        }

        //生成陷阱
        CreateExplorAreaMap_CreateAllTrap();

        //生成采集点
        CreateExplorAreaMap_CreateAllPickUp();
        // Every pet in the battle party starts the map with full HP and MP.
        FillHMP();
    }

    /// <summary>
    /// Builds a map the same way as CreateExplorAreaMap, but first stores xincount in explorXin,
    /// and it does not refill the party's HP and MP afterwards.
    /// </summary>
    public void CreateMysteryExplorAreaMap(PLPExploAreaData area, int xincount)
    {
        explorXin = xincount;
        pLPExploAreaData = area;
        if (pLPExploAreaData == null)
        {
            return;
        }
        if (pLPExploAreaData.Random == 1)
        {
            //使用自定地图
            CreateExplorAreaMap_UseData();
        }
        else
        {
            //创建地图参数（楼层，传送点）
            teleportRoadList = new List<ExplorTeleportInfo>();
            CreateExplorAreaMap_GetAllFloorAndTeleport();

            //生成最直路线
            CreateExplorAreaMap_GetBestRoadMap();

            //生成次要楼层路线
            CreateExplorAreaMap_AddOtherFloor(bestfloor);
        }

        //生成陷阱
        CreateExplorAreaMap_CreateAllTrap();

        //生成采集点
        CreateExplorAreaMap_CreateAllPickUp();
    }









    /// <summary>
    /// 根据id创建地图
    /// </summary>
    /// <param name="areaid"></param>
    public void CreateExplorAreaMap(int areaid)
    {
        // Looks up the area by id through the version container and builds it with the overload
        // above.
        CreateExplorAreaMap(versionContainer.GetExplorAreaDataById(areaid));
    }



    /// <summary>
    /// 清理地图信息，进入主界面要销毁地图信息
    /// </summary>
    public void ClearExplorAreaMap()
    {
        // Empties only the floors, the file-loaded portals, the enemy points and the recovery
        // points; teleportRoadList, bestfloor, traps and pick-ups keep the last generated map
        // until the next generation replaces them.
        allfloor = new List<ExplorFloorInfo>();
        allteleport = new List<ExplorTeleportInfo>();
        allFloorEnemy = new List<ExplorEnemyPointEntity>();
        allRecovery = new List<ExplorRecoveryPointEntity>();
    }

    public void ReloadExplorFromFile()
    {
        // Floors load before portals; both files are read with PLPResources and deserialized as
        // JSON lists of entities, and each entity is wrapped in its runtime class.
        ReLoadExplorAreaMap();
        ReloadExplorFloor();
    }
    public void ReLoadExplorAreaMap()
    {
        allfloor = new List<ExplorFloorInfo>();

        // Replaces allfloor with the floors stored in plpfloors.txt.
        List<ExplorFloorInfoEntity> finfos = JsonConvert.DeserializeObject<List<ExplorFloorInfoEntity>>(PLPResources.GetText(@"plpfloors.txt"));
        for (int i = 0; i < finfos.Count; i++)
        {
            allfloor.Add(new ExplorFloorInfo(finfos[i]));
        }

    }
    public void ReloadExplorFloor()
    {
        allteleport = new List<ExplorTeleportInfo>();
        // Portals from plpteleports.txt go into allteleport, not teleportRoadList, so
        // GetTeleByFloor does not see them.
        List<ExplorTeleportInfoEntity> teleports = JsonConvert.DeserializeObject<List<ExplorTeleportInfoEntity>>(PLPResources.GetText(@"plpteleports.txt"));
        for (int i = 0; i < teleports.Count; i++)
        {
            allteleport.Add(new ExplorTeleportInfo(teleports[i]));
        }
    }





    /// <summary>
    /// 恢复生命值魔法值，进入探险使用
    /// </summary>
    public void FillHMP()
    {
        // Sets each battle pet's current HP and MP to its HP and MP values; pets in storage are
        // left as they are.
        for (int i = 0; i < plpPlayerData.petsBattle.Count; i++)
        {
            plpPlayerData.petsBattle[i].HpNow = plpPlayerData.petsBattle[i].HP;
            plpPlayerData.petsBattle[i].MpNow = plpPlayerData.petsBattle[i].MP;
        }
    }

    /// <summary>
    /// Returns every floor at the given depth; side floors can share a depth with a main-route
    /// floor, so the list can hold several. A depth that no floor has gives an empty list.
    /// </summary>
    public List<ExplorFloorInfo> getfloorbyindex(int index)
    {
        List<ExplorFloorInfo> finfos = new List<ExplorFloorInfo>();
        for (int i = 0; i < allfloor.Count; i++)
        {
            if (allfloor[i].floorIndex == index)
            {
                finfos.Add(allfloor[i]);
            }
        }
        return finfos;
    }

    /// <summary>
    /// Matches floors by reference, so it only finds portals of floors from the current map.
    /// Because both ends of each link are in teleportRoadList, the result is exactly the floor's
    /// linked portals, never its free ones.
    /// </summary>
    public List<ExplorTeleportInfo> GetTeleByFloor(ExplorFloorInfo finfo)
    {
        List<ExplorTeleportInfo> Teles = new List<ExplorTeleportInfo>();
        for (int i = 0; i < teleportRoadList.Count; i++)
        {
            if (teleportRoadList[i].thisfloor == finfo)
            {
                Teles.Add(teleportRoadList[i]);
            }
        }
        return Teles;
    }

    /// <summary>
    /// Compares each enemy point's floorId with the floor's floorid and returns all matches.
    /// </summary>
    public List<ExplorEnemyPointEntity> GetEnemyByFloor(ExplorFloorInfo finfo)
    {
        List<ExplorEnemyPointEntity> enemys = new List<ExplorEnemyPointEntity>();
        for (int i = 0; i < allFloorEnemy.Count; i++)
        {
            if (allFloorEnemy[i].floorId == finfo.floorid)
            {
                enemys.Add(allFloorEnemy[i]);
            }
        }
        return enemys;
    }







    #region 生成探险地图

    //使用自定义的地图
    private void CreateExplorAreaMap_UseData()
    {
        //创建地图参数（楼层，传送点）
        teleportRoadList = new List<ExplorTeleportInfo>();
        // bestfloor is reset here and filled by FindBestFloor once the entrance and boss are
        // known.
        allfloor = new List<ExplorFloorInfo>();
        bestfloor = new List<ExplorFloorInfo>();
        // Each RoadMap row is read as [from scene number, from portal index, to scene number, to
        // portal index] and yields one one-way portal; a floor is created the first time its scene
        // number appears.
        for (int i = 0; i < pLPExploAreaData.RoadMap.Count; i++)
        {
            ExplorFloorInfo f1 = FindFloorByName(pLPExploAreaData.RoadMap[i][0]);
            if (f1 == null)
            {
                f1 = new ExplorFloorInfo();
                f1.sceneIndex = pLPExploAreaData.RoadMap[i][0];
                // The scene name is SceneName[0] followed by the number, which is also the key
                // FindFloorByName matches on, so a number that appears twice maps to the same
                // floor. floorid is the creation order, and floorIndex starts at a placeholder of
                // 1.
                f1.sencename = pLPExploAreaData.SceneName[0] + pLPExploAreaData.RoadMap[i][0];
                f1.floorid = allfloor.Count;
                f1.floorIndex = 1;
                allfloor.Add(f1);
            }


            ExplorFloorInfo f2 = FindFloorByName(pLPExploAreaData.RoadMap[i][2]);
            if (f2 == null)
            {
                f2 = new ExplorFloorInfo();
                f2.sceneIndex = pLPExploAreaData.RoadMap[i][2];
                f2.sencename = pLPExploAreaData.SceneName[0] + pLPExploAreaData.RoadMap[i][2];
                f2.floorid = allfloor.Count;
                f2.floorIndex = 1;
                allfloor.Add(f2);
            }


            ExplorTeleportInfo t = new ExplorTeleportInfo();
            t.thisfloor = f1;
            t.gotofloor = f2;
            t.thisIndex = pLPExploAreaData.RoadMap[i][1];
            t.gotoIndex = pLPExploAreaData.RoadMap[i][3];
            teleportRoadList.Add(t);
        }


        // The entrance is the from-floor of the first row and the boss is the to-floor of the last
        // row, so row order decides both.
        explorFloorEnter = allfloor[0];
        explorFloorBoss = teleportRoadList[teleportRoadList.Count - 1].gotofloor;
        // FindBestFloor runs while teleportRoadList still holds one direction per row; the main
        // route it returns is renumbered 1, 2, 3 and so on.
        bestfloor = FindBestFloor();
        for (int i = 0; i < bestfloor.Count; i++)
        {
            bestfloor[i].floorIndex = i + 1;
        }

        // Floors off the main route get their parent's depth plus one, in row order. A side floor
        // reached through another side floor therefore gets the right depth only if the row into
        // its parent comes earlier.
        for (int i = 0; i < teleportRoadList.Count; i++)
        {
            if (bestfloor.Contains(teleportRoadList[i].gotofloor))
                continue;
            teleportRoadList[i].gotofloor.floorIndex = teleportRoadList[i].thisfloor.floorIndex + 1;
        }


        // Every row is then mirrored into a portal back from its destination, with floors and
        // indices swapped, so both ends of each link are in teleportRoadList, as in random maps.
        List<ExplorTeleportInfo> newteleport = new List<ExplorTeleportInfo>();
        for (int i = 0; i < teleportRoadList.Count; i++)
        {
            ExplorTeleportInfo t = new ExplorTeleportInfo();
            t.thisfloor = teleportRoadList[i].gotofloor;
            t.gotofloor = teleportRoadList[i].thisfloor;
            t.thisIndex = teleportRoadList[i].gotoIndex;
            t.gotoIndex = teleportRoadList[i].thisIndex;
            newteleport.Add(t);
        }
        teleportRoadList.AddRange(newteleport);
    }
    /// <summary>
    /// Breadth-first search over paths from the entrance. Each round extends every path by one
    /// floor through any road touching its last floor in either direction, skipping floors already
    /// on the path, and returns the first path that reaches the boss. The result therefore has the
    /// fewest floors, with ties broken by road order. Example: rows A→B, A→C, B→D make D the boss;
    /// round one yields [A,B] and [A,C], and round two reaches D from [A,B] and returns [A,B,D].
    /// </summary>
    private List<ExplorFloorInfo> FindBestFloor()
    {
        List<List<ExplorFloorInfo>> paths = new List<List<ExplorFloorInfo>>();
        paths.Add(new List<ExplorFloorInfo>() { explorFloorEnter });
        List<List<ExplorFloorInfo>> childpaths = new List<List<ExplorFloorInfo>>();
        // Runs at most one round per road; if no path has reached the boss by then, only the
        // entrance and the boss are returned.
        for (int i = 0; i < teleportRoadList.Count; i++)
        {
            for (int j = 0; j < paths.Count; j++)
            {
                List<ExplorFloorInfo> onepath = new List<ExplorFloorInfo>();
                onepath.AddRange(paths[j]);
                foreach (ExplorTeleportInfo item in teleportRoadList)
                {
                    // Both directions are checked because the mirrored return portals are not yet
                    // in the list when this runs.
                    if (item.gotofloor == onepath[onepath.Count - 1]
                    && !onepath.Contains(item.thisfloor))
                    {
                        onepath.Add(item.thisfloor);
                        if (item.thisfloor == explorFloorBoss)
                        {
                            return onepath;
                        }
                        // After a match the extended path is kept and onepath is rebuilt from the
                        // parent path, so each matching road produces a separate branch.
                        childpaths.Add(onepath);
                        onepath = new List<ExplorFloorInfo>();
                        onepath.AddRange(paths[j]);
                    }
                    if (item.thisfloor == onepath[onepath.Count - 1]
                    && !onepath.Contains(item.gotofloor))
                    {
                        onepath.Add(item.gotofloor);
                        if (item.gotofloor == explorFloorBoss)
                        {
                            return onepath;
                        }
                        childpaths.Add(onepath);
                        onepath = new List<ExplorFloorInfo>();
                        onepath.AddRange(paths[j]);
                    }



                }
            }
            // The next round extends only the paths created in this round.
            paths = new List<List<ExplorFloorInfo>>();
            paths.AddRange(childpaths);
            childpaths = new List<List<ExplorFloorInfo>>();
        }
        return new List<ExplorFloorInfo>() { explorFloorEnter, explorFloorBoss };

    }

    /// <summary>
    /// Searches teleportRoadList backwards from index down to 0 for the first portal that leads
    /// into tof, and falls back to the first portal when none does; index must be below the list's
    /// count.
    /// </summary>
    private ExplorTeleportInfo FindFormTeleport(ExplorFloorInfo tof, int index)
    {
        //在目标地图传送点里面找到从哪个传送点进入
        for (int i = index; i > -1; i--)
        {
            if (teleportRoadList[i].gotofloor == tof)
            {
                return teleportRoadList[i];
            }
        }
        //没找到默认第一个传送点
        return teleportRoadList[0];
    }

    /// <summary>
    /// Finds a floor by its full scene name, SceneName[0] followed by the number; returns null when
    /// no floor has that name yet.
    /// </summary>
    private ExplorFloorInfo FindFloorByName(int nameNum)
    {
        for (int i = 0; i < allfloor.Count; i++)
        {
            if (allfloor[i].sencename == pLPExploAreaData.SceneName[0] + nameNum)
            {
                return allfloor[i];
            }
        }
        return null;
    }

    private void CreateExplorAreaMap_GetAllFloorAndTeleport()
    {
        //创建地图楼层
        allfloor = new List<ExplorFloorInfo>();
        // The floor count is drawn from MinCount to MaxCount inclusive; at least two floors are
        // needed, because the entrance and the boss are taken as two distinct floors.
        int floorcount = UnityEngine.Random.Range(pLPExploAreaData.MinCount, pLPExploAreaData.MaxCount + 1);
        for (int i = 0; i < floorcount; i++)
        {
            ExplorFloorInfo finfo = new ExplorFloorInfo();
            allfloor.Add(finfo);
            finfo.floorid = i;
            // Index 0 of SceneName is a prefix, so the variant is drawn from indices 1 to Count -
            // 1, and several floors can get the same scene; floorid is simply the creation order.
            int floorname = UnityEngine.Random.Range(1, pLPExploAreaData.SceneName.Count);
            finfo.sceneIndex = int.Parse(pLPExploAreaData.SceneName[floorname]);
            finfo.sencename = pLPExploAreaData.SceneName[0] + pLPExploAreaData.SceneName[floorname];

            //创建地图传送
            int tecount = 4;
            // Every floor starts with three free portals, with thisIndex 1, 2 and 3;
            // floor.teleports holds only portals not yet linked, and linking removes them from it.
            for (int j = 1; j < tecount; j++)
            {
                ExplorTeleportInfo teinfo = new ExplorTeleportInfo();
                teinfo.thisfloor = finfo;
                teinfo.thisIndex = j;
                finfo.teleports.Add(teinfo);
            }
        }
    }

    private void CreateExplorAreaMap_GetBestRoadMap()
    {
        //找出最直路线地图
        List<ExplorFloorInfo> _bestfloor = new List<ExplorFloorInfo>();

        // leftfloor starts as a copy of all floors and loses each floor chosen for the route;
        // whatever remains is left for AddOtherFloor.
        leftfloor = new List<ExplorFloorInfo>();
        leftfloor.AddRange(allfloor);
        int randomnum = UnityEngine.Random.Range(0, leftfloor.Count);
        explorFloorEnter = leftfloor[randomnum];
        explorFloorEnter.floorIndex = 1;
        leftfloor.RemoveAt(randomnum);
        // The entrance drops its portal with thisIndex 1 and keeps only portals 2 and 3 for
        // linking.
        explorFloorEnter.teleports.RemoveAt(0);
        randomnum = UnityEngine.Random.Range(0, leftfloor.Count);
        explorFloorBoss = leftfloor[randomnum];
        leftfloor.RemoveAt(randomnum);
        _bestfloor.Add(explorFloorEnter);

        // BestCount includes the entrance and the boss, so BestCount - 2 middle floors are drawn,
        // stopping early if floors run out. Example: six floors and BestCount 4 give the entrance
        // depth 1, two middles depths 2 and 3, the boss depth 4, and leave two floors over.
        for (int i = 0; i < pLPExploAreaData.BestCount - 2; i++)
        {
            if (leftfloor.Count < 1)
            {
                break;
            }
            randomnum = UnityEngine.Random.Range(0, leftfloor.Count);
            leftfloor[randomnum].floorIndex = _bestfloor.Count + 1;
            _bestfloor.Add(leftfloor[randomnum]);
            leftfloor.RemoveAt(randomnum);
        }
        explorFloorBoss.floorIndex = _bestfloor.Count + 1;
        _bestfloor.Add(explorFloorBoss);

        // Links each route floor to the next through one random free portal on each. Both portals
        // point at each other's floor and index, are added to teleportRoadList, and leave the free
        // lists, so middle floors keep one free portal, the entrance one, and the boss two.
        for (int i = 0; i < _bestfloor.Count - 1; i++)
        {
            int ti1 = UnityEngine.Random.Range(0, _bestfloor[i].teleports.Count);
            int ti2 = UnityEngine.Random.Range(0, _bestfloor[i + 1].teleports.Count);

            _bestfloor[i].teleports[ti1].gotofloor = _bestfloor[i + 1];
            _bestfloor[i].teleports[ti1].gotoIndex = _bestfloor[i + 1].teleports[ti2].thisIndex;

            _bestfloor[i + 1].teleports[ti2].gotofloor = _bestfloor[i];
            _bestfloor[i + 1].teleports[ti2].gotoIndex = _bestfloor[i].teleports[ti1].thisIndex;

            teleportRoadList.Add(_bestfloor[i].teleports[ti1]);
            teleportRoadList.Add(_bestfloor[i + 1].teleports[ti2]);

            _bestfloor[i].teleports.RemoveAt(ti1);
            _bestfloor[i + 1].teleports.RemoveAt(ti2);
        }
        bestfloor = _bestfloor;
    }

    /// <summary>
    /// Attaches each leftover floor as a branch. A random parent with a free portal and a depth
    /// between 1 and one above the boss is chosen from route floors and already attached floors;
    /// the leftover gets the parent's depth plus one, and the pair is linked like the main route.
    /// Example: a boss at depth 4 allows parents at depths 1 to 3, so a branch off depth 3 gets
    /// depth 4 and cannot take children itself.
    /// </summary>
    private void CreateExplorAreaMap_AddOtherFloor(List<ExplorFloorInfo> bestfloor)
    {
        List<ExplorFloorInfo> useBestfs = new List<ExplorFloorInfo>();
        useBestfs.AddRange(bestfloor);

        int minifloor = 1;
        int maxfloor = explorFloorBoss.floorIndex - 1;

        for (int i = 0; i < leftfloor.Count; i++)
        {
            List<ExplorFloorInfo> alluseFs = FindCanUseFloor(useBestfs, minifloor, maxfloor);
            // When no parent has a free portal in range, the remaining leftover floors are not
            // attached.
            if (alluseFs.Count < 1)
            {
                break;
            }
            ExplorFloorInfo bestfinfo = alluseFs[UnityEngine.Random.Range(0, alluseFs.Count)];
            leftfloor[i].floorIndex = bestfinfo.floorIndex + 1;
            int f1num = UnityEngine.Random.Range(0, bestfinfo.teleports.Count);
            int f2num = UnityEngine.Random.Range(0, leftfloor[i].teleports.Count);
            bestfinfo.teleports[f1num].gotofloor = leftfloor[i];
            bestfinfo.teleports[f1num].gotoIndex = leftfloor[i].teleports[f2num].thisIndex;
            leftfloor[i].teleports[f2num].gotofloor = bestfinfo;
            leftfloor[i].teleports[f2num].gotoIndex = bestfinfo.teleports[f1num].thisIndex;
            teleportRoadList.Add(bestfinfo.teleports[f1num]);
            teleportRoadList.Add(leftfloor[i].teleports[f2num]);
            bestfinfo.teleports.RemoveAt(f1num);
            leftfloor[i].teleports.RemoveAt(f2num);
            // Attached floors become candidate parents for later leftovers, so branches can chain.
            useBestfs.Add(leftfloor[i]);

        }

        // allfloor becomes the route plus the attached floors only; unattached floors drop out of
        // the map.
        allfloor = useBestfs;
    }

    private void CreateExplorAreaMap_CreateAllTrap()
    {
        //创建固定陷阱
        allTrap = new List<ExplorTrapData>();
        // Each TrapList row is read as [trap id, minimum, maximum]; the count is drawn
        // inclusively, and each trap goes on a random candidate floor with repeats allowed, so one
        // floor can get several traps of the same kind.
        for (int i = 0; i < pLPExploAreaData.TrapList.Count; i++)
        {
            PLPTrapData _traptype = PLPVersionContainer.Instance.GetTrapDataById(pLPExploAreaData.TrapList[i][0]);
            List<ExplorFloorInfo> candidateFloors = new List<ExplorFloorInfo>();
            candidateFloors.AddRange(allfloor);
            // The boss floor is removed from the candidates, so fixed traps never appear there.
            candidateFloors.Remove(explorFloorBoss);
            int num = UnityEngine.Random.Range(pLPExploAreaData.TrapList[i][1], pLPExploAreaData.TrapList[i][2] + 1);
            for (int j = 0; j < num; j++)
            {
                if (candidateFloors.Count < 1)
                {
                    break;
                }
                ExplorFloorInfo finfo = candidateFloors[UnityEngine.Random.Range(0, candidateFloors.Count)];

                // A trap whose OrganId equals this constant always goes on the second candidate
                // floor instead of a random one; the candidate list must then hold at least two
                // floors.
                if (_traptype.OrganId == 15100001)
                {
                    finfo = candidateFloors[1];
                }

                ExplorTrapDataEntity trapEntity = new ExplorTrapDataEntity();
                // The floor is recorded by its floorid, which FindTrapByFloor later filters on.
                trapEntity.floorId = finfo.floorid;
                trapEntity.traptypeName = _traptype.ModelID;

                ExplorTrapData trapData = new ExplorTrapData(trapEntity, _traptype);

                allTrap.Add(trapData);
            }
        }
    }
    private void CreateExplorAreaMap_CreateAllPickUp()
    {
        //创建采集点
        allPick = new List<ExplorTrapData>();
        // PickUpList rows are read as [pick-up id, minimum, maximum]; unlike traps, pick-ups can
        // also land on the boss floor.
        for (int i = 0; i < pLPExploAreaData.PickUpList.Count; i++)
        {
            List<ExplorFloorInfo> candidateFloors = new List<ExplorFloorInfo>();
            candidateFloors.AddRange(allfloor);
            int num = UnityEngine.Random.Range(pLPExploAreaData.PickUpList[i][1], pLPExploAreaData.PickUpList[i][2] + 1);
            for (int j = 0; j < num; j++)
            {
                if (candidateFloors.Count < 1)
                {
                    break;
                }
                ExplorFloorInfo finfo = candidateFloors[UnityEngine.Random.Range(0, candidateFloors.Count)];

                ExplorTrapDataEntity trapEntity = new ExplorTrapDataEntity();
                trapEntity.floorId = finfo.floorid;
                trapEntity.traptypeName = "ExplorTrap_PickUp";
                // The pick-up id travels as a string in trapParam, and the fixed type name marks
                // the point as a pick-up; no trap type data is attached.
                trapEntity.trapParam = string.Empty + pLPExploAreaData.PickUpList[i][0];


                ExplorTrapData trapData = new ExplorTrapData(trapEntity, null);

                allPick.Add(trapData);
            }
        }
    }

    private void CreateEnemeyPointData()
    {
    }

    #endregion 生成探险地图

    /// <summary>
    /// 计算实际倍速时间
    /// </summary>
    /// <returns></returns>
    public DateTime GetCurrentTime()
    {
        DateTime dt = new DateTime();
        TimeSpan ts = DateTime.Now - plpPlayerData.gameInstallTime;
        // Game time runs ten times faster than real time and counts from DateTime's default value
        // at install. Example: 2.5 real hours after install is 25 game hours, which gives hour 1
        // of the next game day.
        ts = TimeSpan.FromMinutes(ts.TotalMinutes * 10);
        return dt.Add(ts);
    }

    /// <summary>
    /// 是否是第二天
    /// 传入的单位是年月日上面的是年月日还有时分秒
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public bool IsNextDay(DateTime dt)
    {
        // True when the current year is later, or when it is the same year and a later day of the
        // year. The time of day is ignored, so any moment on the same calendar day gives false,
        // and so does a dt in the future.
        DateTime dt1 = DateTime.Now;
        if (dt1.Year == dt.Year && dt1.DayOfYear > dt.DayOfYear)
        {
            return true;
        }
        if (dt1.Year > dt.Year)
        {
            return true;
        }
        return false;
    }
    public bool IsNextDay(string dtstr)
    {
        // Parses the stored string with DateTime.Parse, which uses the current culture and throws
        // on text it cannot read, then applies the same test as the overload above.
        DateTime dt = DateTime.Parse(dtstr);
        DateTime dt1 = DateTime.Now;
        if (dt1.Year == dt.Year && dt1.DayOfYear > dt.DayOfYear)
        {
            return true;
        }
        if (dt1.Year > dt.Year)
        {
            return true;
        }
        return false;
    }








    /// <summary>
    /// Returns the floors that still have at least one free portal.
    /// </summary>
    private List<ExplorFloorInfo> FindCanUseFloor(List<ExplorFloorInfo> allfs)
    {
        List<ExplorFloorInfo> usedfs = new List<ExplorFloorInfo>();
        for (int i = 0; i < allfs.Count; i++)
        {
            if (allfs[i].teleports.Count > 0)
            {
                usedfs.Add(allfs[i]);
            }
        }
        return usedfs;
    }
    /// <summary>
    /// Same filter, limited to floors whose floorIndex lies in the inclusive range from minfloor to
    /// maxfloor.
    /// </summary>
    private List<ExplorFloorInfo> FindCanUseFloor(List<ExplorFloorInfo> allfs, int minfloor, int maxfloor)
    {
        List<ExplorFloorInfo> usedfs = new List<ExplorFloorInfo>();
        for (int i = 0; i < allfs.Count; i++)
        {
            if (allfs[i].floorIndex > maxfloor || allfs[i].floorIndex < minfloor)
            {
                continue;
            }
            if (allfs[i].teleports.Count > 0)
            {
                usedfs.Add(allfs[i]);
            }
        }
        return usedfs;
    }

    /// <summary>
    /// Returns the recovery points whose floorId equals the given id, or an empty list when there
    /// are none.
    /// </summary>
    public List<ExplorRecoveryPointEntity> FindRecovyByFloor(int floorid)
    {
        List<ExplorRecoveryPointEntity> reps = new List<ExplorRecoveryPointEntity>();

        for (int i = 0; i < allRecovery.Count; i++)
        {
            if (allRecovery[i].floorId == floorid)
            {
                reps.Add(allRecovery[i]);
            }
        }
        return reps;
    }

    /// <summary>
    /// Returns the first floor of allfloor with the given floorid, or null.
    /// </summary>
    public ExplorFloorInfo FindFloorById(int fid)
    {
        for (int i = 0; i < allfloor.Count; i++)
        {
            if (allfloor[i].floorid == fid)
            {
                return allfloor[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the enemy point whose thisIndex string equals pointindex in text form and whose
    /// floorId equals the first argument; returns null when there is none.
    /// </summary>
    public ExplorEnemyPointEntity FindEntityByEnemyPoint(int floorindex, int pointindex)
    {
        for (int i = 0; i < allFloorEnemy.Count; i++)
        {
            if (allFloorEnemy[i].thisIndex == pointindex.ToString() && allFloorEnemy[i].floorId == floorindex)
            {
                return allFloorEnemy[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first enemy point whose floorId equals the argument, or null.
    /// </summary>
    public ExplorEnemyPointEntity FindEntityByEnemyPoint(int floorindex)
    {
        for (int i = 0; i < allFloorEnemy.Count; i++)
        {
            if (allFloorEnemy[i].floorId == floorindex)
            {
                return allFloorEnemy[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns every enemy point whose floorId equals the argument, or an empty list.
    /// </summary>
    public List<ExplorEnemyPointEntity> FindEntityByFloor(int floorid)
    {
        List<ExplorEnemyPointEntity> items = new List<ExplorEnemyPointEntity>();
        for (int i = 0; i < allFloorEnemy.Count; i++)
        {
            if (allFloorEnemy[i].floorId == floorid)
            {
                items.Add(allFloorEnemy[i]);
            }
        }
        return items;
    }

    /// <summary>
    /// 查找楼层上陷阱化
    /// </summary>
    public List<ExplorTrapData> FindTrapByFloor(int floorid)
    {
        List<ExplorTrapData> items = new List<ExplorTrapData>();
        for (int i = 0; i < allTrap.Count; i++)
        {
            if (allTrap[i].floorId == floorid)
            {
                items.Add(allTrap[i]);
            }
        }
        return items;
    }
    /// <summary>
    /// 查找楼层上的采集点
    /// </summary>
    public List<ExplorTrapData> FindPickByFloor(int floorid)
    {
        List<ExplorTrapData> items = new List<ExplorTrapData>();
        for (int i = 0; i < allPick.Count; i++)
        {
            if (allPick[i].floorId == floorid)
            {
                items.Add(allPick[i]);
            }
        }
        return items;
    }









    /// <summary>
    /// 年鉴功能
    /// </summary>

    public PLPBookItemData GetBookItemByItemId(int itemid)
    {
        // Book lookups are linear scans that return the first match or null; itemId identifies
        // what an entry records, and Id is the entry's own number.
        for (int i = 0; i < plpBookData.Count; i++)
        {
            if (plpBookData[i].itemId == itemid)
            {
                return plpBookData[i];
            }
        }
        return null;
    }
    public PLPBookItemData GetBookItemById(int id)
    {
        for (int i = 0; i < plpBookData.Count; i++)
        {
            if (plpBookData[i].Id == id)
            {
                return plpBookData[i];
            }
        }
        return null;
    }





    /// <summary>
    /// 任务功能
    /// </summary>

    /// <summary>
    /// 根据类型查找任务
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<PLPTaskData> GetPLPTaskDataByDetailType(int type)
    {
        // Only tasks in State 0 are returned, so tasks in State 1 or 2 are skipped; a null task
        // list gives an empty list.
        List<PLPTaskData> items = new List<PLPTaskData>();
        if (plpTaskData == null)
        {
            return items;
        }
        for (int i = 0; i < plpTaskData.Count; i++)
        {
            if (plpTaskData[i].DetailType == type && plpTaskData[i].State == 0)
            {
                items.Add(plpTaskData[i]);
            }
        }
        return items;
    }
    /// <summary>
    /// 同样是更新任务数据，但是同时显示任务内容
    /// </summary>
    public void ShowTaskMesByType(int type)
    {
        //先更新一遍数据
        List<string> items = UpdateTaskInfoByType(type);
        // The list always starts with the completion flag, so fewer than two entries means there
        // is no line to show.
        if (items.Count < 2)
        {
            return;
        }
        // The tip receives the whole list, flag included.
        PageTips.ShowTaskTip(items);
    }

    public List<string> UpdateTaskInfoByType(int type)
    {
        // Element 0 is a flag that becomes "1" when any task of this type is complete after the
        // update; the text lines follow it.
        List<string> sts = new List<string>();
        sts.Add("0");
        List<PLPTaskData> taskDatas = GetPLPTaskDataByDetailType(type);
        if (taskDatas.Count < 1)
        {
            // Returns before saving when no in-progress task has this type.
            return sts;
        }
        // Only detail types 1, 5, 6 and 7 are updated here; any other type leaves its tasks
        // unchanged but still saves.
        if (type == 1)
        {
            //获取宠物种类数量
            for (int i = 0; i < taskDatas.Count; i++)
            {
                // Previous progress is kept so a line is added only when progress rises. A task
                // completed now is shown once, and later calls skip it because it is no longer in
                // State 0.
                int nownum = taskDatas[i].PlanNow;
                // Counts distinct pet Ids over the battle party and storage. Example: battle Ids
                // 5, 5, 7 and storage Ids 7, 9 give 3 species.
                List<int> sps = new List<int>();
                for (int j = 0; j < plpPlayerData.petsBattle.Count; j++)
                {
                    if (!sps.Contains(plpPlayerData.petsBattle[j].Id))
                    {
                        sps.Add(plpPlayerData.petsBattle[j].Id);
                    }
                }
                for (int j = 0; j < plpPlayerData.petsStorage.Count; j++)
                {
                    if (!sps.Contains(plpPlayerData.petsStorage[j].Id))
                    {
                        sps.Add(plpPlayerData.petsStorage[j].Id);
                    }
                }

                // Progress is capped at Plan, so a task completes exactly when enough species are
                // owned.
                taskDatas[i].PlanNow = Mathf.Min(sps.Count, taskDatas[i].Plan);
                int nownumend = taskDatas[i].PlanNow;

                if (taskDatas[i].PlanNow == taskDatas[i].Plan)
                {
                    taskDatas[i].State = 1;
                }
                if (taskDatas[i].State == 1)
                {
                    // Completed tasks always get a line marked as done and set the flag.
                    sts[0] = "1";
                    //此时显示任务已完成
                    string tip = string.Format("{0} (完成)      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                    sts.Add(tip);
                }
                else
                {
                    if (nownumend > nownum)
                    {
                        string tip = string.Format("{0}      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                        sts.Add(tip);
                    }
                }
            }
        }
        //探险任务
        else if (type == 5)
        {
            for (int i = 0; i < taskDatas.Count; i++)
            {
                int nownum = taskDatas[i].PlanNow;
                // Type 0 counts from the lifetime exploration log and Type 1 from today's log;
                // other Type values are skipped.
                if (taskDatas[i].Type == 0)
                {
                    int num = 0;
                    // Each Param row is [id, cap]: id 0 sums over every log entry, any other id
                    // sums only over entries with that id, and each entry adds at most cap.
                    // Example: row [0, 3] with log entries counting 5 and 2 gives 3 + 2 = 5; with
                    // Plan 4, progress becomes 4 and the task completes.
                    for (int l = 0; l < taskDatas[i].Param.Count; l++)
                    {
                        int tc1 = taskDatas[i].Param[l][0];
                        int tc2 = taskDatas[i].Param[l][1];
                        if (tc1 == 0)
                        {
                            for (int j = 0; j < Instance.plpPlayerData.explorLog.Count; j++)
                            {
                                num += Mathf.Min(tc2, Instance.plpPlayerData.explorLog[j][1]);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < Instance.plpPlayerData.explorLog.Count; j++)
                            {
                                if (Instance.plpPlayerData.explorLog[j][0] == tc1)
                                {
                                    num += Mathf.Min(tc2, Instance.plpPlayerData.explorLog[j][1]);
                                }
                            }
                        }
                    }

                    // Progress is capped at Plan, so reaching Plan exactly marks completion.
                    taskDatas[i].PlanNow = Mathf.Min(num, taskDatas[i].Plan);
                    int nownumend = taskDatas[i].PlanNow;

                    if (taskDatas[i].PlanNow == taskDatas[i].Plan)
                    {
                        taskDatas[i].State = 1;
                    }

                    if (taskDatas[i].State == 1)
                    {
                        sts[0] = "1";
                        //此时显示任务已完成
                        string tip = string.Format("{0} (完成)      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                        sts.Add(tip);
                    }
                    else
                    {
                        if (nownumend > nownum)
                        {
                            string tip = string.Format("{0}      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                            sts.Add(tip);
                        }
                    }
                }
                else if (taskDatas[i].Type == 1)
                {
                    //今日探险时验证
                    int num = 0;
                    for (int l = 0; l < taskDatas[i].Param.Count; l++)
                    {
                        int tc1 = taskDatas[i].Param[l][0];
                        int tc2 = taskDatas[i].Param[l][1];
                        if (tc1 == 0)
                        {
                            // Today's log stores the id and the count as strings, so ids are
                            // compared as text, and counts are parsed with int.Parse, which throws
                            // on non-numeric entries.
                            for (int j = 0; j < Instance.plpPlayerData.todayexplorLog.Count; j++)
                            {
                                num += Mathf.Min(tc2, int.Parse(Instance.plpPlayerData.todayexplorLog[j][1]));
                            }
                        }
                        else
                        {
                            for (int j = 0; j < Instance.plpPlayerData.todayexplorLog.Count; j++)
                            {
                                if (Instance.plpPlayerData.todayexplorLog[j][0] == tc1.ToString())
                                {
                                    num += Mathf.Min(tc2, int.Parse(Instance.plpPlayerData.todayexplorLog[j][1]));
                                }
                            }
                        }
                    }
                    taskDatas[i].PlanNow = Mathf.Min(num, taskDatas[i].Plan);
                    int nownumend = taskDatas[i].PlanNow;

                    if (taskDatas[i].PlanNow == taskDatas[i].Plan)
                    {
                        taskDatas[i].State = 1;
                    }

                    if (taskDatas[i].State == 1)
                    {
                        sts[0] = "1";
                        //此时显示任务已完成
                        string tip = string.Format("{0} (完成)      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                        sts.Add(tip);

                    }
                    else
                    {
                        if (nownumend > nownum)
                        {
                            string tip = string.Format("{0}      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                            sts.Add(tip);
                        }
                    }
                }

            }
        }

        //击杀任务
        else if (type == 6)
        {
            // Kill tasks follow the same scheme as exploration tasks, reading killLog and
            // todaykillLog instead.
            for (int i = 0; i < taskDatas.Count; i++)
            {
                int nownum = taskDatas[i].PlanNow;
                if (taskDatas[i].Type == 0)
                {
                    int num = 0;
                    for (int l = 0; l < taskDatas[i].Param.Count; l++)
                    {
                        int tc1 = taskDatas[i].Param[l][0];
                        int tc2 = taskDatas[i].Param[l][1];
                        if (tc1 == 0)
                        {
                            for (int j = 0; j < Instance.plpPlayerData.killLog.Count; j++)
                            {
                                num += Mathf.Min(tc2, Instance.plpPlayerData.killLog[j][1]);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < Instance.plpPlayerData.killLog.Count; j++)
                            {
                                if (Instance.plpPlayerData.killLog[j][0] == tc1)
                                {
                                    num += Mathf.Min(tc2, Instance.plpPlayerData.killLog[j][1]);
                                }
                            }
                        }
                    }

                    taskDatas[i].PlanNow = Mathf.Min(num, taskDatas[i].Plan);
                    int nownumend = taskDatas[i].PlanNow;

                    if (taskDatas[i].PlanNow == taskDatas[i].Plan)
                    {
                        taskDatas[i].State = 1;
                    }

                    if (taskDatas[i].State == 1)
                    {
                        sts[0] = "1";
                        //此时显示任务已完成
                        string tip = string.Format("{0} (完成)      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                        sts.Add(tip);
                    }
                    else
                    {
                        if (nownumend > nownum)
                        {
                            string tip = string.Format("{0}      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                            sts.Add(tip);
                        }
                    }
                }
                else if (taskDatas[i].Type == 1)
                {
                    //今日击杀时验证
                    int num = 0;
                    for (int l = 0; l < taskDatas[i].Param.Count; l++)
                    {
                        int tc1 = taskDatas[i].Param[l][0];
                        int tc2 = taskDatas[i].Param[l][1];
                        if (tc1 == 0)
                        {
                            for (int j = 0; j < Instance.plpPlayerData.todaykillLog.Count; j++)
                            {
                                num += Mathf.Min(tc2, int.Parse(Instance.plpPlayerData.todaykillLog[j][1]));
                            }
                        }
                        else
                        {
                            for (int j = 0; j < Instance.plpPlayerData.todaykillLog.Count; j++)
                            {
                                if (Instance.plpPlayerData.todaykillLog[j][0] == tc1.ToString())
                                {
                                    num += Mathf.Min(tc2, int.Parse(Instance.plpPlayerData.todaykillLog[j][1]));
                                }
                            }
                        }
                    }
                    taskDatas[i].PlanNow = Mathf.Min(num, taskDatas[i].Plan);
                    int nownumend = taskDatas[i].PlanNow;

                    if (taskDatas[i].PlanNow == taskDatas[i].Plan)
                    {
                        taskDatas[i].State = 1;
                    }

                    if (taskDatas[i].State == 1)
                    {
                        sts[0] = "1";
                        //此时显示任务已完成
                        string tip = string.Format("{0} (完成)      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                        sts.Add(tip);

                    }
                    else
                    {
                        if (nownumend > nownum)
                        {
                            string tip = string.Format("{0}      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                            sts.Add(tip);
                        }
                    }
                }
            }
        }

        //拾取任务
        else if (type == 7)
        {




            for (int i = 0; i < taskDatas.Count; i++)
            {
                int nownum = taskDatas[i].PlanNow;
                // Progress is the player's current count of the item named in the first Param row,
                // so it can fall when items are spent; a task already in State 1 is not revisited
                // here.
                int num = plpPlayerData.GetItemNumById(taskDatas[i].Param[0][0]);

                taskDatas[i].PlanNow = Mathf.Min(num, taskDatas[i].Plan);
                int nownumend = taskDatas[i].PlanNow;

                if (taskDatas[i].PlanNow == taskDatas[i].Plan)
                {
                    taskDatas[i].State = 1;
                }

                if (taskDatas[i].State == 1)
                {
                    sts[0] = "1";
                    //此时显示任务已完成
                    string tip = string.Format("{0} (完成)      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                    sts.Add(tip);
                }
                else
                {
                    if (nownumend > nownum)
                    {
                        string tip = string.Format("{0}      {1}/{2}", taskDatas[i].Name, taskDatas[i].PlanNow, taskDatas[i].Plan);
                        sts.Add(tip);
                    }
                }
            }
        }






        // Saves the updated task list even when no line was added.
        gameSaveData.SaveData_Task();
        return sts;
    }
    /// <summary>
    /// Recomputes from scratch the progress of every task not in State 2, then sets State to 1 at
    /// Plan or back to 0 below it. Unlike UpdateTaskInfoByType, it can therefore reopen a completed
    /// task, and a Plan of 0 always counts as complete.
    /// </summary>
    public void UpdateTaskState()
    {
        if (plpTaskData == null)
        {
            return;
        }

        for (int i = 0; i < plpTaskData.Count; i++)
        {
            if (plpTaskData[i].State == 2)
            {
                continue;
            }
            // Progress restarts at 0, so detail types without a branch below end with 0.
            plpTaskData[i].PlanNow = 0;
            //更新任务完成情况
            if (plpTaskData[i].DetailType == 1)
            {
                //获取宠物种类数量
                List<int> sps = new List<int>();
                for (int j = 0; j < plpPlayerData.petsBattle.Count; j++)
                {
                    if (!sps.Contains(plpPlayerData.petsBattle[j].Id))
                    {
                        sps.Add(plpPlayerData.petsBattle[j].Id);
                    }
                }
                for (int j = 0; j < plpPlayerData.petsStorage.Count; j++)
                {
                    if (!sps.Contains(plpPlayerData.petsStorage[j].Id))
                    {
                        sps.Add(plpPlayerData.petsStorage[j].Id);
                    }
                }
                plpTaskData[i].PlanNow = Mathf.Min(sps.Count, plpTaskData[i].Plan);
            }
            else if (plpTaskData[i].DetailType == 2)
            {
                //有几只Lv15+
                int tempNum = 0;
                // Counts pets in both the party and storage whose Level is at least Param[0][0].
                for (int j = 0; j < plpPlayerData.petsBattle.Count; j++)
                {
                    if (plpPlayerData.petsBattle[j].Level >= plpTaskData[i].Param[0][0])
                    {
                        tempNum++;
                    }
                }
                for (int j = 0; j < plpPlayerData.petsStorage.Count; j++)
                {
                    if (plpPlayerData.petsStorage[j].Level >= plpTaskData[i].Param[0][0])
                    {
                        tempNum++;
                    }
                }
                plpTaskData[i].PlanNow = Mathf.Min(tempNum, plpTaskData[i].Plan);
            }
            else if (plpTaskData[i].DetailType == 3)
            {
                //有几只习得Lv15级技能后代的精灵
                for (int j = 0; j < plpPlayerData.petsBattle.Count; j++)
                {
                    // Detail type 3 sets progress to 1 as soon as any pet has a skill whose second
                    // value is at least Param[0][0]; progress for this type never exceeds 1.
                    for (int jj = 0; jj < plpPlayerData.petsBattle[j].Skill.Count; jj++)
                    {
                        if (plpPlayerData.petsBattle[j].Skill[jj][1] >= plpTaskData[i].Param[0][0])
                        {
                            plpTaskData[i].PlanNow = Mathf.Min(1, plpTaskData[i].Plan);
                            break;
                        }
                    }
                    if (plpTaskData[i].PlanNow == plpTaskData[i].Plan)
                    {
                        break;
                    }
                }
                for (int j = 0; j < plpPlayerData.petsStorage.Count; j++)
                {
                    for (int jj = 0; jj < plpPlayerData.petsStorage[j].Skill.Count; jj++)
                    {
                        if (plpPlayerData.petsStorage[j].Skill[jj][1] >= plpTaskData[i].Param[0][0])
                        {
                            plpTaskData[i].PlanNow = Mathf.Min(1, plpTaskData[i].Plan);
                            break;
                        }
                    }
                    if (plpTaskData[i].PlanNow == plpTaskData[i].Plan)
                    {
                        break;
                    }
                }

            }
            else if (plpTaskData[i].DetailType == 4)
            {
                //升级进化型
                int num = 0;
                // Counts pets for which the version container's IsEvolveOver returns true for
                // their Id.
                for (int j = 0; j < plpPlayerData.petsBattle.Count; j++)
                {
                    if (PLPVersionContainer.Instance.IsEvolveOver(plpPlayerData.petsBattle[j].Id))
                    {
                        num++;
                    }
                }
                for (int j = 0; j < plpPlayerData.petsStorage.Count; j++)
                {
                    if (PLPVersionContainer.Instance.IsEvolveOver(plpPlayerData.petsStorage[j].Id))
                    {
                        num++;
                    }
                }
                plpTaskData[i].PlanNow = Mathf.Min(num, plpTaskData[i].Plan);
            }

            //计算探险总计任务进度
            else if (plpTaskData[i].DetailType == 5)
            {
                if (plpTaskData[i].Type == 0)
                {
                    int num = 0;
                    for (int l = 0; l < plpTaskData[i].Param.Count; l++)
                    {
                        int tc1 = plpTaskData[i].Param[l][0];
                        int tc2 = plpTaskData[i].Param[l][1];
                        if (tc1 == 0)
                        {
                            for (int j = 0; j < Instance.plpPlayerData.explorLog.Count; j++)
                            {
                                num += Mathf.Min(tc2, Instance.plpPlayerData.explorLog[j][1]);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < Instance.plpPlayerData.explorLog.Count; j++)
                            {
                                if (Instance.plpPlayerData.explorLog[j][0] == tc1)
                                {
                                    num += Mathf.Min(tc2, Instance.plpPlayerData.explorLog[j][1]);
                                }
                            }
                        }
                    }

                    plpTaskData[i].PlanNow = Mathf.Min(num, plpTaskData[i].Plan);
                }
                else if (plpTaskData[i].Type == 1)
                {
                    //今日探险时验证
                    int num = 0;
                    for (int l = 0; l < plpTaskData[i].Param.Count; l++)
                    {
                        int tc1 = plpTaskData[i].Param[l][0];
                        int tc2 = plpTaskData[i].Param[l][1];
                        if (tc1 == 0)
                        {
                            for (int j = 0; j < Instance.plpPlayerData.todayexplorLog.Count; j++)
                            {
                                num += Mathf.Min(tc2, int.Parse(Instance.plpPlayerData.todayexplorLog[j][1]));
                            }
                        }
                        else
                        {
                            for (int j = 0; j < Instance.plpPlayerData.todayexplorLog.Count; j++)
                            {
                                if (Instance.plpPlayerData.todayexplorLog[j][0] == tc1.ToString())
                                {
                                    num += Mathf.Min(tc2, int.Parse(Instance.plpPlayerData.todayexplorLog[j][1]));
                                }
                            }
                        }
                    }
                    plpTaskData[i].PlanNow = Mathf.Min(num, plpTaskData[i].Plan);
                }
            }
            //击杀任务
            else if (plpTaskData[i].DetailType == 6)
            {
                if (plpTaskData[i].Type == 0)
                {
                    int num = 0;
                    for (int l = 0; l < plpTaskData[i].Param.Count; l++)
                    {
                        int tc1 = plpTaskData[i].Param[l][0];
                        int tc2 = plpTaskData[i].Param[l][1];
                        if (tc1 == 0)
                        {
                            for (int j = 0; j < Instance.plpPlayerData.killLog.Count; j++)
                            {
                                num += Mathf.Min(tc2, Instance.plpPlayerData.killLog[j][1]);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < Instance.plpPlayerData.killLog.Count; j++)
                            {
                                if (Instance.plpPlayerData.killLog[j][0] == tc1)
                                {
                                    num += Mathf.Min(tc2, Instance.plpPlayerData.killLog[j][1]);
                                }
                            }
                        }
                    }

                    plpTaskData[i].PlanNow = Mathf.Min(num, plpTaskData[i].Plan);
                }
                else if (plpTaskData[i].Type == 1)
                {
                    //今日击杀时验证
                    int num = 0;
                    for (int l = 0; l < plpTaskData[i].Param.Count; l++)
                    {
                        int tc1 = plpTaskData[i].Param[l][0];
                        int tc2 = plpTaskData[i].Param[l][1];
                        if (tc1 == 0)
                        {
                            for (int j = 0; j < Instance.plpPlayerData.todaykillLog.Count; j++)
                            {
                                num += Mathf.Min(tc2, int.Parse(Instance.plpPlayerData.todaykillLog[j][1]));
                            }
                        }
                        else
                        {
                            for (int j = 0; j < Instance.plpPlayerData.todaykillLog.Count; j++)
                            {
                                if (Instance.plpPlayerData.todaykillLog[j][0] == tc1.ToString())
                                {
                                    num += Mathf.Min(tc2, int.Parse(Instance.plpPlayerData.todaykillLog[j][1]));
                                }
                            }
                        }
                    }
                    plpTaskData[i].PlanNow = Mathf.Min(num, plpTaskData[i].Plan);
                }
            }
            //拾取任务
            else if (plpTaskData[i].DetailType == 7)
            {

                int num = plpPlayerData.GetItemNumById(plpTaskData[i].Param[0][0]);
                plpTaskData[i].PlanNow = Mathf.Min(num, plpTaskData[i].Plan);

            }

            // State follows progress alone, so this pass overwrites whatever State 0 or 1 the task
            // had before.
            if (plpTaskData[i].PlanNow == plpTaskData[i].Plan)
            {
                plpTaskData[i].State = 1;
            }
            else
            {
                plpTaskData[i].State = 0;
            }
        }
        gameSaveData.SaveData_Task();
    }

    /// <summary>
    /// Returns true when any task's State equals the argument; the argument is not compared with
    /// task Ids.
    /// </summary>
    public bool IsTaskStateById(int id)
    {
        for (int i = 0; i < plpTaskData.Count; i++)
        {
            if (plpTaskData[i].State == id)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateTaskNum()
    {
        for (int i = 0; i < plpTaskData.Count; i++)
        {
            // For each task in State 2 with Type 0, inserts the follow-up tasks from the version
            // container, skipping any whose Id is already in the list.
            if (plpTaskData[i].State == 2 && plpTaskData[i].Type == 0)
            {
                List<PLPTaskData> items = versionContainer.GetNextTaskDataById(plpTaskData[i].Id);
                //如果存在下一层任务
                if (items.Count > 0)
                {
                    //把下一个任务插入任务根中
                    //查看任务根中还有没有这个任务  id相等
                    for (int ii = 0; ii < items.Count; ii++)
                    {
                        bool isCun = false;

                        foreach (var item in plpTaskData)
                        {
                            if (item.Id == items[ii].Id)
                            {
                                isCun = true;
                                break;
                            }
                        }
                        if (isCun)
                            continue;

                        // Inserting at i shifts the finished task one place down, and incrementing
                        // i keeps i on it. Follow-ups therefore land before it in their given
                        // order, and this loop does not visit them.
                        plpTaskData.Insert(i, items[ii]);
                        i++;
                    }
                }
            }
        }
        gameSaveData.SaveData_Task();
    }

    /// <summary>
    /// Builds an item from the version data for itemId, sets its amount, and hands it to the
    /// player's AddItem; nothing is saved here.
    /// </summary>
    public void AddItem(int itemId, int itemnum)
    {
        PLPItemData item = new PLPItemData();
        item.Init(new PLPItemDataEntity(versionContainer.GetItemDataEntityById(itemId)));
        item.Num = itemnum;
        Instance.plpPlayerData.AddItem(item);
    }




    //验证年鉴方法   ---------------------------------------------------------------
    //内容带数值型

    public void AddBookData_Kill(int bookitemid)
    {
        // Finds the entry by itemId; a new entry gets Id equal to the list size plus one and an
        // amount of 1, and an existing entry gains 1.
        PLPBookItemData bind = null;
        for (int i = 0; i < plpBookData.Count; i++)
        {
            if (plpBookData[i].itemId == bookitemid)
            {
                bind = plpBookData[i];
                break;
            }
        }

        if (bind == null)
        {
            bind = new PLPBookItemData();
            bind.Id = plpBookData.Count + 1;
            bind.itemId = bookitemid;
            bind.finishAmount = 1;
            plpBookData.Add(bind);
        }
        else
        {
            bind.finishAmount++;
        }
        // Also records where it happened: the current exploration area and the city area, each
        // added only once and only when set.
        if (pLPExploAreaData != null && !bind.explorId.Contains(pLPExploAreaData.Id))
        {
            bind.explorId.Add(pLPExploAreaData.Id);
        }

        if (cityData != null && !bind.explorId.Contains(cityData.Id))
        {
            bind.explorId.Add(cityData.Id);
        }

        gameSaveData.SaveData_Book();
    }
    public void AddBookData_ExplorClear(int explorid)
    {
        // The collection entry is updated first without saving; the save at the end of this method
        // stores both changes.
        AddBookData_CollectExplor(explorid);

        PLPBookItemData bind = null;
        for (int i = 0; i < plpBookData.Count; i++)
        {
           if (plpBookData[i].itemId == explorid)
            {
                bind = plpBookData[i];
                break;
            }
        }

        if (bind == null)
        {
            bind = new PLPBookItemData();
            bind.Id = plpBookData.Count + 1;
            bind.itemId = explorid;
            bind.finishAmount = 1;
            plpBookData.Add(bind);
        }
        else
        {
            bind.finishAmount++;
        }
        gameSaveData.SaveData_Book();
    }

    public void AddBookData_CollectPet(int id)
    {
        // The entry with Id 1000 holds the set of distinct pet ids in itemValue, and its
        // finishAmount equals the set's size; a repeated id returns before saving.
        PLPBookItemData bind = GetBookItemById(1000);
        if (bind == null)
        {
            bind = new PLPBookItemData();
            bind.Id = 1000;

            bind.itemValue.Add(id);
            bind.finishAmount = 1;
            plpBookData.Add(bind);
        }
        else
        {
            if (bind.itemValue.Contains(id))
            {
                return;
            }
            bind.itemValue.Add(id);
            bind.finishAmount++;
        }
        gameSaveData.SaveData_Book();
    }
    public void AddBookData_CollectExplor(int id)
    {

        // The entry with Id 1001 works like the pet collection but for exploration ids, and it
        // never saves, so callers must save afterwards, as AddBookData_ExplorClear does.
        PLPBookItemData bind = GetBookItemById(1001);
        if (bind == null)
        {
            bind = new PLPBookItemData();
            bind.Id = 1001;

            bind.itemValue.Add(id);
            bind.finishAmount = 1;
            plpBookData.Add(bind);
        }
        else
        {
            if (bind.itemValue.Contains(id))
            {
                return;
            }
            bind.itemValue.Add(id);
            bind.finishAmount++;
        }
    }
}
