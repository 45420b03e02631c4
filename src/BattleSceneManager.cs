/*
 * Drives one battle from setup to result. LoadLevelBatle rebuilds a 6 by 4 terrain under a fresh
 * parent, picks weather, plays the camera's show animation and spawns enemies on random cells of
 * the two highest-X columns, adding up their experience and gold. GameStart collects every
 * BattleUnitController in the scene and sets up the UI. Update then adds Time.deltaTime times
 * bactionRate to each idle or ready unit's action bar, and the first bar that fills starts a
 * round, which pauses every bar by setting bactionRate to 0 until PlayerControlRoundEnd or that
 * unit's death resumes them. DieEvent counts the units left on each layer and starts BattleEnd_Win
 * or BattleEnd_Los, which write HP, MP, experience, hunger and gold back to the player data.
 * Wait1secLoadScene then clears all per-battle state and hands battleResult to the exploration or
 * city scene manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PLPMath;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PLPBook;

public class BattleSceneManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake and used by every static method; DieEvent, UnitBorn, UnitBornEnd and
    /// HideAllNature read it without a null check, so they must only run after Awake.
    /// </summary>
    public static BattleSceneManager Instance;

    public BattleField battleField;
    public List<BattleUnitController> battleUnits;
    public BattleCameraControlS battleCameraControlS;
    public BattleUIContoller battleUIContoller;

    /// <summary>
    /// Unit shown in the select-role panel and the one the skill and skip buttons act on; DieEvent
    /// clears it when that unit dies.
    /// </summary>
    public BattleUnitController selectUnit;
    /// <summary>
    /// Unit whose round is in progress; while it is set bactionRate stays 0. It is cleared by
    /// PlayerControlRoundEnd, or by Update once the unit is dead.
    /// </summary>
    public BattleUnitController actionUnit;
    public BattleFieldFrag selectUnitField;

    /// <summary>
    /// Read from the saved config in Awake and ClearData; when true, PlayerControlRoundStart does
    /// not select the acting player unit, and AutoPlay flips it and saves the result.
    /// </summary>
    public bool autoPlay;

    /// <summary>
    /// Units still playing their born action; UnitBorn pauses all bars while adding one, and
    /// BattleInit runs once this list becomes empty, from Update or from UnitBornEnd.
    /// </summary>
    public List<BattleUnitController> bornUnits = new List<BattleUnitController>();

    /// <summary>
    /// Its Count scales the experience share in BattleEnd_Win, and its Ids are reported in
    /// BattleInit.
    /// </summary>
    public List<BattleUnitController> battleUnitsPlayer = new List<BattleUnitController>();

    public string BattleSceneName = string.Empty;

    /// <summary>
    /// Until BattleInit sets this, Update handles clicks but never advances action bars; Awake and
    /// ClearData reset it.
    /// </summary>
    public bool initialized;

    /// <summary>
    /// Multiplier on action-bar gain per frame: 0 freezes every bar (after Start, during a round,
    /// while units are born), 1 lets them fill.
    /// </summary>
    public float bactionRate = 1;

    /// <summary>
    /// Applied to Time.timeScale in GameStart, so a value of 2 doubles animations and bar gain
    /// alike; both end coroutines put timeScale back to 1.
    /// </summary>
    public int battleSpeed = 1;

    /// <summary>
    /// Summed over every spawned enemy in LoadLevelBatle, paid out in BattleEnd_Win and zeroed at
    /// the end of both end coroutines.
    /// </summary>
    public int totalExp;

    public int totalGold;

    public List<PLPItemData> gainitems = new List<PLPItemData>();

    /// <summary>
    /// Finds the camera controller, or adds one to the main camera when none exists, and keeps it
    /// disabled until a battle loads; the field is initialised here if already present, otherwise
    /// Update keeps looking for it.
    /// </summary>
    void Awake()
    {
        BattleSceneManager.Instance = this;
        battleCameraControlS = FindObjectOfType<BattleCameraControlS>();
        if (battleCameraControlS == null)
        {
            battleCameraControlS = Camera.main.gameObject.AddComponent<BattleCameraControlS>();
        }
        battleCameraControlS.enabled = false;
        battleField = FindObjectOfType<BattleField>();
        if (battleField != null)
        {
            battleField.Init();
        }
        autoPlay = PLPGameContainer.Instance.plpConfig.battleAutoPlay;
        battleSpeed = PLPGameContainer.Instance.plpConfig.battleSpeed;
        initialized = false;
    }


    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the loop deactivates each unit at once
    /// and the list is then replaced with an empty one. Called from Wait1secLoadScene before the
    /// owning scene is told the result.
    /// </summary>
    void ClearData()
    {
        foreach (BattleUnitController c in battleUnits)
        {
            c.gameObject.SetActive(false);
            GameObject.Destroy(c.gameObject);
        }
        battleUnits = new List<BattleUnitController>();
        battleCameraControlS.enabled = false;
        autoPlay = PLPGameContainer.Instance.plpConfig.battleAutoPlay;
        battleEnd = false;
        battleSpeed = PLPGameContainer.Instance.plpConfig.battleSpeed;

        battleField.ClearData();

        PLPTempContainer.Clear();
        BattleCaptrue.Instance.gamestart = false;

        initialized = false;
    }

    public Transform temp;
    /// <summary>
    /// Parent of every terrain tile of the current battle; destroying it removes the whole field,
    /// which LoadLevelBatle does before building a new one.
    /// </summary>
    public GameObject tempTerrain;
    /// <summary>
    /// Enemy point this battle came from, taken from the exploration or city scene manager; it
    /// supplies enemy IDs, level range and pointtype, and is emptied on a win.
    /// </summary>
    ExplorEnemyPoint currEnmeyPoint;
    /// <summary>
    /// When non-null after terrain is built, its SrcFx effect is attached to the battle camera.
    /// </summary>
    PLPWeatherData currWeather;

    /// <summary>
    /// Copies the pose of the object named "Main Camera" onto the battle camera, then disables that
    /// camera and destroys its object.
    /// </summary>
    public void SetCameraPos()
    {
        Transform tempcaher = GameObject.Find("Main Camera").transform;
        if (tempcaher != null)
        {
            tempcaher.GetComponent<Camera>().enabled = false;
            battleCameraControlS.mainCa.transform.localPosition = tempcaher.position;
            battleCameraControlS.mainCa.transform.rotation = tempcaher.rotation;
            GameObject.Destroy(tempcaher.gameObject);
        }
    }

    public void BattleStart()
    {
        // Entry point of a battle; LoadLevelBatle runs as a coroutine so it can wait for the
        // camera animation and spread enemy spawning over frames.
        StartCoroutine(LoadLevelBatle(string.Empty));
    }

    /// <summary>
    /// Builds terrain and weather from whichever scene manager exists, plays the camera show
    /// animation, opens the start menu, then spawns one enemy per ID in the enemy point, yielding
    /// one frame after each.
    /// </summary>
    public IEnumerator LoadLevelBatle(string levelname)
    {        
        yield return null;

        battleCameraControlS.Awake();

        if (tempTerrain != null)
        {
            Destroy(tempTerrain);

        }
        // New empty parent placed 0.01 below y 0 under this object's grandparent; every tile
        // becomes its child.
        tempTerrain = new GameObject();
        tempTerrain.name = "tempTerrain";
        tempTerrain.transform.parent = base.transform.parent.parent;
        tempTerrain.transform.localPosition = new Vector3(0, -0.01f, 0);
        tempTerrain.transform.localScale = Vector3.one;

        if (ExplorSceneManager.Instance != null)
        {
            currEnmeyPoint = ExplorSceneManager.Instance.currExplorEnemy;
            // Used for every grid cell that no exploration tile covers, and for any exploration
            // tile whose prefab cannot be loaded.
            string defaultfield = "grass_field_grass_01";
            List<Vector3> temppos = new List<Vector3>();
            List<GameObject> fieldobjs = new List<GameObject>();            
            // Starts with all 24 cells of the 6 by 4 grid; each exploration tile landing on a cell
            // removes it, so the cells left over are filled with default tiles below.
            for (int x = 0; x < 6; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    temppos.Add(new Vector3(x, 0, y));
                }
            }
            for (int i = 0; i < ExplorSceneManager.Instance.battleFieldObjs.Count; i++)
            {
                string nametemp = ExplorSceneManager.Instance.battleFieldObjs[i].gameObject.name;
                // Keeps the name up to the first space, so "grass_field_grass_01 (3)" loads
                // "grass_field_grass_01"; a name starting with a space has IndexOf 0 and is used
                // whole.
                if (ExplorSceneManager.Instance.battleFieldObjs[i].gameObject.name.IndexOf(" ") > 0)
                {
                    nametemp = ExplorSceneManager.Instance.battleFieldObjs[i].gameObject.name.Substring(0, ExplorSceneManager.Instance.battleFieldObjs[i].gameObject.name.IndexOf(" "));
                }
                GameObject o = PLPResources.PLPTerrainObj(nametemp);
                if (o == null)
                {
                    o = PLPResources.PLPTerrainObj(defaultfield);
                }
                o.transform.parent = tempTerrain.transform;
                o.transform.localScale = Vector3.one;
                // Placed relative to the battle origin: a tile at x 12, z 7 with battlePosX 10 and
                // battlePosZ 5 lands at local (2, 0, 2).
                o.transform.localPosition = new Vector3(ExplorSceneManager.Instance.battleFieldObjs[i].x - ExplorSceneManager.Instance.battlePosX, 0, ExplorSceneManager.Instance.battleFieldObjs[i].z - ExplorSceneManager.Instance.battlePosZ);
                for (int x = 0; x < temppos.Count; x++)
                {
                    // A distance under 0.1 counts as the same cell, so small float offsets still
                    // match; only the first matching cell is removed.
                    if ((temppos[x] - o.transform.localPosition).magnitude < 0.1f)
                    {
                        temppos.RemoveAt(x);
                        break;
                    }
                }
                fieldobjs.Add(o);
                // The copied tiles lose their Collider and ExplorFieldFrag, so they keep no
                // collider for raycasts and no component from the exploration map.
                Collider co = o.GetComponent<Collider>();
                if (co != null)
                {
                    GameObject.Destroy(co);
                }
                ExplorFieldFrag eff = o.GetComponent<ExplorFieldFrag>();
                if (eff != null)
                {
                    GameObject.Destroy(eff);
                }

            }

            for (int i = 0; i < temppos.Count; i++)
            {
                GameObject o = PLPResources.PLPTerrainObj(defaultfield);
                o.transform.parent = tempTerrain.transform;
                o.transform.localScale = Vector3.one;
                o.transform.localPosition = temppos[i];
                fieldobjs.Add(o);
                Collider co = o.GetComponent<Collider>();
                if (co != null)
                {
                    GameObject.Destroy(co);
                }
                ExplorFieldFrag eff = o.GetComponent<ExplorFieldFrag>();
                if (eff != null)
                {
                    GameObject.Destroy(eff);
                }
            }
            // Static batching merges the tile meshes under tempTerrain; batched tiles are not
            // meant to be moved one by one afterwards.
            StaticBatchingUtility.Combine(fieldobjs.ToArray(), tempTerrain.gameObject);

            // Weather is taken only while the camera has no child named "weather"; otherwise
            // currWeather keeps whatever value it already had.
            if (battleCameraControlS.mainCa.transform.FindChild("weather") == null)
            {
                currWeather = ExplorSceneManager.Instance.currWeatherData;
            }
        }
        if (CitySceneManager.Instance != null)
        {

            // City battles always get a plain 6 by 4 grass field and no weather.
            currEnmeyPoint = CitySceneManager.Instance.currExplorEnemy;
            currWeather = null;
            List<GameObject> fieldobjs = new List<GameObject>();
            for (int x = 0; x < 6; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    GameObject o = PLPResources.PLPTerrainObj("grass_field_grass_01");
                    o.transform.parent = tempTerrain.transform;
                    o.transform.localScale = Vector3.one;
                    o.transform.localPosition = new Vector3(x, 0, y);
                    fieldobjs.Add(o);
                    Collider co = o.GetComponent<Collider>();
                    if (co != null)
                    {
                        GameObject.Destroy(co);
                    }
                    ExplorFieldFrag eff = o.GetComponent<ExplorFieldFrag>();
                    if (eff != null)
                    {
                        GameObject.Destroy(eff);
                    }
                }
            }
            StaticBatchingUtility.Combine(fieldobjs.ToArray(), tempTerrain.gameObject);
        }
        if (currWeather != null)
        {
            // The previous effect is destroyed first, so only one weather object hangs under the
            // camera at a time.
            if (weatherfx != null)
            {
                GameObject.Destroy(weatherfx);
                weatherfx = null;
            }
            weatherfx = PLPResources.PLPToolObj(currWeather.SrcFx);
            // When PLPToolObj returns null for SrcFx, the battle simply runs without a weather
            // effect.
            if (weatherfx != null)
            {
                weatherfx.transform.parent = battleCameraControlS.mainCa.transform;
                weatherfx.name = "weather";
                weatherfx.transform.localPosition = Vector3.zero;
                weatherfx.transform.localRotation = Quaternion.identity;
                weatherfx.transform.localScale = Vector3.one;
            }
        }
        BattleCaptrue.Init();

        battleCameraControlS.Initialize();
        // Plays "show" from its start on layer 0; the wait below lets it finish before the start
        // menu and enemies appear.
        battleCameraControlS.transform.parent.GetComponent<Animator>().Play("show", 0, 0);
        yield return new WaitForSeconds(0.5f);//camera animation show

        BattleUIContoller.instance.panelBattle_StartMenu.gameObject.SetActive(true);

        // Spawn cells are every row of the two columns with the highest X; with fieldX 6 and
        // fieldY 4 that is columns 5 and 4, eight cells. Each enemy takes a random cell and
        // removes it, so no two enemies share one.
        List<Vector3> randomPos = new List<Vector3>();
        for (int x = battleField.fieldX - 1; x > battleField.fieldX - 3; x--)
        {
            for (int y = 0; y < battleField.fieldY; y++)
            {
                randomPos.Add(battleField.field[x, y].transform.position);
            }
        }
        for (int i = 0; i < currEnmeyPoint.enmeyIDList.Count; i++)
        {
            int fragi = UnityEngine.Random.Range(0, randomPos.Count);
            Vector3 temppos = randomPos[fragi];
            randomPos.RemoveAt(fragi);

            // Level is drawn between enemyLevelMin and enemyLevelMax and rounded to a whole
            // number.
            int enmeyLv = Mathf.RoundToInt(UnityEngine.Random.Range(currEnmeyPoint.enemyLevelMin, currEnmeyPoint.enemyLevelMax));
            BattleUnitData unitdata =  new BattleUnitData(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(currEnmeyPoint.enmeyIDList[i]), enmeyLv, 0);
            for (int j = 0; j < unitdata.ResCap.Count; j++)
            {
                if (currEnmeyPoint.pointtype == 1)
                {
                    j *= 2;
                }
                if (currEnmeyPoint.pointtype == 2)
                {
                    j = (int)(j * 1.5f);
                }
            }
            // The enemy's ID goes into the pet log and player data is saved before the fight
            // starts.
            PLPGameContainer.Instance.plpPlayerData.UpdatePetLog(unitdata.Id);
            PLPGameContainer.Instance.gameSaveData.SaveData_Player();
            // The unit data is rebuilt by pointtype: a normal point (0) passes 0 for the enemy
            // scaling, a boss point (1) passes 1 for the boss multipliers, and an elite point (2)
            // passes 2 for the elite multipliers; any other type keeps the first build.
            switch (currEnmeyPoint.pointtype)
            {
                case 0:
                    unitdata = new BattleUnitData(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(currEnmeyPoint.enmeyIDList[i]), enmeyLv, 0);
                    break;
                case 1:
                    unitdata = new BattleUnitData(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(currEnmeyPoint.enmeyIDList[i]), enmeyLv, 1);
                    break;
                case 2:
                    unitdata = new BattleUnitData(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(currEnmeyPoint.enmeyIDList[i]), enmeyLv, 2);
                    break;
            }
            

            // Enemies share the terrain's parent and get both the "Enemy" tag and layer;
            // InitializeBattleUnit uses the tag, while DieEvent and the end coroutines count by
            // layer.
            GameObject unitobj = PLPResources.PLPGetUnit(unitdata.ModelId);
            unitobj.transform.parent = base.transform.parent.parent;
            unitobj.tag = "Enemy";

            PLPTools.SetObjLayer(unitobj, "Enemy");

            BattleUnitController con = unitobj.AddComponent<BattleUnitController>();
            con.transform.position = temppos;
            // A 270 degree yaw turns the model's forward axis to negative X, toward the low-X
            // columns.
            con.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            con.Init(unitdata);
            // Normal points use rate 1; boss points (type 1) and elite points (type 2) read their
            // rate from the utility config by name.
            float exprate = 1;
            switch (currEnmeyPoint.pointtype)
            {
                case 1:
                    exprate = PLPUtilityContainer.Instance.GetFloatByName("EXPRate_Boss");
                    break;
                case 2:
                    exprate = PLPUtilityContainer.Instance.GetFloatByName("EXPRate_Elite");
                    break;
            }
            totalExp += PLPFunctionContainer.GetEnemyExp(enmeyLv, unitdata.Rarity, exprate, 1);
            // A tenth of the pet price with integer division, so a price of 95 adds 9 gold.
            totalGold += PLPFunctionContainer.GetPetPrice(enmeyLv, unitdata.Rarity) / 10;
            gainitems = new List<PLPItemData>();
            yield return null;
        }
    }

    // Use this for initialization
    void Start()
    {
        battleUIContoller = BattleUIContoller.instance;
        BattleUIContoller.instance.panelBattle_SelectRoleInfo.delegateSkill0 = Skill0;
        BattleUIContoller.instance.panelBattle_SelectRoleInfo.delegateSkill0up = Skill0up;
        BattleUIContoller.instance.panelBattle_SelectRoleInfo.delegateSkip = Skip;

        bactionRate = 0;
    }

    /// <summary>
    /// Gathers every BattleUnitController in the scene, both sides, initialises their UI and
    /// selects the first unit tagged "Player"; FindObjectsOfType gives no fixed order, so which
    /// player unit comes first is not defined. Time.timeScale then takes battleSpeed, and the start
    /// menu is swapped for the battle buttons.
    /// </summary>
    public static void GameStart()
    {
        Instance.battleUnits = new List<BattleUnitController>();
        Instance.battleUnits.AddRange(GameObject.FindObjectsOfType<BattleUnitController>());
        // Makes sure only the first player-tagged unit found is selected.
        bool fs = false;
        for (int i = 0; i < Instance.battleUnits.Count; i++)
        {
            Instance.InitializeBattleUnit(Instance.battleUnits[i]);
            if (Instance.battleUnits[i].tag == "Player")
            {
                if (!fs)
                {
                    SelectUnit(Instance.battleUnits[i]);
                    fs = true;
                }
            }
        }
        Time.timeScale = Instance.battleSpeed;
        // Hides the action-bar UI and shows the HP bars of every unit.
        ShowAllUnitHP();

        for (int i = 0; i < Instance.battleUnits.Count; i++)
        {
            for (int j = 0; j < Instance.battleUnits[i].battleUnitSkillBases.Length; j++)
            {
                Instance.battleUnits[i].battleUnitHPBar.AddExtraSkillUI(Instance.battleUnits[i].battleUnitSkillBases[j]);
            }
        }
        BattleUIContoller.instance.panelBattle_TopInfo.Init(Instance.battleUnits);
        BattleUIContoller.instance.panelBattle_ButtonSetting.gameObject.SetActive(true);
        BattleUIContoller.instance.panelBattle_StartMenu.gameObject.SetActive(false);
        BattleUIContoller.instance.panelBattle_SelectRoleInfo.BattleStart();
    }

    /// <summary>
    /// Both sides get action-bar and HP UI; only enemies also get SetBornOn. Units with any other
    /// tag are left untouched.
    /// </summary>
    public void InitializeBattleUnit(BattleUnitController unit)
    {
        if (unit.tag == "Player")
        {
            unit.battleUnitBction.SetBctionUI();
            unit.battleUnitHPBar.SetBattleHPUI();
        }
        if (unit.tag == "Enemy")
        {
            unit.battleUnitBction.SetBctionUI();
            unit.battleUnitHPBar.SetBattleHPUI();
            unit.battleUnitBction.SetBornOn();
        }
    }
    [HideInInspector]
    public int battleResult;
    public GameObject weatherfx;
    /// <summary>
    /// Once set by DieEvent, Update returns at once, so no clicks or bar gain are handled until
    /// ClearData resets it.
    /// </summary>
    public bool battleEnd = false;
    void Update()
    {
        if (battleEnd)
        {
            return;
        }
        // Until a BattleField exists Update returns here every frame; when one appears, it and the
        // capture module are initialised once.
        if (battleField == null)
        {
            battleField = FindObjectOfType<BattleField>();
            if (battleField != null)
            {
                battleField.Init();
                BattleCaptrue.Init();
            }
            else
            {
                return;
            }
        }
        if (bornUnits.Count > 0)
        {
            // After RemoveAt, i is stepped back so the element that slid into slot i is not
            // skipped; BattleInit runs once, when the last born unit leaves the list.
            for (int i = 0; i < bornUnits.Count; i++)
            {
                if (!bornUnits[i].battleUnitBction.isBorn)
                {
                    bornUnits.RemoveAt(i);
                    i--;
                    if (bornUnits.Count < 1)
                    {
                        BattleInit();                        
                    }
                }
            }
        }

        // Presses over a UI element are ignored, so button clicks do not also select tiles.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            RaycastHit h;
            BattleFieldFrag frag_temp = null;
            // Field tiles on movLayer are tried first, up to 1000 units away; the role layer is
            // only tried when no tile is hit.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out h, 1000, battleCameraControlS.movLayer))
            {
                frag_temp = h.collider.transform.GetComponent<BattleFieldFrag>();
            }
            if (frag_temp != null)
            {
                // With a unit selected, a tile inside a skill range sends the selection to the
                // panel again, and a Ready unit also receives the tile through ClickFieldFrag.
                if (selectUnit != null)
                {
                    if (frag_temp.skillrangeobj.Count > 0)
                    {
                        SelectUnit(selectUnit);
                    }
                    if (selectUnit.sta == BattleUnitStatus.Ready)
                    {
                        selectUnit.battleUnitEvent.ClickFieldFrag(frag_temp);
                    }
                }
                // A tile holding a unit selects its first occupant and returns, so action bars do
                // not advance on that frame.
                if (frag_temp.objs.Count > 0)
                {
                    BattleUnitController conunit = frag_temp.objs[0].GetComponent<BattleUnitController>();
                    if (conunit != null)
                    {
                        SelectUnit(conunit, true);
                        return;
                    }
                }
                // An empty tile outside any skill range sends the current selection to the panel
                // again.
                if (frag_temp.skillrangeobj.Count < 1)
                {
                    SelectUnit(selectUnit);
                }
            }
            else if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out h, 1000, battleCameraControlS.roleLayer))
            {
                BattleUnitController tempunit = h.collider.transform.GetComponent<BattleUnitController>();
                if (tempunit != null)
                {
                    SelectUnit(tempunit, true);
                }
            }

        }
        // Click handling runs above this check, so units can be inspected while born actions play;
        // bars wait for BattleInit.
        if (!initialized)
        {
            return;
        }
        // Only Idle or Ready units gain; the first whose AddBction returns true starts its round
        // and the loop breaks, so at most one round starts per frame and earlier units in the list
        // win ties.
        for (int i = 0; i < battleUnits.Count; i++)
        {
            if (battleUnits[i].sta == BattleUnitStatus.Idle || battleUnits[i].sta == BattleUnitStatus.Ready)
            {
                if (battleUnits[i].battleUnitBction.AddBction(Time.deltaTime * bactionRate))
                {
                    PlayerControlRoundStart(battleUnits[i]);
                    break;
                }
            }
        }
        // If the acting unit died during its round, bars resume here rather than waiting for
        // PlayerControlRoundEnd.
        if (actionUnit != null && actionUnit.sta == BattleUnitStatus.Dead)
        {
            bactionRate = 1;
            actionUnit = null;
        }
    }
    /// <summary>
    /// Sets the bars running and reports the battle start with the exploration area ID, or the city
    /// ID when there is no area, plus the enemy IDs, then the IDs of the player's units.
    /// </summary>
    void BattleInit()
    {
        Instance.initialized = true;
        Instance.bactionRate = 1;
        if (PLPGameContainer.Instance.pLPExploAreaData != null)
        {
            PLPScenarioContainer.Instance.ScenarioCondition_StartBattle(PLPGameContainer.Instance.pLPExploAreaData.Id, currEnmeyPoint.enmeyIDList);
        }
        else if(PLPGameContainer.Instance.cityData!=null)
        {
            PLPScenarioContainer.Instance.ScenarioCondition_StartBattle(PLPGameContainer.Instance.cityData.Id, currEnmeyPoint.enmeyIDList);
        }
        List<int> tempIntList = new List<int>();
        for (int i = 0; i < battleUnitsPlayer.Count; i++)
        {
            tempIntList.Add(battleUnitsPlayer[i].Id);
        }
        PLPScenarioContainer.Instance.ScenarioCondition_StartBattlePlayerPet(tempIntList);
    }
    /// <summary>
    /// Ignores a repeat call for the unit already acting, then freezes all bars. For a player unit,
    /// a true result from CaptureRoundStart takes over the round and RoundStart is not called.
    /// Otherwise, in manual mode, the acting player unit also becomes the selection.
    /// </summary>
    public void PlayerControlRoundStart(BattleUnitController unit)
    {
        if (actionUnit == unit)
        {
            return;
        }
        actionUnit = unit;
        bactionRate = 0;
       
        if (unit.gameObject.layer == LayerMask.NameToLayer("Player") && unit.gameObject.tag == "Player")
        {
            if (BattleCaptrue.Instance.CaptureRoundStart())
            {
                return;
            }
        }
        unit.battleUnitEvent.RoundStart();
        
        if (unit.gameObject.layer == LayerMask.NameToLayer("Player") && unit.gameObject.tag == "Player")
        {
            if (!autoPlay)
            {
                selectUnit = unit;
                SelectUnit(selectUnit);
            }
        }
    }

    /// <summary>
    /// Reached through BactionResum; it resumes every bar and clears the acting unit whichever unit
    /// is passed in.
    /// </summary>
    public void PlayerControlRoundEnd(BattleUnitController unit)
    {
        bactionRate = 1;
        actionUnit = null;
    }

    /// <summary>
    /// Switches every unit from action-bar display to HP-bar display; HideAllUnitHP does the
    /// reverse.
    /// </summary>
    public static void ShowAllUnitHP()
    {
        if (Instance == null)
        {
            return;
        }
        for (int i = 0; i < Instance.battleUnits.Count; i++)
        {
            Instance.battleUnits[i].battleUnitBction.HideUI();
            Instance.battleUnits[i].battleUnitHPBar.ShowUI();
        }
    }

    public static void HideAllUnitHP()
    {
        if (Instance == null)
        {
            return;
        }
        for (int i = 0; i < Instance.battleUnits.Count; i++)
        {
            Instance.battleUnits[i].battleUnitBction.ShowUI();
            Instance.battleUnits[i].battleUnitHPBar.HideUI();
        }
    }

    /// <summary>
    /// Shows the Nature of the acting unit's selected skill on every HP bar; does nothing when no
    /// unit is acting or its selectSkillIndex is below 0.
    /// </summary>
    public static void ShowAllNature()
    {
        if (Instance == null)
        {
            return;
        }
        if (Instance.actionUnit == null)
        {
            return;
        }
        if (Instance.actionUnit.selectSkillIndex < 0)
        {
            return;
        }
        for (int i = 0; i < Instance.battleUnits.Count; i++)
        {
            Instance.battleUnits[i].battleUnitHPBar.ShowNature(Instance.actionUnit.battleUnitSkillBases[Instance.actionUnit.selectSkillIndex].Nature);
        }
    }

    /// <summary>
    /// Removes what ShowAllNature put on the HP bars.
    /// </summary>
    public static void HideAllNature()
    {
        for (int i = 0; i < Instance.battleUnits.Count; i++)
        {
            Instance.battleUnits[i].battleUnitHPBar.HideNature();
        }
    }
    /// <summary>
    /// The hit unit applies the damage before the attacker is told it succeeded; the damage
    /// overload of RepelEvent uses the opposite order.
    /// </summary>
    public static void HitEvent(BattleUnitDamage damagedata)
    {
        BattleUnitEvent temp = damagedata.behiter.GetComponent<BattleUnitEvent>();
        if (temp != null)
        {
            temp.CostDamage(damagedata);
        }
        BattleUnitEvent temp1 = damagedata.attacker.GetComponent<BattleUnitEvent>();
        if (temp1 != null)
        {
            temp1.SucceedDamage(damagedata);
        }
        if (Instance == null)
        {
            return;
        }
    }

    /// <summary>
    /// 出现退场动作，数据人物消失
    /// </summary>
    /// <param name="con"></param>
    public static void DieEvent(BattleUnitController con)
    {
        // Kill records are only written for units on the "Enemy" layer.
        if (con.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            PLPGameContainer.Instance.AddBookData_Kill(con.Id);
        }
        if (Instance.selectUnit != null)
        {
            if (Instance.selectUnit == con)
            {
                Instance.selectUnit = null;
            }
        }
        // Surviving units with the same tag as the fallen one get the "ku" face for 0.5 seconds.
        string temptag = con.gameObject.tag;
        foreach (BattleUnitController u in Instance.battleUnits)
        {
            if (u.sta != BattleUnitStatus.Dead)
            {
                if (u.gameObject.tag == temptag)
                {
                    u.battleUnitUIFace.AddFace(BattleUnitFaceState.ku, 0.5f, true);
                }
            }
        }
        if (Instance.battleUnits.Contains(con))
        {
            // The object is destroyed 3 seconds later so it stays visible while it leaves, but it
            // is removed from the list at once so the counts below no longer include it.
            GameObject.Destroy(con.gameObject, 3);
            Instance.battleUnits.Remove(con);
        }
        int fuleft = 0;
        int eneleft = 0;
        for (int i = 0; i < Instance.battleUnits.Count; i++)
        {
            if (Instance.battleUnits[i].gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                fuleft++;
            }
            if (Instance.battleUnits[i].gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                eneleft++;
            }
        }
        // The win check comes first and returns, so if both counts reach 0 together the battle is
        // a win.
        if (eneleft == 0)
        {
            Instance.battleEnd = true;
            Instance.StartCoroutine(Instance.BattleEnd_Win());
            return;
        }
        // A loss does not return, so a fallen player pet still gets the penalty below.
        if (fuleft == 0)
        {
            Instance.battleEnd = true;
            Instance.StartCoroutine(Instance.BattleEnd_Los());
        }
        if (con.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            // A fallen player pet keeps 1 HP and 1 MP and loses 5 mood, floored at 0: mood 20
            // becomes 15, mood 3 becomes 0.
            PLPPetData tempdata = (PLPPetData)con.battleUnitData;
            tempdata.HpNow = 1;
            tempdata.MpNow = 1;
            tempdata.MoodValue = Mathf.Max(0, tempdata.MoodValue - 5);
        }
    }
    /// <summary>
    /// Marks a win, puts timeScale back to 1 and waits 0.5 s, then empties the enemy point, writes
    /// the surviving pets' state back, shares out experience, lowers hunger, adds gold and saves
    /// pet data.
    /// </summary>
    public IEnumerator BattleEnd_Win()
    {
        battleResult = 1;
        yield return null;
        Time.timeScale = 1;
        yield return new WaitForSeconds(0.5f);

        // The point loses its enemies and, in exploration, records explorTimer as its defeat time;
        // EnemyData then applies the changed entity.
        currEnmeyPoint.enemyPointEntity.enmeyIDList = new List<int>();
        if (ExplorSceneManager.Instance != null)
        {
            currEnmeyPoint.enemyPointEntity.timeDefeat = ExplorSceneManager.Instance.explorTimer;
        }
        currEnmeyPoint.EnemyData(currEnmeyPoint.enemyPointEntity);
        List<PLPPetData> playerleft = new List<PLPPetData>();
        // Only units still in the list are written back; pets removed by DieEvent keep the 1 HP
        // and 1 MP set there. HP and MP are capped at each unit's maximum.
        for (int i = 0; i < battleUnits.Count; i++)
        {
            if (battleUnits[i].gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                PLPPetData tempdata = (PLPPetData)battleUnits[i].battleUnitData;
                tempdata.HpNow = Mathf.Min(battleUnits[i].HPnow, battleUnits[i].battleUnitData.HP);
                tempdata.MpNow = Mathf.Min(battleUnits[i].MPnow, battleUnits[i].battleUnitData.MP);
                if (battleUnits[i].sta != BattleUnitStatus.Dead)
                {
                    playerleft.Add(tempdata);
                }
                tempdata.OutOfBattle();
            }
        }
        List<PanelBattle_BattleResult_PetGain> petgains = new List<PanelBattle_BattleResult_PetGain>();
        // Walks the three slots of the active team; a negative index is an empty slot.
        for (int i = 0; i < 3; i++)
        {
            int petindex = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
            if (petindex < 0)
            {
                continue;
            }
            PLPPetData tempdata = PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex];
            PanelBattle_BattleResult_PetGain tempgain = new PanelBattle_BattleResult_PetGain();
            // Every team pet loses 1 hunger per battle, kept between 0 and 100.
            tempdata.HungerValue = Mathf.Clamp(tempdata.HungerValue - 1, 0, 100);
            tempgain.name = tempdata.petName;
            int getExp = 0;
            if(playerleft.Contains(tempdata))
            {
                // Survivors split totalExp times (0.5 + 0.5 × battleUnitsPlayer.Count): with 100
                // exp, a count of 3 and 2 survivors each gets 100 × 2.0 / 2 = 100. Fallen pets get
                // 0.
                getExp = Mathf.RoundToInt(totalExp * (0.5f + battleUnitsPlayer.Count * 0.5f) / (playerleft.Count));
            }
            tempgain.exp = getExp;
            // On a level up the panel shows the new level; otherwise it shows the experience still
            // needed, ExpByLevel for the current level minus petExp.
            if (PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].LevelUp(getExp))
            {
                tempgain.lvup = true;
                tempgain.lv = PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].Level;
            }
            else
            {
                tempgain.left = PLPFunctionContainer.ExpByLevel(PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].Level, PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].Rarity) - PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].petExp;
            }
            petgains.Add(tempgain);
        }
        if (currEnmeyPoint.pointtype == 1)
        {
            BattleUIContoller.instance.panelBattle_BattleResult.BossComplete();
        }
        // The result panel gets the pet gains and items before goldNum is set, then the gold is
        // added to the player.
        BattleUIContoller.instance.panelBattle_BattleResult.ShowRealut(1, petgains, gainitems);
        BattleUIContoller.instance.panelBattle_BattleResult.goldNum = totalGold;
        PLPGameContainer.Instance.plpPlayerData.goldNum += totalGold;
        PLPGameContainer.Instance.gameSaveData.SaveData_PetBattle();
        totalExp = 0;
        totalGold = 0;
    }
    /// <summary>
    /// Marks a loss, puts timeScale back to 1 and waits 0.5 s. In exploration xinCount drops by
    /// one, the result panel shows no experience and no gold, and every team pet loses 1 hunger.
    /// </summary>
    public IEnumerator BattleEnd_Los()
    {
        battleResult = 2;
        yield return null;
        Time.timeScale = 1;
        yield return new WaitForSeconds(0.5f);
        battleEnd = true;
        if (ExplorSceneManager.Instance != null)
        {
            ExplorSceneManager.Instance.xinCount--;
        }
        List<PanelBattle_BattleResult_PetGain> petgains = new List<PanelBattle_BattleResult_PetGain>();
        for (int i = 0; i < 3; i++)
        {
            int petindex = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
            if (petindex < 0)
            {
                continue;
            }
            PanelBattle_BattleResult_PetGain tempgain = new PanelBattle_BattleResult_PetGain();
            tempgain.name = PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].petName;
            tempgain.exp = 0;
            tempgain.left = PLPFunctionContainer.ExpByLevel(PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].Level, PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].Rarity) - PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].petExp;
            petgains.Add(tempgain);
        }
        BattleUIContoller.instance.panelBattle_BattleResult.ShowRealut(2, petgains, gainitems);
        BattleUIContoller.instance.panelBattle_BattleResult.goldNum = 0;
        for (int i = 0; i < 3; i++)
        {
            int petindex = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
            if (petindex < 0)
            {
                continue;
            }
            PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].HungerValue = Mathf.Clamp(PLPGameContainer.Instance.plpPlayerData.petsBattle[petindex].HungerValue - 1, 0, 100);
        }
        yield return null;
        totalExp = 0;
        totalGold = 0;
    }

    /// <summary>
    /// Plays the camera's "hide" animation and resets timeScale before waiting, so the wait lasts
    /// one real second. UI and battle state are then cleared before the exploration or city manager
    /// is given battleResult.
    /// </summary>
    public IEnumerator Wait1secLoadScene()
    {
        battleCameraControlS.transform.parent.GetComponent<Animator>().Play("hide");
        Time.timeScale = 1;
        yield return new WaitForSeconds(1);
        battleUIContoller.ClearData();
        ClearData();
        if (ExplorSceneManager.Instance != null)
        {
            ExplorSceneManager.Instance.InitFromBattleScene(battleResult);
        }
        if (CitySceneManager.Instance != null)
        {
            CitySceneManager.Instance.InitFromBattleScene(battleResult);
        }
    }

    /// <summary>
    /// Lets the target's BattleUnitEvent push it onto the given field tile.
    /// </summary>
    public static void RepelEvent(GameObject repeltarget, BattleFieldFrag repelfrag)
    {

        BattleUnitEvent temp = repeltarget.GetComponent<BattleUnitEvent>();
        if (temp != null)
        {
            temp.Repel(repelfrag);
        }
        if (Instance == null)
        {
            return;
        }
    }

    /// <summary>
    /// Unlike HitEvent, the attacker is told first and the hit unit applies the damage afterwards.
    /// </summary>
    public static void RepelEvent(BattleUnitDamage damagedata)
    {
        BattleUnitEvent temp1 = damagedata.attacker.GetComponent<BattleUnitEvent>();
        if (temp1 != null)
        {
            temp1.SucceedDamage(damagedata);
        }
        BattleUnitEvent temp = damagedata.behiter.GetComponent<BattleUnitEvent>();
        if (temp != null)
        {
            temp.CostDamage(damagedata);
        }
        if (Instance == null)
        {
            return;
        }
    }

    /// <summary>
    /// Static route to PlayerControlRoundEnd for callers without the instance.
    /// </summary>
    public static void BactionResum(BattleUnitController unit)
    {
        if (Instance != null)
        {
            Instance.PlayerControlRoundEnd(unit);
        }
    }

    public static void GetUnitByField()
    {
        if (Instance == null)
        {
            return;
        }
    }

    /// <summary>
    /// Freezes every bar while the unit plays its born action; BattleInit sets the rate back to 1
    /// once bornUnits empties.
    /// </summary>
    public static void UnitBorn(BattleUnitController unit)
    {
        Instance.bactionRate = 0;
        Instance.bornUnits.Add(unit);
    }

    /// <summary>
    /// While any listed unit is still tagged "Born" this returns without removing the unit; Update
    /// removes it later once its isBorn flag clears.
    /// </summary>
    public static void UnitBornEnd(BattleUnitController unit)
    {
        for (int i = 0; i < Instance.battleUnits.Count; i++)
        {
            if (Instance.battleUnits[i].tag == "Born")
            {
                return;
            }
        }
        Instance.bornUnits.Remove(unit);
        if (Instance.bornUnits.Count < 1)
        {
            Instance.BattleInit();
        }
    }

    /// <summary>

    /// Supply Select Unit

    /// </summary>

    /// <param name="battleunit"></param>

    /// <returns></returns>

    public static bool SelectUnit(BattleUnitController battleunit)
    {

        return SelectUnit(battleunit, false);

    }

    /// <summary>
    /// When the selected unit has a skill chosen and the clicked unit is one of that skill's
    /// targets, the panel is left unchanged. In every other case the panel shows battleunit, twice
    /// when it is already selected. The result is always false.
    /// </summary>
    public static bool SelectUnit(BattleUnitController battleunit, bool isClick)
    {

        if (Instance == null)
        {
            return false;
        }

        if (Instance.selectUnit != null)
        {
            if (battleunit != Instance.selectUnit)
            {
                if (Instance.selectUnit.selectSkillIndex > -1)
                {
                    if (battleunit != null)
                    {
                        if (Instance.selectUnit.battleUnitSkillBases[Instance.selectUnit.selectSkillIndex].targetObjs.Contains(battleunit.gameObject))
                        {//允许角色选择目标替换
                            return false;
                        }
                    }
                }
            }
            else
            {
                BattleUIContoller.instance.panelBattle_SelectRoleInfo.ChangeSelectUnit(battleunit);
            }
        }


        BattleUIContoller.instance.panelBattle_SelectRoleInfo.ChangeSelectUnit(battleunit);

        return false;

    }

    /// <summary>
    /// Hands only the currently selected unit to its AI module.
    /// </summary>
    public static void BeginAutoPlay()
    {
        if (Instance == null)
        {
            return;
        }
        if (Instance.selectUnit != null)
        {
            Instance.selectUnit.battleUnitAIModule.Turn2AI();
        }
    }

    /// <summary>
    /// With a scene name set, starts the battle setup and loads that scene additively.
    /// </summary>
    public void Debug()
    {

        if (BattleSceneName != string.Empty)
        {
            StartCoroutine(LoadLevelBatle(BattleSceneName));
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(BattleSceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);

        }

    }

    /// <summary>
    /// The skill index is the last character of the button's name, so "Skill2" gives 2. Only
    /// indexes 0 to 9 can be expressed, and int.Parse throws when that character is not a digit.
    /// </summary>
    public void Skill0(GameObject o)
    {
        int skillindex = int.Parse(o.name.Substring(o.name.Length - 1, 1));
        if (selectUnit != null)
        {
            selectUnit.battleUnitEvent.SelectSkill(skillindex);
        }
    }

    public void Skill0up(GameObject o)
    {
    }

    /// <summary>
    /// Asks the selected unit to skip its round; nothing happens when no unit is selected.
    /// </summary>
    public void Skip(GameObject o)
    {
        if (selectUnit != null)
        {
            selectUnit.battleUnitEvent.SkipRound();
        }
    }

    /// <summary>
    /// Flips auto-play on the config, the field and Instance together and saves the config. Turning
    /// it on hands the selected unit to its AI, and the button is refreshed either way.
    /// </summary>
    public void AutoPlay()
    {
        PLPGameContainer.Instance.plpConfig.battleAutoPlay = autoPlay = Instance.autoPlay = !Instance.autoPlay;
        PLPGameContainer.Instance.plpConfig.Save();
        if (autoPlay)
        {
            BeginAutoPlay();
        }
        battleUIContoller.panelBattle_ButtonSetting.SetAutoPlay();
    }
}
