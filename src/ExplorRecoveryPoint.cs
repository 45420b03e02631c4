/*
 * Single-use recovery point. InitData takes a saved entity and either marks the point as used or
 * picks reType and reValue from its pointtypeid. Start then adds a radius-2 trigger and spawns the
 * idle effect for that type. When the explore unit touches the trigger, the point writes isuse = 1
 * to the entity, disables its collider, removes the idle effect and plays a pickup effect at the
 * unit for three seconds.
 */
using UnityEngine;

/// <summary>
/// 各种使用即消失的行为点。
/// </summary>
public class ExplorRecoveryPoint : MonoBehaviour {

    public float reValue;
    public int reType;
    public bool isUsed;
    /// <summary>
    /// 数据实体。
    /// </summary>
    public ExplorRecoveryPointEntity dataEntity;
    public GameObject fxobj;

    // Use this for initialization
    void Start() {
        // Relies on InitData having run first. A point restored as used gets no trigger and no
        // idle effect.
        if (isUsed) {
            return;
        }
        SphereCollider col = this.gameObject.AddComponent<SphereCollider>();
        col.radius = 2f;
        col.isTrigger = true;//设定当前碰撞体为触发器
        switch (reType)
        {
            case 1:
                fxobj = PLPResources.PLPToolObj("RecoveryHp");
                fxobj.transform.position = this.transform.position;
                break;
            case 2:
                fxobj = PLPResources.PLPToolObj("RecoveryMp");
                fxobj.transform.position = this.transform.position;
                break;
            case 3:
                fxobj = PLPResources.PLPToolObj("RecoveryHMp");
                fxobj.transform.position = this.transform.position;
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Maps pointtypeid 15000000, 15000001 and 15000002 to reType 1, 2 and 3, all with reValue
    /// 100000. Any other id leaves both fields unchanged, so Start spawns no effect and no pickup
    /// effect plays.
    /// </summary>
    public void InitData(ExplorRecoveryPointEntity dataentity) {
        dataEntity = dataentity;
        //增加存档判定
        if(dataentity.isuse == 1) {
            isUsed = true;
            if (this.GetComponent<Collider>() != null) this.GetComponent<Collider>().enabled = false;
            return;
        }
        switch (dataentity.pointtypeid) {
            case 15000000:
                reValue = 100000f;
                reType = 1;
                break;
            case 15000001:
                reValue = 100000f;
                reType = 2;
                break;
            case 15000002:
                reValue = 100000f;
                reType = 3;
                break;
            default:
                break;
        }
    }
    void OnTriggerStay(Collider other) {
        if (ExplorSceneManager.Instance == null) return;
        if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject) {
            // Writing to the entity lets the used state reach whatever holds it. This is the value
            // InitData checks on restore.
            dataEntity.isuse = 1;
            isUsed = true;
            // Disabling the collider stops further OnTriggerStay calls, so the pickup runs only
            // once.
            this.GetComponent<Collider>().enabled = false;
            Destroy(fxobj);
            string prefabname = string.Empty;
            switch (reType) {
                case 1: prefabname = "fx_recoveryHP";
                    break;
                case 2: prefabname = "fx_recoveryMP";
                    break;
                case 3: prefabname = "fx_recoveryHMP";
                    break;
            }
            if (prefabname != string.Empty) {
                GameObject effectgameobj = PLPResources.PLPToolObj(prefabname);
                effectgameobj.transform.position = other.transform.position;
                //效果消失时间。
                Destroy(effectgameobj, 3);
            }
        }
    }

}
/// <summary>
/// 回复点配置实体类。
/// </summary>
public class ExplorRecoveryPointEntity
{
    public string thisName = string.Empty;
    public int pointtypeid;
    public int floorId;
    /// <summary>
    /// A value of 1 means used. InitData and OnTriggerStay both read and write this field that way.
    /// </summary>
    public int isuse;
    public ExplorRecoveryPointEntity() {

    }
}
