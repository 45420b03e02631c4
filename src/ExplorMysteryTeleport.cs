/*
 * Turns an object into a hidden-level teleporter. Init adds a small trigger sphere, reads a type
 * and an area id from its string parameters, attaches the teleport effect and looks up the area
 * data. When an object carrying ExplorUnitController enters the trigger, it builds the hidden
 * area's map from that data and the scene's xinCount, clears the scene manager's data and loads
 * "ExplorSceneLoader". TeleportSucceed then copies the container's explorXin into the scene
 * manager. Init must run first, since IsOK starts false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions.Must;



/// <summary>
/// 探索隐藏关卡传送码
/// </summary>
public class ExplorMysteryTeleport : MonoBehaviour {
    //类别：1.隐藏关卡 2.等 （暂时只用到1）
    public int type;
    public bool IsOK;
    public PLPExploAreaData areadata;
    // Use this for initialization
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// 自己实现隐性碰撞处理器。
    /// </summary>
    /// <param name="paramlis"></param>
    public void Init(List<String> paramlis) {
        SphereCollider col = this.gameObject.AddComponent<SphereCollider>();
        col.radius = 0.3f;
        col.isTrigger = true;//设定当前碰撞体为触发器
        if (paramlis == null){
            Debug.LogError("隐藏关卡信息配置错误");
        }
        // paramlis[0] is the type. For type 1, paramlis[1] is the area id; other types leave the
        // id at 0 and IsOK false.
        type = int.Parse( paramlis[0]);
        int ItemEffectID = 0;
        switch (type) {
            case 1:
                AddFX();
                IsOK = true;
                ItemEffectID = int.Parse(paramlis[1]);
                print(ItemEffectID);
                break;
            case 2:
                break;
        }
        areadata =  PLPVersionContainer.Instance.GetExplorAreaDataById(ItemEffectID);
        if (areadata == null) {
            Debug.LogError("隐藏关卡信息配置错误");
        }
    }
    void AddFX() {
        //添加fx
        GameObject prefrab = PLPResources.PLPToolObj("FX_scene_TeleportMysteryExplor");
        prefrab.SetActive(true);
        prefrab.transform.parent = this.transform;
        prefrab.transform.localPosition = Vector3.zero;
        prefrab.transform.localRotation = Quaternion.identity;
        prefrab.transform.localScale = Vector3.one;
    }
    void OnTriggerEnter(Collider other) {
        if (IsOK == false) {
            return;
        }
        ExplorUnitController controller = other.GetComponent<ExplorUnitController>();
        if(controller != null) {
            //检查并载入地图
            PLPGameContainer.Instance.CreateMysteryExplorAreaMap(areadata,ExplorSceneManager.Instance.xinCount);
            // Scene data is cleared only after the map is created, because the map creation reads
            // xinCount from the manager.
            ExplorSceneManager.Instance.ClearAllData();
            SceneLoader.LoadLevel("ExplorSceneLoader", TeleportSucceed);
            SceneLoader.waitForComplet = true;
        }
    }

    public void TeleportSucceed() {
        if (ExplorSceneManager.Instance == null) {
            Debug.LogError("找不到ExplorSceneManager.Instance");
            return;
        }
        // Restores the count into whichever manager instance exists once loading completes.
        ExplorSceneManager.Instance.xinCount = PLPGameContainer.Instance.explorXin;
    }

}
