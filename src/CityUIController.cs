/*
 * Sets up the city screen's UI root. Awake registers this controller as the static Instance that
 * panels such as the hatch panel report to. Init loads the main city panel under it and then finds
 * that panel among its children.
 */
using UnityEngine;

/// <summary>
/// 城市界面控制器
/// </summary>
public class CityUIController : PLPUIController {
    public static CityUIController Instance;

    /// <summary>
    /// 主界面
    /// </summary>
    public PanelCity_Main cityMain;
    /// <summary>
    /// 孵化界面
    /// </summary>
    public PanelCity_Hatch panelCity_Hatch;
    /// <summary>
    /// 进化界面
    /// </summary>
    public PanelCity_Evolution panelCity_Evolution;
    /// <summary>
    /// 宠物仓库界面
    /// </summary>
    public PanelPublic_Storage panelPublic_Storage;
    /// <summary>
    /// 仓库操作界面
    /// </summary>
    public PanelPublic_StorageOperate panelPublic_StorageOperate;

    public PanelPublicStorageOperateEat panelPublicStorageOperateEat;
    public PanelPublicStorageOperateExec panelPublicStorageOperateExec;

    /// <summary>
    /// 任务界面
    /// </summary>
    public PanelPublic_Task panelPublic_Task;

    public UnityEngine.EventSystems.EventSystem eventSystemObj;



    /// <summary>
    /// base.Awake runs first. Then the jump button is shown and the EventSystem is found among this
    /// object's children.
    /// </summary>
    public override void Awake() {
        base.Awake();

        Instance = this;

        uiJoystick.ShowJump(true);
        eventSystemObj = GetComponentInChildren<UnityEngine.EventSystems.EventSystem>();
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// The loaded panel is stretched to fill this object, with anchors 0 to 1 and a zero sizeDelta.
    /// cityMain is only set here, so Init must run before it is used.
    /// </summary>
    public void Init() {
        RectTransform r = PLPResources.PLPUIObj("PanelCity_Main");
        r.SetParent(this.transform);
        r.localScale = Vector3.one;
        r.anchorMin = Vector2.zero;
        r.anchorMax = Vector2.one;
        r.localPosition = Vector3.zero;
        r.sizeDelta = Vector2.zero;

        uiJoystick.ShowJump(true);

        //打开主界面
        cityMain = GetComponentInChildren<PanelCity_Main>();
    }
}
