/*
 * Item box placed on a given floor that can give several items and gold. Start reuses the record
 * in the player's pickBox list with the same floorId, or makes a fresh unused one. Clicking runs a
 * five-second pick with a progress bar, which SceneEnd cancels. It then grants each itemId with
 * the matching itemAmount and records the box in pickBox. Finally it saves the player and box
 * data, shows the result, and shrinks the box before destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;

/// <summary>
/// 捡取道具 在某指定楼层
/// 支持捡多个道具
/// </summary>
public class ExplorTrap_PickBox : ExplorTrap_Base
{
    /// <summary>
    /// Set on the placed object; Start uses it as the key to find a saved record.
    /// </summary>
    public int floorId;

    public List<int> itemId = new List<int>();
    public List<int> itemAmount = new List<int>();

    // Use this for initialization
    void Start()
    {
        // Matching is by floorId only, so two boxes on one floor would share the first matching
        // record.
        foreach (ExplorTrapData data in PLPGameContainer.Instance.plpPlayerData.pickBox)
        {
            if (data.floorId == floorId)
            {
                this.Init(data);
                return;
            }
        }

        ExplorTrapData dat = new ExplorTrapData();
        dat.floorId = floorId;
        dat.isuse = 0;
        this.Init(dat);
    }

    public override void Init(ExplorTrapData data)
    {
        base.Init(data);
        this.trapData = data;
        if (data.trapParam.Length > 0)
        {
            // Only the ids come from trapParam; itemAmount[i] is read at the same index, so
            // itemAmount needs at least as many entries as itemId.
            itemId = PLPTools.str2int(data.trapParam);
        }
        if (trapData.isuse == 1)
        {
            // A box already picked (isuse 1) is removed at once.
            Destroy(gameObject);
            return;
        }
        else if (trapData.isuse == -1)
        {
            trapData.isuse = 0;
        }
    }

    // 触发
    public override void TrapClick(GameObject o)
    {
        base.TrapClick(o);

        // picking stops a second click on this box; actionPicking stops a pick while the unit is
        // already picking something else.
        if (picking)
        {
            return;
        }
        if (ExplorSceneManager.Instance != null && ExplorSceneManager.Instance.explorUnit.explorUnitMove.actionPicking)
        {
            return;
        }

        StartCoroutine(PickUpMov());
        if (pageClick != null)
        {
            pageClick.gameObject.GetComponentInChildren<Animator>().Play("hide");
        }
    }

    private bool picking;

    IEnumerator PickUpMov()
    {
        Canvas uiroot = GameObject.FindObjectOfType<Canvas>();
        if (uiroot == null)
        {
            yield break;
        }
        picking = true;

        if (ExplorSceneManager.Instance != null)
        {
            ExplorSceneManager.Instance.explorUnit.explorUnitMove.pickingObj = this.gameObject;
            ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetPick(true);
        }
        Transform t = Instantiate(transform.FindChild("progress"));
        t.gameObject.SetActive(true);
        t.SetParent(uiroot.transform);
        t.localScale = Vector3.one;
        Image proc = t.FindChild("proc").GetComponent<Image>();
        float ti = 0;
        // Example: at 60 fps ti grows by about 0.0167 per frame, so fillAmount is about 0.5 after
        // 2.5 seconds and the loop ends after about 300 frames.
        float timax = 5;
        while (ti < timax)
        {
            t.localPosition = PLPTools.WorldToUIposition(transform.position);
            proc.fillAmount = (ti / timax);

            // A scene ending mid-pick removes the bar and releases the unit; isuse is not changed,
            // so the box can be picked later.
            if (ExplorSceneManager.Instance != null && ExplorSceneManager.Instance.SceneEnd)
            {
                Destroy(t.gameObject);
                ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetPick(false);
                picking = false;
                yield break;
            }
                
            yield return null;
            ti += Time.deltaTime;
        }


        // Set before saving so the stored record says picked, and Init destroys the box on later
        // loads.
        trapData.isuse = 1;

        if (ExplorSceneManager.Instance != null)
        {
            ExplorSceneManager.Instance.explorUnit.explorUnitMove.pickingObj = null;
            ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetPick(false);
        }
        Destroy(t.gameObject);

        // 输出文字 修改背包道具数量
        string msg = string.Empty;
        for (int i = 0; i < itemId.Count; i++)
        {
            // This id is routed to AddMoney instead of the inventory.
            if (itemId[i] == 27999999)
            {
                PLPGameContainer.Instance.plpPlayerData.AddMoney(itemAmount[i]);
                msg += "\n金币 X " + itemAmount[i];
            }
            else
            {
                PLPItemData itemtemp = new PLPItemData(new List<int> { itemId[i], itemAmount[i] });
                // Items of Type 4 also update the food log before being added.
                if (itemtemp.Type == 4)
                {
                    PLPGameContainer.Instance.plpPlayerData.UpdateFoodLog(itemtemp.Id);
                }
                PLPGameContainer.Instance.plpPlayerData.AddItem(itemtemp);
                msg += "\n" + itemtemp.Name + " X " + itemAmount[i];
            }
        }
        // 记录拾取表
        PLPGameContainer.Instance.plpPlayerData.pickBox.Add(trapData);

        // 数据保存
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        // Both saves run after the items are granted and the record is added to pickBox.
        PLPGameContainer.Instance.gameSaveData.SaveData_PickUpBox();

        PageTips.ShowTextTip("获得" + msg, 5);

        // 道具特效表现
        for (int i = 0; i < 60; i++)
        {
            // 60 frames at a factor of 0.7 each leave 0.7^60, about 5e-10 of the original size.
            transform.localScale *= 0.7f;
            yield return null;
        }

        PLPGameContainer.Instance.ShowTaskMesByType(7);

        Destroy(this.gameObject);
        if (pageClick != null)
        {
            Destroy(pageClick.gameObject);
        }
    }
}
