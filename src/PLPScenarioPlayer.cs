/*
 * Plays one episode. A Talk starting with "{s}" runs a script component named after TalkId, and
 * any other Talk opens the NPC dialogue with its options. Each option's Functions entry decides
 * whether to chain to another episode, close, run a script or mark the episode complete.
 */
using UnityEngine;
//剧情脚本主控制台
public class PLPScenarioPlayer : MonoBehaviour {
	//剧情内容
	private PLPScenarioData plpScenarioData;
	public PanelCity_NPCDialog talkDialog;
	//开始运行剧情
	public virtual void StoryBegin(PLPScenarioData plpscenarioData) {
		if(plpscenarioData == null)
			return;
		PLPScenarioContainer.Instance.runingScenario = plpscenarioData;
		plpScenarioData = plpscenarioData;
		if(plpScenarioData.Talk != null)
		{
			// The length check keeps Substring from throwing on a Talk shorter than three
			// characters; a null Talk shows nothing.
			if(plpScenarioData.Talk.Length > 2 && plpScenarioData.Talk.Substring(0,3) == "{s}")
			{
				ShowScript(""+plpScenarioData.TalkId);
				return;
			}
			ShowTalk();
		}

		
	}
	public virtual void StoryEnd() {
		this.enabled = false;
	}
	public virtual void Update () {
	}
	//显示脚本
	public virtual void ShowScript(string scriptname)
	{
		if(talkDialog!=null){
			talkDialog.Hide();
			// Dropping the delegate stops the hidden dialogue from sending clicks to this episode.
			talkDialog.Click_ScenarDelegate = null;
		}
		Component scriptObject;
		scriptObject = PLPScenarioContainer.Instance.scenarioPlayer.gameObject.GetComponent(Types.GetType("PLPScenarioScript" + scriptname, "Assembly-CSharp"));
		// Any existing component of that type is removed and a new one added, so its Start runs
		// again on the player object.
		if (scriptObject != null){
			
			Destroy(scriptObject);
		}
		scriptObject = PLPScenarioContainer.Instance.scenarioPlayer.gameObject.AddComponent(Types.GetType("PLPScenarioScript" + scriptname, "Assembly-CSharp"));
	}
	//显示对话
	public virtual void ShowTalk()
	{
		PanelCity_NPCDialog.ShowPanel();
		if(talkDialog == null)
		{
			talkDialog = PanelCity_NPCDialog.panelobj.GetComponent<PanelCity_NPCDialog> ();
		}
		talkDialog.InitScenar (plpScenarioData.Talk , plpScenarioData.NpcName, plpScenarioData.Options,plpScenarioData.NPCIcon);
		// Clicks come back to ButonClick, and SceneEnd stays true until EndTalk sets it back to
		// false.
		talkDialog.Click_ScenarDelegate = ButonClick;
		if (ExplorSceneManager.Instance != null)
		{
			ExplorSceneManager.Instance.SceneEnd = true;
		}
	}
	//选项结果
	public virtual void ButonClick(GameObject o)
	{
		// A button named "click" stands for option 0; any other name must parse as the option
		// number. A button named "2" whose Functions[2] is ["1","12100008"] begins the episode
		// with TalkId 12100008.
		int index = 0;
		if(o.name == "click")
		{
			index = 0;
		}
		else
		{
			index = int.Parse(o.name);
		}
		// Codes 3, 4 and 5, and any unlisted code, do nothing.
		switch(plpScenarioData.Functions[index][0])
		{
			case "1":
			{
				StoryBegin(PLPScenarioContainer.Instance.GetScenarioDataById(int.Parse(plpScenarioData.Functions[index][1])));
				break;
			}
			case "2":
			{
				EndTalk();
				break;
			}
			case "3":
			{
				break;
			}
			case "4":
			{
				break;
			}
			case "5":
			{
				break;
			}
			case "7":
			{
				ShowScript(plpScenarioData.Functions[index][1]);
				break;
			}
			case "8":
			{
				PLPScenarioContainer.Instance.ScenarioComplete();
				break;
			}
		}
	}
	/// <summary>
	/// Undoes ShowTalk by hiding the dialogue and setting SceneEnd back to false.
	/// </summary>
	public virtual void EndTalk(){
		if(talkDialog!=null){
			talkDialog.Hide();
		}
		if (ExplorSceneManager.Instance != null)
		{
			ExplorSceneManager.Instance.SceneEnd = false;
		}
	}

	public void ScenarioComplete(PLPScenarioData scenario)
	{
		PLPScenarioContainer.Instance.ScenarioComplete(scenario);
	}
}
