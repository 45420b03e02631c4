/*
 * Runs one exploration floor at a time through a single live instance. It loads a floor scene
 * additively, files every tile component into a 100 by 100 grid of stacked tiles, and fills the
 * floor from shared game-container data with teleporters, enemy groups (saved or freshly rolled),
 * a boss, traps, pickups and a grave. Awake either starts the additive load, which calls Init and
 * then parks a battle backdrop scene under a hidden container far below the map, or calls Init
 * directly. Init places the player at a numbered teleport point, runs InitMisc, adds weather
 * effects and keeps the exploration objects alive across scene loads, so each teleport only
 * reloads the floor and calls Init again through TeleportEnd. ComeToFight hides all of this and
 * hands over to the battle manager; InitFromBattleScene brings it back and, once xinCount is used
 * up, sends the player out through the grave path, with SceneEnd blocking new fights while any
 * such transition runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ExplorSceneManager : MonoBehaviour
{
    #region property
    /// <summary>
    /// Set in Awake to the newest instance; other code reaches the manager through it, and several
    /// methods here also go through Instance instead of this.
    /// </summary>
    public static ExplorSceneManager Instance;

    /// <summary>
    /// Weather in force on this floor; Init adds the camera, player and light effects only while it
    /// is not null, and enemy rolls pass it along when the area has world data.
    /// </summary>
    public PLPWeatherData currWeatherData;

    public string BattleSceneName = string.Empty;//战斗场景名
    /// <summary>
    /// Not the same field as BattleSceneName: LoadLevelExplor loads this scene second as the battle
    /// backdrop, while BattleSceneName holds the floor scene itself.
    /// </summary>
    public string battleSceneName = string.Empty;

    /// <summary>
    /// Number of the Point_Teleport_ child where Init places the player; TeleportStartMov sets it
    /// from the teleporter's gotoIndex, and in an area whose Random is 1 it is replaced with
    /// Enter[1] on the entry floor.
    /// </summary>
    public int explorScenePort = 1;//此次探索的出生点标识
    public ExplorCameraContoller explorCameraContoller;
    public ExplorUnitController explorUnit;
    public ExplorUIController explorUIContoller;

    public string explorSceneName = string.Empty;//这个文件夹的名字
    public string explorSceneNameTemp = string.Empty;//临时用的这个文件夹的名字

    /// <summary>
    /// Set by InitMisc to the teleport point chosen as the spawn on the entry floor; that point
    /// gets a world effect instead of an ExplorTeleport.
    /// </summary>
    public Transform explorEnterPoint;//进入探索具体地图时的初始位置
    public List<ExplorTeleport> explorTeleportPoints;//当前地图所拥有的传送点填充
    public List<ExplorEnemyPoint> explorEnemyPoints;//当前地图所拥有的enemypoint
    public List<ExplorTrapData> explorTrapDatas;
    public List<ExplorTrapData> explorPickDatas;
    /// <summary>
    /// Indexed [x][z] over a fixed 100 by 100 grid; each cell lists every tile in that column, one
    /// per height y. InitField rebuilds it, and GetFragByIntPos and CollectFieldFrags read it.
    /// </summary>
    public List<List<List<ExplorFieldFrag> >> explorFieldFragDatas;//architeall res mode use
    /// <summary>
    /// Same layout holding only tiles with canMove; InitField links neighbouring walkable tiles
    /// through this grid.
    /// </summary>
    public List<List<List<ExplorFieldFrag> >> explorMoveFragDatas;//just the fragments have a FrameofReference
    /// <summary>
    /// Candidate tile lists rebuilt by InitField from each tile's flags; placing an enemy group,
    /// trap or pickup removes the tile through UseFieldFrag so two things never share it.
    /// </summary>
    public List<ExplorFieldFrag> fragsEnemy;//enmeies  can put
    public List<ExplorFieldFrag> fragsBoss;
    public List<ExplorFieldFrag> fragsTrap;
    public List<ExplorFieldFrag> fragsRecover;
    public List<ExplorFieldFrag> fragsPick;
    public List<ExplorFieldFrag> fragsTeleport;
    public List<ExplorFieldFrag> fragsWater;

    /// <summary>
    /// Entity of the enemy group the player last touched, set by SetCurrExplorEnemyPoint and
    /// cleared after a battle the player survives.
    /// </summary>
    public ExplorEnemyPointEntity currExplorEnemyPoint;//用于保存的结构体
    /// <summary>
    /// Component of that same group; ComeToFightMov copies its enmeyIDList into
    /// currExplorEnemyPoint_list before the battle starts.
    /// </summary>
    public ExplorEnemyPoint currExplorEnemy;//用于调用属性
    /// <summary>
    /// Enemy IDs of the last fight, passed to the scenario conditions after the battle.
    /// </summary>
    public List<int> currExplorEnemyPoint_list;

    /// <summary>
    /// Captured in Init so InitFromBattleScene can reactivate it and the exit paths can destroy it.
    /// </summary>
    public GameObject eventSystemObj;

    public int explorScenePortTemp;

    /// <summary>
    /// Floor now shown; compared by reference with the container's explorFloorEnter and
    /// explorFloorBoss to detect the entry floor and the boss floor.
    /// </summary>
    public ExplorFloorInfo floorInfo;

    /// <summary>
    /// Collected reward; ShowGainExp passes it to each team pet's LevelUp and adds it to gold, then
    /// resets it to zero.
    /// </summary>
    public int GainExp;
    /// <summary>
    /// True while a teleport or battle transition runs; ComeToFight and SetCurrExplorEnemyPoint
    /// return early while it is set, and WaitForStart or a survived battle clears it.
    /// </summary>
    public bool SceneEnd;

    /// <summary>
    /// Starts at 3 in Awake; once InitFromBattleScene finds it at zero or below, the player's items
    /// go into a grave and the floor is left.
    /// </summary>
    public int xinCount;

    GameObject battlestartFx;
    float battlestartFxTi = 0f;

    /// <summary>
    /// Counts only while no UI panel is open (see Update); copied into outBattleTimer after each
    /// battle.
    /// </summary>
    public float explorTimer = 0f;

    public float outBattleTimer;

    /// <summary>
    /// Filled by GetThisFloorEnemy with the area's regular and elite entries whose sceneIndex
    /// matches this floor; the enemy rolls pick indexes into these lists.
    /// </summary>
    private List<PLPExplorEnemyPointEntity> thisFloorEnemy = new List<PLPExplorEnemyPointEntity>();
    private List<PLPExplorEnemyPointEntity> thisFloorElite = new List<PLPExplorEnemyPointEntity>();

    /// <summary>
    /// Floors visited during this exploration, each added once by InitMisc.
    /// </summary>
    public List<ExplorFloorInfo> explorArrivefloors = new List<ExplorFloorInfo>();

    /// <summary>
    /// Holds the backdrop scene root; kept inactive 1000 units below the map between battles and
    /// enabled only while fighting.
    /// </summary>
    public GameObject battleSceneContainer;//战斗场景的父物体
    /// <summary>
    /// Lower corner, in grid cells, of the 6 by 4 block that CollectFieldFrags hands to the battle.
    /// </summary>
    public int battlePosX;
    public int battlePosY;
    public int battlePosZ;

    /// <summary>
    /// At most one tile per cell of that block, so at most 24 entries.
    /// </summary>
    public List<ExplorFieldFrag> battleFieldObjs = new List<ExplorFieldFrag>();//用于战斗场景的地格
    /// <summary>
    /// Root built by LoadDataScene; each call destroys the previous one first.
    /// </summary>
    public GameObject TerrainRoot;

    /// <summary>
    /// Grave marker placed by InitMisc when the player's grave lies on this floor.
    /// </summary>
    public GameObject graveGo;//墓碑go
    #endregion

    #region mono

    /// <summary>
    /// Filled by InitMisc with one ExplorMysteryTeleport for each Point_Mystery_ child.
    /// </summary>
    public List<ExplorMysteryTeleport> explorMysteryTeleport = new List<ExplorMysteryTeleport>();

    void Awake()
    {
        // Order matters: the container has to exist before floorInfo and the area data are read
        // below.
        Instance = this;

        xinCount = 3;

        explorTimer = 0f;
        if (explorCameraContoller == null)
        {
            explorCameraContoller = FindObjectOfType<ExplorCameraContoller>();
        }

        if (explorUIContoller == null)
        {
            explorUIContoller = FindObjectOfType<ExplorUIController>();
        }

        // Creates the shared container when the scene starts without one, so the reads below have
        // an instance to use.
        if (PLPGameContainer.Instance == null)
        {
            PLPGameContainer.CreateInstance();
        }

        // When an entry floor is recorded, its scene name decides that the floor scene is loaded
        // additively before Init runs.
        if (PLPGameContainer.Instance.explorFloorEnter != null) {
            floorInfo = PLPGameContainer.Instance.explorFloorEnter;
            BattleSceneName = floorInfo.sencename;
        }

        // An area without world data gets a fixed weather record by id; Init keeps it because its
        // own fallback only fills currWeatherData while that is still null.
        if (PLPGameContainer.Instance.pLPExploAreaData.WorldAreaData == null)
        {
            currWeatherData = PLPVersionContainer.Instance.GetWeatherDataById(36000000);
        }

        // With no floor scene to load, the current scene is assumed to already hold the floor, so
        // Init runs at once.
        if (BattleSceneName != string.Empty)
        {
            StartCoroutine(LoadLevelExplor(BattleSceneName));
        }
        else
        {
            Init();
        }
    }
    IEnumerator LoadDataScene(string levelname)
    {
        // Stays true while the terrain is being built, so callers can poll it to tell when the
        // coroutine has finished.
        LoadDataSceneing = true;
        // The old root is destroyed so repeated loads do not stack terrain.
        if (TerrainRoot != null)
        {
            Destroy(TerrainRoot);
        }
        TerrainRoot = new GameObject();
        TerrainRoot.name = "TerrainRoot";
        GameObject Terrainobj = new GameObject();
        Terrainobj.name = "Terrainobj";
        Terrainobj.transform.parent = TerrainRoot.transform;
        // Builds a floor from a terrain record rather than a Unity scene: each entry in fs becomes
        // a prefab chosen by its n index into fn, and per-entry values decide which components are
        // added to it.
        plpt plpTerrain = PLPResources.GetTerrainById(levelname);

        float ti = 0;
        for (int i = 0; i < plpTerrain.fs.Count; i++)
        {
            GameObject ot = PLPResources.PLPTerrainObj(plpTerrain.fn[plpTerrain.fs[i].n]);
            // Entries whose prefab cannot be created are skipped, and none of their flags are
            // applied.
            if (ot == null) continue;
            ot.transform.parent = Terrainobj.transform;
            ot.transform.position = new Vector3(plpTerrain.fs[i].x, plpTerrain.fs[i].y, plpTerrain.fs[i].z);
            ot.transform.eulerAngles = new Vector3(plpTerrain.fs[i].ax, plpTerrain.fs[i].ay, plpTerrain.fs[i].az);
            // Only entries whose c is 1 take their stored scale multiplied by 0.01, so a stored
            // 100 gives scale 1; every other entry gets unit scale. The same entries get an
            // ExplorWallCollider below.
            if (plpTerrain.fs[i].c == 1)
            {
                ot.transform.localScale = new Vector3(plpTerrain.fs[i].sx, plpTerrain.fs[i].sy, plpTerrain.fs[i].sz) * 0.01f;
            }
            else
            {
                ot.transform.localScale = Vector3.one;
            }
            // Each component is added only if the prefab does not already carry it, so a prefab
            // that has one keeps its own settings.
            if (plpTerrain.fs[i].c == 1 && ot.GetComponent<ExplorWallCollider>() == null)
            {
                ot.AddComponent<ExplorWallCollider>();
            }
            if(plpTerrain.fs[i].w == 1 && ot.GetComponent<ExplorFrag_water>() == null)
            {
                ot.AddComponent<ExplorFrag_water>();
            }
            if(plpTerrain.fs[i].s == 1 && ot.GetComponent<ExplorFieldStair>() == null)
            {
                ot.AddComponent<ExplorFieldStair>();
            }
            if(plpTerrain.fs[i].f>-1 && ot.GetComponent<ExplorFieldFloat>() == null)
            { 
                ot.AddComponent<ExplorFieldFloat>();
            }
            // Only entries with m above -1 become field tiles; each value equal to 1 turns on one
            // permission, and the others stay at the component's defaults.
            if (plpTerrain.fs[i].m > -1)
            {
                ExplorFieldFrag eff = ot.GetComponent<ExplorFieldFrag>();
                if (eff == null)
                {
                    eff = ot.AddComponent<ExplorFieldFrag>();
                }
                if (plpTerrain.fs[i].m == 1)
                {
                    eff.canMove = true;
                }
                if (plpTerrain.fs[i].e == 1)
                {
                    eff.canEnmey = true;
                }
                if (plpTerrain.fs[i].b == 1)
                {
                    eff.canBoss = true;
                }
                if (plpTerrain.fs[i].t == 1)
                {
                    eff.canTrap = true;
                }
                if (plpTerrain.fs[i].r == 1)
                {
                    eff.canRecover = true;
                }
                if (plpTerrain.fs[i].p == 1)
                {
                    eff.canPick = true;
                }
            }
            // Time.deltaTime does not change within a frame, so this adds the frame's delta once
            // per entry and yields when the sum passes 0.1. At about 0.0167 per frame it yields
            // after every seventh entry, spreading the build over several frames.
            ti += Time.deltaTime;
            if (ti > 0.1f)
            {
                yield return null;
                ti = 0;
            }
        }

        // Misc children are named Point_Teleport_ and Point_board_, numbered from 1; Init and
        // InitMisc find them by these names.
        GameObject miscroot = new GameObject();
        miscroot.name = "Misc";
        miscroot.transform.parent = TerrainRoot.transform;

        for (int i = 0; i < plpTerrain.le.Count; i++)
        {
            GameObject temple = new GameObject();
            temple.name = "Point_Teleport_" + (i + 1);
            temple.transform.parent = miscroot.transform;
            // Positions are stored in hundredths and scaled by 0.01; angles are used as stored.
            temple.transform.position = new Vector3(plpTerrain.le[i][0], plpTerrain.le[i][1], plpTerrain.le[i][2]) * 0.01f;
            temple.transform.eulerAngles = new Vector3(plpTerrain.le[i][3], plpTerrain.le[i][4], plpTerrain.le[i][5]);
        }
        for (int i = 0; i < plpTerrain.bo.Count; i++)
        {
            GameObject tempbo = new GameObject();
            tempbo.name = "Point_board_" + (i + 1);
            tempbo.transform.parent = miscroot.transform;
            tempbo.transform.position = new Vector3(plpTerrain.bo[i][0], plpTerrain.bo[i][1], plpTerrain.bo[i][2]) * 0.01f;
            tempbo.transform.eulerAngles = new Vector3(plpTerrain.bo[i][3], plpTerrain.bo[i][4], plpTerrain.bo[i][5]);
        }
        PLPTools.SetObjLayer(miscroot, "Terrain");

        // A disabled camera named Main Camera carries the stored view, so Init can copy its angle
        // through ResetCameraAngle and then destroy it.
        GameObject caroot = new GameObject();
        caroot.name = "Main Camera";
        Camera ca = caroot.AddComponent<Camera>();
        ca.enabled = false;
        caroot.transform.parent = TerrainRoot.transform;
        caroot.transform.position = new Vector3(plpTerrain.cpx, plpTerrain.cpy, plpTerrain.cpz) * 0.01f;
        caroot.transform.eulerAngles = new Vector3(plpTerrain.cax, plpTerrain.cay, plpTerrain.caz);

        GameObject cataget = new GameObject();
        cataget.name = "target";
        cataget.transform.parent = caroot.transform;
        cataget.transform.position = new Vector3(plpTerrain.tpx, plpTerrain.tpy, plpTerrain.tpz) * 0.01f;
        cataget.transform.eulerAngles = new Vector3(plpTerrain.tax, plpTerrain.tay, plpTerrain.taz);

        LoadDataSceneing = false;
    }
    public bool LoadDataSceneing;
    IEnumerator LoadLevelExplor(string levelname)//加载野外场景
	{
		// Progress is split across two loads: the floor fills 0 to 90 percent and the backdrop 90
		// to 100. A floor load at progress 0.5 reports 0.45.
		float total = 100f;
        print("LoadLevelExplor " + levelname);
        AsyncOperation loaderproce = SceneManager.LoadSceneAsync(levelname,LoadSceneMode.Additive);
		while(!loaderproce.isDone)
		{
			SceneLoader.waitForCompletProc = loaderproce.progress*90/total;
			yield return null;
		}
        // Init runs as soon as the floor scene is in, before the backdrop starts loading, so the
        // grid, the player and the enemies already exist.
        Init();
        yield return null;
        //显示野外场景的战斗背景小场景
        battleSceneContainer.gameObject.SetActive(true);
		// The container is made active first, so the loaded backdrop can be found by name and its
		// camera set up below.
		loaderproce = SceneManager.LoadSceneAsync(battleSceneName, LoadSceneMode.Additive);
		while (!loaderproce.isDone)
		{
			SceneLoader.waitForCompletProc = (loaderproce.progress*10+90)/total;
			yield return null;
		}

		// Clears the loader's wait flag so the loading screen can close once the floor is ready.
		SceneLoader.waitForComplet = false;

		BattleSceneManager.Instance.SetCameraPos();

		// An object named BattleScene has to exist in the backdrop scene; it is moved to the
		// BattleScene layer and parented under the container, which then drops to y -1000 and is
		// hidden a frame later.
		GameObject o = GameObject.Find("BattleScene");
		PLPTools.SetObjLayer (o, "BattleScene");
        o.transform.parent = battleSceneContainer.transform;
        battleSceneContainer.transform.position = new Vector3(0f,-1000f,0f);
        yield return null;
        battleSceneContainer.SetActive(false);
	}
    
    void Start()
    {
    }

    void Update()
    {
        // The exploration timer pauses while any UI panel is open.
        if (!explorUIContoller.IsOpenUI)
        {
            explorTimer += Time.deltaTime;
        }
    }
    #endregion

    #region method

    //测试优化修改游戏场景天气
    public void TestWeather(PLPWeatherData data)
    {
        // Removes the current weather, player and light effects by child name and builds new ones
        // from data; each effect is attached only when the resource call returns an object.
        currWeatherData = data;
        if (explorCameraContoller.mainCa.transform.FindChild("weather") != null)
        {
            Destroy(explorCameraContoller.mainCa.transform.FindChild("weather").gameObject);
        }
        if (explorCameraContoller.mainCa.transform.FindChild("lightstr") != null)
        {
            Destroy(explorCameraContoller.mainCa.transform.FindChild("lightstr").gameObject);
        }
        if (explorUnit.transform.FindChild("objfx") != null)
        {
            Destroy(explorUnit.transform.FindChild("objfx").gameObject);
        }
        GameObject o = PLPResources.PLPToolObj(data.SrcFx);//显示天气
        if (o != null)
        {
            o.transform.parent = explorCameraContoller.mainCa.transform;
            o.name = "weather";
            o.transform.localPosition = Vector3.zero;
            o.transform.localRotation = Quaternion.identity;
            o.transform.localScale = Vector3.one;
        }
        GameObject g = PLPResources.PLPToolObj(data.ObjFx);//显示玩家的
        if (g != null)
        {
            g.transform.parent = explorUnit.transform;
            g.name = "objfx";
            g.transform.localPosition = Vector3.zero;
            g.transform.localRotation = Quaternion.identity;
            g.transform.localScale = Vector3.one;
        }
        GameObject s = PLPResources.PLPToolObj(data.LightStr);//光照体现
        if (s != null)
        {
            s.transform.parent = explorCameraContoller.mainCa.transform;
            s.name = "lightstr";
            s.transform.localPosition = Vector3.zero;
            s.transform.localRotation = Quaternion.identity;
            s.transform.localScale = Vector3.one;
        }
    }
    
    public void Init()
    {
        // Runs from Awake, after the additive floor load, and from TeleportEnd after every
        // teleport, so each step below has to cope with being repeated.
        if (PLPGameContainer.Instance.pLPExploAreaData == null)
        {
            currWeatherData = PLPVersionContainer.Instance.GetWeatherDataById(36000000);
        }
        // Uses the world's current weather only when no weather has been set yet, so a value set
        // in Awake or by an earlier Init is kept.
        if (currWeatherData == null && PLPGameContainer.Instance.pLPExploAreaData.WorldAreaData != null)
        {
            currWeatherData = new PLPWeatherData(PLPGameContainer.Instance.pLPExploAreaData.WorldAreaData.CurrWeatherData.DataEntity);
        }

        // The player unit is created only on the first call; later calls reuse the object that
        // DontDestroyOnLoad kept.
        if (explorUnit == null)
		{
            explorUnit = PLPResources.PLPGetExplorPlayer("PLPPlayerUnit").AddComponent<ExplorUnitController>();
            // On the entry floor of an area whose Random is 1, the spawn point number comes from
            // Enter[1] instead of the default port.
            if (PLPGameContainer.Instance.pLPExploAreaData.Random == 1 && PLPGameContainer.Instance.explorFloorEnter == floorInfo)
            {
                explorScenePort = PLPGameContainer.Instance.pLPExploAreaData.Enter[1];
            }

		}

        // Copies the scene camera's angle into the exploration camera and then destroys the scene
        // camera, so only the exploration camera remains.
        GameObject cameratr = GameObject.Find("Main Camera");
		if (cameratr!=null)
		{
			explorCameraContoller.ResetCameraAngle(cameratr.transform);
			Destroy(cameratr);
		}

		GameObject go = GameObject.Find("Misc/Point_Teleport_"+explorScenePort);
		if (go!=null)
		{
			// The player stands 1.1 units in front of the teleport point and faces its direction,
			// which keeps it outside the 0.5 radius trigger that InitMisc adds to teleport points.
			explorUnit.transform.position = go.transform.position + go.transform.forward*1.1f;
            explorUnit.transform.rotation = go.transform.rotation;
		}
        // Undoes the kinematic setting made by TeleportStartMov, so physics moves the player
        // again.
        explorUnit.GetComponent<Rigidbody>().isKinematic = false;

		// InitMisc runs before the camera and weather setup, so the floor is populated before play
		// resumes.
		if (PLPGameContainer.Instance.pLPExploAreaData != null)
		{
			InitMisc ();
		}

        Instance.explorUnit.SetUnitwudi();
		explorCameraContoller.Init(explorUnit);
        //显示光圈（未经优化）
        if (currWeatherData!=null)
        {
            // Each effect is added only if its named child is missing; the camera and player
            // persist across teleports, so repeated calls keep a single copy of each.
            if (explorCameraContoller.mainCa.transform.FindChild("weather") == null)//显示天气
            {
                GameObject o = PLPResources.PLPToolObj(currWeatherData.SrcFx);
                if (o != null)
                {
                    o.transform.parent = explorCameraContoller.mainCa.transform;
                    o.name = "weather";
                    o.transform.localPosition = Vector3.zero;
                    o.transform.localRotation = Quaternion.identity;
                    o.transform.localScale = Vector3.one;
                }
            }
            // The player effect goes under the unit's shadow child, so it is looked up by the path
            // shadow/objfx.
            if (explorUnit.transform.FindChild("shadow/objfx") == null)//显示玩家特效
            {
                GameObject g = PLPResources.PLPToolObj(currWeatherData.ObjFx);
                if (g != null)
                {
                    g.transform.parent = explorUnit.transform.FindChild("shadow");
                    g.name = "objfx";
                    g.transform.localPosition = Vector3.zero;
                    g.transform.localRotation = Quaternion.identity;
                    g.transform.localScale = Vector3.one;
                }
            }
            if (explorCameraContoller.mainCa.transform.FindChild("lightstr") == null)//显示光照体现
            {
                GameObject s = PLPResources.PLPToolObj(currWeatherData.LightStr);
                if (s != null)
                {
                    s.transform.parent = explorCameraContoller.mainCa.transform;
                    s.name = "lightstr";
                    s.transform.localPosition = Vector3.zero;
                    s.transform.localRotation = Quaternion.identity;
                    s.transform.localScale = Vector3.one;
                }
            }
        }

        explorUIContoller.explorUiPanelMain.Init(PLPGameContainer.Instance.pLPExploAreaData);
        // Keeps the manager, camera, player, UI, event system, FPS object, container and backdrop
        // alive through SceneLoader.LoadLevel during teleports; GotoWorld, GotoCity and
        // ClearAllData destroy them by hand.
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(explorCameraContoller.gameObject);
        DontDestroyOnLoad(explorUnit.gameObject);
        DontDestroyOnLoad(explorUIContoller.gameObject);
        eventSystemObj = GameObject.Find("EventSystem");
        DontDestroyOnLoad(GameObject.Find("EventSystem"));
        DontDestroyOnLoad(GameObject.Find("FPS"));
        DontDestroyOnLoad(GameObject.Find("PLPGameContainer"));
        DontDestroyOnLoad(battleSceneContainer);
        // SceneEnd is cleared only after a short delay, so a fight cannot start right after
        // entering or teleporting.
        StartCoroutine(WaitForStart());
    }
    #endregion
    #region AboutMisc
    IEnumerator WaitForStart()
    {
        // Waits 0.2 seconds, then clears SceneEnd and one frame later reports the floor entry to
        // the scenario conditions.
        yield return new WaitForSeconds(0.2f);
        SceneEnd = false;
        yield return null;
        PLPScenarioContainer.Instance.ScenarioCondition_EnterExplor(PLPGameContainer.Instance.pLPExploAreaData.Id, floorInfo.sceneIndex);
    }
    public void InitField()
    {
        // Collects every tile in the loaded scenes; each tile's Init runs before its x, y, z and
        // flags are read.
        List<ExplorFieldFrag> allfrag = new List<ExplorFieldFrag>();
        allfrag.AddRange(FindObjectsOfType<ExplorFieldFrag>());
        explorFieldFragDatas = new List<List<List<ExplorFieldFrag>>>();
        explorMoveFragDatas = new List<List<List<ExplorFieldFrag>>>();

        fragsEnemy = new List<ExplorFieldFrag>();
        fragsBoss = new List<ExplorFieldFrag>();
        fragsTrap = new List<ExplorFieldFrag>();
        fragsRecover = new List<ExplorFieldFrag>();
        fragsPick = new List<ExplorFieldFrag>();
        fragsTeleport = new List<ExplorFieldFrag>();
        fragsWater = new List<ExplorFieldFrag>();
        // The grid is always 100 by 100; a tile with x or z outside 0 to 99 is left out of the
        // grids and of every candidate list.
        for(int i = 0;i<100;i++){
            List<List<ExplorFieldFrag>> li1 = new List<List<ExplorFieldFrag>>();
            List<List<ExplorFieldFrag>> li2 = new List<List<ExplorFieldFrag>>();
            for (int j = 0; j < 100; j++)
            {
                List<ExplorFieldFrag> li11 = new List<ExplorFieldFrag>();
                List<ExplorFieldFrag> li22 = new List<ExplorFieldFrag>();
                li1.Add(li11);
                li2.Add(li22);
            }
            explorFieldFragDatas.Add(li1);
            explorMoveFragDatas.Add(li2);
        }
        for (int i = 0; i < allfrag.Count; i++)
        {
            allfrag[i].Init();
            if (allfrag[i].x > -1 && allfrag[i].x < 100 && allfrag[i].z > -1 && allfrag[i].z < 100)
            {
                explorFieldFragDatas[allfrag[i].x][allfrag[i].z].Add(allfrag[i]);
                if (allfrag[i].canMove)
                {
                    explorMoveFragDatas[allfrag[i].x][allfrag[i].z].Add(allfrag[i]);
                }
                if(allfrag[i].isWater)
                {
                    fragsWater.Add(allfrag[i]);
                }
                //类型
                if (allfrag[i].canEnmey)
                {
                    fragsEnemy.Add(allfrag[i]);
                }
                if (allfrag[i].canBoss)
                {
                    fragsBoss.Add(allfrag[i]);
                }
                if (allfrag[i].canTrap)
                {
                    fragsTrap.Add(allfrag[i]);
                }
                if (allfrag[i].canRecover)
                {
                    fragsRecover.Add(allfrag[i]);
                }
                if (allfrag[i].canPick)
                {
                    fragsPick.Add(allfrag[i]);
                }
                if (allfrag[i].canTeleport)
                {
                    fragsTeleport.Add(allfrag[i]);
                }
            }
        }

        // Links each walkable tile to walkable tiles in its four neighbouring cells: they must be
        // at the same height, or at most 1 apart when either one is a stair. A tile at y 3 next to
        // a stair at y 4 is linked; a stair at y 5 is not.
        List<Vector2> directionpoint = new List<Vector2>() { new Vector2(-1,0),new Vector2(1,0),new Vector2(0,-1),new Vector2(0,1)};
        foreach (List<List<ExplorFieldFrag>> y in explorMoveFragDatas)
        {
            foreach (List<ExplorFieldFrag> z in y)
            {
                foreach (ExplorFieldFrag efe in z)
                {
                    for (int i = 0; i < directionpoint.Count; i++)
                    {
                        int directionx = efe.x + (int)directionpoint[i].x;
                        int directionz = efe.z + (int)directionpoint[i].y;
                        // Neighbour cells are bounds-checked, so tiles on the grid edge get fewer
                        // links.
                        if (directionx > -1 && directionx < explorMoveFragDatas.Count && directionz > -1 && directionz < explorMoveFragDatas[0].Count)
                        {
                            List<ExplorFieldFrag> tempfrag = explorMoveFragDatas[directionx][directionz];
                            foreach (ExplorFieldFrag efe2 in tempfrag)
                            {
                                int tempy = efe2.y - efe.y;
                                if (efe2.isStair || efe.isStair)
                                {
                                    if (Mathf.Abs(tempy) < 2)
                                    {
                                        efe.canMovFields.Add(efe2);
                                    }
                                }
                                else
                                {
                                    if (efe2.y == efe.y)
                                    {
                                        efe.canMovFields.Add(efe2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Water tiles are trimmed only after the full grid exists, because WaterCull looks at
        // neighbouring cells.
        for (int i = 0; i < fragsWater.Count; i++)
        {
            WaterCull(fragsWater[i]);
        }
    }

    private void WaterCull(ExplorFieldFrag waterfrag)
    {
        // For every side where the full grid holds a tile at the same height, one child of the
        // water tile lying toward that side is removed, so touching pieces do not both show an
        // edge there.
        List<Vector2> directionpoint = new List<Vector2>() { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, -1), new Vector2(0, 1) };
        for (int i = 0; i < directionpoint.Count; i++)
        {
            int directionx = waterfrag.x + (int)directionpoint[i].x;
            int directionz = waterfrag.z + (int)directionpoint[i].y;
            if (directionx > -1 && directionx < explorFieldFragDatas.Count && directionz > -1 && directionz < explorFieldFragDatas[0].Count)
            {
                List<ExplorFieldFrag> tempfrag = explorFieldFragDatas[directionx][directionz];
                foreach (ExplorFieldFrag efe2 in tempfrag)
                {
                    if (efe2.y == waterfrag.y)
                    {
                        foreach (Transform t in waterfrag.transform)
                        {
                            // Children within 0.1 of the tile's centre are kept; a child whose
                            // offset has the same sign as the side direction is removed. With a
                            // neighbour at x plus 1, a child at offset (0.5, 0, 0) is destroyed.
                            Vector3 directionp = t.position - waterfrag.transform.position;
                            if (directionp.magnitude < 0.1f)
                            {
                                continue;
                            }
                            if (directionp.x * directionpoint[i].x > 0 || directionp.z * directionpoint[i].y > 0)
                            {
                                // DestroyImmediate removes the child within this frame so the
                                // Awake call below sees the trimmed children; the break then stops
                                // the loop over the changed child list, so each matching neighbour
                                // tile removes one child.
                                DestroyImmediate(t.gameObject);
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Re-runs the water component's Awake so it picks up the remaining children.
        ExplorFrag_water ew = waterfrag.GetComponent<ExplorFrag_water>();
        if (ew != null) 
        {
            ew.Awake();
        }
    }
    /// <summary>
    /// 初始化传送点
    /// </summary>
    public void InitMisc()
    {
        // Records the floor as visited only once, however many times Init runs on it.
        if (!explorArrivefloors.Contains(floorInfo))
        {
            explorArrivefloors.Add(floorInfo);
        }
        List<ExplorTeleportInfo> teleponfoList = PLPGameContainer.Instance.GetTeleByFloor(floorInfo);
        explorTeleportPoints = new List<ExplorTeleport>();
        GameObject go = GameObject.Find("Misc");
        //隐藏所有的传送点游戏物体
        Renderer[] rends = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
            r.enabled = false;
        // InitField has to run before enemies, traps and pickups are placed, because they all draw
        // tiles from its candidate lists.
        InitField();
        explorEnemyPoints = new List<ExplorEnemyPoint>();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform mo = go.transform.GetChild(i);
            // The first 11 characters sort each child into a teleport point, a mystery teleport or
            // a board.
            string sname = mo.name.Substring(0, 11);
            if (sname == "Point_Telep")
            {
                // Only names Point_Teleport_0 to Point_Teleport_9 are handled; other teleport
                // children keep their default state.
                for (int j = 0; j < 10; j++)
                {
                    if (mo.name != "Point_Teleport_" + j)
                        continue;
                    else
					{
						//判断是否从野外场景过来，如果是，则显示其出生点
						if (floorInfo == PLPGameContainer.Instance.explorFloorEnter) { 
							//这里就是出生点
							if ((PLPGameContainer.Instance.pLPExploAreaData.Random == 2 && j == 1) || (PLPGameContainer.Instance.pLPExploAreaData.Random == 1 && j == PLPGameContainer.Instance.pLPExploAreaData.Enter[1]))
							{
								explorEnterPoint = mo;
								GameObject tempgo = PLPResources.PLPToolObj("FX_scene_TeleportWorld");
								tempgo.transform.position = mo.position; 
								continue;
							}
						}
						ExplorTeleport st = null;
                        // A teleport point becomes active only when the floor's teleport info has
                        // a matching thisIndex; the first match gets the component and a 0.5
                        // radius trigger.
                        foreach (ExplorTeleportInfo e in teleponfoList)
                        {
                            if (e.thisIndex == j)
                            {
                                st = mo.gameObject.AddComponent<ExplorTeleport>();
                                SphereCollider sc = mo.gameObject.AddComponent<SphereCollider>();
                                sc.radius = 0.5f;
                                sc.isTrigger = true;
                                st.SetExplorTeleportInfo(e);
                                explorTeleportPoints.Add(st);
                                break;
                            }
                        }
                        // Points without matching info are deactivated, so they can neither be
                        // seen nor used.
                        if (st == null)
                        {
                            mo.gameObject.SetActive(false);
                        }
						//判定两个boss都打完才开启boss传送门
						else if(st.teleportInfo.gotofloor == PLPGameContainer.Instance.explorFloorBoss)
						{
							// A teleporter leading to the boss floor stays deactivated while
							// BossTriggerLock reports a matching trap still unused.
							if(BossTriggerLock()){
								mo.gameObject.SetActive(false);
							}
						}
                    }
                }
            }
            //神秘传送门
            if (sname == "Point_Myste")
            {
                print(mo.name);
                string mname = "Point_Mystery_";
                // One digit after Point_Mystery_ picks the connection: Point_Mystery_3 uses
                // ExplorConnect[3], and Point_Mystery_12 reads only the 1.
                int index = int.Parse(mo.name.Substring(mname.Length,1));
                ExplorMysteryTeleport emt = mo.gameObject.AddComponent<ExplorMysteryTeleport>();
                
                emt.Init(PLPGameContainer.Instance.pLPExploAreaData.ExplorConnect[index]);
                explorMysteryTeleport.Add(emt);
            }
            //揭示牌
            else if (sname == "Point_board")
            {
                // A board gets a mappoint object at 0.6 scale, sitting at the point's position and
                // rotation.
                mo.localScale = Vector3.one;
                GameObject gg = PLPResources.PLPToolObj("mappoint");
                gg.transform.parent = mo;
                gg.transform.localPosition = new Vector3(0, 0, 0);
                gg.transform.localScale = Vector3.one * 0.6f;
                gg.transform.localEulerAngles = new Vector3(0,0,0);
            }
        }
        // With no saved enemy entities for this floor, new groups and the boss are rolled;
        // otherwise the saved ones are rebuilt, so a floor keeps the same enemies when the player
        // comes back.
        List<ExplorEnemyPointEntity> esdatas = PLPGameContainer.Instance.FindEntityByFloor(floorInfo.floorid);
        if (esdatas.Count < 1)
        {
            CreateFloorEnemyData();
            CreateFloorBossData();
        }
        else
        {
            LoadFloorEnemyData(esdatas);
        }
        //坟墓
        if (PLPGameContainer.Instance.plpPlayerData.itemGraveData.Count > 0 && PLPGameContainer.Instance.bestfloor.Contains(floorInfo) && PLPGameContainer.Instance.plpPlayerData.graveExplorId == PLPGameContainer.Instance.pLPExploAreaData.Id && PLPGameContainer.Instance.plpPlayerData.graveFloor == floorInfo.floorIndex)
        {
            GameObject o = PLPResources.PLPToolObj("point_grave");
            List<float> pos = PLPGameContainer.Instance.plpPlayerData.gravePosition;
            o.transform.position = new Vector3(pos[0],pos[1],pos[2]);
            graveGo = o;
        }

        //初始化机关
        explorTrapDatas = PLPGameContainer.Instance.FindTrapByFloor(floorInfo.floorid);
        for (int i = 0; i < explorTrapDatas.Count; i++)
        {
            ExplorFieldFrag efe = null;
            if (explorTrapDatas[i].isuse == -1)//之前没有加载过
            {
                // The three listed organ ids take tiles from the recover list; every other trap
                // takes a tile from the trap list.
                switch (explorTrapDatas[i].trapData.OrganId)
                {
                    case 15000000://峡谷泉水
                        if (fragsRecover.Count > 0)
                        {
                            efe = fragsRecover[Random.Range(0, fragsRecover.Count)];
                        }
                        break;
                    case 15000001://火山火盆
                        if (fragsRecover.Count > 0)
                        {
                            efe = fragsRecover[Random.Range(0, fragsRecover.Count)];
                        }
                        break;
                    case 15000002://高原灵泉
                        if (fragsRecover.Count > 0)
                        {
                            efe = fragsRecover[Random.Range(0, fragsRecover.Count)];
                        }
                        break;
                    default:
                        if (fragsTrap.Count > 0)
                        {
                            efe = fragsTrap[Random.Range(0, fragsTrap.Count)];
                        }
                        break;
                }
                if (efe != null)
                {
                    // The tile leaves fragsTrap right away so the next trap cannot draw it;
                    // UseFieldFrag below also removes it from the other lists.
                    fragsTrap.Remove(efe);
                    explorTrapDatas[i].isuse = 0;
                    explorTrapDatas[i].thisName = PLPTools.int2str(new List<int> { efe.x, efe.y, efe.z });
                }
            }
            else
            {
                efe = GetFragByIntPos(PLPTools.str2int(explorTrapDatas[i].thisName));
                print(efe);
            }
            // A trap that finds no tile keeps isuse -1 and is tried again on the next visit.
            if (efe == null) continue;
            GameObject o = PLPResources.PLPToolObj(explorTrapDatas[i].traptypeName);
            o.transform.position = efe.transform.position;
            o.transform.rotation = Quaternion.identity;
            o.GetComponent<ExplorTrap_Base>().Init(explorTrapDatas[i]);
            UseFieldFrag(efe);//该地格子让机关生成
        }
        explorPickDatas = PLPGameContainer.Instance.FindPickByFloor(floorInfo.floorid);
        for (int i = 0; i < explorPickDatas.Count; i++)
        {
            // Once the pickup tiles run out, the remaining pickup records stay unplaced for this
            // visit.
            if (fragsPick.Count < 1) break;
            ExplorFieldFrag efe = null;

            // Same scheme as the traps: -1 picks a random tile and stores its position, and any
            // other value restores the tile from thisName.
            if (explorPickDatas[i].isuse == -1)
            {
                efe = fragsPick[Random.Range(0, fragsPick.Count)];
                fragsPick.Remove(efe);
                explorPickDatas[i].isuse = 0;
                explorPickDatas[i].thisName = PLPTools.int2str(new List<int> { efe.x, efe.y, efe.z });
            }
            else
            {
                efe = GetFragByIntPos(PLPTools.str2int(explorPickDatas[i].thisName));
            }
            if (efe == null) continue;
            GameObject o = PLPResources.PLPToolObj("ExplorTrap_PickUp");
            o.transform.position = efe.transform.position;
            o.transform.rotation = efe.transform.rotation;
            o.GetComponent<ExplorTrap_Base>().Init(explorPickDatas[i]);
            UseFieldFrag(efe);//该地格子让机关生成
        }
    }
    //回到石碑回HP
    public void BonfireAddUnitHMP(int value)
    {
    }
    public bool AddExplorTrap(int id)
    {
        // Places a new trap on the tile under the player; the tile's obj field marks it as taken,
        // so a second call on the same tile returns false.
        ExplorFieldFrag ef = (ExplorFieldFrag)explorUnit.fragNow;
        if (ef.obj != null)
        {
            return false;
        }
        PLPTrapData newtd = PLPVersionContainer.Instance.GetTrapDataById(id);
        ExplorTrapDataEntity ne = new ExplorTrapDataEntity();
        // The record stores the tile position with isuse 0 and goes into allTrap, so a later visit
        // restores this trap from the saved position.
        ne.thisName = PLPTools.int2str(new List<int> { ef.x, ef.y, ef.z });
        ne.floorId = floorInfo.floorid;
        ne.isuse = 0;
        ne.traptypeName = newtd.ModelID;
        ExplorTrapData etd = new ExplorTrapData(ne, newtd);
        PLPGameContainer.Instance.allTrap.Add(etd);
        GameObject o = PLPResources.PLPToolObj(etd.traptypeName);
        o.transform.position = ef.transform.position;
        o.transform.rotation = Quaternion.identity;
        o.GetComponent<ExplorTrap_Base>().Init(etd);
        ef.obj = o;
        print("添加机关后alltrap个数："+PLPGameContainer.Instance.allTrap.Count);
        return true;
    }
    private void UseFieldFrag(ExplorFieldFrag frag)
    {
        // Removes the tile from the trap, pickup, enemy and recover lists; the boss, teleport and
        // water lists are left as they are.
        if (fragsTrap.Contains(frag))
        {
            fragsTrap.Remove(frag);
        }
        if (fragsPick.Contains(frag))
        {
            fragsPick.Remove(frag);
        }
        if (fragsEnemy.Contains(frag))
        {
            fragsEnemy.Remove(frag);
        }
        if (fragsRecover.Contains(frag))
        {
            fragsRecover.Remove(frag);
        }
    }
    private void GetThisFloorEnemy()
    {
        // Both lists are rebuilt on each call, so they always match the current floor's
        // sceneIndex.
        thisFloorEnemy = new List<PLPExplorEnemyPointEntity>();
        thisFloorElite = new List<PLPExplorEnemyPointEntity>();
        for (int i = 0; i < PLPGameContainer.Instance.pLPExploAreaData.EnemyList.Count; i++)
        {
            if (floorInfo.sceneIndex == PLPGameContainer.Instance.pLPExploAreaData.EnemyList[i].sceneIndex)
            {
                thisFloorEnemy.Add(PLPGameContainer.Instance.pLPExploAreaData.EnemyList[i]);
            }
        }
        for (int i = 0; i < PLPGameContainer.Instance.pLPExploAreaData.EliteList.Count; i++)
        {
            if (floorInfo.sceneIndex == PLPGameContainer.Instance.pLPExploAreaData.EliteList[i].sceneIndex)
            {
                thisFloorElite.Add(PLPGameContainer.Instance.pLPExploAreaData.EliteList[i]);
            }
        }
    }
    private int GetDensity()
    {
        // SceneName entry i+1 is compared with this floor's sceneIndex, and a match uses
        // Density[i]: with Density[i] of 4 and 6 the block size is a rounded random value from 4
        // to 6.
        for (int i = 0; i < PLPGameContainer.Instance.pLPExploAreaData.SceneName.Count-1; i++) //前置的地图records[i]，传送点records[i+1]
        {
            if (int.Parse(PLPGameContainer.Instance.pLPExploAreaData.SceneName[i + 1]) == floorInfo.sceneIndex)
            {
                return Mathf.RoundToInt(Random.Range(PLPGameContainer.Instance.pLPExploAreaData.Density[i][0], PLPGameContainer.Instance.pLPExploAreaData.Density[i][1]));
            }
        }
        // A floor matching no SceneName entry gets a block size of 10.
        return 10;
    }
    private void CreateFloorEnemyData()
    {

        //初始化此层怪物
        GetThisFloorEnemy();
        //初始化此层怪物密度
        int density = GetDensity();
        //记录可选的地格
        List<ExplorFieldFrag> tempefdatas = new List<ExplorFieldFrag>();
        tempefdatas.AddRange(fragsEnemy);
        //依据地图的start与end计算单个地图的等级区间、怪物数量区间
        float levelInterval = (float)(PLPGameContainer.Instance.pLPExploAreaData.MaxLevel - PLPGameContainer.Instance.pLPExploAreaData.MinLevel) / PLPGameContainer.Instance.bestfloor.Count;
        float enemyCountInterval = (float)(PLPGameContainer.Instance.pLPExploAreaData.MaxEnemyCount - PLPGameContainer.Instance.pLPExploAreaData.MinEnemyCount) / PLPGameContainer.Instance.bestfloor.Count;
        float enemyCountStart = PLPGameContainer.Instance.pLPExploAreaData.MinEnemyCount + enemyCountInterval * (floorInfo.floorIndex - 1);
        float enemyCountEnd = PLPGameContainer.Instance.pLPExploAreaData.MinEnemyCount + enemyCountInterval * (floorInfo.floorIndex);

        //随机挑选地格生成怪物数据，直到可选择的地格没有了为止
        while (tempefdatas.Count > 0)
        {
            ExplorFieldFrag temp = tempefdatas[Random.Range(0, tempefdatas.Count)];
            tempefdatas.Remove(temp);

            //取得当前范围内的所有地格、索引
            int startx = Mathf.FloorToInt((float)temp.x / (float)density) * density;
            int endx = startx + density;
            int startz = Mathf.FloorToInt((float)temp.z / (float)density) * density;
            int endz = startz + density;
            for (int i = 0; i < tempefdatas.Count; i++)
            {
                if (tempefdatas[i].x >= startx && tempefdatas[i].x < endx && tempefdatas[i].z >= startz && tempefdatas[i].z < endz && Mathf.Abs(tempefdatas[i].y - temp.y)<10)
                {
                    tempefdatas.RemoveAt(i);
                    i--;
                }
            }

            //生成这个地格的怪物生成数据
            ExplorEnemyPointEntity ed = new ExplorEnemyPointEntity();
            ed.floorId = floorInfo.floorid;
            ed.thisIndex = PLPTools.int2str(new List<int> {temp.x, temp.y, temp.z});
            ed.enemyLevelMin = PLPGameContainer.Instance.pLPExploAreaData.MinLevel + levelInterval * (floorInfo.floorIndex - 1);
            ed.enemyLevelMax = PLPGameContainer.Instance.pLPExploAreaData.MinLevel + levelInterval * (floorInfo.floorIndex);
            // The entity goes into allFloorEnemy before its ID list is filled; the same object is
            // filled below, so the stored entry ends up complete.
            PLPGameContainer.Instance.allFloorEnemy.Add(ed);
            float elitelist = PLPUtilityContainer.Instance.GetFloatByName("EliteListDensity");
            // EliteListDensity works as a percent chance: a value of 20 makes about 20 of every
            // 100 groups elite.
            if (Random.Range(0, 100) < elitelist)
            {
                ed.pointtype = 2;//精英怪
            }
            else
            {
                ed.pointtype = 0;
            }

            //随机挑选一个怪物群，若此怪物存在
            int enemyCount = Mathf.RoundToInt(Random.Range(enemyCountStart, enemyCountEnd));
            ed.enmeyIDList = new List<int>();
            // The list was just created, so this runs enemyCount times; a roll that returns -1
            // adds nothing, which can leave the group smaller than enemyCount.
            for (int i = ed.enmeyIDList.Count; i < enemyCount; i++)
            {
                int j = 0;
                switch (ed.pointtype)
                {
                    case 0:
                        if (PLPGameContainer.Instance.pLPExploAreaData.WorldAreaData != null)
                        {
                            j = PLPTools.CreateEnemyRandomIndex(floorInfo.sceneIndex, thisFloorEnemy, Instance.currWeatherData);
                        }
                        else
                        {
                            j = PLPTools.CreateEnemyRandomIndex(floorInfo.sceneIndex, thisFloorEnemy);
                        }
                        if (j > -1)
                            ed.enmeyIDList.Add(thisFloorEnemy[j].enemyId);
                        break;
                    case 2:
                        if (PLPGameContainer.Instance.pLPExploAreaData.WorldAreaData != null)
                        {
                            j = PLPTools.CreateEnemyRandomIndex(floorInfo.sceneIndex, thisFloorElite, Instance.currWeatherData);
                        }
                        else
                        {
                            j = PLPTools.CreateEnemyRandomIndex(floorInfo.sceneIndex, thisFloorElite);
                        }
                        if (j > -1)
                            ed.enmeyIDList.Add(thisFloorElite[j].enemyId);
                        break;
                }
            }
            // The group component sits on the tile's own GameObject, and the tile is then
            // withdrawn from the other candidate lists.
            ExplorEnemyPoint ee = temp.gameObject.AddComponent<ExplorEnemyPoint>();

            ee.EnemyData(ed);
            ee.InitEnemy();
            explorEnemyPoints.Add(ee);
            UseFieldFrag(temp);
        }
    }

    /// <summary>
    /// /重生怪物数据的生成－优化
    /// </summary>
    public void ReBornEnemyPointData(ExplorEnemyPointEntity result)
    {
        //依据地图的start与end重生怪物，怪物的数据
        float enemyCountInterval = (float)(PLPGameContainer.Instance.pLPExploAreaData.MaxEnemyCount - PLPGameContainer.Instance.pLPExploAreaData.MinEnemyCount) / PLPGameContainer.Instance.bestfloor.Count;
        //每一层地图的怪物数量开始和结束的数
        float enemyCountStart = PLPGameContainer.Instance.pLPExploAreaData.MinEnemyCount + enemyCountInterval * (floorInfo.floorIndex - 1);
        // Rerolls the group type and enemy IDs of the given entity in place, using the same count
        // range and elite chance as CreateFloorEnemyData; its position and levels stay unchanged.
        // The rolls read thisFloorEnemy and thisFloorElite, so GetThisFloorEnemy must have run
        // first.
        float enemyCountEnd = PLPGameContainer.Instance.pLPExploAreaData.MinEnemyCount + enemyCountInterval * (floorInfo.floorIndex);
        float elitelist = PLPUtilityContainer.Instance.GetFloatByName("EliteListDensity");
        if (Random.Range(0, 100) < elitelist)
        {
            result.pointtype = 2;//精英怪
        }
        else
        {
            result.pointtype = 0;
        }
        //随机挑选一个怪物群，若此怪物存在
        int enemyCount = Mathf.RoundToInt(Random.Range(enemyCountStart, enemyCountEnd));
        result.enmeyIDList = new List<int>();
        for (int i = result.enmeyIDList.Count; i < enemyCount; i++)
        {
            int j = 0;
            switch (result.pointtype)
            {
                case 0:
                    if (PLPGameContainer.Instance.pLPExploAreaData.WorldAreaData != null)
                    {
                        j = PLPTools.CreateEnemyRandomIndex(floorInfo.sceneIndex, thisFloorEnemy, Instance.currWeatherData);
                    }
                    else
                    {
                        j = PLPTools.CreateEnemyRandomIndex(floorInfo.sceneIndex, thisFloorEnemy);
                    }

                    if (j > -1)
                        result.enmeyIDList.Add(thisFloorEnemy[j].enemyId);
                    break;
                case 2:
                    if (PLPGameContainer.Instance.pLPExploAreaData.WorldAreaData != null)
                    {
                        j = PLPTools.CreateEnemyRandomIndex(floorInfo.sceneIndex, thisFloorElite, Instance.currWeatherData);
                    }
                    else
                    {
                        j = PLPTools.CreateEnemyRandomIndex(floorInfo.sceneIndex, thisFloorElite);
                    }

                    if (j > -1)
                        result.enmeyIDList.Add(thisFloorElite[j].enemyId);
                    break;
            }
        }
    }

    private void LoadFloorEnemyData(List<ExplorEnemyPointEntity> esdatas)
    {
        for (int i = 0; i < esdatas.Count; i++)
        {
                // Turns each saved position string back into a tile; entities whose tile is not
                // found are skipped.
                ExplorFieldFrag efe = GetFragByIntPos(PLPTools.str2int(esdatas[i].thisIndex));
                if (efe == null) continue;
                ExplorEnemyPoint ee = efe.gameObject.AddComponent<ExplorEnemyPoint>();
                ee.EnemyData(esdatas[i]);
                ee.InitEnemy();
                explorEnemyPoints.Add(ee);
        }
    }
    private void CreateFloorBossData()
    {
        // Only the boss floor gets a boss, and only when it has at least one boss tile.
        if (Instance.floorInfo != PLPGameContainer.Instance.explorFloorBoss)
            return;
        if (fragsBoss.Count < 1)
            return;
        ExplorFieldFrag temp = fragsBoss[Random.Range(0, fragsBoss.Count)];
        ExplorEnemyPointEntity ed = new ExplorEnemyPointEntity();
        ed.floorId = floorInfo.floorid;
        ed.thisIndex = PLPTools.int2str(new List<int> { temp.x, temp.y, temp.z });
        float levelInterval = (float)(PLPGameContainer.Instance.pLPExploAreaData.MaxLevel - PLPGameContainer.Instance.pLPExploAreaData.MinLevel) / PLPGameContainer.Instance.bestfloor.Count;
        ed.enemyLevelMin = PLPGameContainer.Instance.pLPExploAreaData.MinLevel + levelInterval * (floorInfo.floorIndex - 1);
        ed.enemyLevelMax = PLPGameContainer.Instance.pLPExploAreaData.MinLevel + levelInterval * (floorInfo.floorIndex);
        PLPGameContainer.Instance.allFloorEnemy.Add(ed);
        ed.enmeyIDList = new List<int>();
        //添加boss数据
        for (int i = 0; i < PLPGameContainer.Instance.pLPExploAreaData.BossList.Count; i++)
        {
            // The first value of every BossList entry becomes one enemy ID, so the boss group
            // always holds the whole list.
            ed.enmeyIDList.Add((int)PLPGameContainer.Instance.pLPExploAreaData.BossList[i][0]);
        }
        // Point type 1 marks the boss; the rolled groups use 0 for regular and 2 for elite.
        ed.pointtype = 1;
        ExplorEnemyPoint ee = temp.gameObject.AddComponent<ExplorEnemyPoint>();
        ee.EnemyData(ed);
        ee.InitEnemy();
        explorEnemyPoints.Add(ee);
        UseFieldFrag(temp);
    }
    /// <summary>
    /// 通过int列表反算出场地格子的真实坐标
    /// </summary>
    /// <param name="intpos"></param>
    /// <returns></returns>
    public ExplorFieldFrag GetFragByIntPos(List<int> intpos)
    {
        // The list is read as x, y, z; the lookup goes to cell [x][z] and then to the tile at
        // height y. When no tile matches the height, the cell's first tile is returned.
        if (intpos.Count < 3) return null;
        if (intpos[0] >= explorFieldFragDatas.Count) return null;
        if (intpos[2] >= explorFieldFragDatas[intpos[0]].Count) return null;
        ExplorFieldFrag temp = explorFieldFragDatas[intpos[0]][intpos[2]][0];
        foreach (ExplorFieldFrag ef in explorFieldFragDatas[intpos[0]][intpos[2]])
        {
            if (ef.y == intpos[1])
            {
                return ef;
            }
        }
        return temp;
    }
    public void ClearArea(GameObject o)
    {
        // The argument is not read; GotoWorld runs after a one second wait.
        StartCoroutine(ClearAreaMov());
    }
    IEnumerator ClearAreaMov()
    {
        yield return new WaitForSeconds(1f);
        GotoWorld(null);
        yield return null;
    }
    public void ShowGainExp()
    {
        PageTips.ShowTextTip(PLPTextContainer.GetText("00003002") + GainExp + "\n" + PLPTextContainer.GetText("00003003") + GainExp);
        // Only the three slots of the current team are paid; a negative slot value marks an empty
        // slot. With GainExp 50 each filled slot's pet gets LevelUp(50) and gold rises by 50.
        for (int i = 0; i < 3; i++)
        {
            int t = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
            if (t >= 0)
            {
                PLPGameContainer.Instance.plpPlayerData.petsBattle[t].LevelUp(GainExp);
            }
        }

        PLPGameContainer.Instance.plpPlayerData.goldNum += GainExp;
        GainExp = 0;
    }
    public void TeleportStart(ExplorTeleport teleporter)
    {
        // A teleporter leading to world ends the exploration: explorResult becomes 3 and the
        // player confirms a return to the city when they came from one, or to the world otherwise.
        if (teleporter.sceneGoto == "world")
        {
            //这里是打死boss后飞出去的传送点
            PLPGameContainer.Instance.explorResult = 3;
            if (IsCityToExplorArea())
            {
                PageConfirm.ShowConfirm(PLPTextContainer.GetText("00003001"), GotoCity, null);
            }
            else
            {
                PageConfirm.ShowConfirm(PLPTextContainer.GetText("00003001"), GotoWorld, null);
            }
            return;
        }
        StartCoroutine(TeleportStartMov(teleporter));
    }
    IEnumerator TeleportStartMov(ExplorTeleport teleporter)
    {
        // SceneEnd blocks fights during the load, and floorInfo and the port are set before
        // loading, so TeleportEnd's call to Init builds the new floor at the new spawn point.
        SceneEnd = true;
        floorInfo = teleporter.teleportInfo.gotofloor;
        
        explorScenePort = teleporter.teleportInfo.gotoIndex;
        Instance.explorUnit.StopMove();
        // Kinematic stops physics from moving the player while the floor changes; Init turns it
        // back off.
        explorUnit.GetComponent<Rigidbody>().isKinematic = true;
        SceneLoader.LoadLevel(teleporter.teleportInfo.gotofloor.sencename, TeleportEnd);
        SceneLoader.waitForComplet = false;
        yield return null;
    }

    public void GotoWorld(GameObject o)
    {
        //战士满血
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsBattle.Count; i++)
        {
            PLPGameContainer.Instance.plpPlayerData.petsBattle[i].HpNow = PLPGameContainer.Instance.plpPlayerData.petsBattle[i].HP;
            PLPGameContainer.Instance.plpPlayerData.petsBattle[i].MpNow = PLPGameContainer.Instance.plpPlayerData.petsBattle[i].MP;
        }
        ExplorEnemyController[] ees = FindObjectsOfType<ExplorEnemyController>();
        for (int i = 0; i < ees.Length; i++)
        {
            ees[i].gameObject.SetActive(false);
        }
        explorUnit.gameObject.SetActive(false);
        PLPGameContainer.Instance.ClearExplorAreaMap();
        // Destroy takes effect at the end of the frame, so the rest of this method still runs
        // after the manager itself is destroyed.
        Destroy(gameObject);
        Destroy(explorCameraContoller.gameObject);
        Destroy(explorUnit.gameObject);
        Destroy(explorUIContoller.gameObject);
        Destroy(eventSystemObj);
        Destroy(battleSceneContainer);
        // The persistent objects were kept by DontDestroyOnLoad, so they are destroyed by hand
        // here before the world scene loads, and all data is saved afterwards.
        SceneLoader.LoadLevel("AreaWorld");
        PLPGameContainer.Instance.gameSaveData.SaveData_ALL();
    }

    public void GotoCity(GameObject o)
    {
        //战士满血    
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsBattle.Count; i++)
        {
            PLPGameContainer.Instance.plpPlayerData.petsBattle[i].HpNow = PLPGameContainer.Instance.plpPlayerData.petsBattle[i].HP;
            PLPGameContainer.Instance.plpPlayerData.petsBattle[i].MpNow = PLPGameContainer.Instance.plpPlayerData.petsBattle[i].MP;
        }
        ExplorEnemyController[] ees = FindObjectsOfType<ExplorEnemyController>();
        for (int i = 0; i < ees.Length; i++)
        {
            ees[i].gameObject.SetActive(false);
        }
        explorUnit.gameObject.SetActive(false);
        PLPGameContainer.Instance.ClearExplorAreaMap();
        Destroy(gameObject);
        Destroy(explorCameraContoller.gameObject);
        Destroy(explorUnit.gameObject);
        Destroy(explorUIContoller.gameObject);
        Destroy(eventSystemObj);
        Destroy(battleSceneContainer);
        SceneLoader.LoadLevel("AreaCity");
        PLPGameContainer.Instance.gameSaveData.SaveData_ALL();
    }

    public void ClearAllData()
    {
        // Same teardown as the exit paths, but with no healing, scene load or save.
        ExplorEnemyController[] ees = FindObjectsOfType<ExplorEnemyController>();
        for (int i = 0; i < ees.Length; i++)
        {
            ees[i].gameObject.SetActive(false);
        }
        explorUnit.gameObject.SetActive(false);
        PLPGameContainer.Instance.ClearExplorAreaMap();
        Destroy(gameObject);
        Destroy(explorCameraContoller.gameObject);
        Destroy(explorUnit.gameObject);
        Destroy(explorUIContoller.gameObject);
        Destroy(eventSystemObj);
        Destroy(battleSceneContainer);
    }

    public void TeleportEnd()
    {
        // Called by SceneLoader once the teleport target has loaded.
        print("传送完毕");
        Init();
    }
    #endregion

    #region AboutBattle
    public void ComeToFight()
    {
        // SceneEnd makes this run once per encounter until a survived battle clears it.
        if (SceneEnd)
        { return; }
        SceneEnd = true;
        StartCoroutine(ComeToFightMov());
    }
    IEnumerator ComeToFightMov()
    {
        // Order matters: CollectFieldFrags reads the player's current tile, and the enemy
        // positions are saved while the groups are still active.
        explorUnit.IntoBattle();
        CollectFieldFrags();
        SaveEnemyPos2Enity();
        
        // The screenshot is requested before anything is hidden; the start effect then shows the
        // camera's screenShot texture and is destroyed after 5 seconds.
        ScreenShot.TakeShot(SaveScreenShot);//这时候直接截图，截完图在往下走
        yield return null;

        
        battlestartFx = PLPResources.PLPToolObj("startbattle");
        Destroy(battlestartFx,5f);
        battlestartFx.transform.FindChild("bg").GetComponent<Renderer>().material.mainTexture = explorCameraContoller.screenShot;

        // Deactivating this object stops its coroutines, but this one has no further yield, so the
        // remaining steps still run.
        gameObject.SetActive(false);

        explorCameraContoller.gameObject.SetActive(false);
        explorUnit.gameObject.SetActive(false);
        explorUIContoller.gameObject.SetActive(false);
        battleSceneContainer.SetActive(true);
        // Only the first controller of each group is hidden, and InitFromBattleScene shows only
        // that one again.
        for (int i = 0; i < explorEnemyPoints.Count; i++)
        {
            if (explorEnemyPoints[i].explorEnemyControllers.Count > 0 && explorEnemyPoints[i].explorEnemyControllers[0] != null)
            {
                explorEnemyPoints[i].explorEnemyControllers[0].gameObject.SetActive(false);
            }
        }
        currExplorEnemyPoint_list = new List<int>();
        // currExplorEnemy must have been set by SetCurrExplorEnemyPoint before the fight starts.
        currExplorEnemyPoint_list.AddRange(currExplorEnemy.enmeyIDList);

        BattleSceneManager.Instance.BattleStart();
    }
    /// <summary>
    /// 玩家与怪物战斗后重新初始化场景
    /// </summary>
    public void InitFromBattleScene(int battleresult)
    {
        // Reverses ComeToFightMov: the backdrop is hidden and the manager, UI, event system,
        // player, camera and each group's first enemy come back.
        battleSceneContainer.SetActive(false);
        Instance.gameObject.SetActive(true);
        Instance.explorUIContoller.gameObject.SetActive(true);
        Instance.eventSystemObj.gameObject.SetActive(true);
        Instance.explorUnit.gameObject.SetActive(true);
        Instance.explorCameraContoller.gameObject.SetActive(true);
        for (int i = 0; i < explorEnemyPoints.Count; i++)
        {
            if (explorEnemyPoints[i].explorEnemyControllers.Count > 0 && explorEnemyPoints[i].explorEnemyControllers[0] != null)
            {
                explorEnemyPoints[i].explorEnemyControllers[0].gameObject.SetActive(true);

            }
        }
        outBattleTimer = explorTimer;
        // Any object named Main Camera found now is destroyed, so only the exploration camera
        // stays.
        GameObject maincamera = GameObject.Find("Main Camera");
        if (maincamera != null)
        {
            GameObject.Destroy(maincamera);
        }
        Instance.explorUnit.OutOfBatle();//2015.1.21解决出战斗时地图未刷新
        ExplorUIController.Instance.explorUiPanelMain.UpdatePetIcon();
        ExplorUIController.Instance.explorUiPanelMain.SetXinCount();
        ExplorUIController.Instance.uiJoystick.Reset();
        // With no xinCount left, the bag's item list becomes the grave list and the bag is
        // replaced by an empty list; the grave's floor, area, scene and position are recorded and
        // explorResult becomes 2 before leaving.
        if (xinCount <= 0)//直接进入坟墓
        {
            PLPGameContainer.Instance.plpPlayerData.itemGraveData = PLPGameContainer.Instance.plpPlayerData.itemData;
            PLPGameContainer.Instance.plpPlayerData.itemData = new List<PLPItemData>();
            PLPGameContainer.Instance.plpPlayerData.graveFloor = floorInfo.floorIndex;
            PLPGameContainer.Instance.plpPlayerData.graveExplorId = PLPGameContainer.Instance.pLPExploAreaData.Id;
            PLPGameContainer.Instance.plpPlayerData.graveSceneIndex = floorInfo.sceneIndex;
            PLPGameContainer.Instance.plpPlayerData.SetGravePos(explorUnit.transform);
            PLPGameContainer.Instance.explorResult = 2;
            if (IsCityToExplorArea())
            {
                PageConfirm.ShowConfirm(PLPTextContainer.GetText("00003001"), GotoCity, null);
            }
            else
            {
                PageConfirm.ShowMessage(PLPTextContainer.GetText("00003004"), GotoWorld);
            }
            
        }
        else
        {
            // After a survived battle, new fights are allowed again and the group selection is
            // cleared before the scenario conditions run.
            SceneEnd = false;
            currExplorEnemyPoint = null;

            PLPGameContainer.Instance.ShowTaskMesByType(6);
            PLPScenarioContainer.Instance.ScenarioCondition_OutBattle(PLPGameContainer.Instance.pLPExploAreaData.Id, currExplorEnemyPoint_list);
        }
    }
    //是不是从城市进
    public bool IsCityToExplorArea()
    {
        // A CityToExplorPoint of (0, -10000, 0) means no city entry point was recorded, so any
        // other value means the player entered from a city.
        return PLPGameContainer.Instance.CityToExplorPoint != new Vector3(0, -10000, 0);
    }
    //把自己周围的四（θ）八（五）个格子给战斗场景（测试方式是icon0）
    private void CollectFieldFrags()
    {
        // The block starts one cell before the player in x and z and spans 6 by 4 cells. It is
        // clamped to 0 to 94, so it stays inside the 100-cell grid; a player at x 50, z 50 gives
        // cells x 49 to 54, z 49 to 52.
        battleFieldObjs = new List<ExplorFieldFrag>();
        battlePosX = Mathf.Clamp(explorUnit.fragNow.x - 1, 0, 94);
        battlePosY = explorUnit.fragNow.y;
        battlePosZ = Mathf.Clamp(explorUnit.fragNow.z - 1, 0, 94);
        for (int i = battlePosX; i < battlePosX + 6; i++)
        {
            for (int j = battlePosZ; j < battlePosZ + 4; j++)
            {
                foreach (ExplorFieldFrag ef in explorFieldFragDatas[i][j])
                {
                    if (ef.name.IndexOf("misc_") > 0)
                    {
                        continue;
                    }
                    if (ef.isWater)//20150111初步测试，把水过滤试试
                    {
                        continue;
                    }
                    // Only tiles with a box collider measuring between 0.95 and 1.05 on every axis
                    // count, so only unit-sized blocks go to the battle.
                    BoxCollider bc = ef.GetComponent<BoxCollider>();
                    if (bc == null)
                    {
                        continue;
                    }
                    if (bc.bounds.size.x < 0.95f || bc.bounds.size.y < 0.95f || bc.bounds.size.z < 0.95f || bc.bounds.size.x > 1.05f || bc.bounds.size.y > 1.05f || bc.bounds.size.z > 1.05f)
                    {
                        continue;
                    }
                    battleFieldObjs.Add(ef);
                    // Keeps only the first tile that passes in each cell.
                    break;
                }
            }
        }
    }
    private void SaveScreenShot(Texture tex)
    {
        // Callback for ScreenShot.TakeShot; stores the texture that the battle start effect shows.
        explorCameraContoller.screenShot = tex;
    }
    public void SaveEnemyPos2Enity()
    {
        for (int i = 0; i < explorEnemyPoints.Count; i++)
        {
            // Each group writes its current position into its entity, so the groups can be rebuilt
            // where they stood.
            explorEnemyPoints[i].SavePos2Entity();
        }
    }
    //把所有的ExplorEnemyPoint遍历，再遍历它的所有ExplorEnemyController
    public void SetCurrExplorEnemyPoint(ExplorEnemyController enemyController)
    {
        // Ignored during a transition; the break leaves only the inner loop, and if no group owns
        // the controller the previous selection stays.
        if (SceneEnd)
        { return; }
        foreach (ExplorEnemyPoint ee in explorEnemyPoints)
        {
            foreach (ExplorEnemyController tee in ee.explorEnemyControllers)
            {
                if (tee == enemyController)
                {
                    currExplorEnemyPoint = ee.enemyPointEntity;
                    currExplorEnemy = ee;
                    break;
                }
            }
        }
    }
    #endregion

    //机关
    #region trap&drug
    public void PointGraveGet(Transform t)
    {
        // Opens the grave panel.
        PanelExplor_Grave.ShowPanel();
    }
    public void PointGraveGet_Yes(GameObject o)
    {
        // Moves grave items into the bag until it holds 12: with 10 items in the bag and 5 in the
        // grave, 2 are moved.
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.itemGraveData.Count; i++)
        {
            if (PLPGameContainer.Instance.plpPlayerData.itemData.Count < 12)
            {
                PLPGameContainer.Instance.plpPlayerData.itemData.Add(PLPGameContainer.Instance.plpPlayerData.itemGraveData[i]);
            }
            else
            {
                break;
            }
        }
        // Moved items leave the grave; what did not fit stays there, and InitMisc's grave check
        // sees a count of zero on the next floor load only once all are taken.
        PLPGameContainer.Instance.plpPlayerData.itemGraveData.RemoveAll(PLPGameContainer.Instance.plpPlayerData.itemData.Contains);
    }
    #endregion



    private bool BossTriggerLock()
    {
        // Returns true while any trap in allTrap with this organ id has isuse below 1; InitMisc
        // keeps the boss teleporter hidden while this holds. With two such traps, one at isuse 1
        // and one at 0, the result is still true.
        for (int i = 0; i < PLPGameContainer.Instance.allTrap.Count; i++)
        {
            if (PLPGameContainer.Instance.allTrap[i].trapData.OrganId == 15100001 && PLPGameContainer.Instance.allTrap[i].isuse < 1)
            {
                return true;
            }
        }
        return false;
    }

}
