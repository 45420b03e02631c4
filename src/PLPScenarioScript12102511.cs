/*
 * Guides the player toward one task, where tips[1] is the task id and tips[2] names the arrow
 * object. A task that is not found ends the component without completing the scenario. State 2
 * completes the scenario at once; otherwise the arrow stays until the task's State reaches 1 or
 * more.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PLPScenarioScript12102511 : PLPScenarioScriptBase {
    GameObject arrow;

    public List<string> tips;
    private void Start()
    {
        tips = PLPTools.str2strlistSenario(scenarioData.Talk);
        StartCoroutine(TutorialMov());
    }

    /// <summary>
    /// Returns the State of the first task with this id, or -1 when none matches.
    /// </summary>
    private int GetTaskState(int taskid)
    {
        foreach (PLPTaskData data in PLPGameContainer.Instance.plpTaskData)
        {
            if (data.Id == taskid)
            {
                return data.State;
            }
        }
        return -1;
    }
    
    IEnumerator TutorialMov()
    {
        int taskstate = GetTaskState(int.Parse(tips[1]));
        if (taskstate < 0)
        {
            Destroy(this);
            yield break;
        }
        if (taskstate == 2)
        {
            PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete(scenarioData);
            Destroy(this);
            yield break;
        }
        
        arrow = PLPResources.PLPScenarioObj(tips[2]);
        PLPTaskData taskdata = null;
        foreach (PLPTaskData task in PLPGameContainer.Instance.plpTaskData)
        {
            if (task.Id == int.Parse(tips[1]))
            {
                taskdata = task;
                break;
            }
        }
        // taskdata is always found here, because GetTaskState just matched the same id. Its State
        // is read from that same object every frame.
        while (taskdata.State < 1)
        {
            yield return null;
        }
        PLPScenarioContainer.Instance.scenarioPlayer.ScenarioComplete(scenarioData);
        Destroy(arrow);
        Destroy(this);
    }
}
