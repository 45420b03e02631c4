/*
 * Opens the hatch panel, adds 100 gold and walks the player through hatching with one overlay per
 * step. The steps are: pick an egg, confirm until a slot exists, wait for the first slot's end
 * time to pass, wait for the result page, then wait until the slot is empty. It then closes the
 * panel, completes the scenario and starts scenario 12100117.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100115 : PLPScenarioScriptBase
{
	GameObject arrowobj;
	GameObject tempobj;
	public int nextScenarId = 12100114;

	void Start(){
		PanelCity_Hatch.ShowPanel();
		StartCoroutine(TutorialMov());
		PLPGameContainer.Instance.plpPlayerData.goldNum += 100;

	}


	IEnumerator TutorialMov() {
		// The overlay was created and named by 12100113.
		GameObject fxobj = GameObject.Find("FX_Scenario_12100113_masktalk1");
		Destroy(fxobj);

		yield return null;
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100115_maskseleegg1");
		PLPTools.AttachToCanva(fxobj);

		//强制选择
		while (true)
		{
			if (CityUIController.Instance.panelCity_Hatch.selectEgg != null)
			{
				break;
			}
			yield return null;
		}
		Destroy(fxobj);
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100115_maskconf2");
		PLPTools.AttachToCanva(fxobj);
		while (true)
		{
			if (CityUIController.Instance.panelCity_Hatch.sloAll.Count > 0)
			{
				break;
			}
			yield return null;
		}
		Destroy(fxobj);
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100115_maskHS3");
		PLPTools.AttachToCanva(fxobj);

		while (true)
		{

			// The first slot's end time is checked against the local clock every frame, so this
			// step lasts as long as the hatch timer.
			if (CityUIController.Instance.panelCity_Hatch.sloAll[0].slotData.endTime < System.DateTime.Now)
			{
				break;
			}
			yield return null;
		}

	
		Destroy(fxobj);
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100115_maskseleegg1");
		PLPTools.AttachToCanva(fxobj);
		// The result page is looked up by its path under the hatch panel and awaited until it
		// becomes active.
		GameObject resultpage = CityUIController.Instance.panelCity_Hatch.transform.FindChild("root/Tip_Result").gameObject;
		while (true)
		{
			if (resultpage.activeInHierarchy)
			{
				break;
			}
			yield return null;
		}
		Destroy(fxobj);
		//结果页面出现
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100115_maskconf2");
		PLPTools.AttachToCanva(fxobj);
		while (true)
		{
			// The slot becomes empty once the hatched result has been collected.
			if (CityUIController.Instance.panelCity_Hatch.sloAll[0].slotData.isEmpty)
			{
				break;
			}
			yield return null;
		}
		Destroy(fxobj);
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100115_maskHS3");
		PLPTools.AttachToCanva(fxobj);
		yield return new WaitForSeconds(1);
		Destroy(fxobj);
		CityUIController.Instance.panelCity_Hatch.ClosePanel();
		PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete(scenarioData);
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(12100117));

		Destroy(this);
	}
}
