using UnityEngine;

/// <summary>
/// 单位位置驱动
/// </summary>
public class CityUnitMove : PLPUnitMove
{
}
