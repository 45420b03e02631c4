/*
 * Shows the player's unfinished tasks in two lists, one built from tasks of Type 0 and one from
 * Type 1. Each row shows progress, rewards and either a go-to or a claim button. Start calls Init,
 * which reads PLPGameContainer's task list, splits it into cjTaskData and rcTaskData and shows the
 * Type 0 list; Click2CJ and Click2RC rebuild the grid and record the shown list in currRoot.
 * Button handlers find their task from the row's name, which is its index in the list currRoot
 * selects. Claiming checks room on a trial inventory, pays out, marks the task State 2, saves,
 * then refilters and redraws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelPublic_Task : MonoBehaviour {
    /// <summary>
    /// Static handle to the single live panel; ShowPanel reuses it while it exists. Once its
    /// GameObject is destroyed, Unity's null comparison treats it as null, so the next ShowPanel
    /// builds a new panel.
    /// </summary>
    public static GameObject panelobj;

    public Transform root;
    public Transform taskGrid;
    public Transform taskTemp;
    public Transform rewardTemp;
    public Transform fxlingqu;


    public GameObject butcj;
    public GameObject butcj_an;


    public GameObject butrc;
    public GameObject butrc_an;

    public GameObject butrc_anfx;
    public GameObject butcj_anfx;

    public GameObject butrc_fx;
    public GameObject butcj_fx;

    /// <summary>
    /// Tasks of Type 0 whose State is not 2, in the order PLPGameContainer holds them; a row's name
    /// is its index here.
    /// </summary>
    public List<PLPTaskData> cjTaskData;
    public List<PLPTaskData> rcTaskData;

    /// <summary>
    /// 0 while cjTaskData is shown, 1 while rcTaskData is shown; click handlers use it to pick the
    /// list a row index refers to.
    /// </summary>
    public int currRoot = 0;

    /// <summary>
    /// Every child is found by a fixed path, so a renamed prefab node makes FindChild return null
    /// and the next call on it throw. The templates are hidden so only their clones appear.
    /// </summary>
    private void Awake() {
        root = transform.FindChild("root/taskroot");
        taskGrid = transform.FindChild("root/taskroot/area/sroll/grid");
        taskTemp = transform.FindChild("root/taskroot/area/sroll/temp");
        rewardTemp = transform.FindChild("root/taskroot/area/sroll/temp/item/temp");
        fxlingqu = transform.FindChild("fx/fx");
        fxlingqu.gameObject.SetActive(false);
        taskTemp.gameObject.SetActive(false);
        rewardTemp.gameObject.SetActive(false);

        butcj_an = transform.FindChild("root/bg/chengjiu_an").gameObject;
        butrc_an = transform.FindChild("root/bg/rchang_an").gameObject;
        butrc_anfx = transform.FindChild("root/bg/rchang_an/fx").gameObject;
        butcj_anfx = transform.FindChild("root/bg/chengjiu_an/fx").gameObject;
        butrc_anfx.SetActive(false);
        butcj_anfx.SetActive(false);


        butrc_fx = transform.FindChild("root/rchang/fx").gameObject;
        butcj_fx = transform.FindChild("root/chengjiu/fx").gameObject;
        butrc_fx.SetActive(false);
        butcj_fx.SetActive(false);

        // butcj is the "root/rchang" node and butrc the "root/chengjiu" node; Click2CJ and
        // Click2RC toggle them as assigned here.
        butcj = transform.FindChild("root/rchang").gameObject;
        butrc = transform.FindChild("root/chengjiu").gameObject;

    }
    private void Start() {
        Init();
    }
    private void Update() {

    }

    public void Init() {
        // Without task data the lists stay null and FillTask or SetButFx would fail, so nothing is
        // drawn.
        if (PLPGameContainer.Instance.plpTaskData == null) {
            Debug.Log("没有任务数据");
            return;
        }

        FilterTaskData();
        Click2CJ();
    }

    private void FilterTaskData() {
        // UpdateTaskState runs first so State values are current before sorting; tasks of any Type
        // other than 0 or 1 go into neither list. Both lists are new objects on each call.
        PLPGameContainer.Instance.UpdateTaskState();
        cjTaskData = new List<PLPTaskData>();
        rcTaskData = new List<PLPTaskData>();
        for (int i = 0; i < PLPGameContainer.Instance.plpTaskData.Count; i++) {
            if (PLPGameContainer.Instance.plpTaskData[i].State == 2) {   //已经结束的任务
                continue;
            }
            if (PLPGameContainer.Instance.plpTaskData[i].Type == 0) {
                cjTaskData.Add(PLPGameContainer.Instance.plpTaskData[i]);
            } else if (PLPGameContainer.Instance.plpTaskData[i].Type == 1) {
                rcTaskData.Add(PLPGameContainer.Instance.plpTaskData[i]);
            }
        }
    }


    /// <summary>
    /// Clears the old rows, then clones taskTemp once per task. Destroy takes effect at frame end,
    /// so indexing children while destroying them still reaches every old row.
    /// </summary>
    private void FillTask(List<PLPTaskData> data) {
        for (int i = 0; i < taskGrid.childCount; i++) {
            Destroy(taskGrid.GetChild(i).gameObject);
        }

        for (int i = 0; i < data.Count; i++) {
            Transform objTask = Instantiate(taskTemp) as Transform;
            objTask.gameObject.SetActive(true);
            objTask.SetParent(taskGrid);
            objTask.localScale = Vector3.one;
            // The row name is the list index, which ClickGoto and ClickGetReward parse back from
            // the button's parent.
            objTask.name = string.Empty + i;
            objTask.FindChild("name").GetComponent<Text>().text = string.Empty + data[i].Name;
            objTask.FindChild("des").GetComponent<Text>().text = string.Empty + data[i].Des;
            // Progress reads "PlanNow/Plan", e.g. 3 of 5 shows "3/5".
            objTask.FindChild("jindu").GetComponent<Text>().text = string.Format("{0}/{1}", data[i].PlanNow, data[i].Plan);

            // Each reward entry is a pair [id, amount]; id 75000000 takes an Icon_Money sprite
            // keyed by that id, any other id uses its item's icon.
            for (int j = 0; j < data[i].Reward.Count; j++) {
                Transform objReward = Instantiate(rewardTemp) as Transform;
                objReward.gameObject.SetActive(true);
                objReward.SetParent(objTask.FindChild("item/grid"));
                objReward.localScale = Vector3.one;

                objReward.name = string.Empty + i;
                if (data[i].Reward[j][0] == 75000000) {
                    objReward.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Money", "" + data[i].Reward[j][0]);
                } else {
                    objReward.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Item", PLPVersionContainer.Instance.GetItemDataEntityById(data[i].Reward[j][0]).Icon);
                }
                objReward.FindChild("num").GetComponent<Text>().text = "x" + data[i].Reward[j][1];

            }

            // State 0 shows only the go-to button, State 1 only the claim button; State 2 never
            // gets here. The handler is assigned rather than added, so each row has exactly one.
            if (data[i].State == 0)                                                                             ///没接
            {
                objTask.FindChild("butget").gameObject.SetActive(false);
                objTask.FindChild("butgoto").gameObject.SetActive(true);
                PLPEventTriggerListener.Get(objTask.FindChild("butgoto").gameObject).onClick = ClickGoto;

            } else if (data[i].State == 1)                                                                      ///完成未领取
            {
                objTask.FindChild("butget").gameObject.SetActive(true);
                objTask.FindChild("butgoto").gameObject.SetActive(false);

                PLPEventTriggerListener.Get(objTask.FindChild("butget").gameObject).onClick = ClickGetReward;

            }
            // A GotoType of 0 has no destination, so the go-to button is hidden even for State 0.
            if (data[i].GotoType == 0) {
                objTask.FindChild("butgoto").gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// 前往
    /// </summary>
    /// <param name="o"></param>
    public void ClickGoto(GameObject o) {

        // The parent is the row clone named by FillTask, and the list is chosen by currRoot, so
        // the index matches only the list last drawn. GotoType values outside 1 to 4 do nothing.
        int index = int.Parse(o.transform.parent.name);
        int gotoType = 0;
        if (currRoot == 0) {
            gotoType = (cjTaskData[index].GotoType);
        } else {
            gotoType = (rcTaskData[index].GotoType);
        }
        switch (gotoType) {
            case 1:
                SceneLoader.LoadLevel("AreaWorld");
                break;
            case 2:
                PanelPublic_StorageOperate.ShowPanel();
                PanelPublic_StorageOperate.panelobj.GetComponent<PanelPublic_StorageOperate>().ShowWhatDetail(1);
                break;
            case 3:
                PanelCity_Evolution.ShowPanel();
                break;
            case 4:
                PanelCity_Hatch.ShowPanel();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="o"></param>
    public void ClickGetReward(GameObject o) {
        // Nothing is paid out unless every item reward fits; otherwise the tip is shown and the
        // task stays claimable.
        int index = int.Parse(o.transform.parent.name);
        if (currRoot == 0) {

            if (!IsCanAddItem(cjTaskData[index].Reward)) {
                PageTips.ShowTextTip(PLPTextContainer.GetText("00000208"));
                return;
            }

            for (int j = 0; j < cjTaskData[index].Reward.Count; j++) {
                // Rewards are applied in order; id 75000000 goes to AddMoney, any other becomes a
                // PLPItemData built from [id, amount].
                if (cjTaskData[index].Reward[j][0] == 75000000) {                                                               // 金钱
                    PLPGameContainer.Instance.plpPlayerData.AddMoney(cjTaskData[index].Reward[j][1]);
                } else {
                    PLPGameContainer.Instance.plpPlayerData.AddItem(new PLPItemData(new List<int>() { cjTaskData[index].Reward[j][0], cjTaskData[index].Reward[j][1] }));
                }
            }
            cjTaskData[index].State = 2;

        } else {
            if (!IsCanAddItem(rcTaskData[index].Reward)) {
                PageTips.ShowTextTip(PLPTextContainer.GetText("00000208"));
                return;
            }
            for (int j = 0; j < rcTaskData[index].Reward.Count; j++) {
                if (rcTaskData[index].Reward[j][0] == 75000000) {                                                               // 金钱
                    PLPGameContainer.Instance.plpPlayerData.AddMoney(rcTaskData[index].Reward[j][1]);
                } else {
                    PLPGameContainer.Instance.plpPlayerData.AddItem(new PLPItemData(new List<int>() { rcTaskData[index].Reward[j][0], rcTaskData[index].Reward[j][1] }));
                }
            }


            // For DetailType 7 the first Param pair is also passed to RemoveItem as its two
            // arguments.
            if (rcTaskData[index].DetailType == 7) {
                ///扣除物品
                PLPGameContainer.Instance.plpPlayerData.RemoveItem(rcTaskData[index].Param[0][0], rcTaskData[index].Param[0][1]);

            }

            rcTaskData[index].State = 2;

        }
        // Counts are updated and saved before FilterTaskData drops the claimed task; redrawing the
        // current list then renumbers the rows so later clicks stay aligned with their tasks.
        PLPGameContainer.Instance.UpdateTaskNum();
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        FilterTaskData();

        if (currRoot == 0) {
            Click2CJ();
        } else {
            Click2RC();
        }
        // The effect starts only after the list has been redrawn.
        StartCoroutine("FXLingquMov");
    }


    /// <summary>
    /// Tries each item reward in order against a new list holding the player's items and the
    /// itemLimit, so earlier rewards use up slots that later ones see. Money rewards never block a
    /// claim; an empty reward list returns true.
    /// </summary>
    public bool IsCanAddItem(List<List<int>> reward) {
        List<PLPItemData> itemDataClone = new List<PLPItemData>();
        foreach (PLPItemData item in PLPGameContainer.Instance.plpPlayerData.itemData) {
            itemDataClone.Add(new PLPItemData(new List<int>() { item.Id, item.Num }));
        }
        for (int j = 0; j < reward.Count; j++) {
            if (reward[j][0] == 75000000) { //金币
                continue;
            } else {
                if (!AddItem(new PLPItemData(new List<int>() { reward[j][0], reward[j][1] }), itemDataClone, PLPGameContainer.Instance.plpPlayerData.itemLimit)) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// itemData.Count is the number of occupied slots. With OverAdd 0 each unit needs its own slot:
    /// with 8 slots used, a limit of 10 and Num 3, 8 + 3 &gt; 10 returns false; otherwise Num
    /// single-unit entries are added.
    /// </summary>
    public bool AddItem(PLPItemData data, List<PLPItemData> itemData, int itemLimit) {
        ///不可强化
        if (data.OverAdd == 0) {

            int num = (data.Num);
            if (itemData.Count + num > itemLimit) {
                return false;
            } else {
                for (int i = 0; i < data.Num; i++) {
                    itemData.Add(new PLPItemData(new List<int>() { data.Id, 1 }));
                }
            }

        } else {
            ///计算空余的格子
            int num = (data.Num);
            int index = 0;
            int result = 0;

            // index counts existing stacks of this id and result sums their amounts; those stacks
            // plus the free slots give the room tested next.
            for (int i = 0; i < itemData.Count; i++) {
                if (itemData[i].Id == data.Id) {
                    index++;
                    result += itemData[i].Num;
                }
            }

            // E.g. limit 10, 8 slots used, two stacks of this id holding 15, MaxNum 10, adding 12:
            // room is 10 × (10 − 8 + 2) = 40, and 27 ≤ 40 passes.
            if (result + num > data.MaxNum * (itemLimit - itemData.Count + index)) {
                return false;
            }

            // Tops up the first non-full stack of this id and returns; overflow becomes full
            // stacks plus one remainder. E.g. a stack at 5 of 10 with 12 to add: data.Num becomes
            // 7, the stack goes to 10, num1 is 0 and num2 is 7, so one stack of 7 is added.
            for (int i = 0; i < itemData.Count; i++) {
                if (itemData[i].Id == data.Id) {
                    if (itemData[i].Num == itemData[i].MaxNum)
                        continue;
                    if (itemData[i].Num + data.Num > itemData[i].MaxNum) {
                        data.Num -= itemData[i].MaxNum - itemData[i].Num;
                        itemData[i].Num = itemData[i].MaxNum;

                        int num1 = data.Num / itemData[i].MaxNum;
                        int num2 = data.Num % itemData[i].MaxNum;

                        for (int j = 0; j < num1; j++) {
                            PLPItemData itemDataAddCopy = new PLPItemData();
                            itemDataAddCopy.Init(data.ItemDataEntity);
                            itemDataAddCopy.Num = itemDataAddCopy.MaxNum;
                            itemData.Add(itemDataAddCopy);
                        }
                        if (num2 > 0) {
                            PLPItemData itemDataAddCopy = new PLPItemData();
                            itemDataAddCopy.Init(data.ItemDataEntity);
                            itemDataAddCopy.Num = num2;
                            itemData.Add(itemDataAddCopy);
                        }
                    } else {
                        itemData[i].Num += data.Num;
                    }
                    return true;
                }
            }

            // Reached when no non-full stack of this id exists: Num 25 with MaxNum 10 adds two
            // full stacks and one of 5.
            int needNum = data.Num / data.MaxNum;
            int leftNum = data.Num % data.MaxNum;
            for (int k = 0; k < needNum; k++) {
                PLPItemData itemDataAddCopy1 = new PLPItemData();
                itemDataAddCopy1.Init(data.ItemDataEntity);
                itemDataAddCopy1.Num = itemDataAddCopy1.MaxNum;
                itemData.Add(itemDataAddCopy1);
            }
            if (leftNum > 0) {
                PLPItemData itemDataAddCopy1 = new PLPItemData();
                itemDataAddCopy1.Init(data.ItemDataEntity);
                itemDataAddCopy1.Num = leftNum;
                itemData.Add(itemDataAddCopy1);
            }
        }
        return true;
    }



    /// <summary>
    /// Clones the hidden effect template beside it, resets its transform and destroys the clone
    /// after 3 seconds, so effects from quick claims can overlap.
    /// </summary>
    IEnumerator FXLingquMov() {
        Transform objFX = Instantiate(fxlingqu) as Transform;
        objFX.gameObject.SetActive(true);
        objFX.SetParent(fxlingqu.parent);
        objFX.localPosition = Vector3.zero;


        objFX.localRotation = Quaternion.identity;
        objFX.localScale = Vector3.one;


        Destroy(objFX.gameObject, 3f);
        yield return null;
    }

    #region 按钮切换

    /// <summary>
    /// The grid is drawn before currRoot is set; SetButFx reads both lists, so FilterTaskData must
    /// have filled them first.
    /// </summary>
    public void Click2CJ() {
        FillTask(cjTaskData);
        currRoot = 0;
        butrc.SetActive(true);
        butcj.SetActive(false);
        SetButFx(currRoot);
    }
    public void Click2RC() {
        FillTask(rcTaskData);
        currRoot = 1;
        butrc.SetActive(false);
        butcj.SetActive(true);
        SetButFx(currRoot);
    }

    /// <summary>
    /// Hides all four highlights, then lights butrc_fx or butcj_fx when that list has a State 1
    /// task. The _anfx highlight is lit only for the list not shown: with index 0 and a claimable
    /// Type 1 task, butrc_anfx turns on.
    /// </summary>
    public void SetButFx(int index) {
        butrc_anfx.SetActive(false);
        butcj_anfx.SetActive(false);
        butrc_fx.SetActive(false);
        butcj_fx.SetActive(false);

        for (int i = 0; i < rcTaskData.Count; i++) {
            if (rcTaskData[i].State == 1) {
                butrc_fx.SetActive(true);
                break;
            }
        }
        for (int i = 0; i < cjTaskData.Count; i++) {
            if (cjTaskData[i].State == 1) {
                butcj_fx.SetActive(true);
                break;
            }
        }


        if (index == 0) {
            for (int i = 0; i < rcTaskData.Count; i++) {
                if (rcTaskData[i].State == 1) {
                    butrc_anfx.SetActive(true);
                    butrc_fx.SetActive(true);
                    break;
                }
            }
        } else {
            for (int i = 0; i < cjTaskData.Count; i++) {
                if (cjTaskData[i].State == 1) {
                    butcj_anfx.SetActive(true);
                    butcj_fx.SetActive(true);
                    break;
                }
            }
        }
    }

    #endregion

    #region 静态方法
    /// <summary>
    /// An existing panel replays "show" after StopAllCoroutines, which also cancels a pending
    /// ClosePanelMov so a reopened panel is not destroyed. Otherwise the prefab is placed under the
    /// first Canvas found and stretched to fill it.
    /// </summary>
    public static void ShowPanel() {
        if (panelobj != null) {
            PanelPublic_Task scriptPanel = panelobj.GetComponent<PanelPublic_Task>();
            scriptPanel.StopAllCoroutines();
            scriptPanel.GetComponent<Animator>().Play("show");
            return;//只有一个面板
        }

        Transform root = FindObjectOfType<Canvas>().transform;
        if (root == null) {
            return;
        }

        /// 实例化
        RectTransform obj = PLPResources.PLPUIObj("PanelPublic_Task");
        obj.SetParent(root);
        obj.localScale = Vector3.one;
        obj.anchorMin = Vector2.zero;
        obj.anchorMax = Vector2.one;
        obj.localPosition = Vector3.zero;
        obj.sizeDelta = Vector2.zero;
        panelobj = obj.gameObject;

        // The new panel is registered with CityUIController only when one exists.
        if (CityUIController.Instance != null) {
            CityUIController.Instance.panelPublic_Task = obj.GetComponent<PanelPublic_Task>();
        }
    }

    #endregion

    public void ClosePanel() {
        GetComponent<Animator>().Play("hide");
        StartCoroutine(ClosePanelMov());
    }
    IEnumerator ClosePanelMov() {
        // The half-second wait gives the "hide" animation time to play before the scenario check
        // and the destroy.
        yield return new WaitForSeconds(0.5f);

        PLPScenarioContainer.Instance.ScenarioCondition_TaskComplete();//任务完成的剧情触发,要放到脚本销毁以后

        Destroy(gameObject);
    }
}
