/*
 * Explorer unit component that makes sure its move component, animator component and a kinematic
 * Rigidbody exist, and forwards battle entry and exit to ExplorUnitMove. After a battle,
 * OutOfBatle starts WudiMov, which keeps iswudi true for three seconds of time counted while no UI
 * is open.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Explor unit controller.  探索精灵控制类
/// </summary>
public class ExplorUnitController : PLPUnitController
{
    /// <summary>
    /// The explor unit move.  探索精灵移动控制器
    /// </summary>
    public ExplorUnitMove explorUnitMove;

    /// <summary>
    /// The explor unit animator.  探索精灵动画控制器
    /// </summary>
    public ExplorUnitAnimator explorUnitAnimator;
    public bool iswudi;
    public Transform shadowObj;

    #region 初始化
    public override void Awake()
    {
        explorUnitMove = GetComponent<ExplorUnitMove>();
        if (explorUnitMove == null)
            explorUnitMove = gameObject.AddComponent<ExplorUnitMove>();
        explorUnitAnimator = GetComponent<ExplorUnitAnimator>();
        if (explorUnitAnimator == null)
            explorUnitAnimator = gameObject.AddComponent<ExplorUnitAnimator>();
        Rigidbody rgb = gameObject.GetComponent<Rigidbody>();
        if (rgb == null)
            rgb = gameObject.AddComponent<Rigidbody>();
        // Kinematic means physics forces do not move the unit, while its collider still raises
        // trigger events.
        rgb.isKinematic = true;
        base.Awake();
    }
	
    public void SetUnitwudi()
    {
        StartCoroutine("WudiMov");
    }
	
    public void IntoBattle()
    {
        explorUnitMove.IntoBattle();
    }
	
    public void OutOfBatle()
    {
        explorUnitMove.OutOfBattle();
        SetUnitwudi();
    }
    #endregion
	
    IEnumerator WudiMov()
    {
        iswudi = true;
        float timecur = 0;
        // Time is counted only while no UI is open, so time spent in menus does not use up the
        // three seconds.
        while (timecur < 3)
        {
            if (!ExplorUIController.Instance.IsOpenUI)
                timecur += Time.deltaTime;
            yield return null;
        }
        iswudi = false;
    }
}
