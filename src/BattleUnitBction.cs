/*
 * Tracks each unit's action gauge. A turn takes max(0.1, 30 − Bctionnow × 0.1) seconds; for
 * example, Bctionnow 100 gives 20 s, and 299 or more hits the 0.1 s floor. AddBction accumulates
 * frame time into `bctionTi` and reports when the gauge is full. The other methods reset, fill or
 * set the gauge while keeping `bctionTi`, `bctionRate` and `bctionLeft` consistent. SetBornOn and
 * SetBornOff freeze the gauge while a unit's entrance plays.
 */
using System;
using UnityEngine;


#region ▂▂▂ 类 - BattleUnitBction

public class BattleUnitBction : MonoBehaviour
{

    public delegate bool AddBctionDelegate();

    private BattleUnitController battleUnitController;

    public float bctionTi;
    public float bctionRate;
    public float bctionLeft;
    public bool isStop;
    public bool isBorn;

    private Transform uiObj;

    public AddBctionDelegate delegate_AddBction;

    void Awake()
    {
        battleUnitController = GetComponent<BattleUnitController>();
        // A random head start between 0 and 1 s keeps units with equal Bctionnow from filling on
        // the same frame.
        bctionTi = UnityEngine.Random.Range(0f, 1f);
        bctionLeft = Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f)) - bctionTi;
    }
    void LateUpdate()
    {
    }

    #region ----- 功能 -----
    /// <summary>
    /// Returns true once the accumulated time reaches the turn length. It returns false without
    /// accumulating while stopped, during the entrance, or for frame times under 0.001 s.
    /// </summary>
    public bool AddBction(float deltatime)
    {
        if (isStop)
        {
            return false;
        }
        if (isBorn)
        {
            return false;
        }
        if (deltatime < 0.001f)
        {
            return false;
        }

        bctionTi += deltatime;
        bctionRate = bctionTi / Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f));
        bctionLeft = Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f)) - bctionTi;

        // The same threshold is recomputed each call, so a change to Bctionnow takes effect on the
        // next frame.
        if (bctionTi >= Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// UI设置
    /// </summary>
    public void SetBctionUI()
    {
    }

    public void HideUI()
    {
    }
    public void ShowUI()
    {
    }

    /// <summary>
    /// 出生出场
    /// </summary>
    public void SetBornOn()
    {
        isBorn = true;
        BattleSceneManager.UnitBorn(battleUnitController);
        HideUI();
        battleUnitController.battleUnitEffect.UnitBorn();
    }
    /// <summary>
    /// 出生完毕
    /// </summary>
    public void SetBornOff()
    {
        isBorn = false;
        ShowUI();
        BattleSceneManager.UnitBornEnd(battleUnitController);
    }

    public void ReSetBction()
    {
        bctionTi = 0f;
        bctionRate = 0f;
        bctionLeft = Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f)) - bctionTi;
    }

    public void SetBctionFull()
    {
        bctionTi = Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f));
        bctionRate = 1f;
        bctionLeft = Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f)) - bctionTi;
    }

    /// <summary>
    /// Inverse of AddBction's bookkeeping: given the seconds left, it derives elapsed time and
    /// rate. A `left` larger than the turn length makes `bctionTi` negative.
    /// </summary>
    public void UpdateBctionByLeft(float left)
    {
        bctionLeft = left;
        bctionTi = Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f)) - bctionLeft;
        bctionRate = bctionTi / Mathf.Max(0.1f, (30 - battleUnitController.Bctionnow * 0.1f));
    }
    #endregion
}
#endregion </类 - BattleUnitBction>
