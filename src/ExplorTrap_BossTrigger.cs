/*
 * Switch that opens the way to the boss floor. Init keeps the object across scene loads and looks
 * up the teleports on PLPGameContainer.explorFloorBoss. It claims the first one whose key no trap
 * of the same type already holds in trapParam. Update follows floor changes: on the teleport's
 * destination floor it hides that teleport until the switch is used, and on other floors it moves
 * the switch far away. Clicking runs DoorOpenMov, which marks the switch used, pans the camera to
 * the teleport and reveals it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Serialization;

/// <summary>
/// 最终Boss战陷阱
/// </summary>
public class ExplorTrap_BossTrigger : ExplorTrap_Base
{
    public ExplorTeleportInfo targetTel;
    private ExplorFloorInfo floortemp;
    public ExplorTeleport targetTelObj;

    private Vector3 tempPos;

    public override void Init(ExplorTrapData data)
    {
        // The object survives scene loads so the same switch persists as floors change; Update
        // destroys it once no ExplorSceneManager exists.
        DontDestroyOnLoad(this.gameObject);
        tempPos = this.transform.position;
        base.Init(data);
        this.trapData = data;

        List<ExplorTeleportInfo> els = PLPGameContainer.Instance.GetTeleByFloor(PLPGameContainer.Instance.explorFloorBoss);

        foreach (ExplorTeleportInfo et in els)
        {
            // The claim key is int2str of the teleport's floor id and its index; a teleport is
            // skipped when any trap of the same type already holds that key.
            string s = PLPTools.int2str(new List<int> { et.thisfloor.floorid, et.thisIndex });
            bool ret = false;
            foreach (ExplorTrapData trapdata in PLPGameContainer.Instance.allTrap)
            {
                if (trapdata != this.trapData && trapdata.traptypeName == this.trapData.traptypeName && trapdata.trapParam == s)
                {
                    ret = true;
                    break;
                }
            }
            if (ret)
            {
                continue;
            }
            else
            {
                targetTel = et;
                trapData.trapParam = s;
                break;
            }
        }
        // When no boss teleport is left unclaimed, the switch and its panel are removed.
        if (targetTel == null)
        {
            Destroy(gameObject);
            if (pageClick != null)
            {
                Destroy(pageClick.gameObject);
            }
            return;
        }
    }

    public override void TrapClick(GameObject o)
    {
        base.TrapClick(o);
        StartCoroutine(DoorOpenMov());
    }

    public override void Update()
    {
        base.Update();

        if (ExplorSceneManager.Instance == null)
        {
            Destroy(gameObject);
            return;
        }

        // This branch runs only when the current floor changes, so the lookup and repositioning
        // happen once per floor.
        if (ExplorSceneManager.Instance.floorInfo != floortemp && ExplorSceneManager.Instance.floorInfo != null)
        {
            targetTelObj = null;
            floortemp = ExplorSceneManager.Instance.floorInfo;
            if (floortemp == targetTel.gotofloor)
            {
                foreach (ExplorTeleport et in ExplorSceneManager.Instance.explorTeleportPoints)
                {
                    if (et.teleportInfo.thisIndex == targetTel.gotoIndex)
                    {
                        targetTelObj = et;
                        if (trapData.isuse == 0)
                        {
                            targetTelObj.gameObject.SetActive(false);
                        }
                        break;
                    }
                }
            }

            if (trapData.floorId == floortemp.floorid)
            {
                transform.position = tempPos;
            }
            else
            {
                // Off its own floor the switch is moved 10000 units along x rather than destroyed,
                // and it returns to tempPos when its floor comes back.
                transform.position = tempPos + new Vector3(10000, 0, 0);
            }
        }
    }

    IEnumerator DoorOpenMov()
    {
        trapData.isuse = 1;
        // SceneEnd blocks teleports and pickups while the sequence runs; it is cleared at the end.
        ExplorSceneManager.Instance.SceneEnd = true;

        yield return new WaitForSeconds(1f);
        ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetTrap(true);

        if (targetTelObj != null)
        {
            Transform tempTargetObj = PLPCameraControlS.Instance.targetObj;

            PLPCameraControlS.Instance.targetObj = targetTelObj.transform;
            // The loop waits until the camera target is within cameraFllowRange + 1 of the
            // teleport. For example, with a range of 3, any distance above 4 keeps waiting.
            while ((PLPCameraControlS.Instance.cameraTarget.position - PLPCameraControlS.Instance.targetObj.position).magnitude >
                (1 + PLPCameraControlS.Instance.cameraFllowRange))
            {
                yield return null;
            }

            targetTelObj.gameObject.SetActive(true);

            yield return new WaitForSeconds(2f);

            // The camera goes back to the object it followed before.
            PLPCameraControlS.Instance.targetObj = tempTargetObj;
        }

        PageConfirm.ShowMessage("远处传来一声巨响！通往Boss的道路已经打开了");

        ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetTrap(false);
        ExplorSceneManager.Instance.SceneEnd = false;
    }
}
