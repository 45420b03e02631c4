/*
 * Runs a scripted training walkthrough as a coroutine on a component added for the running
 * scenario. It first finds the highest level over all battle and storage pets and the best pet
 * with PoteAdd above zero. It then grants a new pet at that level whose Nature matches the chosen
 * pet, and saves storage. Each later step shows a tip from tips, spawns a highlight effect on the
 * canvas, waits for a panel state or a click, and destroys the effect. The last step completes
 * this scenario, starts the one named in Functions[0][1] and removes the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12102212 : PLPScenarioScriptBase {
    PLPUnitController unit;

    GameObject movtaget;
    
    GameObject cameraf;

    /// <summary>
    /// Parsed from the scenario's Talk text in Start. Entry 1 is parsed as the list of candidate
    /// unit ids for the granted pet, and entries 2 to 12 are the tips shown step by step. Entry 0
    /// is not read here.
    /// </summary>
    public List<string> tips;

    PLPPetData usePet;

    /// <summary>
    /// Starts at 1 and only grows in FindMaxLv, so the granted pet's level is never below 1.
    /// </summary>
    int lvmax = 1;
    private void Start()
    {
        unit = CitySceneManager.Instance.unit;
        tips = PLPTools.str2strlistSenario(PLPScenarioContainer.Instance.runingScenario.Talk);
        StartCoroutine(TutorialMov());
    }


    /// <summary>
    /// Scans battle pets and then storage pets, raising lvmax to the highest Level seen. With no
    /// pets, or all pets at level 1 or below, lvmax stays 1.
    /// </summary>
    private void FindMaxLv()
    {
        foreach (PLPPetData data in PLPGameContainer.Instance.plpPlayerData.petsBattle)
        {
            if (data.Level > lvmax)
            {
                lvmax = data.Level;
            }
        }
        foreach (PLPPetData data in PLPGameContainer.Instance.plpPlayerData.petsStorage)
        {
            if (data.Level > lvmax)
            {
                lvmax = data.Level;
            }
        }
    }

    /// <summary>
    /// Sets usePet to the highest-level pet whose PoteAdd is above zero, checking the battle list
    /// first. The strict less-than keeps the earlier pet on a tie, so a battle pet beats a storage
    /// pet of equal level. usePet stays null when no pet qualifies. Example: battle pets at level 5
    /// (PoteAdd 0) and level 4 (PoteAdd 2), plus a storage pet at level 4 (PoteAdd 1), give the
    /// battle level 4 pet.
    /// </summary>
    private void FindUseNature()
    {
        foreach (PLPPetData data in PLPGameContainer.Instance.plpPlayerData.petsBattle)
        {
            if (data.PoteAdd > 0)
            {
                if (usePet == null)
                {
                    usePet = data;
                }
                else
                {
                    if (usePet.Level < data.Level)
                    {
                        usePet = data;
                    }
                }
            }
        }
        foreach (PLPPetData data in PLPGameContainer.Instance.plpPlayerData.petsStorage)
        {
            if (data.PoteAdd > 0)
            {
                if (usePet == null)
                {
                    usePet = data;
                }
                else
                {
                    if (usePet.Level < data.Level)
                    {
                        usePet = data;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the entry of the first id whose Nature equals usePet's, otherwise the entry of the
    /// first id. For ids [a, b] where only b matches, b's entry is returned. It reads
    /// usePet.Nature, so it is only called after the null check in TutorialMov.
    /// </summary>
    private BattleUnitDataEntity GetSameNatureId(List<int> idlist)
    {
        for (int i = 0; i < idlist.Count; i++)
        {
            BattleUnitDataEntity data = PLPVersionContainer.Instance.GetBattleUnitDataEntityById(idlist[i]);
            if (data.Nature == usePet.Nature)
            {
                return data;
            }
        }
        return PLPVersionContainer.Instance.GetBattleUnitDataEntityById(idlist[0]);
    }
    
    /// <summary>
    /// Every wait is a per-frame poll, so the order of the steps is the order the player must
    /// follow.
    /// </summary>
    IEnumerator TutorialMov()
    {
        // Stops the player unit and holds it idle while setup runs. actionIdleing is cleared again
        // in the early exit or when the storage panel is opened.
        unit.StopMove();
        unit.plpUnitAnimator.PlayIdle();
        unit.plpUnitMove.actionIdleing = true;
        FindMaxLv();
        FindUseNature();
        // When no pet qualifies, this opens the storage panel, shows a tip and removes the
        // component without completing the scenario or granting anything.
        if (usePet == null)
        {
            unit.plpUnitMove.actionIdleing = false;
            PanelPublic_StorageOperate.ShowPanel();
            yield return null;
            PageTips.ShowTextTip("请升级一只宠物到可以训练的状态");
            Destroy(this);
            yield break;
        }
        // The new pet is added and saved to storage before any UI step, so the grant does not
        // depend on the player finishing the walkthrough.
        PLPPetData newpet = new PLPPetData();
        newpet.Init(GetSameNatureId(PLPTools.str2int(tips[1])), lvmax);
        PLPGameContainer.Instance.plpPlayerData.AddPetData(newpet);
        PLPGameContainer.Instance.gameSaveData.SaveData_Petstorage();
        PageTips.ShowTextTip("恭喜获得一只等级" + lvmax + "的" + newpet.Name);
        yield return new WaitForSeconds(1.0f);
        // Waits for a full press and release, so the player acknowledges the grant tip before the
        // panel opens.
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }

        while (!Input.GetMouseButtonUp(0))
        {
            yield return null;
        }
        
        Page_ScenarioTip.Show(tips[2]);
        PanelPublic_StorageOperate.ShowPanel();
        GameObject fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranningclick1");
        PLPTools.AttachToCanva(fxobj);
        unit.plpUnitMove.actionIdleing = false;
        // Each tab step waits until the named child under root becomes active in the hierarchy,
        // which means the player has opened that tab.
        GameObject pagetemp = CityUIController.Instance.panelPublic_StorageOperate.transform.FindChild("root/data1").gameObject;
        while(!pagetemp.activeInHierarchy)
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[3]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranningclick1");
        PLPTools.AttachToCanva(fxobj);
        pagetemp = CityUIController.Instance.panelPublic_StorageOperate.transform.FindChild("root/data2").gameObject;
        while (!pagetemp.activeInHierarchy)
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[4]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranningbut2");
        PLPTools.AttachToCanva(fxobj);
       
        // Clicks usePet's button in the storage grid on the player's behalf. The loop does not
        // break, so every button whose data is usePet gets clicked.
        for (int i = 0; i < CityUIController.Instance.panelPublic_StorageOperate.petAreaGrid.childCount; i++)
        {
            UIPetButton buttemp = CityUIController.Instance.panelPublic_StorageOperate.petAreaGrid.GetChild(i).GetComponent<UIPetButton>();
            if (buttemp.data == usePet)
            {
                CityUIController.Instance.panelPublic_StorageOperate.ClickPetBut(buttemp.gameObject);
            }
        }
        // This reference stays null until the exec panel exists, so the wait ends once the click
        // above has opened it.
        while (CityUIController.Instance.panelPublicStorageOperateExec == null)
        {
            yield return null;
        }
        Destroy(fxobj);

        // Preselects the granted pet in the exec panel, unless its entry is already the current
        // button.
        for (int i = 0; i < CityUIController.Instance.panelPublicStorageOperateExec.petGrid.childCount; i++)
        {
            StorageOperateExecPetInfo buttemp = CityUIController.Instance.panelPublicStorageOperateExec.petGrid.GetChild(i).GetComponent<StorageOperateExecPetInfo>();
            if (buttemp.data == newpet && CityUIController.Instance.panelPublicStorageOperateExec.currPetBut != buttemp.gameObject)
            {
                CityUIController.Instance.panelPublicStorageOperateExec.ClickPetBut(buttemp.gameObject);
            }
        }
        Page_ScenarioTip.Show(tips[5]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranningpetlist3");
        PLPTools.AttachToCanva(fxobj);
        // A press during the half-second pause is never polled, so a click made as the tip appears
        // does not count as acknowledging it.
        yield return new WaitForSeconds(0.5f);
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        while (!Input.GetMouseButtonUp(0))
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[6]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranLableL4");
        PLPTools.AttachToCanva(fxobj);
        yield return new WaitForSeconds(0.5f);
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        while (!Input.GetMouseButtonUp(0))
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[7]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranLableR5");
        PLPTools.AttachToCanva(fxobj);
        yield return new WaitForSeconds(0.5f);
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        while (!Input.GetMouseButtonUp(0))
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[8]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranbegin6");
        PLPTools.AttachToCanva(fxobj);
        // Waits until the exec panel has no current pet button before accepting the click on the
        // begin highlight.
        while (CityUIController.Instance.panelPublicStorageOperateExec.currPetBut != null)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        while (!Input.GetMouseButtonUp(0))
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[9]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranclose7");
        PLPTools.AttachToCanva(fxobj);
        // Waits until the exec panel is gone, meaning its reference on CityUIController is null
        // again.
        while (CityUIController.Instance.panelPublicStorageOperateExec != null)
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[10]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranaddpoint8");
        PLPTools.AttachToCanva(fxobj);
        // yiyongExecDian must first reach at least 1 and then drop back to 0, matching the
        // addpoint and addok highlights in turn.
        while (CityUIController.Instance.panelPublic_StorageOperate.yiyongExecDian < 1)
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[11]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_tranaddok9");
        PLPTools.AttachToCanva(fxobj);
        while (CityUIController.Instance.panelPublic_StorageOperate.yiyongExecDian > 0)
        {
            yield return null;
        }
        Destroy(fxobj);
        Page_ScenarioTip.Show(tips[12]);
        fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12102112_close10");
        PLPTools.AttachToCanva(fxobj);
        // The storage panel reference becoming null marks that panel as closed.
        while (CityUIController.Instance.panelPublic_StorageOperate != null)
        {
            yield return null;
        }
        Destroy(fxobj);
        // Completes this scenario before starting the next one, whose id is parsed from
        // Functions[0][1]. int.Parse throws if that entry is not a number.
        PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete(scenarioData);
        PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(int.Parse(scenarioData.Functions[0][1])));
        Page_ScenarioTip.Hide();
        Destroy(this);
    }
}
