/*
 * Single field pickup. Init reads the item id from trapParam when present, attaches the item's
 * icon model or a fallback box, and removes itself if already picked. Clicking runs a five-second
 * pick with a progress bar, which SceneEnd cancels, then adds one of the item and shrinks the
 * object before destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;

/// <summary>
/// 野外拾取道具
/// </summary>
public class ExplorTrap_PickUp : ExplorTrap_Base
{
    public int itemId = 27000002;

    public override void Init(ExplorTrapData data)
    {
        base.Init(data);
        this.trapData = data;
        if (data.trapParam.Length > 0)
        {
            // Int32.Parse throws on non-numeric text, so trapParam must hold a plain integer id or
            // be empty.
            itemId = System.Int32.Parse(data.trapParam);
        }

        PLPItemDataEntity itemTemp = new PLPItemDataEntity(PLPVersionContainer.Instance.GetItemDataEntityById(itemId));
        if (itemTemp != null)
        {
            // The model comes from PLPPickUpObj using the item's Icon; when that returns null, the
            // generic ExplorPickUp_box model is used.
            GameObject icon = PLPResources.PLPPickUpObj(itemTemp.Icon);
            if (icon == null)
            {
                icon = PLPResources.PLPToolObj("ExplorPickUp_box");
            }
            icon.transform.parent = transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localRotation = Quaternion.identity;
            icon.transform.localScale = Vector3.one;
        }
        // The icon is attached before this check, so a spent pickup still builds it and is then
        // destroyed.
        if (trapData.isuse == 1)
        {
            Destroy(this.gameObject);
            return;
        }
        else if (trapData.isuse == -1)
        {
            // The unset state -1 becomes 0, the same rule the item box uses.
            trapData.isuse = 0;
        }
    }

    // 触发
    public override void TrapClick(GameObject o)
    {
        base.TrapClick(o);

        if (picking)
        {
            return;
        }
        // ExplorSceneManager.Instance is used directly here and in PickUpMov, so this pickup needs
        // an exploration scene.
        if (ExplorSceneManager.Instance.explorUnit.explorUnitMove.actionPicking)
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

        ExplorSceneManager.Instance.explorUnit.explorUnitMove.pickingObj = this.gameObject;
        ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetPick(true);
        Transform t = Instantiate(transform.FindChild("progress"));
        t.gameObject.SetActive(true);
        t.SetParent(uiroot.transform);
        t.localScale = Vector3.one;
        Image proc = t.FindChild("proc").GetComponent<Image>();
        float ti = 0;
        float timax = 5;
        while (ti < timax)
        {
            t.localPosition = PLPTools.WorldToUIposition(transform.position);
            proc.fillAmount = (ti / timax);

            if (ExplorSceneManager.Instance.SceneEnd)
            {
                Destroy(t.gameObject);
                // The cancel path clears pickingObj and picking, so the item can be tried again.
                ExplorSceneManager.Instance.explorUnit.explorUnitMove.pickingObj = null;
                ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetPick(false);
                picking = false;
                yield break;
            }
            yield return null;
            ti += Time.deltaTime;
        }


        // Marked spent so that Init destroys this pickup if the same record is loaded again.
        trapData.isuse = 1;

        ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetPick(false);
        Destroy(t.gameObject);

        // 输出文字 修改背包道具数量
        PLPItemData itemtemp = new PLPItemData(new List<int> { itemId, 1 });
        if (itemtemp.Type == 4)
        {
            PLPGameContainer.Instance.plpPlayerData.UpdateFoodLog(itemtemp.Id);
        }
        PLPGameContainer.Instance.plpPlayerData.AddItem(itemtemp);
        PageTips.ShowTextTip("获得" + itemtemp.Name + "X" + 1);
        
        // 道具特效表现
        for (int i = 0; i < 60; i++)
        {
            // Same shrink as the item box: 60 frames at a factor of 0.7 each.
            transform.localScale *= 0.7f;
            yield return null;
        }

        Destroy(this.gameObject);
        if (pageClick != null)
        {
            Destroy(pageClick.gameObject);
        }
    }
}
