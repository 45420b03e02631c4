/*
 * After half a second, shows a tip, gives the player five of item 27000000, saves and begins
 * episode 12100034.
 */
using UnityEngine;
using System.Collections;

public class PLPScenarioScript12100033 : PLPScenarioScriptBase {


	public int nextScenarId = 12100034;
	
	void Start()
	{
		StartCoroutine(TutorialMov());
	}
	
	IEnumerator TutorialMov(){
		yield return new WaitForSeconds(0.5f);
        PageTips.ShowTextTip("获得5个精灵瓶");
        // A new empty list replaces the inventory, so any items held before are dropped.
        PLPGameContainer.Instance.plpPlayerData.itemData = new System.Collections.Generic.List<PLPItemData>();
		PLPGameContainer.Instance.AddItem(27000000,5);
		PLPGameContainer.Instance.gameSaveData.SaveData_Player();
		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(nextScenarId));
		Destroy(this);
	}
	
}
