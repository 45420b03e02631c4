/*
 * Decides which story episode to start when a game trigger happens. ReFreshScenario keeps the
 * candidate list: episodes whose prerequisite is complete and which are not complete themselves.
 * Each trigger method clears the shared condition fields, fills in what happened, and scans the
 * candidates, handing a match to the scenario player. Completing an episode records its index,
 * saves player data and rebuilds the candidates, so the next trigger sees the next step of the
 * story.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLPScenarioContainer : MonoBehaviour {


	public PLPScenarioPlayer scenarioPlayer;

	public static PLPScenarioContainer Instance;

	/// <summary>
	/// Enemy ids from the last battle trigger, reset by ClearCondition. playerId is not reset there
	/// and keeps the last pet list.
	/// </summary>
	public List<int> enemyId = new List<int>();
	public List<int> playerId = new List<int>();

	public List<PLPScenarioData> currentScenario;
	public PLPScenarioData runingScenario;
	/// <summary>
	/// Trigger state read by ScenarioCondition_Judge. ClearCondition sets ids to -1 and coordinates
	/// to -9999 before each trigger.
	/// </summary>
	public int npcId;
	public int explorId;
	public int sceneIndex;
	// Scene index from the last EnterExplor trigger, used by arrival triggers.
	private int enteredSceneIndex = -1;
	public int petId;
	public int petAmount;
	public int x;
	public int y;
	public int z;

	// Use this for initialization
	void Awake () {
		Instance = this;

	}
    void Start()
    {
        ReFreshScenario();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Skips episodes with no conditions or already completed, and keeps those whose IndexPre is
	/// completed. With completed indexes {5}, an episode with Index 6 and IndexPre 5 is kept and
	/// Index 5 is skipped. Condition-free episodes are only reached by chaining through
	/// GetScenarioDataById.
	/// </summary>
	public void ReFreshScenario()//刷新剧情队列
	{
		currentScenario = new List<PLPScenarioData>();
		foreach(PLPScenarioData pc in PLPGameContainer.Instance.versionContainer.PLPScenarioData)
		{
			if(pc.Condition.Count < 1)
				continue;
			if(PLPGameContainer.Instance.plpPlayerData.completeScenario.Contains(pc.Index))//已经完成的剧情
				continue;
			if(PLPGameContainer.Instance.plpPlayerData.completeScenario.Contains(pc.IndexPre))//关卡应该播放的剧情
				currentScenario.Add(pc);
		}
	}
	public void ScenarioStart(PLPScenarioData scenarioData)
	{
		runingScenario = scenarioData;
		// The player has to exist before StoryBegin is called on it.
		CreatePlayer();
		scenarioPlayer.StoryBegin(runingScenario);
	}

	public void ScenarioComplete()
	{
		// Negative indexes are never recorded as completed.
		if(runingScenario.Index < 0)
			return;
		if(!PLPGameContainer.Instance.plpPlayerData.completeScenario.Contains(runingScenario.Index))
		{
			PLPGameContainer.Instance.plpPlayerData.completeScenario.Add(runingScenario.Index);
			PLPGameContainer.Instance.gameSaveData.SaveData_Player();
			// Saving comes first, and the refresh drops this episode from the candidates and can
			// add the episodes that follow it.
			ReFreshScenario();
		}
	}
	public void ScenarioComplete(PLPScenarioData scenario)
	{
		if(scenario.Index < 0)
			return;
		if(!PLPGameContainer.Instance.plpPlayerData.completeScenario.Contains(scenario.Index))
		{
			PLPGameContainer.Instance.plpPlayerData.completeScenario.Add(scenario.Index);
			PLPGameContainer.Instance.gameSaveData.SaveData_Player();
			ReFreshScenario();
		}
	}

	/// <summary>
	/// Builds the player once and keeps its object across scene loads; later calls reuse it,
	/// including one assigned in the editor.
	/// </summary>
	void CreatePlayer()
	{
		if(scenarioPlayer!= null)
			return;
		GameObject g = new GameObject("scenarioPlayer");
		DontDestroyOnLoad(g);
		scenarioPlayer = g.AddComponent<PLPScenarioPlayer>();
	}

	/// <summary>
	/// Matches TalkId, not Index, across all episodes, not only the candidates. It returns the
	/// first match or null, and StoryBegin ignores null.
	/// </summary>
	public PLPScenarioData GetScenarioDataById(int id)
	{
		foreach(PLPScenarioData pc in PLPGameContainer.Instance.versionContainer.PLPScenarioData)
		{
			if(pc.TalkId == id)
				return pc;
		}
		return null;
	}

	/// <summary>
	/// Scans from the last candidate down and starts only the first whose conditions all pass,
	/// whatever their type.
	/// </summary>
	public void ScenarioConditionTryAll()
	{
		for(int  i = currentScenario.Count -1;i>-1;i--)
		{
			bool OK = true;
			foreach(List<string> cons in currentScenario[i].Condition)
			{
				if(!ScenarioCondition_Judge(cons))
				{
					OK = false;
					break;
				}
			}
			if(OK)
			{
				ScenarioStart(currentScenario[i]);
				break;
				
			}
		}
	}
	/// <summary>
	/// Every condition must be of the given type and pass; one condition of another type rejects
	/// the episode. For types 1 and 9 the scan stops at the first match. Other types keep scanning
	/// and can start several episodes in one call, each StoryBegin replacing runingScenario.
	/// </summary>
	public void ScenarioConditionTryAll(int ConditionType)
	{
		for(int  i = currentScenario.Count -1;i>-1;i--)
		{
			bool OK = true;
			foreach(List<string> cons in currentScenario[i].Condition)
			{
				if(int.Parse(cons[0]) != ConditionType)
				{
					OK = false;
					break;
				}
				if(!ScenarioCondition_Judge(cons))
				{
					OK = false;
					break;
				}
			}
			if(OK)
			{
				ScenarioStart(currentScenario[i]);
				if(ConditionType == 1 || ConditionType == 9)
				{
					break;
				}
			}
		}
	}
	/// <summary>
	/// con[0] is the type code and the rest are its arguments; an unknown code returns false. Type
	/// 1 needs npcId equal to con[1] and the current time to pass TimeCondition with con[2] and
	/// con[3] parsed as dates.
	/// </summary>
	public bool ScenarioCondition_Judge(List<string> con)
	{
		switch(con[0])
		{
		case "1":
		{
			if(npcId == int.Parse(con[1]) && PLPTools.TimeCondition(PLPGameContainer.Instance.GetCurrentTime(),System.DateTime.Parse(con[2]),System.DateTime.Parse(con[3])))
			{
				return true;
			}
			break;
		}
		case "2":
		{
			// Reads con[1] as explorId, con[2] as sceneIndex and lower x, con[3] and con[4] as
			// lower y and z, and con[5] to con[7] as upper x, y and z, all inclusive.
			if(explorId == int.Parse(con[1])&& sceneIndex == int.Parse(con[2])&&x >= int.Parse(con[2])&&x <= int.Parse(con[5])&&y >= int.Parse(con[3])&&y <= int.Parse(con[6])&&z >= int.Parse(con[4])&&z <= int.Parse(con[7]))
			{
				return true;
			}
			break;
		}
		case "3":
		{
			if(explorId == int.Parse(con[1])&& enemyId.Contains(int.Parse(con[2])))
			{
				return true;
			}
			break;
		}
		case "4":
		{
			if(explorId == int.Parse(con[1])&& sceneIndex == int.Parse(con[2]))
			{
				return true;
			}
			break;
		}
		case "5":
		{
			if(npcId == int.Parse(con[1])&& petId == int.Parse(con[2]))
			{
				return true;
			}
			break;
		}
		case "6":
		{
			if(npcId == int.Parse(con[1])&& petAmount >= int.Parse(con[2]))
			{
				return true;
			}
			break;
		}
		case "7":
		{
			if(explorId == int.Parse(con[1])&& enemyId.Contains(int.Parse(con[2])))
			{
					return true;
			}
			break;
		}
		case "8":
		{
			if(playerId.Contains(int.Parse(con[1])))
			{
					return true;
			}
			break;
		}
		case "9":		
		{
			// Passes when any task with id con[1] has a State above zero.
			foreach(PLPTaskData t in PLPGameContainer.Instance.plpTaskData)
			{
				if(t.Id == int.Parse(con[1])&& t.State > 0)
				{
					return true;
				}
			}
			break;
		}
		}
		
		return false;
	}

	/// <summary>
	/// Sentinels keep a value left over from a previous trigger from matching a condition of
	/// another type.
	/// </summary>
	public void ClearCondition()
	{
		npcId = -1;
		explorId = -1;
		sceneIndex = -1;
		enemyId =  new List<int>();
		petId =-1;
		petAmount = -1;
		x = -9999;
		y = -9999;
		z = -9999;
	}

	public void ScenarioCondition_ClickNpc(int npcid)
	{
		ClearCondition();
		npcId = npcid;
		ScenarioConditionTryAll(1);
	}
	public void ScenarioCondition_StartBattle(int explor,List<int> enemys)
	{
		ClearCondition();
		explorId = explor;
		enemyId = enemys;
		ScenarioConditionTryAll(7);
	}
	public void ScenarioCondition_StartBattlePlayerPet(List<int> players)
	{
		ClearCondition();
		playerId = players;
		ScenarioConditionTryAll(8);
	}
	public void ScenarioCondition_OutBattle(int explor,List<int> kills)
	{
		ClearCondition();
		explorId = explor;
		enemyId = kills;
		ScenarioConditionTryAll(3);
	}
	public void ScenarioCondition_TaskEnd(int taskid)
	{
		ClearCondition();
		ScenarioConditionTryAll();
	}
	public void ScenarioCondition_EnterExplor(int explor,int sceneindex)
	{
		ClearCondition();
		explorId = explor;
		sceneIndex = sceneindex;
		enteredSceneIndex = sceneindex;
		ScenarioConditionTryAll(4);
	}
	public void ScenarioCondition_ArrvieAt(int explor,Vector3 pos)
	{
		ClearCondition();
		explorId = explor;
		sceneIndex = enteredSceneIndex;
		// The cast truncates toward zero, so 3.9 becomes 3 and -2.7 becomes -2.
		x = (int)pos.x;
		y = (int)pos.y;
		z = (int)pos.z;
		ScenarioConditionTryAll();
	}
	public void ScenarioCondition_TaskComplete()
	{
		ClearCondition();
		ScenarioConditionTryAll(9);
	}
}
