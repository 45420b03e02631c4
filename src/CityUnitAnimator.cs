using UnityEngine;

/// <summary>
/// 单位动画状态控制
/// </summary>
public class CityUnitAnimator: PLPUnitAnimator
{

}
