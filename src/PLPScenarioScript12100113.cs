/*
 * Starts scenario nextScenarId, deletes the arrow that 12100111 named "UIArrow12100111", and adds
 * a talk overlay under a fixed name so that 12100115 can find and remove it. It removes itself one
 * frame later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PLPScenarioScript12100113 : PLPScenarioScriptBase
{
	GameObject arrowobj;
	GameObject tempobj;
	public int nextScenarId = 12100114;

	void Start(){
		
		StartCoroutine(TutorialMov());
	}


	IEnumerator TutorialMov() {
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(nextScenarId));
		GameObject o = GameObject.Find("UIArrow12100111");
		Destroy(o);
		GameObject fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100113_masktalk1");
		PLPTools.AttachToCanva(fxobj);
		fxobj.name = "FX_Scenario_12100113_masktalk1";
		yield return null;
		Destroy(this);
	}
}
