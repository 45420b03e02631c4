/*
 * Walks the player through choosing a pet in the storage panel, adding it to the team and closing
 * the panel, then chains scenario 12100312. Start opens the panel and reads the tip list.
 * TutorialMov shows a mask for each step and polls every frame until the selected pet changes, the
 * battle team holds more than one pet, and the panel is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12100213:PLPScenarioScriptBase
{
	public List<string> tips;

	void Start ()
	{
		PanelPublic_StorageOperate.ShowPanel ();
		StartCoroutine (TutorialMov ());
		// tips is filled after StartCoroutine yet still in time, because the coroutine's first
		// yield comes before it reads tips.
		tips = PLPTools.str2strlistSenario (PLPScenarioContainer.Instance.runingScenario.Talk);

	}

	IEnumerator TutorialMov ()
	{
		
		
		GameObject fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100213_maskpetsele1");
		PLPTools.AttachToCanva (fxobj);
		yield return null;
		// Read one frame after the panel is shown; any other current button afterwards counts as a
		// new selection.
		GameObject tempo = CityUIController.Instance.panelPublic_StorageOperate.currPetBut;
		while (CityUIController.Instance.panelPublic_StorageOperate.currPetBut == tempo) {
			yield return null;
		}
		Destroy (fxobj);

		fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100213_masktobattle2");
		PLPTools.AttachToCanva (fxobj);
		yield return new WaitForSeconds (0.5f);
		
		Page_ScenarioTip.Show (tips [1]);


		while (true) {
			if (PLPGameContainer.Instance.plpPlayerData.petsBattle.Count > 1) {
				break;
			}
			yield return null;
		}


		Destroy (fxobj);
		Page_ScenarioTip.Hide ();


		
		fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100213_maskclose3");
		PLPTools.AttachToCanva (fxobj);
		yield return new WaitForSeconds (0.5f);
		while (true) {
			
			if (CityUIController.Instance.panelPublic_StorageOperate == null) {
				break;
			}
			yield return null;
		}
		
		Destroy (fxobj);
		
		// Completes this scenario, waits one frame, then starts the next one.
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete (scenarioData);
		yield return null;
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin (
			PLPScenarioContainer.Instance.GetScenarioDataById (12100312));
		
		Destroy (this);
	}
	
}
