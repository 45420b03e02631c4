/*
 * After half a second, shows a tip, gives the player five of item 27000000, saves and begins
 * episode 12100034.
 */
using UnityEngine;
using System.Collections;

public class BELTAZOScenarioScript12100033 : BELTAZOScenarioScriptBase {


	public int nextScenarId = 12100034;
	
	void Start()
	{
		StartCoroutine(TutorialMov());
	}
	
	IEnumerator TutorialMov(){
		yield return new WaitForSeconds(0.5f);
        PageTips.ShowTextTip("获得5个精灵瓶");
        // A new empty list replaces the inventory, so any items held before are dropped.
        BELTAZOGameContainer.Instance.beltazoPlayerData.itemData = new System.Collections.Generic.List<BELTAZOItemData>();
		BELTAZOGameContainer.Instance.AddItem(27000000,5);
		BELTAZOGameContainer.Instance.gameSaveData.SaveData_Player();
		BELTAZOScenarioContainer.Instance.scenarioPlayer.StoryBegin(BELTAZOScenarioContainer.Instance.GetScenarioDataById(nextScenarId));
		Destroy(this);
	}
	
}
