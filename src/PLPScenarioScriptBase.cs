/*
 * Scenario components take scenarioData from the running scenario in Awake, so it is already set
 * when Start runs.
 */
using UnityEngine;

public class PLPScenarioScriptBase : MonoBehaviour {
    public PLPScenarioData scenarioData;

    public virtual void Awake()
    {
        scenarioData = PLPScenarioContainer.Instance.runingScenario;
    }
}
