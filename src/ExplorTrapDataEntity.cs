/*
 * Plain serializable form of a map object's state, built from an ExplorTrapData by copying its
 * five save fields.
 */
using UnityEngine;
[System.Serializable]
public class ExplorTrapDataEntity
{
    public string traptypeName = string.Empty;    // 预制件名称
    public int floorId;         // 所在地图ID

    public string thisName = string.Empty;       // 非重复名称
    /// <summary>
    /// -1 marks a state that is not yet set; the pickup Init methods turn -1 into 0.
    /// </summary>
    public int isuse = -1;       // 陷阱状态
    public string trapParam = string.Empty;      // 参数

    public ExplorTrapDataEntity()
    {

    }

    public ExplorTrapDataEntity(ExplorTrapData data)
    {
        this.traptypeName = data.traptypeName;
        this.floorId = data.floorId;
        this.thisName = data.thisName;
        this.isuse = data.isuse;
        this.trapParam = data.trapParam;
    }

}
