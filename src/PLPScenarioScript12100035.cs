/*
 * Guided walk. The tutorial hides the first teleport point, locks the scene, stops the unit, and
 * spawns a camera-follow object and then a move target at fixed points. It then removes the camera
 * object, unlocks the scene and shows the second tip line from the running episode's Talk. When
 * the target's trigger reaches arrive, the scene locks again, the target is removed, episode
 * 12100037 begins and the script removes itself.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100035 : PLPScenarioScriptBase {
	
	ExplorUnitController unit;
	GameObject movtaget;
	GameObject cameraf;
	
	public int nextScenarId = 12100037;

	public System.Collections.Generic.List<string> tips;
	
	void Start()
	{
        
        unit = ExplorSceneManager.Instance.explorUnit;
		StartCoroutine(TutorialMov());

		// Runs after the coroutine's first yield; tips[1] is read about three seconds later, so
		// Talk must split into at least two parts.
		tips= PLPTools.str2strlistSenario( PLPScenarioContainer.Instance.runingScenario.Talk);
		
	}
	
	IEnumerator TutorialMov(){
		ExplorSceneManager.Instance.explorTeleportPoints[0].gameObject.SetActive(false);
		ExplorSceneManager.Instance.SceneEnd = true;


		yield return null;
		unit.StopMove();
		unit.plpUnitAnimator.PlayIdle();
		
		cameraf = PLPResources.PLPScenarioObj ("camerafllow");
		cameraf.transform.position = new Vector3(62,-1,71);
		yield return new WaitForSeconds(0.5f);
		movtaget = PLPResources.PLPScenarioObj ("Guide_MoveTarget");
		movtaget.transform.position = new Vector3(62,-0.9f,71);
		FX_Guide_Trigger ss = movtaget.GetComponent<FX_Guide_Trigger>();
		ss.scriptObj = gameObject;
		// Matches the name of arrive below, the method that ends this step.
		ss.messageStr = "arrive";
		yield return new WaitForSeconds(2f);
		Destroy(cameraf);
		yield return new WaitForSeconds(0.5f);
        unit.GetComponent<Animator>().speed = 1;
		Page_ScenarioTip.Show( tips[1]);
		ExplorSceneManager.Instance.SceneEnd = false;
		yield return null;
	}
	void Update () {
		
	}
	public void arrive()
	{
		StartCoroutine(arriveMov());
	}
	IEnumerator arriveMov()
	{
		ExplorSceneManager.Instance.SceneEnd = true;
		yield return null;
		unit.StopMove();
		unit.plpUnitAnimator.PlayIdle();
		Destroy(movtaget);
		yield return new WaitForSeconds(0.5f);
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(nextScenarId));
		Page_ScenarioTip.Hide();
		Destroy(this);
	}
}
