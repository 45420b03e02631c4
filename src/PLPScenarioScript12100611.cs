/*
 * Waits in exploration until the player finishes picking up an ExplorTrap_PickUp object on the
 * floor whose sceneIndex is 1. It then locks the scene with SceneEnd, plays a scripted move
 * animation and starts scenario 12100612.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100611:PLPScenarioScriptBase
{
	private ExplorUnitController player;
	
	private GameObject cameraf;
	void Start ()
	{
		print ("PLPScenarioScript12100611");
		
		player = ExplorSceneManager.Instance.explorUnit;

		
		
		
		StartCoroutine (TutorialMov ());
		
	}
	
	
	IEnumerator TutorialMov ()
	{
		// Each round waits for a pickup to start and then end, and rounds repeat until one ends
		// while SceneEnd is false and sceneIndex is 1; player is fetched again whenever it is
		// null.
		while (true) {
			while (true) {
				if (player == null && ExplorSceneManager.Instance != null) {
					player = ExplorSceneManager.Instance.explorUnit;
				}
				
				if (player != null && player.explorUnitMove.actionPicking
				 && player.explorUnitMove.pickingObj.GetComponent<ExplorTrap_PickUp> () != null) {
					break;
				}
				yield return null; 
			}

			while (player.explorUnitMove.actionPicking) {
				if (player == null && ExplorSceneManager.Instance != null) {
					player = ExplorSceneManager.Instance.explorUnit;
				}
				
				yield return null; 
			}

			if (player == null && ExplorSceneManager.Instance != null) {
				player = ExplorSceneManager.Instance.explorUnit;
			}

			yield return null;
			if (!ExplorSceneManager.Instance.SceneEnd &&
				 ExplorSceneManager.Instance.floorInfo.sceneIndex == 1) {
				// The SceneEnd set here is cleared later by PLPScenarioScript12100614.
				ExplorSceneManager.Instance.SceneEnd = true;
				break;
			}
			yield return null; 
		}
		GameObject fxobj = PLPResources.PLPScenarioObj ("Obj_Scenario_12100611_moveRoleAni1");
		// Named so that PLPScenarioScript12100614 can find it with GameObject.Find and destroy it.
		fxobj.name = "Obj_Scenario_12100611_moveRoleAni1";
		Scenario_AnimatorPlayer aniplay = fxobj.GetComponent<Scenario_AnimatorPlayer> ();
		
		// Waits until the animation player reports endAni.
		while (!aniplay.endAni) {
			yield return null;
		}


		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin (
						PLPScenarioContainer.Instance.GetScenarioDataById (12100612));


		
		Destroy (this);
	}
	
}
