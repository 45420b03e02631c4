/*
 * Grants the player a random pet at the level of their highest pet, saves pet storage and shows a
 * tip, then completes the scenario.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12100720:PLPScenarioScriptBase
{
	public List<string> tips;

	void Start ()
	{
		tips = PLPTools.str2strlistSenario (PLPScenarioContainer.Instance.runingScenario.Talk);

		StartCoroutine (TutorialMov ());
	}
	
	IEnumerator TutorialMov ()
	{
		
		// Takes the highest Level across team and storage pets, never below 1: levels 3 and 7 give
		// 7, and no pets give 1.
		int lvmax = 1;
		foreach (PLPPetData pet in PLPGameContainer.Instance.plpPlayerData.petsBattle) {
			if (pet.Level > lvmax) {
				lvmax = pet.Level;
			}
		}
		foreach (PLPPetData pet in PLPGameContainer.Instance.plpPlayerData.petsStorage) {
			if (pet.Level > lvmax) {
				lvmax = pet.Level;
			}
		}

		// The integer Random.Range excludes its upper bound, so with three ids the index is 0, 1
		// or 2.
		List<int> randomePetid = PLPTools.str2int (tips [1]);
		PLPPetData newpet = new PLPPetData ();
		newpet.Init (PLPVersionContainer.Instance.GetBattleUnitDataEntityById (
			randomePetid [Random.Range (0, randomePetid.Count)]), lvmax);

		PLPGameContainer.Instance.plpPlayerData.AddPetData (newpet);
		PLPGameContainer.Instance.gameSaveData.SaveData_Petstorage ();

		
		
		// The tip text joins the level and the new pet's Name.
		PageTips.ShowTextTip ("恭喜获得一只等级" + lvmax + "的" + newpet.Name);

		yield return null;
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete (scenarioData);
		Destroy (this);
	}
	
}
