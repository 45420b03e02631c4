/*
 * Shows the given text on the scenario tip page for episode scripts.
 */
using UnityEngine;
//剧情脚本的附属内容
public class PLPScenarioPlayerAttach : MonoBehaviour {
	public void Tips(string str)
	{
		Page_ScenarioTip.Show(str);
	}
}
