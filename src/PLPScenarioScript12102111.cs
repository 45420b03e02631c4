/*
 * Stops the city player, pans the camera to (68, 0, 113.5) and puts a move marker there, then
 * shows tips[1] until the marker reports arrival. The marker's message name arrive12102111 matches
 * the public method below, which removes the marker, completes the scenario and hides the tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12102111:PLPScenarioScriptBase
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
		// Stops the unit and plays idle before the camera pan.
		unit.StopMove ();
		unit.plpUnitAnimator.PlayIdle ();
		
		cameraf = PLPResources.PLPScenarioObj ("camerafllow");
		cameraf.transform.position = new Vector3 (68.0f, 0, 113.5f);
		
		
		yield return new WaitForSeconds (1);
		
		movtaget = PLPResources.PLPScenarioObj ("Guide_MoveTarget");
		movtaget.transform.position = new Vector3 (68.0f, 0, 113.5f);
		FX_Guide_Trigger ss = movtaget.GetComponent<FX_Guide_Trigger> ();
		ss.scriptObj = gameObject;
		ss.messageStr = "arrive12102111";
		
		yield return new WaitForSeconds (1.5f);
		
		Destroy (cameraf);
		Page_ScenarioTip.Show (tips [1]);
	}
	
	/// <summary>
	/// Hide runs after Destroy(this) because Unity delays the destroy to the end of the frame.
	/// </summary>
	public void arrive12102111 ()
	{
		Destroy (movtaget);
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete (scenarioData);
		Destroy (this);
		
		Page_ScenarioTip.Hide ();
	}
}
