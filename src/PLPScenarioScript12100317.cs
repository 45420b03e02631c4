/*
 * Pans the city camera to a fixed point and turns back on only the teleports whose explorId is
 * 14000003. It then completes the scenario and lets the player act again; the follow object stays
 * for one second before the teleports appear and one second after.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100317:PLPScenarioScriptBase
{
	private CityUnitController player;

	private GameObject cameraf;
	void Start ()
	{
		
		
		player = CitySceneManager.Instance.unit;
		StartCoroutine (TutorialMov ());
		
	}
	
	
	IEnumerator TutorialMov ()
	{
		cameraf = PLPResources.PLPScenarioObj ("camerafllow");
		cameraf.transform.position = new Vector3 (89.0f, 0, 122);


		yield return new WaitForSeconds (1.0f);

		for (int i = 0; i < CitySceneManager.Instance.cityTeleports.Count; i++) {
			if(CitySceneManager.Instance.cityTeleports[i].explorId == 14000003)
			CitySceneManager.Instance.cityTeleports [i].gameObject.SetActive (true);
		}
				
		yield return new WaitForSeconds (1.0f);
		Destroy (cameraf);

		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete (scenarioData);

		// Clears the idle flag so the player unit is free to act.
		player.plpUnitMove.actionIdleing = false;
		Destroy (this);
	}
	
}
