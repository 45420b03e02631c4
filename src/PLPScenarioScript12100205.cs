/*
 * Teaches skill details for the player unit with Id 12300002. It sets the action rate to 0 and
 * turns off auto play if it is on, points at the unit, and waits for the unit to be selected and
 * its skill tip page to open. It then clones that page and keeps the copy visible whenever the
 * real page is closed, so the details stay on screen. After the real page closes and the player
 * makes a full click, it removes the copy, completes the scenario and sets the action rate back to
 * 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PLPScenarioScript12100205 : PLPScenarioScriptBase
{
	public List<string> tips;						//提示信息
	RectTransform pageobj;

	void Start(){
		tips = PLPTools.str2strlistSenario (PLPScenarioContainer.Instance.runingScenario.Talk);
		StartCoroutine(TutorialMov());
	}

	void Update(){
		
	}

	/// <summary>
	/// Every frame, the copy is shown while PageTips.pageObj is null and hidden while the real page
	/// is open. This runs until the component is destroyed.
	/// </summary>
	IEnumerator PageObjStill (){
		while (true)
		{
			if (pageobj != null)
			{
			
				if (PageTips.pageObj == null)
				{
					pageobj.gameObject.SetActive(true);
				}
				else {
					pageobj.gameObject.SetActive(false);
				}
			}

			yield return null;
		}
	}


	IEnumerator TutorialMov (){
		print("第一次咕咚上场后，提示查看技能 ");
		BattleSceneManager.Instance.bactionRate = 0;
		if (BattleSceneManager.Instance.autoPlay)
		{
			BattleSceneManager.Instance.AutoPlay();
		}
		GameObject fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100037_clickenemy7");
		PLPTools.AttachToCanva(fxobj);
		Page_ScenarioTip.Show(tips[1]);
		Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
		// Takes the first player unit with that Id; the steps below need one to exist.
		BattleUnitController gudongunit = null;
		foreach (BattleUnitController item in BattleSceneManager.Instance.battleUnitsPlayer)
		{
			if (item.Id == 12300002)
			{
				gudongunit= item;
				break;
			}
		}
		Vector3 scrpos = PLPTools.WorldToUIposition(gudongunit.transform.position);
		fxobj.transform.FindChild("arrow").localPosition = scrpos + new Vector3(-100, 0, 0);
		Secnario_UIBonePanel bonepanel = fxobj.GetComponentInChildren<Secnario_UIBonePanel>();
		bonepanel.recIn = new Rect(new Vector2(scrpos.x, scrpos.y) - new Vector2(80, 80), new Vector2(160, 160));
		while (BattleSceneManager.Instance.battleUIContoller.panelBattle_SelectRoleInfo.selectUnit != gudongunit)
		{
			yield return null;
		}
		Destroy(fxobj);

		Page_ScenarioTip.Show(tips[2]);
		Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100205_gudongskillinfo1");
		PLPTools.AttachToCanva(fxobj);
		//此时点击一次disposable技能详情
		while(PageTips.pageObj == null){
			yield return null;
		}
		Destroy(fxobj);
		Page_ScenarioTip.Show(tips[3]);
		Page_ScenarioTip.pageObj.localPosition = new Vector3(-418, 0, 0);
		// The copy shares the real page's parent and keeps its local layout. Its animator is
		// disabled so it stays still, and it starts hidden until PageObjStill shows it.
		pageobj = Instantiate(PageTips.pageObj);
		pageobj.SetParent(PageTips.pageObj.parent, false);
		pageobj.GetComponent<Animator>().enabled = false;
		pageobj.gameObject.SetActive(false);
		StartCoroutine(PageObjStill());

		fxobj = PLPResources.PLPScenarioObj("FX_Scenario_12100205_gudongskilltip2");
		PLPTools.AttachToCanva(fxobj);
		yield return new WaitForSeconds(2);
		while (PageTips.pageObj != null)
		{
			yield return null;
		}
		// Both a press and a release are needed, so a release still pending from closing the page
		// does not end the step.
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		while (!Input.GetMouseButtonUp(0) )
		{
			yield return null;
		}


		Destroy(fxobj);
		Destroy(pageobj.gameObject);
		Page_ScenarioTip.Hide();
		PLPScenarioContainer.Instance.ScenarioComplete();
		BattleSceneManager.Instance.bactionRate = 1;

		Destroy(this);

	}
}
