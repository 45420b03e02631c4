/*
 * Exploration UI root that builds its panels in Awake and tracks whether any panel is open. Awake
 * calls the base first, sets Instance, and then loads the main, bag and road-map panels as
 * children stretched over this transform; the road map and the bag start hidden. Other code reads
 * IsOpenUI, such as the explorer's post-battle timer, which pauses while it is true, and setting
 * it to false refreshes the pet icons. TestChangeW steps through the weather entries one per call.
 */
using UnityEngine;
/// <summary>
/// The explor user interface controller.  探索UI控制器
/// </summary>
public class ExplorUIController : PLPUIController
{
    /// <summary>
    /// The instance.
    /// </summary>
    public static ExplorUIController Instance;

    /// <summary>
    /// The explor user interface panel bag. 探索UI精灵背包
    /// </summary>
    public ExplorUIPanelBag explorUiPanelBag;

    /// <summary>
    /// The explor user interface panel main. 探索UI主面板
    /// </summary>
    public ExplorUIPanelMain explorUiPanelMain;
    /// <summary>
    /// The panel explor_ road map. 地图面板
    /// </summary>
    public PanelExplor_RoadMap panelExplor_RoadMap;
      
    #region 初始化
    /// <summary>
    /// Awake. 初始化
    /// </summary>
    public override void Awake()
    {

        base.Awake();
        Instance = this;
        RectTransform rtr;

        rtr = PLPResources.PLPUIObj("ExplorUIPanelMain");
        rtr.SetParent(transform);
        rtr.localScale = Vector3.one;
        // Anchors from 0 to 1, with zero sizeDelta and a zero position, make the panel fill its
        // parent exactly.
        rtr.anchorMin = Vector2.zero;
        rtr.anchorMax = Vector2.one;
        rtr.localPosition = Vector3.zero;
        rtr.sizeDelta = Vector2.zero;

        rtr = PLPResources.PLPUIObj("ExplorUIPanelBag");
        rtr.SetParent(transform);
        rtr.localScale = Vector3.one;
        rtr.anchorMin = Vector2.zero;
        rtr.anchorMax = Vector2.one;
        rtr.localPosition = Vector3.zero;
        rtr.sizeDelta = Vector2.zero;
        //探索地图
        rtr = PLPResources.PLPUIObj("PanelExplor_RoadMap");
        rtr.SetParent(transform);
        rtr.localScale = Vector3.one;
        rtr.anchorMin = Vector2.zero;
        rtr.anchorMax = Vector2.one;
        rtr.localPosition = Vector3.zero;
        rtr.sizeDelta = Vector2.zero;
        panelExplor_RoadMap = rtr.GetComponent<PanelExplor_RoadMap>();
        rtr.gameObject.SetActive(false);

        // These lookups run after parenting, and GetComponentInChildren skips inactive objects by
        // default, so the bag is found while still active and only then hidden.
        explorUiPanelMain = GetComponentInChildren<ExplorUIPanelMain>();
        explorUiPanelBag = GetComponentInChildren<ExplorUIPanelBag>();
        explorUiPanelBag.gameObject.SetActive(false);
        uiJoystick.ShowJump(true);
    }
	
    // Use this for initialization
    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
    }
	
    /// <summary>
    /// Backing field for IsOpenUI; writing it directly skips the icon refresh done in the setter.
    /// </summary>
    public bool _IsOpenUI;

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ExplorUIController"/> is open user interface.
    /// </summary>
    /// <value><c>true</c> if is open user interface; otherwise, <c>false</c>.</value>
    public bool IsOpenUI
    {
        get { return _IsOpenUI; }
        set { 
            _IsOpenUI = value; 
            // Closing the UI (false) redraws the pet icons; setting true does nothing more.
            if(!value)
                explorUiPanelMain.UpdatePetIcon(); 
        }
    }
	
    /// <summary>
    /// Clicks the team config.
    /// </summary>
    public void ClickTeamConfig()
    {
        PanelPublic_TeamConfig.ShowPanel();
    }

    public int testw;

    /// <summary>
    /// Tests the change w.
    /// </summary>
    /// <param name="o">The o.</param>
    public void TestChangeW(GameObject o)
    {
        // Applies the current entry, then advances and wraps, so with three weather entries testw
        // goes 0, 1, 2, 0.
        ExplorSceneManager.Instance.TestWeather(PLPVersionContainer.Instance.PLPWeatherData[testw]);
        testw++;
        if (testw >= PLPVersionContainer.Instance.PLPWeatherData.Count)
            testw = 0;
    }
    #endregion
}
