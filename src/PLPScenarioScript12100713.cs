/*
 * Starts dialog scenario 12100714, waits for the NPC dialog to close, then launches a city battle
 * built from the tip list. After the battle every team pet is fully healed, and scenario 12100716
 * or 12100715 starts depending on the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12100713:PLPScenarioScriptBase
{
	
	public List<string> tips;

	void Start ()
	{
		tips = PLPTools.str2strlistSenario (PLPScenarioContainer.Instance.runingScenario.Talk);
		StartCoroutine (TutorialMov ());
	}
	
	IEnumerator TutorialMov ()
	{
		
							
		
		
		
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin (
			PLPScenarioContainer.Instance.GetScenarioDataById (12100714));

		yield return null;
		while (true) {
			if (!PanelCity_NPCDialog.Instance.showing) {
				break;
			}
			yield return null; 
		}
		// tips[1] and tips[2] give the enemy level range, tips[3] the point type and tips[4] the
		// enemy id list; int.Parse throws on non-numeric text.
		ExplorEnemyPointEntity entityData = new ExplorEnemyPointEntity ();
		entityData.floorId = 0;
		entityData.enemyLevelMin = int.Parse (tips [1]);
		entityData.enemyLevelMax = int.Parse (tips [2]);
		entityData.pointtype = int.Parse (tips [3]);
		entityData.enmeyIDList = PLPTools.str2int (tips [4]);
		
		CitySceneManager.Instance.BattleScene_Start (entityData);
		
		// The battle counts as over once its container has appeared and then gone inactive again.
		while (!CitySceneManager.Instance.battleSceneContainer.activeInHierarchy) {
			yield return null; 
		}
		
		while (CitySceneManager.Instance.battleSceneContainer.activeInHierarchy) {
			yield return null; 
		}
		
		
		// Restores HP and MP to their maximums for every team pet, whatever the result.
		foreach (PLPPetData pet in PLPGameContainer.Instance.plpPlayerData.petsBattle) {
			pet.HpNow = pet.HP;
			pet.MpNow = pet.MP;
		}
		
		// A battleResult of 1 leads to 12100716; any other value leads to 12100715.
		if (BattleSceneManager.Instance.battleResult == 1) {
			PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin (
			PLPScenarioContainer.Instance.GetScenarioDataById (12100716));
		} else {
			PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin (
			PLPScenarioContainer.Instance.GetScenarioDataById (12100715));
			yield break;
		}

		Destroy (this);
		
	}
	
}
