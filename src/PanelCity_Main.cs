/*
 * Runs the main city screen: clock, gold, area name, weather icon, player portrait and the three
 * active team icons. Awake caches the child widgets by path and hides the two hover tips. Start
 * then calls Init, which depends on those cached fields. Init renders the player camera into the
 * portrait and binds the click and press handlers. It sets the area and weather and draws the
 * team. After that, Update refreshes the clock and gold every frame, and other code can call
 * ChangeWeatherInfo or UpdatePetIcon when that data changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelCity_Main : MonoBehaviour {

    /// <summary>
    /// Holds one entry per child of the grid, in child order. UpdatePetIcon reads indexes 0 to 2,
    /// so the grid needs at least three children.
    /// </summary>
    public List<Transform> petIcons = new List<Transform>();
    public Transform mainPetGrid;

    public Transform weatherTip;
    public Transform timeTip;
    public Text txtAreaName;
    public Text txtPetLv;
    public Text txtBagNum;
    public Text txtBujiNum;

    public Image weatherIcon;
    public Text txtWeather;
    public Text txtWorldAreaName;
    public Text txtTime;                    // 时间
    public Text txtGoldNum;
    
    public RawImage roleIcon;
    void Awake()
    {
        // 主界面宠物列表
        mainPetGrid = transform.FindChild("root/playerbar/grid");
        // Gathers the icons before Init runs, so Init and UpdatePetIcon can index them by team
        // slot.
        for (int i = 0; i < mainPetGrid.childCount; i++)
        {
            petIcons.Add(mainPetGrid.GetChild(i));            
        }

        txtGoldNum = transform.FindChild("root/goldnum").GetComponent<Text>();
        txtWorldAreaName = transform.FindChild("root/areaname").GetComponent<Text>();
        txtTime = transform.FindChild("root/time").GetComponent<Text>();
        
        weatherIcon = transform.FindChild("root/weathericon").GetComponent<Image>();
        weatherTip = transform.FindChild("root/tip");
        // The weather and time tips stay hidden until the player presses the matching widget.
        weatherTip.gameObject.SetActive(false);

        timeTip = transform.FindChild("root/tiptime");
        timeTip.gameObject.SetActive(false);

        
        roleIcon = transform.FindChild("root/roleicon").GetComponent<RawImage>();        
    }
	// Use this for initialization
	void Start () {
        Init();
	}	
	// Update is called once per frame
	void Update () {
        // Written every frame so the clock and gold always show the current game container values.
        txtTime.text = PLPGameContainer.Instance.GetCurrentTime().ToString("HH:mm");
        txtGoldNum.text = PLPGameContainer.Instance.plpPlayerData.goldNum + string.Empty;
	}

    public void Init()
    {
        var cam = CitySceneManager.Instance.playerCam;
        if (cam != null)
        {
            // The player camera draws into a 256x256 texture shown as the portrait; each call to
            // Init creates a new texture.
            RenderTexture rt = new RenderTexture(256, 256, 1);
            cam.targetTexture = rt;
            roleIcon.texture = cam.targetTexture;
        }

        // Tapping the portrait opens the bag panel.
        PLPEventTriggerListener.Get(transform.FindChild("root/roleicon").gameObject).onClick = OpenBag;

        txtWorldAreaName.text = PLPGameContainer.Instance.cityData.Name;
        // Uses the current area's weather icon at start; ChangeWeatherInfo replaces it later.
        ChangeWeatherInfo(PLPGameContainer.Instance.currWorldAreaData.CurrWeatherData);
        
        for (int i = 0; i < petIcons.Count; i++)
        {
            PLPEventTriggerListener.Get(petIcons[i].gameObject).onClick = OpenTeamConfig;
            // Adds the icon component only when it is missing, so repeated Init calls don't stack
            // copies, and UpdatePetIcon can rely on it being there.
            if (petIcons[i].gameObject.GetComponent<UIMainPetIcon>() == null)
            {
                petIcons[i].gameObject.AddComponent<UIMainPetIcon>();
            }
        }
        // With onDown and onUp, each tip is visible only while the finger or mouse is held down.
        PLPEventTriggerListener.Get(weatherIcon.gameObject).onDown = OnDownWeatherTip;
        PLPEventTriggerListener.Get(weatherIcon.gameObject).onUp = OnUpWeatherTip;


        PLPEventTriggerListener.Get(txtTime.gameObject).onDown = OnDownTimeTip;
        PLPEventTriggerListener.Get(txtTime.gameObject).onUp = OnUpTimeTip;
        
        UpdatePetIcon();
    }

    public void ChangeWeatherInfo(PLPWeatherData data)
    {
        if (data == null)
        {
            // With no weather data, the sprite is requested with an empty key.
            weatherIcon.sprite = PLPResources.PLPSpriteByType("Icon_Weather", string.Empty);
        }
        else
        {
            weatherIcon.sprite = PLPResources.PLPSpriteByType("Icon_Weather", data.Icon);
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

    public void OnDownWeatherTip(GameObject o)
    {
        // With no current weather, pressing shows no tip at all.
        if (PLPGameContainer.Instance.currWorldAreaData.CurrWeatherData == null)
            return;

        weatherTip.gameObject.SetActive(true);
        var txts = weatherTip.GetComponentsInChildren<Text>();
        for (int i = 0; i < txts.Length; i++)
        {
            // Every Text under the tip gets the same description.
            txts[i].text = PLPGameContainer.Instance.currWorldAreaData.CurrWeatherData.Des;
        }
    }
    public void OnUpWeatherTip(GameObject o)
    {
        weatherTip.gameObject.SetActive(false);
    }
    public void OnDownTimeTip(GameObject o)
    {
        timeTip.gameObject.SetActive(true);
        var txts = timeTip.GetComponentsInChildren<Text>();
        for (int i = 0; i < txts.Length; i++)
        {
            // The press tip shows the full date, while the top bar only shows hours and minutes.
            txts[i].text = PLPGameContainer.Instance.GetCurrentTime().ToString("yyyy-MM-dd HH:mm");
        }
    }
    public void OnUpTimeTip(GameObject o)
    {
        timeTip.gameObject.SetActive(false);
    }

    
    public void UpdatePetIcon()
    {
        // Covers the three slots of the active team. Each entry is an index into petsBattle, and a
        // negative entry marks an empty slot. For example, the team {2, -1, 0} shows
        // petsBattle[2], hides the second icon and shows petsBattle[0].
        for (int i = 0; i < 3; i++)
        {
            var id = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
            if (id < 0)
            {
                // The activeSelf checks skip calling SetActive when the state would not change.
                if (petIcons[i].gameObject.activeSelf)
                {
                    petIcons[i].gameObject.SetActive(false);
                }
            }
            else
            {
                if (petIcons[i].gameObject.activeSelf == false)
                {
                    petIcons[i].gameObject.SetActive(true);
                }
                var petdata = PLPGameContainer.Instance.plpPlayerData.petsBattle[id];
                petIcons[i].GetComponent<UIMainPetIcon>().Init(petdata);
            }
        }
    }


    /// <summary>
    /// Opens the settings panel; nothing in this class binds it to a widget.
    /// </summary>
    public void OpenSetting()
    {
        PanelPublic_Setting.ShowPanel();
    }
}
