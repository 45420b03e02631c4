/*
 * Guides the player in exploration to open the team configuration panel, tap the mood and hunger
 * display and close the panel, with one mask per step. Along the way it removes the animation
 * object left by PLPScenarioScript12100611. One second after the panel closes it clears SceneEnd
 * and completes the scenario.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100614:PLPScenarioScriptBase
{
	private GameObject cameraf;
	void Start ()
	{
		
		print ("PLPScenarioScript12100614");
		
		
		StartCoroutine (TutorialMov ());
		
	}
	
	
	IEnumerator TutorialMov ()
	{
		
		
		GameObject fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100614_maskselepet1");
		PLPTools.AttachToCanva (fxobj);
		while (true) {
			if (ExplorUIController.Instance.panelPublic_TeamConfig != null) {
				break;
			}
			yield return null; 
		}
		
		Destroy (fxobj);
		
		fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100614_maskclickhung2");
		PLPTools.AttachToCanva (fxobj);
		// Found once the panel is open; the tip counts as tapped once it has appeared and then
		// hidden again.
		UIPublicMoodAndHunger mh = ExplorUIController.Instance.panelPublic_TeamConfig.GetComponentInChildren<UIPublicMoodAndHunger> ();
		while (!mh.tip.gameObject.activeInHierarchy) {
			yield return null; 
		}
		while (mh.tip.gameObject.activeInHierarchy) {
			yield return null; 
		}
		Destroy (fxobj);
		
		Destroy (GameObject.Find ("Obj_Scenario_12100611_moveRoleAni1"));

		// Reuses the close mask from scenario 12100311.
		fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100311_maskclose4");
		PLPTools.AttachToCanva (fxobj);
		while (ExplorUIController.Instance.panelPublic_TeamConfig != null) {
			yield return null; 
		}
		Destroy (fxobj);
		yield return new WaitForSeconds (1);
		ExplorSceneManager.Instance.SceneEnd = false;
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete (scenarioData);
		
		Destroy (this);
	}
	
}
