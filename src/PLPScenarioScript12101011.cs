/*
 * Halts the city player, pans the camera to a target point and places a move marker there, then
 * shows tips[1] until the player reaches it. The marker's trigger is given this game object and
 * the message name arrive, which matches the public method that removes the marker and completes
 * the scenario.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12101011:PLPScenarioScriptBase
{
	private PLPUnitController unit;

	private GameObject movtaget;
	
	private GameObject cameraf;

	public List<string> tips;
	
	
	void Start ()
	{
		
		
		unit = CitySceneManager.Instance.unit;
		tips = PLPTools.str2strlistSenario (PLPScenarioContainer.Instance.runingScenario.Talk);
		StartCoroutine (TutorialMov ());
		
	}
	
	
	IEnumerator TutorialMov ()
	{
		unit.StopMove ();
		unit.plpUnitAnimator.PlayIdle ();
		
		cameraf = PLPResources.PLPScenarioObj ("camerafllow");
		// Same point as the marker placed one second later.
		cameraf.transform.position = new Vector3 (83.0f, 1, 115.0f);
		
		
		yield return new WaitForSeconds (1);
		
		movtaget = PLPResources.PLPScenarioObj ("Guide_MoveTarget");
		movtaget.transform.position = new Vector3 (83.0f, 1, 115.0f);
		FX_Guide_Trigger ss = movtaget.GetComponent<FX_Guide_Trigger> ();
		ss.scriptObj = gameObject;
		ss.messageStr = "arrive";
		
		yield return new WaitForSeconds (1.5f);
		
		Destroy (cameraf);
		Page_ScenarioTip.Show (tips [1]);
	}
	
	/// <summary>
	/// Destroy(this) takes effect at the end of the frame, so the Hide call below still runs.
	/// </summary>
	public void arrive ()
	{
		Destroy (movtaget);
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete (scenarioData);
		Destroy (this);
		
		Page_ScenarioTip.Hide ();
	}
}
