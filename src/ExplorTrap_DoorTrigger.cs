/*
 * Hidden door that links to a teleport point on the current floor. Init reuses the teleport named
 * in trapParam if there is one. Otherwise it picks a random active teleport, skipping any that
 * lead to the boss floor and the one nearest the player within 5 units, and saves its name. An
 * unused door hides its teleport. Clicking runs DoorOpenMov, which marks the door used, pans the
 * camera to the teleport and shows it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;

/// <summary>
/// 楼梯陷阱 这里实际是起到传送门的作用
/// </summary>
public class ExplorTrap_DoorTrigger : ExplorTrap_Base
{
    public ExplorTeleport targetTel;

    public override void Init(ExplorTrapData data)
    {
        base.Init(data);
        this.trapData = data;
        List<ExplorTeleport> els = new List<ExplorTeleport>();
        foreach (ExplorTeleport et in ExplorSceneManager.Instance.explorTeleportPoints)
        {
            // A saved name is matched before the boss and active filters, so a stored target is
            // kept even if it leads to the boss floor or is inactive.
            if (et.name == data.trapParam)
            {
                targetTel = et;
            }
            if (et.teleportInfo.gotofloor == PLPGameContainer.Instance.explorFloorBoss)
            {
                //### 通往BOSS层的传送点去掉
                continue;
            }
            if (et.gameObject.activeSelf)
            {
                els.Add(et);
            }
        }
        if (targetTel == null)
        {
            // Only the closest candidate strictly under 5 units is dropped. For example, distances
            // of 3, 4.5 and 8 remove the one at 3 and leave two to choose from.
            float distance = 9999;
            int index = -1;
            for (int i = 0; i < els.Count; i++)
            {
                float tempdis = (els[i].transform.position - ExplorSceneManager.Instance.explorUnit.transform.position).magnitude;
                if (tempdis < distance && tempdis < 5)
                {
                    distance = tempdis;
                    index = i;
                }
            }
            if (index > -1)
            {
                els.RemoveAt(index);
            }

            if (els.Count > 0)
            {
                targetTel = els[UnityEngine.Random.Range(0, els.Count)];
                data.trapParam = targetTel.name;
            }
            else
            {
                // With no candidate left, the record is removed from allTrap and the door destroys
                // itself below.
                PLPGameContainer.Instance.allTrap.Remove(data);
            }
        }
        if (targetTel == null)
        {
            Destroy(gameObject);
            if (pageClick != null)
            {
                Destroy(pageClick.gameObject);
            }
            return;
        }
        if (trapData.isuse == 0)
        {
            targetTel.gameObject.SetActive(false);
        }
    }

    public override void TrapClick(GameObject o)
    {
        base.TrapClick(o);
        StartCoroutine(DoorOpenMov());
    }

    IEnumerator DoorOpenMov()
    {
        trapData.isuse = 1;
        ExplorSceneManager.Instance.SceneEnd = true;

        yield return new WaitForSeconds(1f);
        Transform tempTargetObj = PLPCameraControlS.Instance.targetObj;
        ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetTrap(true);

        // The camera waits until it is within cameraFllowRange + 1 of the teleport, reveals it,
        // holds for 2 seconds, then returns to its previous target.
        PLPCameraControlS.Instance.targetObj = targetTel.transform;
        while ((PLPCameraControlS.Instance.cameraTarget.position - PLPCameraControlS.Instance.targetObj.position).magnitude >
            (1 + PLPCameraControlS.Instance.cameraFllowRange))
        {
            yield return null;
        }

        if (targetTel != null)
        {
            targetTel.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(2f);

        PLPCameraControlS.Instance.targetObj = tempTargetObj;

        ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetTrap(false);
        ExplorSceneManager.Instance.SceneEnd = false;
    }
}
