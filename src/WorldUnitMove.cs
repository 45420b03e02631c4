using UnityEngine;

// [主程控制]世界地图的单位移动类
public class WorldUnitMove: PLPUnitMove
{
}
