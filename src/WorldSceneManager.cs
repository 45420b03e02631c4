/*
 * Builds the world map scene and streams terrain chunks in and out around the camera target on a
 * square grid. InitMov runs once at start. It picks the player's start position, preloads the
 * nearby chunks, creates the player unit and the UI, and only then sets init so that Update begins
 * streaming. Chunks pass from plpTerrainCre (being built), to plpTerrain (live), to plpTerrainDel
 * (waiting to be destroyed), and Update handles one chunk from each queue per frame. When the unit
 * steps onto a new piece, WorldUnitController calls back to change the weather effect and to show
 * or hide an exploration point's info.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;

using UnityEngine.UI;
using UnityEngine.EventSystems;

#region draw world map

public class WorldSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and used by WorldUnitController to reach the manager, so only one manager
    /// should be active.
    /// </summary>
    public static WorldSceneManager Instance;
    public WorldCameraController worldCameraController;
    public WorldUnitController unit;
    public List<PLPWorldAreaData> worldAreaData = new List<PLPWorldAreaData>();
    public List<WorldExplorPoint> explorPoint = new List<WorldExplorPoint>();
    public PLPWorldAreaData currworldAreaData;
    public Text txtweather;
    /// <summary>
    /// Index of the next entry in PLPWeatherData that TestChangeW applies; it wraps to 0.
    /// </summary>
    private int textw;
    public GameObject terrainRoot;
    /// <summary>
    /// Chunks that are fully built and shown; CreateFragsByPos moves them to plpTerrainDel once
    /// they fall outside the window.
    /// </summary>
    private List<WorldSceneFieldCreater> plpTerrain = new List<WorldSceneFieldCreater>();
    /// <summary>
    /// Chunks whose pieces are still being created; the chunk at position 0 is the one being built.
    /// </summary>
    private List<WorldSceneFieldCreater> plpTerrainCre = new List<WorldSceneFieldCreater>();
    private List<WorldSceneFieldCreater> plpTerrainDel = new List<WorldSceneFieldCreater>();
    /// <summary>
    /// Ids of cells whose terrain lookup returned null, so they are not looked up again.
    /// </summary>
    private HashSet<string> missingTerrain = new HashSet<string>();
    /// <summary>
    /// Half-width of the loaded window in grid cells along x; the window covers cx-showrange to
    /// cx+showrange.
    /// </summary>
    public int showrange = 1;
    /// <summary>
    /// The window along z runs from cz-showrangenear to cz+showrangefar, so the two sides may
    /// differ; with all three set to 1 it is a 3x3 block.
    /// </summary>
    public int showrangenear = 1;
    public int showrangefar = 1;
    /// <summary>
    /// Kept false until InitMov finishes, so Update streams nothing while the loading coroutine is
    /// building chunks itself.
    /// </summary>
    private bool init = false;
    public bool LoadDataSceneing = false;

    void Awake()
    {
        // The container is created before anything else because InitMov and Update read player
        // data from PLPGameContainer.Instance.
        PLPGameContainer.CreateInstance();
        Instance = this;
    }

    void Start()
    {
        Init();
        // Clicking the weather text steps through every weather entry in turn, using TestChangeW.
        PLPEventTriggerListener.Get(txtweather.gameObject).onClick = TestChangeW;
    }

    void Update()
    {
        // Each frame builds at most ten pieces of the first pending chunk, destroys at most one
        // dropped chunk, and then queues at most one new chunk, which spreads the loading cost
        // over many frames.
        if (!init) return;
        if(plpTerrainCre.Count>0)
        CreateTerrainObj(plpTerrainCre[0]);
        if(plpTerrainDel.Count>0)
        {
            DeleteTerrainObj(plpTerrainDel[0]);
            plpTerrainDel.RemoveAt(0);
        }
        // The camera target is followed, not the unit directly; after InitMov this is the unit,
        // because ResetCameraTargetObj points the camera at it.
        CreateFragsByPos(worldCameraController.cameraTarget.position);

        if (unit != null)
        {
            // Saved every frame so that, after a trip to an exploration scene, InitMov can put the
            // player back where they were.
            PLPGameContainer.Instance.playerPosTemp = unit.transform.position;
        }
	}

    private void DeleteTerrainObj(WorldSceneFieldCreater wolrdfield)
    {
        Destroy(wolrdfield.root);
    }

    /// <summary>
    /// Builds a chunk in steps of up to ten pieces per call, and wolrdfield.index records where the
    /// next call resumes. When no pieces are left it static-batches everything under root and moves
    /// the chunk from the create queue to the live list. A chunk with 25 pieces takes three frames,
    /// with 10, 10 and 5 pieces.
    /// </summary>
    private void CreateTerrainObj(WorldSceneFieldCreater wolrdfield)
    {
        if (wolrdfield.root == null)
        {
            // The root is named from the chunk's x and z values, for example "3_-1", which is the
            // same format as the id that CreateFragsByPos uses to look the chunk up.
            wolrdfield.root = new GameObject(string.Empty + wolrdfield.data.x + "_" + wolrdfield.data.z);
            wolrdfield.root.transform.parent = terrainRoot.transform;
        }
        for (int i = 0; i < 10; i++)
        {
            if (wolrdfield.index < wolrdfield.data.fs.Count)
            {
                CreateTerrainObj(wolrdfield.data.fs[wolrdfield.index], wolrdfield);
                wolrdfield.index++;
            }
            else
            {
                //loaded combine
                StaticBatchingUtility.Combine(wolrdfield.objs.ToArray(), wolrdfield.root);
                // Batching happens only after the last piece exists, because objects added later
                // would not be part of the combined batch.
                plpTerrainCre.Remove(wolrdfield);
                plpTerrain.Add(wolrdfield);
                break;
            }
        }
    }

    /// <summary>
    /// Same result as the stepped version, but every piece is created in one call; InitMov uses it
    /// during the loading screen, where a frame stall does not matter.
    /// </summary>
    private void CreateTerrainObjAll(WorldSceneFieldCreater wolrdfield)
    {
        if (wolrdfield.root == null)
        {
            wolrdfield.root = new GameObject(string.Empty + wolrdfield.data.x + "_" + wolrdfield.data.z);
            wolrdfield.root.transform.parent = terrainRoot.transform;
        }
        for (int i = 0; i < wolrdfield.data.fs.Count; i++)
        {
            CreateTerrainObj(wolrdfield.data.fs[i], wolrdfield);
        }
        StaticBatchingUtility.Combine(wolrdfield.objs.ToArray(), wolrdfield.root);
        plpTerrainCre.Remove(wolrdfield);
        plpTerrain.Add(wolrdfield);
    }

    /// <summary>
    /// Creates one terrain piece, loaded by the name that wf.n selects from the chunk's fn list. A
    /// null result is skipped, so that piece is never added to objs or batched.
    /// </summary>
    private void CreateTerrainObj(plwf wf,WorldSceneFieldCreater wolrdfield)
    {
        GameObject o = PLPResources.PLPWorldTerrainObj(wolrdfield.data.fn[wf.n]);
        if (o != null)
        {
            o.transform.parent = wolrdfield.root.transform;
            // Positions and scales are stored at ten times their size; for example, a stored x of
            // 125 is placed at 12.5. The rotation values are used directly as Euler degrees.
            o.transform.position = new Vector3(wf.x, wf.y, wf.z) * 0.1f;
            o.transform.eulerAngles = new Vector3(wf.ax, wf.ay, wf.az);
            o.transform.localScale = new Vector3(wf.sx, wf.sy, wf.sz) * 0.1f;
            // Only pieces with wf.a above -1 get a WorldFieldFrag with areaId and explorId.
            // WorldUnitController reads these values when the unit lands on the piece.
            if(wf.a>-1)
            {
                WorldFieldFrag wfs = o.GetComponent<WorldFieldFrag>();
                if (wfs == null)
                {
                    wfs = o.AddComponent<WorldFieldFrag>();
                }
                wfs.areaId = wf.a;
                wfs.explorId = wf.e;
            }
            wolrdfield.objs.Add(o);
        }
    }

    #region will be clear
    public void Init()
    {
        StartCoroutine(InitMov());
    }

    private IEnumerator InitMov()
    {
        // waitForCompletProc is the progress value of the loading screen, from 0 to 1, and it is
        // raised stage by stage below.
        SceneLoader.waitForCompletProc = 0;
        // On a first start the tables are still being copied when Start runs, so the map is built
        // once the game container reports them loaded.
        while (!PLPGameContainer.Instance.isReady)
        {
            yield return null;
        }
        worldCameraController = FindObjectOfType<WorldCameraController>();
        WorldAreaPoint[] WorldAreaPoints = FindObjectsOfType<WorldAreaPoint>();
        for (int i = 0; i < WorldAreaPoints.Length; i++)
        {
            WorldAreaPoints[i].Init();
            worldAreaData.Add(WorldAreaPoints[i].woldareadata);
        }
       
        #region 读取玩家坐标
        Vector3 playerunitPos = Vector3.zero;
        // A saved position needs at least three values, read as x, y and z; with none saved, the
        // ExplorPlayer object in the scene gives the start point.
        if (PLPGameContainer.Instance.plpPlayerData.unitPos.Count > 0)
        {
            List<float> unitpos = PLPGameContainer.Instance.plpPlayerData.unitPos;
            playerunitPos = new Vector3(unitpos[0], unitpos[1], unitpos[2]);
        }
        else
        {
            playerunitPos = GameObject.Find("ExplorPlayer").gameObject.transform.position;
        }

        #region 探索跳转数据判定
        // pLPExploAreaData is non-null after returning from an exploration. A stored playerPosTemp
        // with y above -1000 then replaces the saved position.
        if (PLPGameContainer.Instance.pLPExploAreaData != null)
        {
            if (PLPGameContainer.Instance.playerPosTemp.y > -1000f)
            {
                playerunitPos = PLPGameContainer.Instance.playerPosTemp;
            }
            //结果
            if (PLPGameContainer.Instance.explorResult == 1)
            {
                // When the result is 1, the player is placed at the "exit" child of the matching
                // exploration point; if several points match, the last one wins.
                for (int i = 0; i < explorPoint.Count; i++)
                {
                    if (PLPGameContainer.Instance.pLPExploAreaData.Id == explorPoint[i].explordata.Id)
                    {
                        Transform t = explorPoint[i].transform.FindChild("exit");
                        if (t != null)
                        {
                            playerunitPos = t.position;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
        //一开始的瞬间完成块
        SceneLoader.waitForCompletProc = 0.1f;
        #region add start four box
        // Each CreateFragsByPos call queues at most one chunk, so twenty frames can queue up to
        // twenty chunks, which is more than the nine cells of the default 3x3 window. Progress
        // goes from 0.1 up to about 0.4.
        for (int i = 0; i < 20; i++)
        {
            CreateFragsByPos(playerunitPos);
            SceneLoader.waitForCompletProc += 0.015000001f;
            yield return null;
        }
        #endregion
        #region test sys proc show
        SceneLoader.waitForCompletProc = 0.4f;
        // Max with 1 avoids dividing by zero when nothing was queued. With 11 queued chunks, each
        // built chunk adds 0.05, so progress goes from 0.4 to 0.95.
        int index = Mathf.Max(1, plpTerrainCre.Count);
        while (plpTerrainCre.Count > 0)
        {
            CreateTerrainObjAll(plpTerrainCre[0]);
            SceneLoader.waitForCompletProc += 0.55f/ index;
            yield return null;
        }
        #endregion
        #region unit created
        SceneLoader.waitForCompletProc = 0.95f;
        // A new unit replaces the ExplorPlayer object. It copies that object's rotation and scale,
        // starts at the chosen position, and becomes the camera target.
        if (unit == null)
        {
            GameObject po = GameObject.Find("ExplorPlayer").gameObject;
            GameObject temp = PLPResources.PLPGetExplorPlayer("PLPPlayerUnit");
            temp.transform.position = playerunitPos;
            temp.transform.rotation = po.transform.rotation;
            temp.transform.localScale = po.transform.localScale;
            unit = temp.AddComponent<WorldUnitController>();
            unit.plpUnitMove.speed = 1.5f;
            worldCameraController.ResetCameraTargetObj(unit.transform);
            Camera2Face cam = temp.GetComponentInChildren<Camera2Face>();
            cam.debugv = new Vector3(0.98f,-0.15f, 0);
            cam.debugv2 = new Vector3(0, 0.15f, 0);
            Destroy(po);
        }
        #endregion
        #region ui created
        SceneLoader.waitForCompletProc = 0.9f;
        WorldUIController.Instance.Init();
        SceneLoader.waitForCompletProc = 1f;
        #endregion
        // Clearing waitForComplet ends the loading wait. One more frame passes before init is set,
        // and only then does Update start streaming.
        SceneLoader.waitForComplet = false;
        yield return null;
        #region all creat over
        init = true;
        PLPGameContainer.Instance.ShowTaskMesByType(5);
        #endregion
    }
    #endregion
    #region -- create rectange fragment --

    /// <summary>
    /// Turns a world position into a grid cell of 5 units. Chunks outside the window are moved to
    /// the delete queue, and at most one missing cell is looked up per call. Example: x=12.6, z=-7
    /// gives cx=RoundToInt(2.52)=3 and cz=RoundToInt(-1.4)=-1. With ranges of 1, the kept cells are
    /// x 2..4 and z -2..0, and a chunk at z=1 is dropped because 1-(-1)=2 is more than
    /// showrangefar.
    /// </summary>
    public void CreateFragsByPos(Vector3 unitpos)
    {
        float boxsize = 5;
        LoadDataSceneing = true;
        int cx = Mathf.RoundToInt(unitpos.x / boxsize);
        int cz = Mathf.RoundToInt(unitpos.z / boxsize);
        for (int i = 0; i < plpTerrain.Count; i++)
        {
            if (Mathf.Abs(plpTerrain[i].data.x - cx) > showrange || plpTerrain[i].data.z - cz > showrangefar || plpTerrain[i].data.z - cz < -showrangenear)
            {
                plpTerrainDel.Add(plpTerrain[i]);
                plpTerrain.RemoveAt(i);
                // Decrementing i after RemoveAt means the element that moved into this slot is
                // checked next and not skipped.
                i--;
            }
        }
        // A cell counts as present if it is live or already queued, so the same chunk is never
        // queued twice.
        bool boo = false;
        //unloaded
        for (int ix = cx - showrange; ix <= cx + showrange; ix++)
        {
            for (int iz = cz - showrangenear; iz <= cz + showrangefar; iz++)
            {
                bool b = false;
                foreach (WorldSceneFieldCreater wfc in plpTerrain)
                {
                    if (wfc.data.x == ix && wfc.data.z == iz)
                    {
                        b = true;
                        break;
                    }
                }
                if(!b)
                {
                    foreach (WorldSceneFieldCreater wfc in plpTerrainCre)
                    {
                        if (wfc.data.x == ix && wfc.data.z == iz)
                        {
                            b = true;
                            break;
                        }
                    }
                }
                if (!b)
                {
                    // The chunk id is "x_z", for example "3_-1". Scanning stops after the first
                    // missing cell that has data; a cell whose lookup returns null is remembered
                    // and skipped.
                    string id = string.Empty + ix + "_" + iz;
                    if (missingTerrain.Contains(id)) continue;
                    plpw w = PLPResources.GetWorldTerrainById(id);
                    if (w != null)
                    {
                        plpTerrainCre.Add(new WorldSceneFieldCreater(w));
                        boo = true;
                        break;
                    }
                    missingTerrain.Add(id);
                }
            }
            if (boo) break;
        }
        LoadDataSceneing = false;
    }

    #endregion

    public void UnitChangeFrag()
    {
    }

    public void ExplorArea_Enter(PLPExploAreaData area)
    {
        PLPGameContainer.Instance.CreateExplorAreaMap(area);
        SceneLoader.LoadLevel("ExplorSceneLoader", ExplorArea_Enter_Succeed);
        SceneLoader.waitForComplet = true;
    }

    public void ExplorArea_Enter_Succeed()
    {

    }

    /// <summary>
    /// Applies the weather at index textw and then advances it; with three entries it applies 0, 1,
    /// 2, 0, and so on.
    /// </summary>
    public void TestChangeW(GameObject o)
    {
        PLPWorldAreaData w = new PLPWorldAreaData();
        w.CurrWeatherData = PLPVersionContainer.Instance.PLPWeatherData[textw];
        ChangeCurrWeather(w);
        textw++;
        if (textw >= PLPVersionContainer.Instance.PLPWeatherData.Count)
        {
            textw = 0;
        }
    }

    /// <summary>
    /// The UI is updated before the null check, so a null area also clears the area info; a null
    /// area then stops all weather and nothing else is done. The weather child of the main camera
    /// and the unit must both exist.
    /// </summary>
    public void ChangeCurrWeather(PLPWorldAreaData data)
    {
        currworldAreaData = data;
        WorldUIController.Instance.worldUiPanelMain.ChangeAreaInfo(data);
        if (data == null)
        {
            StopWeather();
            return;
        }
        // Destroy takes effect only at the end of the frame, so childCount stays the same during
        // this loop and every old effect is removed.
        for (int i = 0; i < worldCameraController.mainCa.transform.FindChild("weather").childCount; i++)
        {
            Destroy(worldCameraController.mainCa.transform.FindChild("weather").GetChild(i).gameObject);
        }
        GameObject o = PLPResources.PLPToolObj(data.CurrWeatherData.SrcFx);
        if (o != null)
        {
            o.transform.parent = worldCameraController.mainCa.transform.FindChild("weather");
            o.name = "srcfx";
            o.transform.localPosition = Vector3.zero;
            o.transform.localRotation = Quaternion.identity;
            o.transform.localScale = Vector3.one;
        }
        // Any effect named "objfx" on the unit is removed whenever the weather changes.
        if (unit.transform.FindChild("objfx") != null)
        {
            Destroy(unit.transform.FindChild("objfx").gameObject);
        }
    }

    private void StopWeather()
    {
        for (int i = 0; i < worldCameraController.mainCa.transform.FindChild("weather").childCount; i++)
        {
            Destroy(worldCameraController.mainCa.transform.FindChild("weather").GetChild(i).gameObject);
        }
        if (unit.transform.FindChild("objfx") != null)
        {
            Destroy(unit.transform.FindChild("objfx").gameObject);
        }
    }

    //探索地点
    public void ShowRegionInfo(int explorid)
    {
        // Every exploration point with a matching id is handled. Ids above 14900000 go to the home
        // panel with no condition check, and all others show region info only if
        // ExplorAreaCondition passes.
        for (int i = 0; i < explorPoint.Count; i++)
        {
            if(explorPoint[i].explordata.Id == explorid)
            {
                if (explorid > 14900000)
                {
                    WorldUIController.Instance.worldUiPanelMain.ShowHomeInfo(explorPoint[i].transform.FindChild("ui"), explorPoint[i].explordata);
                }
                else if (ExplorAreaCondition(explorPoint[i].explordata))
                {
                    WorldUIController.Instance.worldUiPanelMain.ShowRegionInfo(explorPoint[i].transform.FindChild("ui"),explorPoint[i].explordata);
                }
            }
        } 
    }
    /// <summary>
    /// Both panels are hidden, because it is not tracked which of the two is showing.
    /// </summary>
    public void HideRegionInfo()
    {
        WorldUIController.Instance.worldUiPanelMain.HideHomeInfo();
        WorldUIController.Instance.worldUiPanelMain.HideRegionInfo();
    }

    //探索地点开放需求,天气，时间，需要宠物，通关探索
    private bool ExplorAreaCondition(PLPExploAreaData explordata)
    {
        //天气
        if (explordata.ConditionWeath.Count > 0 && (currworldAreaData == null || !explordata.ConditionWeath.Contains(currworldAreaData.CurrWeatherData.Id)))
            return false;
        //时间
        DateTime t = PLPGameContainer.Instance.GetCurrentTime();
        // An empty ConditionTime list allows any time. Otherwise the current time must pass
        // TimeCondition for at least one entry, using that entry's first two values as its range.
        bool timeboo = false;
        if (explordata.ConditionTime.Count == 0)
            timeboo = true;
        foreach (List<DateTime> ts in explordata.ConditionTime)
        {
            if (PLPTools.TimeCondition(t, ts[0], ts[1]))
            {
                timeboo = true;
                break;
            }
        }
        if (!timeboo)
            return false;
        //需求宠物
        bool petsbool = false;
        // An empty ConditionPet list passes. Otherwise any required pet owned in petsBattle or in
        // petsStorage is enough.
        if (explordata.ConditionPet.Count == 0)
            petsbool = true;
        foreach (PLPPetData pet in PLPGameContainer.Instance.plpPlayerData.petsBattle)
        {
            if (explordata.ConditionPet.Contains(pet.Id))
            {
                petsbool = true;
                break;
            }
        }
        foreach (PLPPetData pet in PLPGameContainer.Instance.plpPlayerData.petsStorage)
        {
            if (explordata.ConditionPet.Contains(pet.Id))
            {
                petsbool = true;
                break;
            }
        }
        if (!petsbool)
            return false;
        //完成前置探索
        foreach (int i in explordata.ConditionPreExplor)
        {
            // Every id in ConditionPreExplor must match an itemId in plpBookData, and one missing
            // id fails the check. An empty list passes.
            bool itemboo = false;
            foreach (PLPBookItemData it in PLPGameContainer.Instance.plpBookData)
            {
                if (it.itemId == i)
                {
                    itemboo = true;
                    break;
                }
            }
            if (!itemboo)
                return false;
        }
        // Reached only when the weather, time, pet and prior-exploration checks all pass; the
        // weather check fails when currworldAreaData is null and ConditionWeath is not empty.
        return true;
    }
}

/// <summary>
/// Holds the build state of one chunk: its data, the pieces created so far, its root object, and
/// index, the next entry in data.fs to create.
/// </summary>
public class WorldSceneFieldCreater
{
    public plpw data;
    public List<GameObject> objs;
    public GameObject root;
    public int index;

    public WorldSceneFieldCreater(plpw data1)
    {
        data = data1;
        objs = new List<GameObject>();
    }

    public void CreateFiled()
    {
    }
}

#endregion

#region unit controller

/// <summary>
/// The player's unit on the world map. It remembers the area id and the exploration id of the piece
/// it stands on, and tells the manager when either one changes.
/// </summary>
public class WorldUnitController : PLPUnitController
{
    public int atAreaId = 0;
    public int atExplorId = 0;

    /// <summary>
    /// The movement and animator components are added before base.Awake, so that they already exist
    /// when it runs; one already on the object is not added again.
    /// </summary>
    public override void Awake()
    {
        if (gameObject.GetComponent<WorldUnitMove>() == null)
        {
            gameObject.AddComponent<WorldUnitMove>();
        }
        if (gameObject.GetComponent<WorldUnitAnimator>() == null)
        {
            gameObject.AddComponent<WorldUnitAnimator>();
        }
        base.Awake();
    }

    public override void ChangLandObj(GameObject o)
    {
        base.ChangLandObj(o);
        // The position is saved on every landing change, and the weather and region checks follow
        // from that.
        PLPGameContainer.Instance.plpPlayerData.SetUnitPos(transform, -1);
        //change current weather
        if (fragNow == null)
        {
            // Having no piece underfoot sets both ids to -1, so landing on any piece afterwards
            // counts as a change.
            atAreaId = -1;
            atExplorId = -1;
        }
        else
        {
            // fragNow must be a WorldFieldFrag here; otherwise the cast throws.
            WorldFieldFrag wff = (WorldFieldFrag)fragNow;
            // Ids are compared before they are stored, so ChangeArea and ChangeExplor run only
            // when a value actually changes.
            if (atAreaId != wff.areaId)
            {
                ChangeArea(wff.areaId);
            }
            if (atExplorId != wff.explorId)
            {
                ChangeExplor(wff.explorId);
            }
            atAreaId = wff.areaId;
            atExplorId = wff.explorId;
        }
        WorldSceneManager.Instance.UnitChangeFrag();
    }
    /// <summary>
    /// change current enter id
    /// </summary>
    private void ChangeArea(int id)
    {
        // If no area data is found, null is passed on, and ChangeCurrWeather then stops the
        // weather effects.
        PLPWorldAreaData data = PLPGameContainer.Instance.versionContainer.GetWorldAreaDataById(id);
        WorldSceneManager.Instance.ChangeCurrWeather(data);
        //save last of test
        PLPGameContainer.Instance.currWorldAreaData = data;
    }
    /// <summary>
    /// change current enter id
    /// </summary>
    private void ChangeExplor(int id)
    {
        // A known exploration id shows that point's info, and any other id (including -1) hides
        // both info panels.
        PLPExploAreaData data = PLPGameContainer.Instance.versionContainer.GetExplorAreaDataById(id);
        if (data != null)
        {
            //show
            WorldSceneManager.Instance.ShowRegionInfo(id);
        }
        else
        {
            //close
            WorldSceneManager.Instance.HideRegionInfo();
        }
    }
}

#endregion

#region Battle debug real test

/// <summary>
/// Creates the game container and then starts the debug mode of the BattleSceneManager in a child
/// object.
/// </summary>
public class BattleShowSkill : MonoBehaviour
{
    void Awake()
    {
        PLPGameContainer.CreateInstance();
        BattleSceneManager battlesm = GetComponentInChildren<BattleSceneManager>();
        battlesm.Debug();
    }
}

#endregion

#region explor scene init

public class DebugBattle : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(startmov());
    }

    /// <summary>
    /// Loads the battle scene on top of the current one and reports its progress to the loading
    /// screen. After three more frames it calls BattleStart.
    /// </summary>
    private IEnumerator startmov()
    {
        AsyncOperation loaderproce = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(BattleSceneManager.Instance.BattleSceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!loaderproce.isDone)
        {
            SceneLoader.waitForCompletProc = loaderproce.progress;
            yield return null;
        }
        yield return null;
        yield return null;
        yield return null;
        BattleSceneManager.Instance.BattleStart();
    }

    void Update()
    {
    }
}
#endregion

#region battle clean may rename explortest
/// <summary>
/// Creates the exploration map for areaid directly, so an exploration scene can run without coming
/// from the world map.
/// </summary>
public class ExplorSceneTest:MonoBehaviour
{
    public int areaid = 14000000;

    void Awake()
    {
        PLPGameContainer.CreateInstance();
        PLPGameContainer.Instance.CreateExplorAreaMap(areaid);
    }
	void Start ()
	{
	}
	
	void Update ()
	{
        // Applies weather 36000000 whenever the exploration manager exists but has no weather yet.
        if (ExplorSceneManager.Instance != null && ExplorSceneManager.Instance.currWeatherData == null)
        {
            ExplorSceneManager.Instance.currWeatherData = PLPVersionContainer.Instance.GetWeatherDataById(36000000);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
        // Setting explorResult to 2 and not 1 means that WorldSceneManager.InitMov will not move
        // the player to the point's exit on return.
        if (Input.GetKeyDown(KeyCode.R))
        {
            PLPGameContainer.Instance.explorResult = 2;
            ExplorSceneManager.Instance.GotoWorld(null);
        }
        //TestAwardMov
        if (Input.GetKeyDown(KeyCode.A))
        {
            // The A key shows the battle result panel with three pet experience entries and six
            // copies of item 27020004. Each copy has the values 12500001 and 2 in Attr, which are
            // also written back into the item entity as a string.
            List<PanelBattle_BattleResult_PetGain> exp = new List<PanelBattle_BattleResult_PetGain>();
            PanelBattle_BattleResult_PetGain t1 = new PanelBattle_BattleResult_PetGain();
            t1.name = "小丁丁";
            t1.exp = 100;
            t1.left = 12;
            exp.Add(t1);
            t1 = new PanelBattle_BattleResult_PetGain();
            t1.name = "嘉园大厦";
            t1.exp = 100;
            t1.left = 12;
            t1.lv = 93;
            t1.lvup = true;
            exp.Add(t1);
            t1 = new PanelBattle_BattleResult_PetGain();
            t1.name = "反馈结果";
            t1.exp = 100;
            t1.left = 12;
            exp.Add(t1);
            List<PLPItemData> items = new List<PLPItemData>();
            PLPItemData i1 = new PLPItemData();
            PLPItemDataEntity d = PLPGameContainer.Instance.versionContainer.GetItemDataEntityById(27020004);
            i1.Init(d);
            i1.Num = 1;
            i1.Attr.Add(12500001);
            i1.Attr.Add(2);
            d.Attr = PLPTools.int2str(i1.Attr);
            items.Add(i1);
            i1 = new PLPItemData();
            d = PLPGameContainer.Instance.versionContainer.GetItemDataEntityById(27020004);
            i1.Init(d);
            i1.Num = 1;
            i1.Attr.Add(12500001);
            i1.Attr.Add(2);
            d.Attr = PLPTools.int2str(i1.Attr);
            items.Add(i1);
            i1 = new PLPItemData();
            d = PLPGameContainer.Instance.versionContainer.GetItemDataEntityById(27020004);
            i1.Init(d);
            i1.Num = 1;
            i1.Attr.Add(12500001);
            i1.Attr.Add(2);
            d.Attr = PLPTools.int2str(i1.Attr);
            items.Add(i1);
            i1 = new PLPItemData();
            d = PLPGameContainer.Instance.versionContainer.GetItemDataEntityById(27020004);
            i1.Init(d);
            i1.Num = 1;
            i1.Attr.Add(12500001);
            i1.Attr.Add(2);
            d.Attr = PLPTools.int2str(i1.Attr);
            items.Add(i1);
            i1 = new PLPItemData();
            d = PLPGameContainer.Instance.versionContainer.GetItemDataEntityById(27020004);
            i1.Init(d);
            i1.Num = 1;
            i1.Attr.Add(12500001);
            i1.Attr.Add(2);
            d.Attr = PLPTools.int2str(i1.Attr);
            items.Add(i1);
            i1 = new PLPItemData();
            d = PLPGameContainer.Instance.versionContainer.GetItemDataEntityById(27020004);
            i1.Init(d);
            i1.Num = 1;
            i1.Attr.Add(12500001);
            i1.Attr.Add(2);
            d.Attr = PLPTools.int2str(i1.Attr);
            items.Add(i1);
            // The panel is stretched to fill the exploration UI, with anchors from 0 to 1 and a
            // size delta of zero.
            RectTransform r = PLPResources.PLPUIObj("PanelBattle_BattleResult");
            r.SetParent(ExplorSceneManager.Instance.explorUIContoller.transform);
            r.localScale = Vector3.one;
            r.anchorMin = Vector2.zero;
            r.anchorMax = Vector2.one;
            r.localPosition = Vector3.zero;
            r.sizeDelta = Vector2.zero;
            r.GetComponent<PanelBattle_BattleResult>().goldNum = 0;
            r.GetComponent<PanelBattle_BattleResult>().ShowRealut(2,exp, items);
        }
    }
}
#endregion

#region button script plan
public class test1 : TestTT
{
    public delegate void TestDelegate();

    public Image testImg;
    public Text txt;
    public TestDelegate testd1;
    public Transform tar;
    public ScrollRect scrollrect;
    public GameObject obj1;
    //swap
    public GameObject obj2;
    public Vector3 vec;
    public Toggle toggle1;

    public void Click_debug()
    {
        PanelPublic_StorageOperate.ShowPanel();
    }

    public void Click_debug1()
    {
        PLPPetData p = new PLPPetData();
        p.Init(PLPVersionContainer.Instance.PLPUnitData[UnityEngine.Random.Range(0, PLPVersionContainer.Instance.PLPUnitData.Count)].dataEntity, UnityEngine.Random.Range(1, 15));
        PLPGameContainer.Instance.plpPlayerData.petsStorage.Add(p);
    }

    /// <summary>
    /// Counts the text down from 999 to 500, one step per frame, over 500 frames.
    /// </summary>
    IEnumerator TextMov()
    {
        txt.text = string.Empty + (999);
        int end = 500;
        for (int i = 0; i <= end-1; i++)
        {
            txt.text = string.Empty + (999-i);
            yield return null;
        }
    }

    public void ChangeVa(bool boo)
    {
        if (boo && toggle1.isOn) 
        {
            print("重复点");
        }
    }


    /// <summary>
    /// An Int32 array of length 5 is created through reflection.
    /// </summary>
    public Array arra = Array.CreateInstance(Type.GetType("System.Int32"), 5);
    //test sort and pub for battle
    void Start()
    {
        // The list grows while it is being looped over. i=0 adds 101, i=1 adds 100, and after that
        // count is no longer positive. Since aa.Count is read again on every pass, the loop prints
        // 10, 1, 3, 5, 101, 100.
        List<int> aa = new List<int>{10,1,3,5};
        int count = 3;
        for (int i = 0; i < aa.Count; i++)
        {
            count--;
            if (count > 0)
            {
                aa.Add(99 + count);
            }
            print(aa[i]);
        }
    }

    //maopao
    private int[] Sort_MaoPao(int[] data)
    {
        // Sorts the array in place using adjacent swaps and returns the same array. Each pass
        // moves the largest remaining value to the end, so {3,1,2} becomes {1,2,3} after the first
        // pass.
        DateTime t = DateTime.Now;
        int length = data.Length;
        for (int i = 0; i < length - 1; i++)
        {
            for (int j = 0; j < length - 1 - i; j++)
            {
                if (data[j] > data[j + 1])
                {
                    int temp = data[j + 1];
                    data[j + 1] = data[j];
                    data[j] = temp;
                }
            }
        }
        // Milliseconds is only the millisecond part of the TimeSpan, from 0 to 999, and not the
        // total time taken.
        print((DateTime.Now - t).Milliseconds);
        return data;
    }

    void Update()
    {
    }

    private void PressEggItem(GameObject o)
    {
        StartCoroutine(PressEggItemMov(o));
    }

    /// <summary>
    /// Runs while the mouse button is held. Moving more than one pixel cancels; on the 20th held
    /// frame the marker tar is placed on the egg and shown. tar is always hidden when the loop
    /// ends.
    /// </summary>
    private IEnumerator PressEggItemMov(GameObject egg)
    {
        int t = 0;
        Vector3 start = Input.mousePosition;
        while (Input.GetMouseButton(0))
        {
            print((Input.mousePosition - start).magnitude);
            if ((Input.mousePosition - start).magnitude > 1f)
                break;
            t++;
            if (t == 20)
            {
                tar.localPosition = egg.transform.localPosition;
                tar.gameObject.SetActive(true);
            }
            yield return null;
        }
        tar.gameObject.SetActive(false);
    }

    public override void TestEnd()
    {
        print("end----");
    }

    public void TDown(GameObject o)
    {
    print(o.name);
    }

    public void cllick1(GameObject o)
    {
        print(o.name);
    }

    public void drag1(GameObject o)
    {
        // Sends a new pointer event to the scroll view, without any position data, as if a drag
        // had happened.
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        scrollrect.OnDrag(pointer);
    }

    public void drag2(GameObject o)
    {
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        scrollrect.OnBeginDrag(pointer);
    }

    //测试委托+引用
    void D1(BattleUnitDamage str)
    {
        str.Num = 50;
        print(str.Num);
    }
    void D2(BattleUnitDamage str)
    {
        str.Num = 500;
        print(str.Num);
    }

    List<PLPItemDataEntity> PLPItemDataEntity = new List<PLPItemDataEntity>();

    /// <summary>
    /// A "PLPItemData.txt" file is used when it exists; otherwise the item list is read from the
    /// PLPItemData text resource. Json.NET parses either one into a list of entities.
    /// </summary>
    public void UpdataItemData()
    {
        if (!PLPResources.ExistFile("PLPItemData.txt"))
        {
            PLPItemDataEntity = JsonConvert.DeserializeObject<List<PLPItemDataEntity>>(PLPResources.PLPText("PLPItemData"));
        }
        else
        {
            PLPItemDataEntity = JsonConvert.DeserializeObject<List<PLPItemDataEntity>>(PLPResources.GetText("PLPItemData.txt"));
        }
    }

}

public class TestTT : MonoBehaviour
{
    public test1 tt;

    void Start()
    {
        print("start");
    }
    public void Init()
    {
        print("init");
    }
    public virtual void TestEnd()
    {
        print("testend");
    }

    /// <summary>
    /// Cancelling calls TestEnd, which is virtual, so on a test1 it runs test1's override.
    /// </summary>
    public virtual void TestCanel()
    {
        TestEnd();
    }
}
#endregion


#region debug city input npc

/// <summary>
/// Debug keys for the city scene: A starts a battle against monsterIds at level lvmonster, and S
/// opens an NPC dialog.
/// </summary>
public class debuginputcity: MonoBehaviour
{
    public int lvmonster = 1;

    private GameObject o;
    private float ti;

    public List<int> monsterIds;

    void Start()
    {
        // These lists are built but never passed anywhere; only ti is printed.
        List<int> enemyids = new List<int>();
        enemyids.Add(27000012);
        enemyids.Add(2);
        enemyids.Add(28000000);
        enemyids.Add(3);
        List<List<int>> enemyids1 = new List<List<int>>();
        enemyids1.Add(enemyids);
        enemyids1.Add(enemyids);
        enemyids1.Add(enemyids);
        print(string.Empty + ti);
    }

    void Update()
    {
        //for test
        if (Input.GetKeyUp(KeyCode.A))
        {
            // Builds an enemy point where the city unit currently stands, with its minimum and
            // maximum level both set to lvmonster, so all enemies share one level.
            print("debug :city to battle");
            ExplorEnemyPointEntity monster = new ExplorEnemyPointEntity();
            monster.floorId = 0;
            monster.thisIndex = PLPTools.int2str(new List<int> { CitySceneManager.Instance.unit.fragNow.x, CitySceneManager.Instance.unit.fragNow.y, CitySceneManager.Instance.unit.fragNow.z });
            monster.enemyLevelMin = lvmonster;
            monster.enemyLevelMax = lvmonster;
            monster.pointtype = 0;
            monster.enmeyIDList = monsterIds;
            CitySceneManager.Instance.currExplorEnemy = GetComponent<ExplorEnemyPoint>();
            // An ExplorEnemyPoint already on this object is reused; otherwise one is added, so
            // repeated presses never stack components.
            if (CitySceneManager.Instance.currExplorEnemy == null) CitySceneManager.Instance.currExplorEnemy = gameObject.AddComponent<ExplorEnemyPoint>();
            CitySceneManager.Instance.currExplorEnemy.EnemyData(monster);
            CitySceneManager.Instance.BattleScene_Start();
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            PanelCity_NPCDialog.ShowPanel();
            PanelCity_NPCDialog.Instance.InitScenar("asdasdasdas", "看V吗", new List<string>(), new List<string> { "99999999", "12100001" });
        }
    }

}
#endregion
