/*
 * Exploration movement that skips all base movement updates once the scene has ended. IntoBattle
 * clears the jump, landing, pick, sleep and trap states.
 */
using UnityEngine;

/// <summary>
/// Explor unit move.  探索精灵地图移动控制器
/// </summary>
public class ExplorUnitMove : PLPUnitMove
{
    /// <summary>
    /// Update. 刷新
    /// </summary>
    public override void Update()
    {
        if (ExplorSceneManager.Instance.SceneEnd)
            return;
        base.Update();
    }

    #region 移动逻辑处理
    /// <summary>
    /// Outs the of battle. 走出战斗
    /// </summary>
    public void OutOfBattle()
    {
    }

    /// <summary>
    /// Intoes the battle. 进入战斗
    /// </summary>
    public void IntoBattle()
    {
        // These flags and states are cleared on battle entry so none of them carries into the
        // battle.
        landing = false;
        jumping = false;
        SetPick(false);
        SetSleep(false);
        SetTrap(false);

    }
    #endregion
}
