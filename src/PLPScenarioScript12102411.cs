/*
 * Shows an arrow built from the object named in tips[1] and waits 1.5 seconds. It then waits until
 * the task panel exists, completes the scenario, and destroys the arrow and itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12102411 : PLPScenarioScriptBase {
    PLPUnitController unit;

    GameObject arrow;

    public List<string> tips;
    private void Start()
    {
        unit = CitySceneManager.Instance.unit;
        tips = PLPTools.str2strlistSenario(scenarioData.Talk);
        StartCoroutine(TutorialMov());
    }
    
    IEnumerator TutorialMov()
    {
        arrow = PLPResources.PLPScenarioObj(tips[1]);
        yield return new WaitForSeconds(1.5f);
        while(CityUIController.Instance.panelPublic_Task == null)
        {
            yield return null;
        }
		
        PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete(scenarioData);
        Destroy(arrow);
        Destroy(this);

    }
	
}
