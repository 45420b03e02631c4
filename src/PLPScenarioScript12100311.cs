/*
 * Teaches team setup through the team configuration panel after a battle in exploration.
 * TutorialMov waits for the battle scene to show and then hide, and freezes the player through the
 * StopMove coroutine. It then steps through tip texts and masks as the panel opens, a pet is
 * selected, that pet joins the team and the panel closes. At the end it stops StopMove, clears the
 * flags StopMove set and completes the scenario.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12100311:PLPScenarioScriptBase
{
	private PLPUnitController player;
	
	public List<string> tips;

	void Start ()
	{
	
		StartCoroutine (TutorialMov ());
		tips = PLPTools.str2strlistSenario (PLPScenarioContainer.Instance.runingScenario.Talk);
		
	}
	
	/// <summary>
	/// Sets SceneEnd, idles the player and then calls StopMove every frame, so it never ends by
	/// itself; TutorialMov stops it by name.
	/// </summary>
	IEnumerator StopMove ()
	{
		ExplorSceneManager.Instance.SceneEnd = true;
		yield return null;
		player.plpUnitAnimator.PlayIdle ();
		yield return null;
		player.StopMove ();
		yield return null;
		player.plpUnitMove.actionIdleing = true;
		while (true) {
			player.StopMove ();
			yield return null;
		}
		
		
	}
	
	IEnumerator TutorialMov ()
	{
		yield return new WaitForSeconds (1);
		while (!ExplorSceneManager.Instance.battleSceneContainer.activeInHierarchy) {
			yield return null;
		}
		while (ExplorSceneManager.Instance.battleSceneContainer.activeInHierarchy) {
			yield return null;
		}

		// Refreshes player from whichever scene manager exists, with the city one winning when
		// both do, until the team holds more than one pet.
		while (true) {
			if (ExplorSceneManager.Instance != null) {
				player = ExplorSceneManager.Instance.explorUnit;
			}
			if (CitySceneManager.Instance != null) {
				player=CitySceneManager.Instance.unit;
			}
			if (PLPGameContainer.Instance.plpPlayerData.petsBattle.Count > 1) {
				break;
			}
			yield return null;
		}

		// Started by string so that StopCoroutine with the same string at the end can halt it.
		StartCoroutine ("StopMove");

		
		Page_ScenarioTip.Show (tips [1]);
		
		GameObject fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100311_maskselepet1");
		PLPTools.AttachToUIRoot (fxobj, ExplorSceneManager.Instance.explorUIContoller.gameObject);

		
		while (true) {
			if (PLPUIController.Instance.panelPublic_TeamConfig != null) {
				break;
			}
			yield return null;
		}
		
		Destroy (fxobj);

		
		Page_ScenarioTip.Hide ();
		Page_ScenarioTip.Show (tips [2]);
		fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100311_maskselepet2");
		PLPTools.AttachToCanva (fxobj);
		
		while (true) {
			// A petSelectIndex above 0 counts as a selection.
			if (PLPUIController.Instance.panelPublic_TeamConfig.petSelectIndex > 0) {
				break;
			}
			yield return null;
		}
		
		Destroy (fxobj);

		
			
			
		Page_ScenarioTip.Hide ();
		Page_ScenarioTip.Show (tips [3]);
		fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100311_masktobattle3");
		PLPTools.AttachToCanva (fxobj);
		
		while (true) {
			// Waits until the selected pet is part of the team.
			if (PLPUIController.Instance.panelPublic_TeamConfig.
				IsInTeam (PLPUIController.Instance.panelPublic_TeamConfig.petSelectIndex)) {
				break;
			}
			yield return null;
		}
		
		Destroy (fxobj);


		
		Page_ScenarioTip.Hide ();
		Page_ScenarioTip.Show (tips [5]);
		fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100311_maskclose4");
		PLPTools.AttachToCanva (fxobj);
		while (true) {
			if (PLPUIController.Instance.panelPublic_TeamConfig == null) {
				break;
			}
			yield return null;
		}
		Destroy (fxobj);
		Page_ScenarioTip.Hide ();

		
		StopCoroutine ("StopMove");
		// Undoes what StopMove set, so the player can move again.
		ExplorSceneManager.Instance.SceneEnd = false;
		player.plpUnitMove.actionIdleing = false;
		
		
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete (scenarioData);
		Destroy (this);
	}
	
}
