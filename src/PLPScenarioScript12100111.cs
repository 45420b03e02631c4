/*
 * Runs in the city only if an NPC with npcId 10000024 exists; otherwise it removes only this
 * component. Three coroutines run side by side. TutorialMov disables teleports, plays scenario
 * 12100110, waits for the dialog to close, previews the goal with a camera and a move arrow, and
 * cleans everything up once the hatch panel opens. LockEgg puts the egg back if the player
 * discards it. NoticArrow places a pointer on the NPC's click page once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PLPScenarioScript12100111 : PLPScenarioScriptBase
{
	GameObject movearrow; 					//触发地1
	PLPItemData egg;
	CityNPCController npc;
	GameObject clicktisi;

	void Start(){
		CityNPCController[] ayins = FindObjectsOfType<CityNPCController>();
		foreach (CityNPCController item in ayins)
		{
			if (item.npcId == 10000024)
			{
				npc = item;
				break;
			}
		}
		if (npc == null)
		{
			Destroy(this);
			return;
		}
		StartCoroutine(TutorialMov());
		StartCoroutine(LockEgg());
		//提示点击
		StartCoroutine(NoticArrow());
	}


	IEnumerator LockEgg() {
		foreach (PLPItemData item in PLPGameContainer.Instance.plpPlayerData.itemData)
		{
			// The first item with Id from 27020000 up to but not including 27020006 is kept. If
			// there is none, the coroutine ends and nothing is guarded.
			if (item.Id >= 27020000 && item.Id <27020006){
				egg = item;
				break;
			}
		}
		if (egg == null)
		{
			yield break;
		}

		while (true)
		{
			// Every frame, a missing egg brings up a warning dialog, and the same object is added
			// back and saved.
			if (!PLPGameContainer.Instance.plpPlayerData.itemData.Contains(egg))
			{
				
				PanelCity_NPCDialog.ShowPanel();
				PanelCity_NPCDialog.Instance.InitScenar("不能丢弃宠物蛋", "诺香", new List<string>(), new List<string>() { "99999999" });
				PLPGameContainer.Instance.plpPlayerData.itemData.Add(egg);
				PLPGameContainer.Instance.gameSaveData.SaveData_Player();
			}
			yield return null;
		}
	}

	IEnumerator NoticArrow() {
		
		while (true)
		{
			// The arrow is made only once, after the NPC's click page exists. Its name is the one
			// the next scenario script searches for to delete it.
			if (npc.pageClick != null && clicktisi == null)
			{
				clicktisi = PLPResources.PLPScenarioObj("UIArrow");
				clicktisi.name = "UIArrow12100111";
				PLPTools.AttachToUIRoot(clicktisi, npc.pageClick.transform.FindChild("root").gameObject);
				// The arrow is raised 100 units and rotated 180 degrees so it points down at the
				// page.
				clicktisi.transform.localPosition += new Vector3(0, 100, 0);
				clicktisi.transform.localEulerAngles = new Vector3(0, 0, 180);
				break;
			}
			yield return null;
		}
	}

    IEnumerator TutorialMov() {


		//0.默认角色在说话  角色走路到触发地
		CityTeleport[] cts = FindObjectsOfType<CityTeleport>();
		for (int i = 0; i < cts.Length; i++)
		{
			cts[i].gameObject.SetActive(false);
		}

		PLPScenarioContainer.Instance.scenarioPlayer.StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(12100110));
		yield return null;
		while (true)
		{
			// The wait ends when the dialog panel is either gone or no longer showing.
			if (PanelCity_NPCDialog.Instance == null)
			{
				break;
			}
			if (!PanelCity_NPCDialog.Instance.showing)
			{
				break;
			}
			yield return null;
		}
		
		GameObject cameraf = PLPResources.PLPScenarioObj("camerafllow");
		cameraf.transform.position = new Vector3(96f, 0f, 130f);
		yield return new WaitForSeconds(2);
		movearrow = PLPResources.PLPScenarioObj("Obj_Scenario_12100110_movearrow");
		yield return new WaitForSeconds(0.5f);
		Destroy(cameraf);
		while (true)
		{
			if (CityUIController.Instance.panelCity_Hatch != null)
			{
				break;
			}
			yield return null;
		}
		Destroy(movearrow);
		Destroy(clicktisi);
		// StopAllCoroutines ends LockEgg and NoticArrow, so the egg stops being guarded once the
		// hatch panel opens.
		StopAllCoroutines();
		Destroy(this);
	}

}
