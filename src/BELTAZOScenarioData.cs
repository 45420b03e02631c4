/*
 * Turns a flat episode row, whose list fields are strings, into BELTAZOScenarioData by splitting
 * those strings with BELTAZOTools.
 */
using UnityEngine;
using System.Collections.Generic;

public class BELTAZOScenarioDataEntity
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

public class BELTAZOScenarioData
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
	public BELTAZOScenarioData(){

	}
	public BELTAZOScenarioData(BELTAZOScenarioDataEntity entity)
	{
		TalkId = entity.TalkId;
		IndexPre = entity.IndexPre;
		Index = entity.Index;
		NPCIcon = BELTAZOTools.str2strlist(entity.NPCIcon);
		Condition = BELTAZOTools.str2str2(entity.Condition);
		NpcName = entity.NpcName;
		Talk = entity.Talk;
		Options = BELTAZOTools.str2strlist(entity.Options);
		Functions = BELTAZOTools.str2str2(entity.Functions);
		TaskId = entity.TaskId;
	}
}
