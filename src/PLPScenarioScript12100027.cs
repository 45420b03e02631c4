/*
 * Restarts the unit's animator and, after one second, shows a tip and unlocks the scene. It then
 * restores the player bar, removes the mask left by script 12100007 and begins episode 12100028.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100027 : PLPScenarioScriptBase {

	ExplorUnitController unit;
	
	public int nextScenarId = 12100028;
	
	void Start()
	{
		unit = ExplorSceneManager.Instance.explorUnit;
		StartCoroutine(TutorialMov());
	}
	
	IEnumerator TutorialMov(){
		
		unit.GetComponent<Animator>().speed = 1;
		yield return new WaitForSeconds(1f);
        PageTips.ShowTextTip("获得蠢小仓一只");
        ExplorSceneManager.Instance.SceneEnd = false;
		
		//UI
		ExplorSceneManager.Instance.explorUIContoller.explorUiPanelMain.transform.FindChild("playerbar").gameObject.SetActive(true);
		// FindChild gives null if that mask is gone, so script 12100007 has to have run in this
		// scene.
		Destroy(ExplorSceneManager.Instance.explorUIContoller.transform.FindChild("FX_Scenario_12100007_butMaskhead").gameObject);
		
		
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(nextScenarId));
		Destroy(this);
	}
	
}
