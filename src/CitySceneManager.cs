/*
 * Coordinates the city hub scene as a singleton. Awake picks the city from the shared game
 * container, or falls back to a fixed area and the inspector scene name, and starts LoadLevel.
 * LoadLevel loads that city scene and the battle scene additively, parks the battle root in a
 * hidden container and then calls Init. Init spawns the player unit, hands the scene camera to the
 * camera controller, chooses the spawn position, places teleporters and applies weather.
 * BattleScene_Start and InitFromBattleScene switch between the city objects and the battle
 * container, guarded by SceneEnd so a battle cannot start twice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// 城市场景管理
/// </summary>
public class CitySceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; townsfolk and teleporters reach the player unit and the travel prompt through
    /// it.
    /// </summary>
    public static CitySceneManager Instance;

    /// <summary>
    /// 当前城市名
    /// </summary>
    public string citySceneName;

   
    public CityCameraController cityCameraController;

    /// <summary>
    /// 当前控制单位
    /// </summary>
    public CityUnitController unit;

    /// <summary>
    /// 是否出生在城市
    /// </summary>
    public bool bornHome;

    public Camera playerCam;
    /// <summary>
    /// False while scenes load; set true as the last step of Init.
    /// </summary>
    public bool isReady;

    /// <summary>
    /// 战斗场景组
    /// </summary>
    public GameObject battleSceneContainer;

    /// <summary>
    /// Enemy data for the pending battle; set by the entity overload of BattleScene_Start and
    /// cleared on return.
    /// </summary>
    public ExplorEnemyPoint currExplorEnemy;

    private GameObject battlestartFx;

    /// <summary>
    /// 城市传送门
    /// </summary>
    public List<CityExplorTeleport> cityTeleports = new List<CityExplorTeleport>();

    /// <summary>
    /// 战斗场景名称
    /// </summary>
    public string battleSceneName = "BattleLevel01_03";

    void Awake()
    {
        // The game container is created before anything reads its city data.
        PLPGameContainer.CreateInstance();

        Instance = this;
        cityCameraController = FindObjectOfType<CityCameraController>();
        StartCoroutine(ChooseCity());
    }

    /// <summary>
    /// On a first start the tables are still being copied when Awake runs, so the city is chosen
    /// once the game container reports them loaded.
    /// </summary>
    IEnumerator ChooseCity()
    {
        while (!PLPGameContainer.Instance.isReady)
        {
            yield return null;
        }

        // With cityData already set, the scene name comes from its first SceneName entry and
        // bornHome is false, letting InitMisc place the unit on the scene's target point.
        if (PLPGameContainer.Instance.cityData != null)
        {
            bornHome = false;
            citySceneName = PLPGameContainer.Instance.cityData.SceneName[0];

            StartCoroutine(LoadLevel(citySceneName));
        }
        else
        {
            // Without cityData, a fixed area id fills cityData and the world area, but the scene
            // loaded is whatever citySceneName holds on the component.
            bornHome = true;
            PLPGameContainer.Instance.cityData = PLPVersionContainer.Instance.GetExplorAreaDataById(14900001);
            PLPGameContainer.Instance.currWorldAreaData = PLPVersionContainer.Instance.GetWorldAreaDataByExplorId(14900001);

            StartCoroutine(LoadLevel(citySceneName));
        }
    }

    void Start()
    {
        
    }

    void Update()
    {

    }

    #region 初始化

    public void ChangeCurrWeather(PLPWeatherData data)
    {
        // The UI is updated even for null data; only the effect swap is skipped.
        print(data == null ? null : data.Name);
        CityUIController.Instance.cityMain.ChangeWeatherInfo(data);
        if (data == null)
        {
            return;
        }
        // Clears old effects under the camera's weather child; Destroy is deferred to the end of
        // the frame, so childCount does not shrink while the loop runs.
        for (int i = 0; i < cityCameraController.mainCa.transform.FindChild("weather").childCount; i++)
        {
            Destroy(cityCameraController.mainCa.transform.FindChild("weather").GetChild(i).gameObject);
        }
        GameObject srcfx;

        srcfx = PLPResources.PLPToolObj(data.SrcFx);
        if (srcfx != null)
        {
            srcfx.transform.parent = cityCameraController.mainCa.transform.FindChild("weather");
            srcfx.name = "srcfx";
            srcfx.transform.localPosition = Vector3.zero;
            srcfx.transform.localRotation = Quaternion.identity;
            srcfx.transform.localScale = Vector3.one;
        }

        // Any objfx child on the unit and the camera's old lightstr are removed before the new
        // light effect is added to the camera as lightstr.
        if (unit.transform.FindChild("objfx") != null)
        {

            Destroy(unit.transform.FindChild("objfx").gameObject);
        }
        if (cityCameraController.mainCa.transform.FindChild("lightstr") != null)
        {
            Destroy(cityCameraController.mainCa.transform.FindChild("lightstr").gameObject);
        }


        GameObject objfx;

        objfx = PLPResources.PLPToolObj(data.LightStr);
        if (objfx != null)
        {
            objfx.transform.parent = cityCameraController.mainCa.transform;
            objfx.name = "lightstr";
            objfx.transform.localPosition = Vector3.zero;
            objfx.transform.localRotation = Quaternion.identity;
            objfx.transform.localScale = Vector3.one;
        }

    }

    IEnumerator LoadLevel(string levelname)
    {
        isReady = false;
        float total = 100f;
        // Additive loading keeps this manager's own scene loaded; SceneLoader reads the two static
        // fields to show progress.
        AsyncOperation loaderproce = SceneManager.LoadSceneAsync(levelname,LoadSceneMode.Additive);
        while(!loaderproce.isDone)
        {
            SceneLoader.waitForComplet = true;
            SceneLoader.waitForCompletProc = loaderproce.progress;
            yield return null;
        }
        
        battleSceneContainer.gameObject.SetActive(true);
        loaderproce = SceneManager.LoadSceneAsync(battleSceneName, LoadSceneMode.Additive);

        while (!loaderproce.isDone)
        {
            // Maps the battle load into the last tenth of the bar: with total 100, progress 0.5
            // gives (5 + 90) / 100 = 0.95.
            SceneLoader.waitForCompletProc = (loaderproce.progress * 10 + 90) / total;
            yield return null;
        }
        // Once loaded, the battle root named BattleScene is set to the BattleScene layer and
        // parented to the container. The container is lowered to y -1000 and, after a frame,
        // deactivated until a battle starts.
        BattleSceneManager.Instance.SetCameraPos();
        GameObject o = GameObject.Find("BattleScene");
        PLPTools.SetObjLayer(o, "BattleScene");
        o.transform.parent = battleSceneContainer.transform;
        battleSceneContainer.transform.position = new Vector3(0,-1000,0);
        yield return null;
        battleSceneContainer.SetActive(false);
        
        // Loading is reported finished one frame before Init runs.
        SceneLoader.waitForComplet = false;
        yield return null;
        
        Init();
    }

    public void Init()
    {

        // The player unit object comes from resources and gains a CityUnitController, whose Awake
        // adds the move and animator components.
        unit = PLPResources.PLPGetExplorPlayer("PLPPlayerUnit").AddComponent<CityUnitController>();

        playerCam = unit.GetComponentInChildren<Camera2Face>().playerCam;
        
        
        CityUIController.Instance.Init();
        cityCameraController.inGesture = true;

        // Main Camera comes from the loaded city scene; its transform and target child set up the
        // camera controller, and it is destroyed below.
        Transform tempmainCamera = GameObject.Find("Main Camera").transform;
        if (tempmainCamera != null)
        {//摄像机跟随
            cityCameraController.Initialize(tempmainCamera, tempmainCamera.FindChild("target"));

            // A return point other than (0,-10000,0) wins. The unit is placed there, bornHome is
            // set so InitMisc will not move it, and the point is reset to (0,-10000,0) so it
            // applies only once.
            if (PLPGameContainer.Instance.CityToExplorPoint != new Vector3(0, -10000, 0))
            {//回城行为
                
                unit.transform.position = PLPGameContainer.Instance.CityToExplorPoint;
                bornHome = true;
                PLPGameContainer.Instance.CityToExplorPoint = new Vector3(0, -10000, 0);
            }
            else
            {//切换城市行为
                // Otherwise the unit starts at the camera target, replaced by the saved city
                // position when explorAreaId is above 14900000; InitMisc may still override both
                // when bornHome is false.
                unit.transform.position = cityCameraController.cameraTarget.position;
                //加载记录点
                //角色进入记录点
                if (PLPGameContainer.Instance.plpPlayerData.explorAreaId > 14900000)
                {
                    unit.transform.position = new Vector3(PLPGameContainer.Instance.plpPlayerData.unitPosCity[0],
                                                         PLPGameContainer.Instance.plpPlayerData.unitPosCity[1],
                                                         PLPGameContainer.Instance.plpPlayerData.unitPosCity[2]);

                }
            }
            
            

        }
        // The camera now follows the unit, so the scene's own camera is no longer needed.
        cityCameraController.ResetCameraTargetObj(unit.transform);
        Destroy(tempmainCamera.gameObject);
        InitMisc();

        
        // Weather runs after the unit exists, because ChangeCurrWeather looks for effects on it.
        ChangeCurrWeather(PLPGameContainer.Instance.currWorldAreaData.CurrWeatherData);

        PLPTools.FieldWaterCull();
        // The area-entry scenario condition fires only after the city is fully set up, and isReady
        // follows.
        PLPScenarioContainer.Instance.ScenarioCondition_EnterExplor(PLPGameContainer.Instance.cityData.Id, 1);
        isReady = true;
    }
    #endregion

    #region 初始化场景设施
    /// <summary>
    /// 加载杂项
    /// </summary>
    public void InitMisc()
    {
        //获取杂项挂件
        GameObject miscContainer = GameObject.Find("Misc");

        for (int i = 0; i < miscContainer.transform.childCount; i++)
        {
            Transform tempo = miscContainer.transform.GetChild(i);

            // Every child of Misc needs a name of at least 11 characters, since Substring(0, 11)
            // throws otherwise; the prefix selects the kind of marker.
            string namestr = tempo.name.Substring(0, 11);

            //传送门初始化
            if (namestr == "Point_Telep")
            {
                // Only the exact names Point_Teleport_0 to Point_Teleport_9 spawn a teleport
                // effect, which gets a CityTeleport so entering it opens the world-map prompt.
                for (int m = 0; m < 10; m++)
                {

                    if (tempo.name == "Point_Teleport_" + m)
                    {
                        GameObject telepo = PLPResources.PLPToolObj("FX_scene_TeleportCity");
                        if (telepo.GetComponent<CityTeleport>() == null)
                        {
                            telepo.AddComponent<CityTeleport>();
                        }
                        telepo.transform.position = tempo.position;
                        telepo.transform.rotation = Quaternion.identity;
                        telepo.transform.localScale = Vector3.one;
                    }
                }
            }
            //出生点设置

            if (namestr == "Point_Targe")
            {
                // The target point places the unit only when bornHome is false, that is, when
                // Awake found cityData and no return point was pending.
                if (!bornHome)
                {
                    unit.transform.position = tempo.position;
                    cityCameraController.ResetCameraTargetObj(unit.transform);
                }
            }
        }
    }
    #endregion

    #region 回调
    /// <summary>
    /// 城市传送
    /// </summary>
    public void Teleport()
    {

        // Confirming runs ClickYes, which loads the AreaWorld scene.
        PageConfirm.ShowConfirm("要前往世界地图吗", ClickYes, null);

    }

    public void ClickYes(GameObject o)
    {
        SceneLoader.LoadLevel("AreaWorld");
    }


    #endregion

    #region 战斗场景


    #region 旧的
    //进入战斗场景
    public void BattleScene_Start()
    {
        // SceneEnd blocks a second start until InitFromBattleScene clears it.
        if (SceneEnd)
        {
            return;
        }

        SceneEnd = true;
        StartCoroutine(this.BattleScene_StartMov());
    }
    #endregion


    public void BattleScene_Start(ExplorEnemyPointEntity enmeydata)
    {
        // The unit's fragment coordinates are packed into the enemy's thisIndex, and the data is
        // stored on an ExplorEnemyPoint reused on this object. This happens even when a battle is
        // already running and the start is refused below.
        enmeydata.thisIndex = PLPTools.int2str( new List<int>() { unit.fragNow.x, unit.fragNow.y, unit.fragNow.z });
        currExplorEnemy = this.gameObject.GetComponent<ExplorEnemyPoint>();
        if (currExplorEnemy == null)
        {
            currExplorEnemy = this.gameObject.AddComponent<ExplorEnemyPoint>();
        }
        currExplorEnemy.EnemyData(enmeydata);

        if (SceneEnd)
        {
            return;
        }

        SceneEnd = true;
        StartCoroutine(this.BattleScene_StartMov());
    }

    //加载战斗场景
    IEnumerator BattleScene_StartMov()
    {

        // A screenshot is requested with SaveScreenShot as callback. After one frame, the
        // start-battle effect shows cityCameraController.screenShot on its bg renderer and is
        // destroyed after five seconds.
        ScreenShot.TakeShot(SaveScreenShot);

        yield return null;
        battlestartFx = PLPResources.PLPToolObj("startbattle");
        Destroy(battlestartFx, 5);
        battlestartFx.transform.FindChild("bg").GetComponent<Renderer>().material.mainTexture = cityCameraController.screenShot;
        // The battle container is shown, and the manager, unit, camera and city UI are hidden
        // before the battle manager starts.
        battleSceneContainer.SetActive(true);
        Instance.gameObject.SetActive(false);
        Instance.unit.gameObject.SetActive(false);
        Instance.cityCameraController.gameObject.SetActive(false);
        CityUIController.Instance.gameObject.SetActive(false);
        BattleSceneManager.Instance.BattleStart();

    }

    //战斗结束后初始化当前场景
    public void InitFromBattleScene(int battleresult)
    {
        // Reverses the switch made in BattleScene_StartMov, clears the guard and pending enemy,
        // then shows task messages of type 5.
        battleSceneContainer.SetActive(false);
        Instance.gameObject.SetActive(true);
        Instance.unit.gameObject.SetActive(true);
        Instance.cityCameraController.gameObject.SetActive(true);
        CityUIController.Instance.gameObject.SetActive(true);
        SceneEnd = false;
        currExplorEnemy = null;
        PLPGameContainer.Instance.ShowTaskMesByType(5);
    }


    //战斗中断截图事件
    public bool SceneEnd;
    private void SaveScreenShot(Texture tex)
    {
        cityCameraController.screenShot = tex;
    }
    #endregion

}
