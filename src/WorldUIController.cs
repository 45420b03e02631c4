/*
 * A static handle to the world screen's UI controller. Init loads the main world panel, stretches
 * it over this object and initialises it.
 */
using UnityEngine;

public class WorldUIController : PLPUIController {
    public static WorldUIController Instance;
    public WorldUIPanelMain worldUiPanelMain;
    public PLPPetData petdata;
	public override void Awake () {
        base.Awake();
        // Set in Awake, so Instance refers to the last controller that woke up.
        Instance = this;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    /// Call after Awake. Min anchors 0, max anchors 1 and a sizeDelta of zero make the loaded panel
    /// fill its new parent. WorldUIPanelMain is then found in the children and initialised.
    /// </summary>
    public void Init()
    {
        RectTransform uimain = PLPResources.PLPUIObj("PanelWorld_UIMain");
        uimain.SetParent(transform);
        uimain.localScale = Vector3.one;
        uimain.anchorMin = Vector2.zero;
        uimain.anchorMax = Vector2.one;
        uimain.localPosition = Vector3.zero;
        uimain.sizeDelta = Vector2.zero;
        worldUiPanelMain = GetComponentInChildren<WorldUIPanelMain>();
        worldUiPanelMain.Init();
    }

    /// <summary>
    /// Finds the scene's shop panel, activates it and moves it to the last sibling so it draws
    /// above its siblings.
    /// </summary>
    public void Debugbut(int regionid)
    {
        MainCityUIPanelShop mp = null;
        foreach (MainCityUIPanelShop p in Resources.FindObjectsOfTypeAll<MainCityUIPanelShop>())
            if (p.gameObject.scene.IsValid()) { mp = p; break; }
        mp.gameObject.SetActive(true);
        mp.transform.SetAsLastSibling();
    }
}
