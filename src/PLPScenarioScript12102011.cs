/*
 * Looks up the task whose Id is tips[1] and ends at once unless its State is above 0. Otherwise it
 * shows tips[2] and an arrow, and switches to a second arrow once the city scene manager exists.
 * It completes the scenario when the task panel opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12102011:PLPScenarioScriptBase
{
	private PLPUnitController unit;
	
	public List<string> tips;
	
	private GameObject movearrow;
	
	
	
	void Start ()
	{
		
		
		unit = ExplorSceneManager.Instance.explorUnit;
		tips = PLPTools.str2strlistSenario (PLPScenarioContainer.Instance.runingScenario.Talk);
		StartCoroutine (TutorialMov ());
		
	}
	
	
	IEnumerator TutorialMov ()
	{
		bool completeTask = false;
		// A task that is not found in the list counts as not complete.
		for (int i= 0; i<PLPGameContainer.Instance.plpTaskData.Count; i++) {
			if(PLPGameContainer.Instance.plpTaskData[i].Id==int.Parse(tips[1])){

				if(PLPGameContainer.Instance.plpTaskData[i].State>0){
					completeTask=true;
				}
				break;
			}
		}
		if (!completeTask) {
			print("还差几个");
			Destroy(this);
			yield break;
		}




		
		Page_ScenarioTip.Show (tips [2]);
		
		
				
		
		
		movearrow = PLPResources.PLPScenarioObj ("Obj_Scenario_12102011_movearrow");
		yield return null;
		while (true) {
			if (CitySceneManager.Instance != null) {
				break;
			}
			
			yield return null; 
		}

		// This second arrow is the one destroyed when the task panel opens.
		movearrow = PLPResources.PLPScenarioObj ("Obj_Scenario_12102011_movearrow1");

		while (true) {
			if (CityUIController.Instance.panelPublic_Task != null) {
				break;
			}
			
			yield return null; 
		}
		Destroy (movearrow);
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete (scenarioData);

	}
	


}
