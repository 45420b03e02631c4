/*
 * The same guided walk as script 12100035 at another point, without hiding the teleport point or
 * changing the animator speed. It locks the scene, stops the unit and spawns the camera-follow
 * object and move target, then unlocks with the second tip line. arrive locks the scene again,
 * removes the target, begins episode 12100037 and removes the script.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100036 : PLPScenarioScriptBase {
	
	ExplorUnitController unit;
	GameObject movtaget;
	GameObject cameraf;
	
	public int nextScenarId = 12100037;
	
	public System.Collections.Generic.List<string> tips;
	
	void Start()
	{

		unit = ExplorSceneManager.Instance.explorUnit;
		StartCoroutine(TutorialMov());
		
		// Runs after the coroutine's first yield; tips[1] is read about 3.5 seconds later, so Talk
		// must split into at least two parts.
		tips= PLPTools.str2strlistSenario( PLPScenarioContainer.Instance.runingScenario.Talk);
		
	}
	
	IEnumerator TutorialMov(){
		ExplorSceneManager.Instance.SceneEnd = true;
		yield return null;
		unit.StopMove();
		unit.plpUnitAnimator.PlayIdle();
		
		cameraf = PLPResources.PLPScenarioObj ("camerafllow");
		cameraf.transform.position = new Vector3(57,-0,71);
		yield return new WaitForSeconds(1f);
		movtaget = PLPResources.PLPScenarioObj ("Guide_MoveTarget");
		movtaget.transform.position = new Vector3(57,0.1f,71);
		FX_Guide_Trigger ss = movtaget.GetComponent<FX_Guide_Trigger>();
		ss.scriptObj = gameObject;
		// Matches arrive below, the method that ends this step.
		ss.messageStr = "arrive";
		yield return new WaitForSeconds(2f);
		Destroy(cameraf);
		yield return new WaitForSeconds(0.5f);

        Page_ScenarioTip.Show( tips[1]);
		ExplorSceneManager.Instance.SceneEnd = false;
		yield return null;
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
