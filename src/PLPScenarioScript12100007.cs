/*
 * Opening tutorial scene. It hides the teleport effect, the first enemy, the first teleport point
 * and the player bar, then locks the scene. Next it plays a story-screen animation that runs ten
 * times faster while the left mouse button is held. Afterwards the unit plays its sleep animation,
 * the animator freezes, episode 12100008 begins and the script removes itself.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100007 : PLPScenarioScriptBase {

	ExplorUnitController unit;

	public int nextScenarId = 12100008;

	void Start()
	{
		unit = ExplorSceneManager.Instance.explorUnit;
		StartCoroutine(TutorialMov());
	}

	IEnumerator TutorialMov(){
		// GameObject.Find returns null when no such object exists, and the NullReferenceException
		// then ends the coroutine.
		GameObject.Find("FX_scene_TeleportWorld(Clone)").SetActive(false);
		ExplorSceneManager.Instance.explorEnemyPoints[0].explorEnemyControllers[0].gameObject.SetActive(false);
		ExplorSceneManager.Instance.explorTeleportPoints[0].gameObject.SetActive(false);
		ExplorSceneManager.Instance.explorUIContoller.explorUiPanelMain.transform.FindChild("playerbar").gameObject.SetActive(false);
		ExplorSceneManager.Instance.SceneEnd = true;

		GameObject g = PLPResources.PLPScenarioObj("FX_Scenario_12100007_butMaskhead");
		// Named so that script 12100027 can find and destroy this mask.
		g.name = "FX_Scenario_12100007_butMaskhead";
		PLPTools.AttachToUIRoot(g,ExplorSceneManager.Instance.explorUIContoller.gameObject);
		g = PLPResources.PLPScenarioObj("FX_Scenario_12100007_StoryScreen0");
		PLPTools.AttachToUIRoot(g,ExplorSceneManager.Instance.explorUIContoller.gameObject);
		Scenario_AnimatorPlayer anipalyer = g.GetComponent<Scenario_AnimatorPlayer>();
        
		while(! anipalyer.endAni)
		{
			if(Input.GetMouseButton(0))
			{
				anipalyer.player.speed = 10;
			}
			else
			{
				anipalyer.player.speed = 1;
			}
			yield return null;
		}
        
		Destroy(g);
		unit.GetComponent<Animator>().Play("Dogsleep",0,0);
		yield return new WaitForSeconds(2f);
		// Speed 0 holds the sleep pose until script 12100027 sets it back to 1.
		unit.GetComponent<Animator>().speed =0;
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(nextScenarId));

		Destroy(this);
	}

}
