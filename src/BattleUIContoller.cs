/*
 * Manages the battle screen's UI layer: the floating damage and buff popups, the click markers
 * over units, and the battle panels. Awake creates three ordered containers under this object,
 * loads each panel prefab onto `canvas` and then hides all of them except the top-info and
 * role-info panels. The popup and marker methods turn a unit's body-part transform into a screen
 * position and bind a UIBattle_* component to that unit. SetBattleClick and ClearData share
 * `clickObjs`: the first records the current click set, and the second destroys it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

#region ▂▂▂ 类 - BattleUIContoller

public class BattleUIContoller : PLPUIController
{
    /// <summary>
    /// Awake sets this field so other battle code can reach the active controller without a
    /// reference; a later instance overwrites it.
    /// </summary>
    public static BattleUIContoller instance;
    public RectTransform canvas;
    public PanelBattle_SelectRoleInfo panelBattle_SelectRoleInfo;
    public PanelBattle_ButtonSetting panelBattle_ButtonSetting;
    public PanelBattle_TopInfo panelBattle_TopInfo;
    public PanelBattle_StartMenu panelBattle_StartMenu;
    public PanelBattle_BattleResult panelBattle_BattleResult;

    /// <summary>
    /// Holds the objects from the last SetBattleClick call. SetBattleClick switches off those that
    /// drop out of the set, and ClearData destroys them all and starts a new list.
    /// </summary>
    List<GameObject> clickObjs = new List<GameObject>();

    public override void Awake()
    {
        instance = this;

        // Three empty containers go at sibling indices 0, 1 and 2, so their contents draw beneath
        // anything added later; uGUI draws later siblings on top.
        GameObject temp = new GameObject();
        temp.name = "HPSet";
        RectTransform rtemp = temp.AddComponent<RectTransform>();
        rtemp.SetParent(transform);
        rtemp.SetSiblingIndex(0);
        rtemp.localScale = Vector3.one;

        temp = new GameObject();
        temp.name = "BctionSet";
        rtemp = temp.AddComponent<RectTransform>();
        rtemp.SetParent(transform);
        rtemp.SetSiblingIndex(1);
        rtemp.localScale = Vector3.one;

        temp = new GameObject();
        temp.name = "DamageSet";
        rtemp = temp.AddComponent<RectTransform>();
        rtemp.SetParent(transform);
        rtemp.SetSiblingIndex(2);
        rtemp.localScale = Vector3.one;

        // Each panel is loaded through PLPResources.PLPUIObj and parented to `canvas`. Anchors 0–1
        // with zero sizeDelta and position stretch it to fill the canvas, while TopInfo keeps its
        // prefab layout.
        rtemp = PLPResources.PLPUIObj("PanelBattle_ButtonSetting");
        rtemp.SetParent(canvas);
        rtemp.localScale = Vector3.one;
        rtemp.anchorMin = Vector2.zero;
        rtemp.anchorMax = Vector2.one;
        rtemp.localPosition = Vector3.zero;
        rtemp.sizeDelta = Vector2.zero;

        rtemp = PLPResources.PLPUIObj("PanelBattle_TopInfo");
        rtemp.SetParent(canvas);
        rtemp.localScale = Vector3.one;
        panelBattle_TopInfo = rtemp.GetComponent<PanelBattle_TopInfo>();

        rtemp = PLPResources.PLPUIObj("PanelBattle_SelectRoleInfo");
        rtemp.SetParent(canvas);
        rtemp.localScale = Vector3.one;
        rtemp.anchorMin = Vector2.zero;
        rtemp.anchorMax = Vector2.one;
        rtemp.localPosition = Vector3.zero;
        rtemp.sizeDelta = Vector2.zero;

        rtemp = PLPResources.PLPUIObj("PanelBattle_StartMenu");
        rtemp.SetParent(canvas);
        rtemp.localScale = Vector3.one;
        rtemp.anchorMin = Vector2.zero;
        rtemp.anchorMax = Vector2.one;
        rtemp.localPosition = Vector3.zero;
        rtemp.sizeDelta = Vector2.zero;

        rtemp = PLPResources.PLPUIObj("PanelBattle_BattleResult");
        rtemp.SetParent(canvas);
        rtemp.localScale = Vector3.one;
        rtemp.anchorMin = Vector2.zero;
        rtemp.anchorMax = Vector2.one;
        rtemp.localPosition = Vector3.zero;
        rtemp.sizeDelta = Vector2.zero;

        // These lookups run before the SetActive(false) calls because GetComponentInChildren
        // without includeInactive ignores inactive objects.
        panelBattle_SelectRoleInfo = GetComponentInChildren<PanelBattle_SelectRoleInfo>();
        panelBattle_ButtonSetting = GetComponentInChildren<PanelBattle_ButtonSetting>();
        panelBattle_ButtonSetting.gameObject.SetActive(false);
        panelBattle_StartMenu = GetComponentInChildren<PanelBattle_StartMenu>();
        panelBattle_StartMenu.gameObject.SetActive(false);

        panelBattle_BattleResult = GetComponentInChildren<PanelBattle_BattleResult>();
        panelBattle_BattleResult.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the screen to its pre-battle state: panels hidden and reset, HP markers and recorded
    /// click objects destroyed.
    /// </summary>
    public void ClearData()
    {
        panelBattle_ButtonSetting.gameObject.SetActive(false);
        panelBattle_StartMenu.gameObject.SetActive(false);
        panelBattle_BattleResult.gameObject.SetActive(false);

        panelBattle_TopInfo.ClearData();
        panelBattle_SelectRoleInfo.ClearData();

        // Destroy takes effect at frame end, so destroying children while iterating over the
        // transform does not shift the loop.
        foreach (Transform each in transform.FindChild("HPSet"))
        {
            Destroy(each.gameObject);
        }

        foreach(GameObject each in clickObjs)
        {
            Destroy(each);
        }
        clickObjs = new List<GameObject>();
    }

    void OnEnable()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    #region ----- 功能 -----

    public void AddDamage(GameObject o,BattleUnitDamage damage)
    {
        // The popup is placed at the screen point of the unit's UI anchor. `o` must carry a
        // BattleUnitController, or the position lookup fails.
        RectTransform temp = PLPResources.PLPUIObj("damage");
        temp.SetParent(canvas.FindChild("DamageSet"));
        temp.localPosition = BattleTools.WorldToScreen(o.GetComponent<BattleUnitController>().battleUnitBodyPart.UI.position);
        temp.localScale = Vector3.one;
        temp.localRotation = Quaternion.identity;
        // The prefab may already carry the popup component, so it is reused if present and added
        // otherwise; in both cases Init binds it to the unit and its damage data.
        if (temp.gameObject.GetComponent<UIBattle_Damage>() == null)
        {
            UIBattle_Damage uidamage = temp.gameObject.AddComponent<UIBattle_Damage>();
            uidamage.Init(o, damage);
        }
        else
        {
            temp.gameObject.GetComponent<UIBattle_Damage>().Init(o, damage);
        }
    }

    /// <summary>
    /// Same flow as AddDamage, but for a buff popup bound to the unit's GameObject.
    /// </summary>
    public void AddBuff(BattleUnitController o,BattleUnitBuff buff)
    {
        RectTransform temp = PLPResources.PLPUIObj("buff");
        temp.SetParent(canvas.FindChild("DamageSet"));
        temp.localPosition = BattleTools.WorldToScreen(o.battleUnitBodyPart.UI.position);
        temp.localScale = Vector3.one;
        temp.localRotation = Quaternion.identity;
        if (temp.gameObject.GetComponent<UIBattle_Buff>() == null)
        {
            UIBattle_Buff uidamage = temp.gameObject.AddComponent<UIBattle_Buff>();
            uidamage.Init(o.gameObject, buff);
        }
        else
        {
            temp.gameObject.GetComponent<UIBattle_Buff>().Init(o.gameObject, buff);
        }
    }

    public void AddBuff_1(BattleUnitController tarobj, List<string> deslis)
    {
        StartCoroutine(AddBuff_1Mov(tarobj, deslis));
    }

    /// <summary>
    /// Shows one popup per text in `deslis`, spaced 0.3 s apart so they don't appear on top of each
    /// other. Unlike AddBuff, each one always receives a new UIBattle_Buff. The coroutine runs on
    /// this component, so disabling it stops the remaining popups.
    /// </summary>
    IEnumerator AddBuff_1Mov(BattleUnitController tarobj, List<string> deslis)
    {
        for (int i = 0; i < deslis.Count; i++)
        {
            RectTransform temp = PLPResources.PLPUIObj("buff");
            temp.SetParent(canvas.FindChild("DamageSet"));
            temp.localPosition = BattleTools.WorldToScreen(tarobj.battleUnitBodyPart.UI.position);
            temp.localScale = Vector3.one;
            temp.localRotation = Quaternion.identity;
            UIBattle_Buff uibuff = temp.gameObject.AddComponent<UIBattle_Buff>();
            uibuff.Init_1(tarobj.gameObject, deslis[i]);
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Makes `targetObjs` the only clickable set: objects that were in the previous set but not
    /// this one are switched off, every object in the new set is switched on, and the new set is
    /// recorded.
    /// </summary>
    public void SetBattleClick(List<GameObject> targetObjs)
    {
        //关闭多余
        foreach (GameObject each in clickObjs)
        {
            // A destroyed Unity object compares equal to null, so stale entries are skipped here.
            if (each == null)
            {
                continue;
            }
            else if (!targetObjs.Contains(each))
            {
                if (each.GetComponent<BattleUnitEffect>() != null)
                {
                    each.GetComponent<BattleUnitEffect>().SetUIClickOff();
                }
            }
        }
        //开启当前
        foreach (GameObject each in targetObjs)
        {
            if (each == null)
            {
                continue;
            }
            // Objects without a BattleUnitEffect are not toggled but are still recorded in
            // `clickObjs`.
            if (each.GetComponent<BattleUnitEffect>() != null)
            {
                each.GetComponent<BattleUnitEffect>().SetUIClickOn();
            }
        }

        //更新保存
        clickObjs = new List<GameObject>();
        clickObjs.AddRange(targetObjs);
    }

    /// <summary>
    /// Places a click marker at the screen point of the unit's Body transform, directly under
    /// `canvas`, and returns it so the caller can pass it to SetBattleClick.
    /// </summary>
    public GameObject AddBattleClick(BattleUnitController unit)
    {

        RectTransform temp = PLPResources.PLPUIObj("Battle_Click");
        temp.SetParent(canvas);
        temp.localPosition = BattleTools.WorldToScreen(unit.battleUnitBodyPart.Body.position);
        temp.localScale = Vector3.one;
        temp.localRotation = Quaternion.identity;
        if (temp.gameObject.GetComponent<UIBattle_Click>() == null)
        {
            UIBattle_Click uidamage = temp.gameObject.AddComponent<UIBattle_Click>();
            uidamage.Init(unit.gameObject);
        }
        else
        {
            temp.gameObject.GetComponent<UIBattle_Click>().Init(unit.gameObject);
        }

        return temp.gameObject;
    }
    #endregion
}
#endregion </类 - BattleUIContoller>
