/*
 * Drives the world-map HUD. Each frame it refreshes the clock and gold and handles press-and-hold
 * name tips on area detail icons. LateUpdate keeps the region and home popups over the last map
 * object passed to ShowRegionInfo or ShowHomeInfo. Awake resolves every child by path, so the
 * prefab hierarchy must match those paths, and Init must follow Awake because it wires the pet
 * icons Awake collected. The areaData field links the calls: ShowRegionInfo stores it, and
 * InitDetail (through GoToArea) and ClickGotoYes read it. The remaining buttons only open other
 * panels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;


public class WorldUIPanelMain : MonoBehaviour {

	/// <summary>
	/// Animators of the region and home popups. After Awake, this class only ever activates their
	/// objects; hiding goes through the animator's "show" bool.
	/// </summary>
	public Animator regionAni,homeAni;
    /// <summary>
    /// Map object the popups follow; it is null until a Show call, and LateUpdate skips positioning
    /// while it is null.
    /// </summary>
    public Transform buttonTran;
	/// <summary>
	/// Awake overwrites all of these with path lookups, so values assigned in the Inspector are
	/// replaced.
	/// </summary>
	public Transform region,
                     home,
                     areaDetail,
                     detailPetGrid,
		             foodGrid,
		             petTemp,
		             foodTemp,
		             tipName,
                     mainPetGrid,
                     weatherTip,
                     timeTip;


    /// <summary>
    /// Also resolved in Awake. The detail texts (area name, level range, bag count, ball share) are
    /// filled by InitDetail and UpdateTxt.
    /// </summary>
    public Text txtAreaName,
                txtPetLv,
                txtBagNum,
                txtBujiNum,
                txtWeather,
                txtWorldAreaName,
                txtTime,
                txtGoldNum;
                
    public Text[] txtweatherTips;

    /// <summary>
    /// Displays the RenderTexture that Init gives to the player camera.
    /// </summary>
    public  RawImage roleIcon;
    /// <summary>
    /// Region last shown by ShowRegionInfo. It starts as an empty instance, so the first real
    /// region always differs by reference and gets its texts set.
    /// </summary>
    public  PLPExploAreaData areaData = new PLPExploAreaData();
    /// <summary>
    /// Filled in Awake from the player bar grid's children. UpdatePetIcon indexes the first three,
    /// so the grid needs at least three children.
    /// </summary>
    public List<Transform> petIcons = new List<Transform>();


    public Image weatherIcon;

    /// <summary>
    /// Both popups start hidden, and their Animators are taken from those same objects. Every
    /// FindChild path is relative to this panel, so a missing child makes the chained GetComponent
    /// or SetActive call throw.
    /// </summary>
    void Awake()
    {
        region = transform.FindChild("regionInfo");
        home   = transform.FindChild("homeInfo");
        home.gameObject.SetActive(false);
        region.gameObject.SetActive(false);
        regionAni = region.GetComponent<Animator>();
        homeAni = home.GetComponent<Animator>();
        mainPetGrid = transform.FindChild("root/playerbar/grid");
        // Child order sets which team slot each icon shows: child 0 is slot 0.
        for (int i = 0; i < mainPetGrid.childCount;i++ )
        {
            petIcons.Add(mainPetGrid.GetChild(i));
        }

        txtGoldNum = transform.FindChild("root/goldnum").GetComponent<Text>();
        txtWorldAreaName = transform.FindChild("root/areaname").GetComponent<Text>();
        txtTime = transform.FindChild("root/time").GetComponent<Text>();
        weatherIcon = transform.FindChild("root/weathericon").GetComponent<Image>();

        weatherTip = transform.FindChild("root/tip");
        weatherTip.gameObject.SetActive(false);

        timeTip = transform.FindChild("root/tiptime");
        timeTip.gameObject.SetActive(false);


        roleIcon = transform.FindChild("root/roleicon").GetComponent<RawImage>();

        areaDetail = transform.FindChild("detail");
        areaDetail.gameObject.SetActive(false);

        tipName = transform.FindChild("detail/tipname");
        tipName.gameObject.SetActive(false);


        detailPetGrid = transform.FindChild("detail/petarea/mask/scroll/grid");
        petTemp = transform.FindChild("detail/petarea/mask/scroll/temp");
        // The templates stay hidden; InitDetail clones them and activates each clone.
        petTemp.gameObject.SetActive(false);


        foodGrid = transform.FindChild("detail/foodarea/mask/scroll/grid");
        foodTemp = transform.FindChild("detail/foodarea/mask/scroll/temp");
        foodTemp.gameObject.SetActive(false);


        txtAreaName = transform.FindChild("detail/txtareaname").GetComponent<Text>();
        txtPetLv = transform.FindChild("detail/txtpetlv").GetComponent<Text>();
        txtBagNum = transform.FindChild("detail/txtbagnum").GetComponent<Text>();
        txtBujiNum = transform.FindChild("detail/txtbujinum").GetComponent<Text>();
    }

	// Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
	void Update () {

        // Refreshed every frame from the shared game clock and player data; a time of 14:05:30
        // shows as 14:05.
        txtTime.text = PLPGameContainer.Instance.GetCurrentTime().ToString("HH:mm");
        txtGoldNum.text = PLPGameContainer.Instance.plpPlayerData.goldNum + string.Empty;


        // Releasing the button over any UI hides the name tip. This check runs before the press
        // check, so a press and release in the same frame leaves the tip shown.
        if (Input.GetMouseButtonUp(0))
        {
            PointerEventData ped = new PointerEventData(EventSystem.current);//将获取组件转换为EventSystem组件 
            ped.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(ped, results);

            if (results.Count > 0)
            {
                OnUpTip(null);
            }
        }


        // Only the topmost hit counts, and only when it is a direct child of the food or pet grid,
        // meaning one of the icons InitDetail built; its object name is what the tip shows.
        if (Input.GetMouseButtonDown(0))
        {
            PointerEventData ped = new PointerEventData(EventSystem.current);//将获取组件转换为EventSystem组件 
            ped.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(ped, results);

            if (results.Count > 0)
            {
                if(results[0].gameObject.transform.parent == foodGrid || results[0].gameObject.transform.parent == detailPetGrid)
                    OnDownTip(results[0].gameObject);
            }
        }
    }

    void LateUpdate()
    {
        // Both popups are moved even when only one is visible, so whichever is showing stays over
        // the button. Doing this in LateUpdate places them after this frame's Update work.
        if (buttonTran != null)
        {
            regionAni.transform.localPosition = WorldToScreen(buttonTran.position);
            homeAni.transform.localPosition = WorldToScreen(buttonTran.position);
        }
    }

    /// <summary>
    /// When a Camera2Face exists with a player camera, that camera renders into a new 256x256
    /// texture shown by roleIcon, so the portrait is live. Otherwise roleIcon keeps its current
    /// texture.
    /// </summary>
    public void Init()
    {
        Camera playerCam = null;
        if (FindObjectOfType<Camera2Face>() != null)
        {
           playerCam = FindObjectOfType<Camera2Face>().playerCam;
        }

        if (playerCam != null)
        {
            RenderTexture rt = new RenderTexture(256,256,1);
            playerCam.targetTexture = rt;
            this.roleIcon.texture = playerCam.targetTexture;
        }

        for (int i = 0; i < petIcons.Count; i++)
        {
            PLPEventTriggerListener.Get(petIcons[i].gameObject).onClick = OpenTeamConfig;
            // UpdatePetIcon below calls UIMainPetIcon.Init on each shown icon, so the component is
            // added here first if the prefab lacks it.
            if (petIcons[i].gameObject.GetComponent<UIMainPetIcon>() == null)
            {
                petIcons[i].gameObject.AddComponent<UIMainPetIcon>();
            }
        }

        // The portrait opens the bag. The weather icon and the clock show their tips only while
        // held, through down/up handler pairs.
        PLPEventTriggerListener.Get(transform.FindChild("root/roleicon").gameObject).onClick = OpenBag;
        
        PLPEventTriggerListener.Get(weatherIcon.gameObject).onDown = OnDownWeatherTip;
        PLPEventTriggerListener.Get(weatherIcon.gameObject).onUp = OnUpWeatherTip;

        PLPEventTriggerListener.Get(txtTime.gameObject).onDown = OnDownTimeTip;
        PLPEventTriggerListener.Get(txtTime.gameObject).onUp = OnUpTimeTip;

        UpdatePetIcon();
    }


    /// <summary>
    /// Every Text under the tip gets the same string in the pattern yyyy-MM-dd HH:mm, so all child
    /// texts read the same.
    /// </summary>
    public void OnDownTimeTip(GameObject o)
    {
        this.timeTip.gameObject.SetActive(true);
        Text[] texts = this.timeTip.GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = PLPGameContainer.Instance.GetCurrentTime().ToString("yyyy-MM-dd HH:mm");
        }
    }

    public void OnUpTimeTip(GameObject o)
    {
        this.timeTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// A null area gets a fixed placeholder name and the weather sprite looked up with no icon
    /// name. Otherwise the area's name and its current weather icon are shown.
    /// </summary>
    public void ChangeAreaInfo(PLPWorldAreaData data)
    {
        if(data == null)
        { 
            txtWorldAreaName.text = "无";
            weatherIcon.sprite = PLPResources.PLPSpriteByType("Icon_Weather", string.Empty);
        }
        else
        { 
             txtWorldAreaName.text = data.Name;
             weatherIcon.sprite = PLPResources.PLPSpriteByType("Icon_Weather", data.CurrWeatherData != null ? data.CurrWeatherData.Icon : string.Empty);
        }
    }

    public void OpenBag(GameObject o)
    {
        ExplorUIPanelBag.ShowPanel();
    }

    public void OpenTeamConfig(GameObject o)
    {
        print("OpenTeamConfig");
        PanelPublic_TeamConfig.ShowPanel();
    }

    /// <summary>
    /// Reads the weather from WorldSceneManager's current area, not from ChangeAreaInfo's argument.
    /// With no current weather, the tip stays hidden.
    /// </summary>
    public void OnDownWeatherTip(GameObject o)
    {
        if (WorldSceneManager.Instance.currworldAreaData.CurrWeatherData == null)
        {
            return;
        }
        this.weatherTip.gameObject.SetActive(true);
        Text[] texts = this.weatherTip.GetComponentsInChildren<Text>();
        for (int i = 0;i < texts.Length;i++)
        {
            texts[i].text = WorldSceneManager.Instance.currworldAreaData.CurrWeatherData.Des;
        }
    }

    public void OnUpWeatherTip(GameObject o)
    {
        this.weatherTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the three player-bar slots from the active team: teamBattle[teamIndex][i] is an index
    /// into petsBattle, and a negative value marks an empty slot. For a team {2, -1, 0}, slot 0
    /// shows petsBattle[2], slot 1 is hidden and slot 2 shows petsBattle[0]. Activation is toggled
    /// only when it changes.
    /// </summary>
    public void UpdatePetIcon()
    {
        for (int i = 0; i < 3; i++)
        {
            int teamPet = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
            if ( teamPet < 0)
            {
                if (petIcons[i].gameObject.activeSelf)
                {
                    petIcons[i].gameObject.SetActive(false);
                }
            }
            else
            {
                if (!petIcons[i].gameObject.activeSelf)
                {
                    petIcons[i].gameObject.SetActive(true);
                }

                PLPPetData petdata = PLPGameContainer.Instance.plpPlayerData.petsBattle[teamPet];
                petIcons[i].GetComponent<UIMainPetIcon>().Init(petdata);
            }
        }
    }

    /// <summary>
    /// A null area leaves everything unchanged. Otherwise the area becomes PLPGameContainer's
    /// cityData, and the popup follows tran and shows the area name.
    /// </summary>
    public void ShowHomeInfo(Transform tran, PLPExploAreaData data)
    {
        if(data == null)
        {
            return;
        }

        PLPGameContainer.Instance.cityData = data;

        buttonTran = tran;
        homeAni.gameObject.SetActive(true);
        homeAni.SetBool("show", true);
        homeAni.transform.FindChild("Text").GetComponent<Text>().text = data.Name;
    }
    
    /// <summary>
    /// The popup is shown and made to follow tran before any check, so it appears even for a
    /// repeated or null area. When data is the same reference as the stored areaData, its texts are
    /// already set and the method stops. A null area is stored but leaves the previous texts in
    /// place.
    /// </summary>
    public void ShowRegionInfo(Transform tran, PLPExploAreaData data)
    {
        buttonTran = tran;	
		regionAni.gameObject.SetActive(true);
		regionAni.SetBool("show", true);

        if (data == areaData)
        {
            return;
        }

        areaData = data;

        if (areaData == null)
        {
            return;
        }
        regionAni.transform.FindChild("Text").GetComponent<Text>().text = areaData.Name;
        regionAni.transform.FindChild("Text (1)").GetComponent<Text>().text = string.Format("怪物Lv：{0} - {1}",areaData.MinLevel,areaData.MaxLevel);
    }

    /// <summary>
    /// Shows bag use as count/limit, and the share of items whose type is Ball or HatchBall as a
    /// whole percentage. Three such items among twelve give 0.25, shown as 25%. An empty bag shows
    /// 0% because the division is skipped.
    /// </summary>
    public void UpdateTxt()
    {
        txtBagNum.text = PLPGameContainer.Instance.plpPlayerData.itemData.Count + "/"+PLPGameContainer.Instance.plpPlayerData.itemLimit;

        float num = 0;
        int temp = 0;
        for (int i = 0;i < PLPGameContainer.Instance.plpPlayerData.itemData.Count;i++)
        {
            if(PLPGameContainer.Instance.plpPlayerData.itemData[i].Type == ItemType.Ball ||
               PLPGameContainer.Instance.plpPlayerData.itemData[i].Type == ItemType.HatchBall)
            {
                temp++;
            }
        }

        if (PLPGameContainer.Instance.plpPlayerData.itemData.Count > 0)
        {
            num = (float)temp / (float)PLPGameContainer.Instance.plpPlayerData.itemData.Count;
        }

        txtBujiNum.text = num.ToString("0%");
    }

    /// <summary>
    /// Builds the detail view for the stored areaData, so ShowRegionInfo must have set it. Seen
    /// monsters come first, in boss, elite, then normal order, followed by one blank placeholder
    /// per unseen monster. The player learns how many are still unknown but not which ones. Pickups
    /// follow the same seen-then-placeholder pattern.
    /// </summary>
    public void InitDetail()
    {
        areaDetail.gameObject.SetActive(true);

        txtAreaName.text = areaData.Name;
        txtPetLv.text = string.Format("怪物Lv：{0} - {1}", areaData.MinLevel, areaData.MaxLevel);
        
        UpdateTxt();

        // Destroy is deferred to the end of the frame, so childCount does not shrink during these
        // loops and every old icon gets removed.
        for (int i = 0; i < detailPetGrid.childCount; i++)
        {
            Destroy(detailPetGrid.GetChild(i).gameObject);
        }

        for (int i = 0; i < foodGrid.childCount; i++)
        {
            Destroy(foodGrid.GetChild(i).gameObject);
        }

        List<int> petList  = new List<int>();
        List<int> eliteList = new List<int>();
        List<int> bossList = new List<int>();

        // Element 0 of a BossList entry is the unit id, and only entries whose element 2 equals 1
        // are listed. Ids are unique within each list, but one id can be in the boss, elite and
        // normal lists at once, and then it gets one icon per list.
        for (int i = 0; i < areaData.BossList.Count; i++)
        {
            if(!bossList.Contains((int)areaData.BossList[i][0]))
            {
                if((int)areaData.BossList[i][2] == 1)
                {
                    bossList.Add((int)areaData.BossList[i][0]);
                }
            }
        }

        for (int i = 0; i < areaData.EliteList.Count; i++)
        {
            if (!eliteList.Contains(areaData.EliteList[i].enemyId))
            {
                eliteList.Add(areaData.EliteList[i].enemyId);
            }
        }

        for (int i = 0; i < areaData.EnemyList.Count; i++)
        {
            if (!petList.Contains(areaData.EnemyList[i].enemyId))
            {
                petList.Add(areaData.EnemyList[i].enemyId);
            }
        }

        // Counts unseen entries across all three lists. For example, two seen bosses, one unseen
        // elite and three unseen normals give two boss icons and then four placeholders.
        int temp = 0;

        for (int i = 0; i < bossList.Count; i++)
        {
            if (!IsLookPet(bossList[i]))
            {
                temp++;
            }
            else
            {
                SetPetIcon(bossList[i],3);
            }
        }

        for (int i = 0; i < eliteList.Count; i++)
        {
            if (!IsLookPet(eliteList[i]))
            {
                temp++;
            }
            else
            {
                SetPetIcon(eliteList[i],2);
            }
        }

        for (int i = 0; i < petList.Count; i++)
        {
            if (!IsLookPet(petList[i]))
            {
                temp++;
            }
            else
            {
                SetPetIcon(petList[i], 1);
            }
        }

        // Type 0 ignores the id, so the 0 here only fills the parameter.
        for (int i = 0; i < temp; i++)
        {
            SetPetIcon(0, 0);
        }

        List<int> foodList = new List<int>();

        // Pickups are deduplicated by element 0 of each PickUpList entry, which is then looked up
        // as an item id.
        for (int i = 0; i < areaData.PickUpList.Count; i++)
        {
            if(!foodList.Contains(areaData.PickUpList[i][0]))
            {
                foodList.Add(areaData.PickUpList[i][0]);
            }
        }

        int temp2 = 0;

        for (int i = 0; i < foodList.Count; i++)
        {
            if (!IsLookFood(foodList[i]))
            {
                temp2++;
            }
            else
            {
                // A seen pickup's clone is named after the item, which is what OnDownTip shows,
                // and gets the item's icon.
                Transform trah = GameObject.Instantiate(foodTemp) as Transform;
                trah.gameObject.SetActive(true);
                trah.SetParent(foodGrid);
                trah.localScale = Vector3.one;
                PLPItemDataEntity item = PLPVersionContainer.Instance.GetItemDataEntityById(foodList[i]);
                trah.name = item.Name;
                trah.transform.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Item", item.Icon);
            }
        }

        // Unseen pickups reveal only their count: each one gets a template clone with its "wu"
        // child shown.
        for (int i = 0; i < temp2; i++)
        {
            Transform trah = GameObject.Instantiate(foodTemp) as Transform;
            trah.gameObject.SetActive(true);
            trah.SetParent(foodGrid);
            trah.localScale = Vector3.one;
            trah.transform.FindChild("wu").gameObject.SetActive(true);
        }
    }

    public void CloseDetail()
    {
        areaDetail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clones the pet template into the detail grid. Type 0 shows only the "wu" child and reads no
    /// data, type 1 shows the unit's icon and nature, type 2 adds the "elite" marker, and type 3
    /// adds both "boss1" and "boss2". The clone is renamed to the unit's name for the press tip.
    /// </summary>
    private void SetPetIcon(int id,int type)
    {
        Transform trah = GameObject.Instantiate(petTemp) as Transform;
        trah.gameObject.SetActive(true);
        trah.SetParent(detailPetGrid);
        trah.localScale = Vector3.one;
        if (type == 0)
        {
            trah.transform.FindChild("wu").gameObject.SetActive(true);
        }
        else
        {
            BattleUnitDataEntity entity = PLPVersionContainer.Instance.GetBattleUnitDataEntityById(id);
            trah.name = entity.Name;
            trah.transform.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", entity.ModelId);
            trah.transform.FindChild("nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(entity.Nature);
            if (type == 2)
            {
                trah.transform.FindChild("elite").gameObject.SetActive(true);
            }
            else if(type == 3)
            {
                trah.transform.FindChild("boss1").gameObject.SetActive(true);
                trah.transform.FindChild("boss2").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// True when the id is in the player's petLog; a linear scan, so each call costs the log's
    /// length.
    /// </summary>
    private bool IsLookPet(int id)
    {
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petLog.Count;i++ )
        {
            if(id == PLPGameContainer.Instance.plpPlayerData.petLog[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same check against foodLog, for pickups.
    /// </summary>
    private bool IsLookFood(int id)
    {
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.foodLog.Count; i++)
        {
            if (id == PLPGameContainer.Instance.plpPlayerData.foodLog[i])
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Moves the tip onto the pressed icon and writes the icon's object name into every Text under
	/// it.
	/// </summary>
	public void OnDownTip(GameObject o)
	{
		this.tipName.gameObject.SetActive (true);
		this.tipName.position = o.transform.position;
        Text[] texts = this.tipName.GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = o.name;
        }    
    }

	public void OnUpTip(GameObject o)
	{
		this.tipName.gameObject.SetActive (false);
	}

    /// <summary>
    /// Enters the region last stored by ShowRegionInfo.
    /// </summary>
    public void ClickGotoYes()
    {
        WorldSceneManager.Instance.ExplorArea_Enter(areaData);
    }

    public void ClickGotoShop()
    {
        MainCityUIPanelShop.ShowPanel();
        MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitItemShop(47000001);
    }

	/// <summary>
	/// Hiding only clears the animator bool; the object stays active and LateUpdate keeps moving
	/// it.
	/// </summary>
	public void HideRegionInfo()
	{
		regionAni.SetBool ("show", false);
	}

    public void HideHomeInfo()
    {
        homeAni.SetBool("show", false);
    }

    public void GotoHome()
    {
        SceneLoader.LoadLevel("AreaCity");
    }

	/// <summary>
	/// Opens the detail view for the stored region.
	/// </summary>
	public void GoToArea()
	{
		InitDetail ();
	}

	/// <summary>
	/// Maps a world point to coordinates for a UI 720 units high, centred on the origin. The
	/// viewport point is shifted by 0.5, then scaled by 720 vertically and by 720 times the aspect
	/// ratio horizontally. On a 1280x720 screen, viewport (0.75, 0.5) gives (320, 0).
	/// </summary>
	public Vector3 WorldToScreen(Vector3 worldPos) // to ui coordinate
	{
		float defaultHeight = 720f;
		float ratio = (float)Screen.width / (float)Screen.height;
		
		Vector3 viewPos = Camera.main.WorldToViewportPoint(worldPos);
		
		return new Vector3((viewPos.x - 0.5f) * defaultHeight * ratio, (viewPos.y - 0.5f) * defaultHeight, 0.0f);
	}

    public void OpenSetting()
    {
        PanelPublic_Setting.ShowPanel();
    }

    public void Click_Storage()
    {
        PanelPublic_StorageOperate.ShowPanel();
    }

    public void Click_Team()
    {
        PanelPublic_TeamConfig.ShowPanel();
    }

    public void Click_Shop()
    {
        MainCityUIPanelShop.ShowPanel();
    }

    public void Click_Evolve()
    {
        PanelCity_Evolution.ShowPanel();
    }

    public void Click_Hatch()
    {
        PanelCity_Hatch.ShowPanel();
    }

    public void Click_Task()
    {
        PanelPublic_Task.ShowPanel();
    }

    /// <summary>
    /// Adds a random unit at a random level from 1 to 14 (Random.Range's int upper bound is
    /// exclusive) to the player's pets, then saves pet storage.
    /// </summary>
    public void Click_debug()
    {
        PLPPetData tempPet = new PLPPetData();
        tempPet.Init(PLPVersionContainer.Instance.PLPUnitData[Random.Range(0, PLPVersionContainer.Instance.PLPUnitData.Count)].dataEntity, Random.Range(1, 15));
        PLPGameContainer.Instance.plpPlayerData.AddPetData(tempPet);
        PLPGameContainer.Instance.gameSaveData.SaveData_Petstorage();
    }
}
