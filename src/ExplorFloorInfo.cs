/*
 * Converts the game's runtime data to and from JSON text files on disk. Floors and teleports each
 * have a runtime class and an entity class. The entities replace object references with floor ids
 * so they can be serialized, and a runtime teleport turns those ids back into floors through
 * PLPGameContainer, so the floors must be loaded first. On Awake, PLPGameSaveData writes a default
 * file for every save file that is missing. Its SaveData_ methods copy the live lists held by
 * PLPGameContainer into entities and write them, and its LoadData_ methods read the files back and
 * rebuild those live lists. Each method also keeps the entity list it last wrote or read in a
 * public field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//战斗层信息

public class ExplorFloorInfo
{
    /// <summary>
    /// floorid is the key that teleport entities use to point back to this floor.
    /// </summary>
    public int floorid;
    public int sceneIndex;   //场景index
    public string sencename;
    public int floorIndex;   //楼层index
    public List<ExplorTeleportInfo> teleports = new List<ExplorTeleportInfo>(); //传送门

    public List<int> EnemyList; //敌人列表
    public Vector2 EnemyLv;   //敌人等级

    /// <summary>
    /// Not copied into the entity, so it is never saved.
    /// </summary>
    public GameObject debugobj;


    public ExplorFloorInfo()
    {

    }

    /// <summary>
    /// Teleports are not part of the floor entity, so this list starts empty. EnemyList is the
    /// entity's own list object, not a copy.
    /// </summary>
    public ExplorFloorInfo(ExplorFloorInfoEntity entity)
    {
        floorid = entity.floorid;
        sceneIndex = entity.sceneIndex;
        sencename = entity.sencename;
        teleports = new List<ExplorTeleportInfo>();
        floorIndex = entity.floorIndex;
        EnemyList = entity.EnemyList;
        EnemyLv = entity.EnemyLv;


    }
}

/// <summary>
/// Serializable form of a floor: the same fields, without the teleport list and the scene object.
/// </summary>
public class ExplorFloorInfoEntity
{
    public int floorid;
    public int sceneIndex;   //场景index
    public string sencename;
    public int floorIndex;   //楼层index
    public List<int> EnemyList; //敌人列表
    public Vector2 EnemyLv;   //敌人等级

    public ExplorFloorInfoEntity()
    {

    }

    public ExplorFloorInfoEntity(ExplorFloorInfo info)
    {
        floorid = info.floorid;
        sceneIndex = info.sceneIndex;
        sencename = info.sencename;
        floorIndex = info.floorIndex;

        EnemyList = info.EnemyList;
        EnemyLv = info.EnemyLv;
    }


}

/// <summary>
///  传送点信息（单向）
/// </summary>
public class ExplorTeleportInfo
{
    public ExplorFloorInfo thisfloor; //这层传送门配置信息
    public int thisIndex;
    public ExplorFloorInfo gotofloor;  //目标层传送门配置信息
    public int gotoIndex;


    public ExplorTeleportInfo()
    {

    }
    /// <summary>
    /// Both floor ids are looked up with FindFloorById, so the floors must already be in the
    /// container when teleports are rebuilt.
    /// </summary>
    public ExplorTeleportInfo(ExplorTeleportInfoEntity entity)
    {
        thisfloor = PLPGameContainer.Instance.FindFloorById(entity.thisfloor);
        thisIndex = entity.thisIndex;
        gotofloor = PLPGameContainer.Instance.FindFloorById(entity.gotofloor);
        gotoIndex = entity.gotoIndex;
    }
}

public class ExplorTeleportInfoEntity
{
    /// <summary>
    /// Floors are stored by floorid, so each teleport's JSON holds two ints instead of two nested
    /// floors.
    /// </summary>
    public int thisfloor;
    public int thisIndex;
    public int gotofloor;
    public int gotoIndex;

    public ExplorTeleportInfoEntity()
    {

    }
    /// <summary>
    /// thisfloor and gotofloor must both be set, since their floorid is read here.
    /// </summary>
    public ExplorTeleportInfoEntity(ExplorTeleportInfo info)
    {
        thisfloor = info.thisfloor.floorid;
        thisIndex = info.thisIndex;
        gotofloor = info.gotofloor.floorid;
        gotoIndex = info.gotoIndex;
    }
}


public class PLPGameSaveData : MonoBehaviour
{
    /// <summary>
    /// Each public list mirrors the entities last written to or read from one save file.
    /// </summary>
    public PLPPlayerDataEntity playerdata;
    public List<PLPWorldAreaDataEntity> woldarea = new List<PLPWorldAreaDataEntity>();

    public List<ExplorFloorInfoEntity> floorInfos = new List<ExplorFloorInfoEntity>();
    public List<ExplorTeleportInfoEntity> floorteles = new List<ExplorTeleportInfoEntity>();
    public List<ExplorEnemyPointEntity> enemypoints = new List<ExplorEnemyPointEntity>();
    public List<PLPPetDataEntity> petsbattle = new List<PLPPetDataEntity>();
    public List<PLPPetDataEntity> petsstorage = new List<PLPPetDataEntity>();
    public List<PLPHatchSlotDataEntity> hatchSlot = new List<PLPHatchSlotDataEntity>();
    public List<PLPTaskDataEntity> taskdata = new List<PLPTaskDataEntity>();
    public List<ExplorTrapDataEntity> pickBox = new List<ExplorTrapDataEntity>();
    // Use this for initialization

    void Awake()
    {
        // Every file is checked on its own, so a single missing file is recreated with defaults
        // while the others keep their contents. For floors and teleports, SaveClear_Explor writes
        // empty lists.
        if (!PLPResources.ExistFile("plpfloors.txt"))  //是否是第一次游戏
        {
            floorInfos = new List<ExplorFloorInfoEntity>();
            SaveClear_Explor();//生成地图 

        }

        if (!PLPResources.ExistFile("petsbattle.txt"))  //是否是第一次游戏
        {
            // A new game's battle team holds one pet built from unit 12300024, with 1 as the
            // second Init argument. Storage starts empty.
            List<PLPPetData> petwork = new List<PLPPetData>();

            PLPPetData data1 = new PLPPetData();
            data1.Init(PLPVersionContainer.Instance.GetBattleUnitDataById(12300024).dataEntity, 1);
            petwork.Add(data1);

            List<PLPPetData> petstorage = new List<PLPPetData>();
            SaveData_Pet(petwork, petstorage);
        }

        if (!PLPResources.ExistFile("playerdata.txt"))  //是否是第一次游戏
        {
            playerdata = new PLPPlayerDataEntity();
            playerdata.CreateEmptyData();
            PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(playerdata), "playerdata.txt");  //创建player信息并保存
        }

        if (!PLPResources.ExistFile("hatchslot.txt"))  //是否是第一次游戏
        {


            hatchSlot = new List<PLPHatchSlotDataEntity>();

            // Eight slots are written, and each keeps the default isEmpty of true.
            for (int i = 0; i < 8; i++)
            {
                hatchSlot.Add(new PLPHatchSlotDataEntity());
            }
            PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(hatchSlot), "hatchslot.txt");

        }


        if (!PLPResources.ExistFile("pickupbox.txt"))  //是否是第一次游戏
        {

            pickBox = new List<ExplorTrapDataEntity>();
            PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(pickBox), "pickupbox.txt");

        }


        if (!PLPResources.ExistFile("taskdata.txt"))  //是否是第一次游戏
        {

            taskdata = new List<PLPTaskDataEntity>();

            // Seeds the task list with every table task of Type 0 and PreId 0, then adds the two
            // fixed ids below.
            for (int i = 0; i < PLPVersionContainer.Instance.PLPTaskData.Count; i++)
            {
                if (PLPVersionContainer.Instance.PLPTaskData[i].Type == 0 && PLPVersionContainer.Instance.PLPTaskData[i].PreId == 0)
                {
                    taskdata.Add(new PLPTaskDataEntity(PLPVersionContainer.Instance.PLPTaskData[i]));
                }
            }
            //添加两个隐藏任务
            taskdata.Add(new PLPTaskDataEntity(PLPVersionContainer.Instance.GetTaskDataById(45102007)));
            taskdata.Add(new PLPTaskDataEntity(PLPVersionContainer.Instance.GetTaskDataById(45102011)));

            PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(taskdata), "taskdata.txt");

        }

        if (!PLPResources.ExistFile("bookdata.txt"))  //是否是第一次游戏
        {
            // The collection book starts with the starter pet's kind.
            List<PLPBookItemDataEntity> bookdata = new List<PLPBookItemDataEntity>();
            bookdata.Add(new PLPBookItemDataEntity(new PLPBookItemData { Id = 1000, itemValue = new List<int> { 12300024 }, finishAmount = 1 }));
            PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(bookdata), "bookdata.txt");

        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Holding D while releasing P adds a pet of a random unit to storage and saves storage at
        // once. The second Init argument is drawn from 1 to 14, because the int form of
        // Random.Range excludes its upper bound.
        if (Input.GetKey(KeyCode.D) && Input.GetKeyUp(KeyCode.P))
        {
            PLPPetData pet1 = new PLPPetData();
            pet1.Init(PLPVersionContainer.Instance.PLPUnitData[UnityEngine.Random.Range(0, PLPVersionContainer.Instance.PLPUnitData.Count)].dataEntity, UnityEngine.Random.Range(1, 15));
            PLPGameContainer.Instance.plpPlayerData.petsStorage.Add(pet1);
            SaveData_Petstorage();
        }
    }

    public void SaveClear_Explor()
    {
        // Passing null writes empty floor and teleport lists.
        SaveData_Explor(null, null, null);
    }

    public void SaveData_ALL()
    {
        // Saves the container's floors, teleports and enemy points, then the player record and pets.
        SaveData_Explor(PLPGameContainer.Instance.allfloor, PLPGameContainer.Instance.allteleport, PLPGameContainer.Instance.allFloorEnemy);
        SaveData_Player();
        SaveData_Pet();
    }

    public void SaveData_World(List<PLPWorldAreaData> data)
    {
        // woldarea is rebuilt from scratch, so the file holds exactly the given areas. data must
        // not be null, since its Count is read.
        woldarea = new List<PLPWorldAreaDataEntity>();

        for (int i = 0; i < data.Count; i++)
        {
            woldarea.Add(new PLPWorldAreaDataEntity(data[i]));
        }

        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(woldarea), "PLPWorldAreaData.txt");
    }
    /// <summary>
    /// A null floors or teleports argument produces an empty list in its file. Enemy points are
    /// already entities, so they are written as given, with no conversion.
    /// </summary>
    public void SaveData_Explor(List<ExplorFloorInfo> floors, List<ExplorTeleportInfo> teleports, List<ExplorEnemyPointEntity> allFloorEnemy)
    {
        floorInfos = new List<ExplorFloorInfoEntity>();
        if (floors != null)
        {
            for (int i = 0; i < floors.Count; i++)
            {
                floorInfos.Add(new ExplorFloorInfoEntity(floors[i]));
            }
        }

        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(floorInfos), "plpfloors.txt");


        floorteles = new List<ExplorTeleportInfoEntity>();
        if (teleports != null)
        {
            for (int i = 0; i < teleports.Count; i++)
            {
                floorteles.Add(new ExplorTeleportInfoEntity(teleports[i]));
            }
        }

        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(floorteles), "plpteleports.txt");

        // enemypoints now refers to the caller's list itself, not a copy.
        enemypoints = allFloorEnemy;
        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(enemypoints), "plpenemy.txt");
    }


    public void SaveData_PetBattle()
    {
        // Reads the container's live battle pets, so it reflects whatever is in the team at call
        // time.
        petsbattle = new List<PLPPetDataEntity>();
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsBattle.Count; i++)
        {
            petsbattle.Add(new PLPPetDataEntity(PLPGameContainer.Instance.plpPlayerData.petsBattle[i]));
        }
        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(petsbattle), "petsbattle.txt");
    }

    public void SaveData_Petstorage()
    {
        petsstorage = new List<PLPPetDataEntity>();
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsStorage.Count; i++)
        {
            petsstorage.Add(new PLPPetDataEntity(PLPGameContainer.Instance.plpPlayerData.petsStorage[i]));
        }
        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(petsstorage), "petsstorage.txt");
    }

    /// <summary>
    /// Writes both pet files from the container's current lists.
    /// </summary>
    public void SaveData_Pet()
    {
        SaveData_PetBattle();
        SaveData_Petstorage();
    }

    /// <summary>
    /// Takes explicit lists instead of reading the container, which lets Awake save the starter
    /// team before the container holds any player data. A null list is written as empty.
    /// </summary>
    public void SaveData_Pet(List<PLPPetData> petsbattles, List<PLPPetData> petsstorages)
    {
        petsbattle = new List<PLPPetDataEntity>();
        if (petsbattles != null)
        {
            for (int i = 0; i < petsbattles.Count; i++)
            {
                petsbattle.Add(new PLPPetDataEntity(petsbattles[i]));
            }
        }
        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(petsbattle), "petsbattle.txt");

        petsstorage = new List<PLPPetDataEntity>();
        if (petsstorages != null)
        {
            for (int i = 0; i < petsstorages.Count; i++)
            {
                petsstorage.Add(new PLPPetDataEntity(petsstorages[i]));
            }
        }
        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(petsstorage), "petsstorage.txt");
    }


    public void SaveData_Player()
    {
        // Takes a snapshot of the container's player data into an entity before writing it.
        playerdata = new PLPPlayerDataEntity(PLPGameContainer.Instance.plpPlayerData);
        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(playerdata), "playerdata.txt");  //创建player信息并保存

    }

    public void SaveData_Hatch()
    {

        hatchSlot = new List<PLPHatchSlotDataEntity>();

        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.hatchSlot.Count; i++)
        {
            hatchSlot.Add(new PLPHatchSlotDataEntity(PLPGameContainer.Instance.plpPlayerData.hatchSlot[i]));
        }
        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(hatchSlot), "hatchslot.txt");

    }

    public void SaveData_Task()
    {

        // Built from the container's plpTaskData, not from the taskdata field, so the container
        // must already hold the current tasks.
        taskdata = new List<PLPTaskDataEntity>();

        for (int i = 0; i < PLPGameContainer.Instance.plpTaskData.Count; i++)
        {
            taskdata.Add(new PLPTaskDataEntity(PLPGameContainer.Instance.plpTaskData[i]));
        }


        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(taskdata), "taskdata.txt");

    }

    public void SaveData_Book()
    {

        // The book list is only a local here, unlike the other saves, which keep theirs in a
        // field.
        List<PLPBookItemDataEntity> bookdata = new List<PLPBookItemDataEntity>();

        for (int i = 0; i < PLPGameContainer.Instance.plpBookData.Count; i++)
        {
            bookdata.Add(new PLPBookItemDataEntity(PLPGameContainer.Instance.plpBookData[i]));
        }


        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(bookdata), "bookdata.txt");

    }

    public void SaveData_PickUpBox()
    {

        pickBox = new List<ExplorTrapDataEntity>();

        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.pickBox.Count; i++)
        {
            pickBox.Add(new ExplorTrapDataEntity(PLPGameContainer.Instance.plpPlayerData.pickBox[i]));
        }

        PLPResources.WriteText2Disc(Newtonsoft.Json.JsonConvert.SerializeObject(pickBox), "pickupbox.txt");

    }

    public void LoadData_Pet()
    {
        // Both files are read before the container checks, so the fields hold the saved entities
        // even when nothing is rebuilt.
        petsbattle = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PLPPetDataEntity>>(PLPResources.GetText("petsbattle.txt"));

        petsstorage = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PLPPetDataEntity>>(PLPResources.GetText("petsstorage.txt"));

        if ((PLPGameContainer.Instance) == null)
        {
            return;
        }

        if (PLPGameContainer.Instance.plpPlayerData == null)
        {
            return;
        }

        // New lists replace the container's battle and storage lists outright, so pets added
        // before loading are dropped.
        PLPGameContainer.Instance.plpPlayerData.petsBattle = new List<PLPPetData>();
        for (int i = 0; i < petsbattle.Count; i++)
        {
            PLPGameContainer.Instance.plpPlayerData.petsBattle.Add(new PLPPetData(petsbattle[i]));
        }
        PLPGameContainer.Instance.plpPlayerData.petsStorage = new List<PLPPetData>();

        for (int i = 0; i < petsstorage.Count; i++)
        {
            PLPGameContainer.Instance.plpPlayerData.petsStorage.Add(new PLPPetData(petsstorage[i]));
        }
    }

    public void LoadData_Player()
    {

        if (PLPGameContainer.Instance == null)
        {
            return;
        }
        playerdata = Newtonsoft.Json.JsonConvert.DeserializeObject<PLPPlayerDataEntity>(PLPResources.GetText("playerdata.txt"));

        if (PLPGameContainer.Instance.plpPlayerData == null)
        {
            return;
        }
        PLPGameContainer.Instance.plpPlayerData.Init(playerdata);

        // Each log entry is a list of strings whose third element is passed to IsNextDay. When the
        // first entry gets true, the whole log is replaced with an empty list.
        if (playerdata.todayexplorLog.Count > 0 && PLPGameContainer.Instance.IsNextDay(playerdata.todayexplorLog[0][2]))
        {
            playerdata.todayexplorLog = new List<List<string>>();
        }

        if (playerdata.todaykillLog.Count > 0 && PLPGameContainer.Instance.IsNextDay(playerdata.todaykillLog[0][2]))
        {
            playerdata.todaykillLog = new List<List<string>>();
        }

    }

    public void LoadData_Hatch()
    {
        // Hatch slots are rebuilt in saved order, so slot positions are kept.
        hatchSlot = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PLPHatchSlotDataEntity>>(PLPResources.GetText("hatchslot.txt"));

        if ((PLPGameContainer.Instance) == null)
        {
            return;
        }

        if (PLPGameContainer.Instance.plpPlayerData == null)
        {
            return;
        }

        PLPGameContainer.Instance.plpPlayerData.hatchSlot = new List<PLPHatchSlotData>();

        for (int i = 0; i < hatchSlot.Count; i++)
        {
            PLPGameContainer.Instance.plpPlayerData.hatchSlot.Add(new PLPHatchSlotData(hatchSlot[i]));
        }
    }

    public void LoadData_Task()
    {
        taskdata = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PLPTaskDataEntity>>(PLPResources.GetText("taskdata.txt"));

        if ((PLPGameContainer.Instance) == null)
        {
            return;
        }


        bool isTodayTask = false; //是否发过新任务了
        bool isTodayTaskZero = true; //是否第一次创建所有每日任务

        // Looks only at Type 1 entries. RemoveAt followed by i-- keeps the loop from skipping the
        // entry that shifts into slot i.
        for (int i = 0; i < taskdata.Count; i++)
        {
            if (taskdata[i].Type == 1)
            {
                isTodayTaskZero = false;
                // A Type 1 task still in State 0 whose TimeGen IsNextDay accepts is dropped, while
                // tasks in other states stay. Example: five Type 1 tasks, three of them still at
                // State 0 from a passed day, leave two, and the five added below make seven.
                if (taskdata[i].State == 0 && PLPGameContainer.Instance.IsNextDay(taskdata[i].TimeGen))
                {
                    taskdata.RemoveAt(i);
                    i--;
                    isTodayTask = true;
                }
            }
        }

        // A save with no Type 1 task keeps isTodayTaskZero true, so the first load adds five tasks
        // even though nothing was removed.
        if (isTodayTask || isTodayTaskZero) //如果是新一天，就替换未完成的每日任务
        {
            taskdata.AddRange(PLPVersionContainer.Instance.RandomTaskData(5)); //创建五个新任务
        }

        PLPGameContainer.Instance.plpTaskData = new List<PLPTaskData>();

        for (int i = 0; i < taskdata.Count; i++)
        {
            PLPGameContainer.Instance.plpTaskData.Add(new PLPTaskData(taskdata[i]));
        }

        // Saving comes after plpTaskData is rebuilt, because SaveData_Task reads the container's
        // list and not taskdata.
        if (isTodayTask || isTodayTaskZero)  //如果有新的任务就要保存了
        {
            SaveData_Task();
        }


    }

    public void LoadData_Book()
    {
        List<PLPBookItemDataEntity> bookdata = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PLPBookItemDataEntity>>(PLPResources.GetText("bookdata.txt"));

        if ((PLPGameContainer.Instance) == null)
        {
            return;
        }


        // The book list is replaced, not merged, so it matches the file exactly.
        PLPGameContainer.Instance.plpBookData = new List<PLPBookItemData>();

        for (int i = 0; i < bookdata.Count; i++)
        {
            PLPGameContainer.Instance.plpBookData.Add(new PLPBookItemData(bookdata[i]));
        }


    }

    public void LoadData_PickBox()
    {
        pickBox = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ExplorTrapDataEntity>>(PLPResources.GetText("pickupbox.txt"));
        if ((PLPGameContainer.Instance) == null)
        {
            return;
        }

        PLPGameContainer.Instance.plpPlayerData.pickBox = new List<ExplorTrapData>();
        for (int i = 0; i < pickBox.Count; i++)
        {
            // The cast picks the ExplorTrapData constructor overload whose second parameter is a
            // PLPTrapData.
            PLPGameContainer.Instance.plpPlayerData.pickBox.Add(new ExplorTrapData(pickBox[i], (PLPTrapData)null));
        }
    }
}
