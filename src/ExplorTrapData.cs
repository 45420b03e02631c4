/*
 * Runtime record of one placed map object: the save fields copied from an ExplorTrapDataEntity,
 * plus references to that entity and to its PLPTrapData settings.
 */
using UnityEngine;

[System.Serializable]
public class ExplorTrapData
{
    public string traptypeName = string.Empty;    // 预制件名称
    public int floorId;         // 所在地图ID

    public string thisName = string.Empty;       // 非重复名称
    public int isuse;            // 陷阱状态
    public string trapParam = string.Empty;      // 参数

    public ExplorTrapDataEntity entity;
    public PLPTrapData trapData;

    public ExplorTrapData()
    {

    }

    /// <summary>
    /// Fields are copied one by one, so later changes to isuse or trapParam here do not show up in
    /// the entity held in entity.
    /// </summary>
    public ExplorTrapData(ExplorTrapDataEntity data,PLPTrapData trapdata)
    {
        this.traptypeName = data.traptypeName;
        this.floorId = data.floorId;
        this.thisName = data.thisName;
        this.isuse = data.isuse;
        this.trapParam = data.trapParam;

        this.entity = data;
        this.trapData = trapdata;
    }
}
