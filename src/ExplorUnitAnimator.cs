using UnityEngine;

/// <summary>
/// Explor unit animator.  探索动画控制器
/// </summary>
public class ExplorUnitAnimator : PLPUnitAnimator
{
}
