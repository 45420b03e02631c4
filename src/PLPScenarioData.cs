/*
 * Turns a flat episode row, whose list fields are strings, into PLPScenarioData by splitting
 * those strings with PLPTools.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLPScenarioDataEntity
{
	public int TalkId;
	public int IndexPre;
	public int Index;
	public string NPCIcon;
	public string Condition;
	public string NpcName;
	public string Talk;
	public string Options;
	public string Functions;
	public int TaskId;
}

public class PLPScenarioData
{
	public int TalkId;
	public int IndexPre;
	public int Index;
	public List<string> NPCIcon;
	/// <summary>
	/// Each inner list is one condition; its first item is the type code read by
	/// ScenarioCondition_Judge.
	/// </summary>
	public List<List<string>> Condition;
	public string NpcName;
	public string Talk;
	public List<string> Options;
	/// <summary>
	/// Indexed by the chosen option; each inner list starts with the action code read by
	/// ButonClick.
	/// </summary>
	public List<List<string>> Functions;
	public int TaskId;
	public PLPScenarioData(){

	}
	public PLPScenarioData(PLPScenarioDataEntity entity)
	{
		TalkId = entity.TalkId;
		IndexPre = entity.IndexPre;
		Index = entity.Index;
		NPCIcon = PLPTools.str2strlist(entity.NPCIcon);
		Condition = PLPTools.str2str2(entity.Condition);
		NpcName = entity.NpcName;
		Talk = entity.Talk;
		Options = PLPTools.str2strlist(entity.Options);
		Functions = PLPTools.str2str2(entity.Functions);
		TaskId = entity.TaskId;
	}
}
