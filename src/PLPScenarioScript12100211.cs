/*
 * Guides the player from the city start point to a specific NPC and then into the storage panel.
 * Start finds the NPC whose npcId is 10000023 and starts two coroutines that share the arrow
 * fields. NoticArrow adds a click arrow once that NPC's pageClick page exists. TutorialMov moves
 * the player, shows a walking arrow, and waits for the NPC dialog to show the expected first
 * option. It then masks the screen until the storage panel opens, and finally ends both
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PLPScenarioScript12100211:PLPScenarioScriptBase
{
	private GameObject movearrow;
	private CityNPCController npc;
	private GameObject clicktisi;

	private GameObject movtaget;

	private GameObject cameraf;
	private CityUnitController playerunit;


	void Start ()
	{

		CityNPCController[] npcs = GameObject.FindObjectsOfType<CityNPCController> ();
		foreach (CityNPCController item in npcs) {
			if (item.npcId == 10000023) {
				npc = item;
				break;
			}
		}
		// If that NPC is missing, only this component is removed and no coroutine starts.
		if (npc == null) {
			GameObject.Destroy (this);
			return;
		}
		playerunit = CitySceneManager.Instance.unit;



		StartCoroutine (TutorialMov ());
		StartCoroutine (NoticArrow ());
		
	}

	IEnumerator NoticArrow ()
	{
		while (true) {
			// Polls every frame; the arrow is made only once, under the page's root child, and
			// then the coroutine ends.
			if (npc.pageClick != null && clicktisi == null) {
				clicktisi = PLPResources.PLPScenarioObj ("UIArrow");
				clicktisi.name = "UIArrow12100211";
				PLPTools.AttachToUIRoot (clicktisi, npc.pageClick.transform.FindChild ("root").gameObject);
				// Raised 100 units above the root and flipped 180 degrees around z.
				clicktisi.transform.localPosition += Vector3.up * 100f;
				clicktisi.transform.localEulerAngles = new Vector3 (0, 0, 180);
				yield break;
			}
			yield return null;
		}

	
	}


	IEnumerator TutorialMov ()
	{
		
		CityTeleport[] cts = GameObject.FindObjectsOfType<CityTeleport> ();
		for (int i = 0; i < cts.Length; i++) {
			// Every city teleport found here is switched off for the guide.
			cts [i].gameObject.SetActive (false);
		}


		Vector3 posinit = new Vector3 (97.5f, 0f, 129.5f);
		// The player is snapped back only when more than 2 units from the start point: at (100, 0,
		// 129.5) the distance is 2.5, so the player is moved, turned and the camera retargeted.
		if ((playerunit.transform.position - posinit).magnitude > 2f) {
			
			playerunit.transform.position = posinit;
			playerunit.transform.eulerAngles = new Vector3 (0, 180, 0);
			PLPCameraControlS.Instance.ResetCameraTargetObj (playerunit.transform);
		}

			
		cameraf = PLPResources.PLPScenarioObj ("camerafllow");
		cameraf.transform.position = new Vector3 (97.0f, 0, 117.5f);
		yield return new WaitForSeconds (0.5f);

		
		movearrow = PLPResources.PLPScenarioObj ("Obj_Scenario_12100211_movearrow");
		
		yield return new WaitForSeconds (0.5f);
		Destroy (cameraf);


		
		while (true) {
			if (PanelCity_NPCDialog.Instance != null && PanelCity_NPCDialog.Instance.gameObject.activeInHierarchy) {
			
				Text txt = PanelCity_NPCDialog.Instance.butGrid.FindChild ("0/Text").GetComponent<Text> ();
				// The wait ends once the dialog's first button carries this exact label.
				if (txt.text == "宠物牧场") {
					break;
				}
			}
			yield return null;
		}

		Destroy (movearrow);
		Destroy (clicktisi);

		GameObject fxobj = PLPResources.PLPScenarioObj ("FX_Scenario_12100113_masktalk1");
		PLPTools.AttachToCanva (fxobj);

		while (true) {
			if (CityUIController.Instance.panelPublic_StorageOperate != null) {
				
				break;
			}
			yield return null;
		}

		Destroy (fxobj);

		// This also stops NoticArrow if pageClick never appeared; only this component is removed,
		// not its game object.
		StopAllCoroutines ();
		Destroy (this);
		
	}
}
