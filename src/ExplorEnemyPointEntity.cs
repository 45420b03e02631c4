/*
 * Plain saved state for one enemy spawn point, read back by ExplorEnemyPoint.EnemyData and
 * InitEnemy. The point constructors copy the point's settings. When the point has an enemy, they
 * also capture the first enemy's position, rotation and model ID.
 */
using System.Collections.Generic;


public class ExplorEnemyPointEntity{

    public int pointtype;

    public int floorId;
    public string thisIndex = string.Empty;
    public List<int> enmeyIDList;

    public float enemyLevelMin;//敌人最小等级

    public float enemyLevelMax;//敌人最大等级

    public List<float> enemyPos = new List<float>();//坐标

    public List<float> enemyRot = new List<float>();//旋转

    public string modelName = string.Empty;//刷新模型时，记录刷新模型的ID

    /// <summary>
    /// ExplorEnemyPoint.Update treats only values above zero as a defeat time on explorTimer; -1
    /// means none.
    /// </summary>
    public float timeDefeat = -1;//战斗胜利【知道此时间点】 目前用于刷敌人

    public ExplorEnemyPointEntity()
    {

    }

    /// <summary>
    /// pointtype is left at 0 here; the two-argument constructor is the one that keeps a boss or
    /// elite type.
    /// </summary>
    public ExplorEnemyPointEntity(ExplorEnemyPoint point)
    {

        floorId = point.floorId;
        thisIndex = point.thisIndex;
        // Shares the point's ID list by reference.
        enmeyIDList = point.enmeyIDList;
        enemyLevelMin = point.enemyLevelMin;
        enemyLevelMax = point.enemyLevelMax;
        timeDefeat = point.timeDefeat;

        if (point.explorEnemyControllers.Count > 0)
        {
            // Position takes three floats and rotation four, in the order InitEnemy expects.
            enemyPos = new List<float>() { point.explorEnemyControllers[0].transform.position.x, point.explorEnemyControllers[0].transform.position.y, point.explorEnemyControllers[0].transform.position.z };
            enemyRot = new List<float>() { point.explorEnemyControllers[0].transform.rotation.x, point.explorEnemyControllers[0].transform.rotation.y, point.explorEnemyControllers[0].transform.rotation.z, point.explorEnemyControllers[0].transform.rotation.w };
            modelName = point.explorEnemyControllers[0].battleUnitData.ModelId;
        }
    }

    public ExplorEnemyPointEntity(ExplorEnemyPoint point,int ptype)
    {

        pointtype = ptype;
        floorId = point.floorId;
        thisIndex = point.thisIndex;
        enmeyIDList = point.enmeyIDList;
        enemyLevelMin = point.enemyLevelMin;
        enemyLevelMax = point.enemyLevelMax;
        timeDefeat = point.timeDefeat;

        if (point.explorEnemyControllers.Count > 0)
        {
            enemyPos = new List<float>() { point.explorEnemyControllers[0].transform.position.x, point.explorEnemyControllers[0].transform.position.y, point.explorEnemyControllers[0].transform.position.z };
            enemyRot = new List<float>() { point.explorEnemyControllers[0].transform.rotation.x, point.explorEnemyControllers[0].transform.rotation.y, point.explorEnemyControllers[0].transform.rotation.z, point.explorEnemyControllers[0].transform.rotation.w };
            modelName = point.explorEnemyControllers[0].battleUnitData.ModelId;
        }
    }
}
