/*
 * Acts as the scene singleton that holds every static game table. On Awake it starts a coroutine
 * that copies each bundled table, and then each terrain file listed in terrainfiles.txt, to local
 * storage, but only when that file is missing. While this runs it advances a 0 to 100 progress
 * counter, and Update turns that counter into updateRate. When copying ends, it parses every table
 * from local text into entity lists and wraps each entity in a runtime data object. It then
 * notifies PLPGameContainer. Lookups scan the runtime lists linearly, and the Save methods write
 * entity lists back as JSON text.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class PLPVersionContainer : MonoBehaviour {
	//single
	public static PLPVersionContainer Instance;
	//data
	public bool isCopying;
	/// <summary>
	/// Copy progress as a fraction, now divided by max; Update refreshes it only while isCopying is
	/// true, and the terrain loop also sets it directly.
	/// </summary>
	public float updateRate;
    /// <summary>
    /// Progress points: one per fixed file from 0 to 14, then the rest of the way to 100 spread
    /// across terrain files.
    /// </summary>
    private float now;
    private float max = 100f;
	public PLPDelegate_VoidFunction Acion_AllLoad;

    //unit
    private List<BattleUnitDataEntity> PLPUnitDataEntity = new List<BattleUnitDataEntity>();
    /// <summary>
    /// Built one per entity by UpdataUnitData; SaveUnitData serializes the entity list above, not
    /// this one.
    /// </summary>
    public List<BattleUnitData> PLPUnitData;

    //weather\area
    private List<PLPWeatherDataEntity> PLPWeatherDataEntity = new List<PLPWeatherDataEntity>();
    public List<PLPWeatherData> PLPWeatherData;
    private List<PLPWorldAreaDataEntity> PLPWorldAreaDataEntity = new List<PLPWorldAreaDataEntity>();
    public List<PLPWorldAreaData> PLPWorldAreaData;

    //item
    public List<PLPItemDataEntity> PLPItemDataEntity = new List<PLPItemDataEntity>();

    //goods
    public List<PLPGoodDataEntity> PLPGoodDataEntity = new List<PLPGoodDataEntity>();
    public List<PLPGoodData> PLPGoodData;

    //shop
    public List<PLPShopDataEntity> PLPShopDataEntity = new List<PLPShopDataEntity>();
    public List<PLPShopData> PLPShopData;


    //skill
    private List<BattleSkillDataEntity> PLPSkillDataEntity = new List<BattleSkillDataEntity>();
    public List<BattleSkillData> PLPSkillData;

    //exploration
    private List<PLPExploAreaDataEntity> PLPExplorAreaDataEntity = new List<PLPExploAreaDataEntity>();
    /// <summary>
    /// Filled from the entity list above by UpdataExplorAreaData; lookups by Id and by world area
    /// read from here.
    /// </summary>
    public List<PLPExploAreaData> PLPExplorAreaData;

    //evolve
    public List<PLPEvolveDataEntity> PLPEvolveDataEntity = new List<PLPEvolveDataEntity>();
    public List<PLPEvolveData> PLPEvolveData;

    //trap
    public List<PLPTrapDataEntity> PLPTrapDataEntity = new List<PLPTrapDataEntity>();
    public List<PLPTrapData> PLPTrapData;

    //task
    public List<PLPTaskDataEntity> PLPTaskDataEntity = new List<PLPTaskDataEntity>();
    public List<PLPTaskData> PLPTaskData;
    //scenario
    public List<PLPScenarioDataEntity> PLPScenarioDataEntity = new List<PLPScenarioDataEntity>();
    public List<PLPScenarioData> PLPScenarioData;

    /// <summary>
    /// The runtime lists stay null until the copy coroutine finishes and UpdateStream fills them,
    /// so lookups called earlier would iterate a null list.
    /// </summary>
    void Awake() {
		Instance = this;
        CopyStream();
    }
    /// <summary>
    /// Weather must be parsed before world areas, because each PLPWorldAreaData resolves its
    /// current weather through GetWeatherDataById while it is built; with this order swapped, that
    /// lookup would iterate a null list.
    /// </summary>
    void UpdateStream() {
        UpdataUnitData();
        UpdataSkillData();
        UpdateWeatherData();
        UpdateWorldAreaData();
        UpdataExplorAreaData();
        UpdataItemData();
        UpdateGoodData();
        UpdateShopData();
        UpdataPLPEvolveData();
        UpdatePLPTrapData();
        UpdatePLPTaskData();
        UpdatePLPScenarioData();
    }
    /// <summary>
    /// Polls the counter each frame while copying; the coroutine yields after every real copy, so
    /// this gets a chance to run between copies.
    /// </summary>
    void Update() {
		if (isCopying) {
			updateRate = now / max;
		}
	}
    void CopyStream() {
        StartCoroutine(CopyStreamMov());

    }
    /// <summary>
    /// Each step copies a file only when no local copy exists, so files already present are left as
    /// they are; a yield follows each real copy to spread the work over frames.
    /// </summary>
    IEnumerator CopyStreamMov() {
		isCopying = true;
		updateRate = 0;
		max = 100;
		now = 0;
		// Steps 0 to 13 each add one progress point, whether or not a copy happened.
		if (!PLPResources.ExistFile("PLPUtilityData.txt")) {
			PLPResources.CopyStreamFile("PLPUtilityData.txt", "PLPUtilityData.txt");
			yield return null;
		}
		now = 1;
		if (!PLPResources.ExistFile("PLPUnitData.txt"))
		{
			PLPResources.CopyStreamFile("PLPUnitData.txt", "PLPUnitData.txt");
			yield return null;
		}
		now = 2;
		if (!PLPResources.ExistFile("PLPSkillData.txt"))
		{
			PLPResources.CopyStreamFile("PLPSkillData.txt", "PLPSkillData.txt");
			yield return null;
		}
		now = 3;
		if (!PLPResources.ExistFile("PLPWeatherData.txt"))
		{
            PLPResources.CopyStreamFile("PLPWeatherData.txt", "PLPWeatherData.txt");
			yield return null;
		}
		now = 4;
		if (!PLPResources.ExistFile("PLPWorldAreaData.txt"))
		{
            PLPResources.CopyStreamFile("PLPWorldAreaData.txt", "PLPWorldAreaData.txt");
			yield return null;
		}
		now = 5;
		if (!PLPResources.ExistFile("PLPExplorAreaData.txt"))
		{
			PLPResources.CopyStreamFile("PLPExplorAreaData.txt", "PLPExplorAreaData.txt");
			yield return null;
		}
		now = 6;
        if (!PLPResources.ExistFile("PLPItemData.txt"))
        {
            PLPResources.CopyStreamFile("PLPItemData.txt", "PLPItemData.txt");
            yield return null;
        }
		now = 7;
		if (!PLPResources.ExistFile("PLPGoodData.txt"))
		{
			PLPResources.CopyStreamFile("PLPGoodData.txt", "PLPGoodData.txt");
			yield return null;
		}
        now = 8;
        if (!PLPResources.ExistFile("PLPShopData.txt"))
        {
            PLPResources.CopyStreamFile("PLPShopData.txt", "PLPShopData.txt");
            yield return null;
        }
		now = 9;
		if (!PLPResources.ExistFile("PLPEvolveData.txt"))
			{
				PLPResources.CopyStreamFile("PLPEvolveData.txt", "PLPEvolveData.txt");
				yield return null;
			}
		now = 10;
		if (!PLPResources.ExistFile("PLPTrapData.txt"))
			{
				PLPResources.CopyStreamFile("PLPTrapData.txt", "PLPTrapData.txt");
				yield return null;
			}
		now = 11;
		if (!PLPResources.ExistFile("PLPTaskData.txt"))
		{
			PLPResources.CopyStreamFile("PLPTaskData.txt", "PLPTaskData.txt");
			yield return null;
		}
		now = 12;
		if (!PLPResources.ExistFile("PLPScenarioData.txt"))
		{
			PLPResources.CopyStreamFile("PLPScenarioData.txt", "PLPScenarioData.txt");
			yield return null;
		}
        now = 13;
		// terrainfiles.txt holds a JSON array of file names under Terrain/, read below.
		if (!PLPResources.ExistFile("terrainfiles.txt"))
			{
				PLPResources.CopyStreamFile("terrainfiles.txt", "terrainfiles.txt");
				yield return null;
			}
        now = 14;
        // left is the 86 points remaining after the fixed steps, shared evenly among the terrain
        // files.
        float left = 100 - now;
        // If the list file is still absent after the copy attempt, terrain copying is skipped and
        // progress jumps from 14 straight to 100.
        if (PLPResources.ExistFile("terrainfiles.txt"))
		{
            List<string> terrainname = JsonConvert.DeserializeObject<List<string>>(PLPResources.GetText("terrainfiles.txt"));
            // The folder is created first so that copies into Terrain/ have a destination.
            if (!PLPResources.ExistFolder("Terrain"))
            {
                PLPResources.CreateFolder("Terrain");
            }
            for (int i = 0; i < terrainname.Count; i++) {
                // Example: with 43 terrain files, at i = 21 now is 14 + 86 × 21 / 43 = 56, so
                // updateRate is 0.56; an empty list skips the loop.
                now = 100- left + left * ((float)i / (float)terrainname.Count);
                updateRate = now / max;
                // Terrain files already present do not yield, so runs of them advance progress
                // within a single frame.
                if (!PLPResources.ExistFile("Terrain/"+terrainname[i]))
                {
                    PLPResources.CopyStreamFile("Terrain/" + terrainname[i], "Terrain/" + terrainname[i]);
                    yield return null;
                }
            }
        }
        // Copying is flagged as done before parsing, and the parsing runs synchronously in this
        // same frame.
        now = 100;
        isCopying = false;
        UpdateStream();
        // Called only after every table is parsed, so the game container can rely on all runtime
        // lists being filled.
        PLPGameContainer.Instance.StreamLoaded();
    }
    /// <summary>
    /// Scans the whole list, so the last entry with a matching Id wins; with no match it returns a
    /// fresh empty PLPWeatherData, never null.
    /// </summary>
    public  PLPWeatherData GetWeatherDataById(int id)
    {
        PLPWeatherData temp = new PLPWeatherData();
        foreach (PLPWeatherData data in PLPWeatherData)
        {
            if (data.Id == id)
            {
                temp = data;
            }
        }
        return temp;
    }

    /// <summary>
    /// Uses the same last-match scan but returns null when no area has the Id.
    /// </summary>
    public  PLPWorldAreaData GetWorldAreaDataById(int id)
    {
        PLPWorldAreaData temp = null;
        foreach (PLPWorldAreaData data in PLPWorldAreaData)
        {
            if (data.Id == id)
            {
                temp = data;
            }
        }
        return temp;
    }
    /// <summary>
    /// Returns a new default BattleUnitData for unknown ids, never null; the last match wins.
    /// </summary>
    public BattleUnitData GetBattleUnitDataById(int id)
    {
        BattleUnitData temp = new BattleUnitData();
        foreach (BattleUnitData data in PLPUnitData)
        {
            if (data.Id == id)
            {
                temp = data;
            }
        }
        return temp;
    }
    /// <summary>
    /// Searches the raw entity list and returns the first match or null, giving direct access to
    /// the objects SaveUnitData serializes.
    /// </summary>
    public BattleUnitDataEntity GetBattleUnitDataEntityById(int id)
    {
        foreach (BattleUnitDataEntity data in PLPUnitDataEntity)
        {
            if (data.Id == id)
            {
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first match or null; the skill, item, good and shop lookups below follow the
    /// same pattern.
    /// </summary>
    public  PLPExploAreaData GetExplorAreaDataById(int id)
    {
        for (int i = 0; i < PLPExplorAreaData.Count; i++)
        {
            if (PLPExplorAreaData[i].Id == id)
            {
                return PLPExplorAreaData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first world area whose ExplorAreaList contains the id, so a zone listed in two
    /// areas resolves to the earlier one; returns null if no area lists it.
    /// </summary>
    public PLPWorldAreaData GetWorldAreaDataByExplorId(int id)
    {
        foreach (PLPWorldAreaData data in PLPWorldAreaData)
        {
            foreach (int a in data.ExplorAreaList)
            {
                if (a == id)
                {
                    return data;
                }
            }
        }
        return null;
    }
    public  BattleSkillData GetBattleSkillDataById(int id)
    {
        for (int i = 0; i < PLPSkillData.Count; i++)
        {
            if (PLPSkillData[i].Id == id)
            {
                return PLPSkillData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the entity itself, because items keep no wrapper list; changes made to it are what
    /// SaveItemData writes.
    /// </summary>
    public PLPItemDataEntity GetItemDataEntityById(int id)
    {
        for (int i = 0; i < PLPItemDataEntity.Count; i++)
        {
            if (PLPItemDataEntity[i].Id == id)
            {
                return PLPItemDataEntity[i];
            }
        }
        return null;
    }
	public PLPGoodData  GetGoodDataById(int id)
	{
		for (int i = 0; i < PLPGoodData.Count; i++)
		{
			if (PLPGoodData[i].Id == id)
			{
				return PLPGoodData[i];
			}
		}
		return null;
	}
    public PLPShopData GetShopDataById(int id)
    {
        for (int i = 0; i < PLPShopData.Count; i++)
        {
            if (PLPShopData[i].Id == id)
            {
                return PLPShopData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Collects every evolution whose fromid equals the id; returns an empty list, never null, when
    /// there are none.
    /// </summary>
    public List<PLPEvolveData> GetEvolveDataByFrom(int id)
    {
        List<PLPEvolveData> data = new List<PLPEvolveData>();
		for (int i = 0; i < PLPEvolveData.Count; i++)
        {
            if (PLPEvolveData[i].fromid == id)
            {
                data.Add(PLPEvolveData[i]);
            }
        }
        return data;
    }
	/// <summary>
	/// Collects every evolution whose toid equals the id; empty when there are none.
	/// </summary>
	public List<PLPEvolveData> GetEvolveDataByToId(int id)
	{
        List<PLPEvolveData> data = new List<PLPEvolveData>();
		for (int i = 0; i < PLPEvolveData.Count; i++)
        {
            if (PLPEvolveData[i].toid == id)
            {
                data.Add(PLPEvolveData[i]);
            }
        }
        return data;
	}
	/// <summary>
	/// True when no evolution has this fromid, which includes ids absent from the table.
	/// </summary>
	public bool IsEvolveOver(int id)
	{
		for (int i = 0; i < PLPEvolveData.Count; i++)
        {
            if (PLPEvolveData[i].fromid == id)
            {
                return false;
            }
        }
        return true;
	}
    /// <summary>
    /// Matches on OrganId rather than Id; returns the first match or null.
    /// </summary>
    public PLPTrapData GetTrapDataById(int id)
    {
        for (int i = 0; i < PLPTrapData.Count; i++)
        {
            if (PLPTrapData[i].OrganId == id)
            {
                return PLPTrapData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns every task whose PreId equals the id; empty when none match.
    /// </summary>
    public List<PLPTaskData> GetNextTaskDataById(int id)
    {
        List<PLPTaskData> tempTask = new List<PLPTaskData>();
        for (int i = 0; i < PLPTaskData.Count; i++)
        {
            if (PLPTaskData[i].PreId == id)
            {
                tempTask.Add(PLPTaskData[i]);
            }
        }
        return tempTask;
    }
	/// <summary>
	/// Searches the entities and constructs a new PLPTaskData on every call, so the result is a
	/// distinct instance from those in the PLPTaskData list; returns null for unknown ids.
	/// </summary>
	public PLPTaskData GetTaskDataById(int id)
	{
		for (int i = 0; i < PLPTaskDataEntity.Count; i++)
		{
			if (id == PLPTaskDataEntity[i].Id)
			{
				return new PLPTaskData(PLPTaskDataEntity[i]);
			}
		}
        return null;
	}
	/// <summary>
	/// Builds a pool of eligible Type 1 tasks, then draws up to num distinct ones at random and
	/// returns their entities.
	/// </summary>
	public List<PLPTaskDataEntity> RandomTaskData(int num)
	{
        List<PLPTaskData> canuse = new List<PLPTaskData>();
        for (int i = 0; i < PLPTaskData.Count; i++)
        {
            if(PLPTaskData[i].Type == 1) {
				// DetailType 6 and 7 qualify only when Param[0][0] is in the player's petLog or
				// foodLog respectively, so such tasks need at least one Param row with one value.
				if(PLPTaskData[i].DetailType == 6) {
					if(PLPGameContainer.Instance.plpPlayerData.petLog.Contains(PLPTaskData[i].Param[0][0])) {
						canuse.Add(PLPTaskData[i]);
					}
				}
				if(PLPTaskData[i].DetailType == 7) {
					if(PLPGameContainer.Instance.plpPlayerData.foodLog.Contains(PLPTaskData[i].Param[0][0])) {
						canuse.Add(PLPTaskData[i]);
					}
				}
				// DetailType 5 qualifies with no further check; Type 1 tasks of any other detail
				// type never enter the pool.
				if(PLPTaskData[i].DetailType == 5) {
					canuse.Add(PLPTaskData[i]);
				}
            }
        }
		List<PLPTaskDataEntity> re = new List<PLPTaskDataEntity>();
		// Each pick is removed from the pool, so no task repeats; with 3 eligible tasks and num 5
		// the result holds 3, and num of 0 or less returns an empty list.
		for (int i = 0; i < num; i++)
		{
			if (canuse.Count < 1)
			{
				break;
			}
			// The integer overload of Random.Range excludes the upper bound, so d is always a
			// valid index.
			int d = UnityEngine.Random.Range(0, canuse.Count);
			re.Add(canuse[d].Entity);
			canuse.RemoveAt(d);
		}
		return re;
	}
    /// <summary>
    /// Each load method replaces the entity list with a fresh parse of the local file and rebuilds
    /// the wrapper list from it, so references to the old lists held elsewhere no longer track the
    /// container.
    /// </summary>
    public void UpdataUnitData()
    {
        PLPUnitDataEntity = JsonConvert.DeserializeObject<List<BattleUnitDataEntity>>(PLPResources.GetText("PLPUnitData.txt"));
        PLPUnitData = new List<BattleUnitData>();
        for (int i = 0; i < PLPUnitDataEntity.Count; i++)
        {
            BattleUnitData temp = new BattleUnitData(PLPUnitDataEntity[i]);
            PLPUnitData.Add(temp);
        }
    }
    /// <summary>
    /// Overwrites the local file with the current entity list as JSON; the wrapper list is not
    /// serialized.
    /// </summary>
    public void SaveUnitData()
    {
        PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPUnitDataEntity), "PLPUnitData.txt");
    }
    /// <summary>
    /// Items are kept only as entities; no wrapper list is built.
    /// </summary>
    public void UpdataItemData()
    {
        PLPItemDataEntity = JsonConvert.DeserializeObject<List<PLPItemDataEntity>>(PLPResources.GetText("PLPItemData.txt"));
    }
    public void SaveItemData()
    {
        PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPItemDataEntity), "PLPItemData.txt");
    }
	public void UpdateGoodData()
	{
		PLPGoodDataEntity = JsonConvert.DeserializeObject<List<PLPGoodDataEntity>>(PLPResources.GetText("PLPGoodData.txt"));
		PLPGoodData = new List<PLPGoodData>();
		for (int i = 0; i < PLPGoodDataEntity.Count; i++)
		{
			PLPGoodData temp = new PLPGoodData(PLPGoodDataEntity[i]);
			PLPGoodData.Add(temp);
		}
	}
	public void SaveGoodData()
	{
		PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPGoodDataEntity), "PLPGoodData.txt");
	}
    public void UpdateShopData()
    {
        PLPShopDataEntity = JsonConvert.DeserializeObject<List<PLPShopDataEntity>>(PLPResources.GetText("PLPShopData.txt"));
        PLPShopData = new List<PLPShopData>();
        for (int i = 0; i < PLPShopDataEntity.Count; i++)
        {
            PLPShopData temp = new PLPShopData(PLPShopDataEntity[i]);
            PLPShopData.Add(temp);
        }
    }
    public void SaveShopData()
    {
        PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPShopDataEntity), "PLPShopData.txt");
    }
    public void UpdataSkillData()
    {
        PLPSkillDataEntity = JsonConvert.DeserializeObject<List<BattleSkillDataEntity>>(PLPResources.GetText("PLPSkillData.txt"));
        PLPSkillData = new List<BattleSkillData>();
        for (int i = 0; i < PLPSkillDataEntity.Count; i++)
        {
            BattleSkillData temp = new BattleSkillData(PLPSkillDataEntity[i]);
            PLPSkillData.Add(temp);
        }
    }
    public void SaveSkillData()
    {
        PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPSkillDataEntity), "PLPSkillData.txt");
    }
    public void UpdateWeatherData()
    {
        PLPWeatherDataEntity = JsonConvert.DeserializeObject<List<PLPWeatherDataEntity>>(PLPResources.GetText("PLPWeatherData.txt"));
        PLPWeatherData = new List<PLPWeatherData>();
        for (int i = 0; i < PLPWeatherDataEntity.Count; i++)
        {
            PLPWeatherData temp = new PLPWeatherData(PLPWeatherDataEntity[i]);
            PLPWeatherData.Add(temp);
        }
    }
    /// <summary>
    /// Every area built here looks up its weather through Instance, so this must run after
    /// UpdateWeatherData.
    /// </summary>
    public void UpdateWorldAreaData()
    {
        PLPWorldAreaDataEntity = JsonConvert.DeserializeObject<List<PLPWorldAreaDataEntity>>(PLPResources.GetText("PLPWorldAreaData.txt"));
        PLPWorldAreaData = new List<PLPWorldAreaData>();
        for (int i = 0; i < PLPWorldAreaDataEntity.Count; i++)
        {
            PLPWorldAreaData temp = new PLPWorldAreaData(PLPWorldAreaDataEntity[i]);
            PLPWorldAreaData.Add(temp);
        }
    }
    public void UpdataExplorAreaData()
    {
        PLPExplorAreaDataEntity = JsonConvert.DeserializeObject<List<PLPExploAreaDataEntity>>(PLPResources.GetText("PLPExplorAreaData.txt"));
        PLPExplorAreaData = new List<PLPExploAreaData>();
        for (int i = 0; i < PLPExplorAreaDataEntity.Count; i++)
        {
            PLPExploAreaData temp = new PLPExploAreaData(PLPExplorAreaDataEntity[i]);
            PLPExplorAreaData.Add(temp);
        }
    }
    public void SaveExplorAreaData()
    {
        PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPExplorAreaDataEntity), "PLPExplorAreaData.txt");
    }
    public void UpdataPLPEvolveData()
    {
        PLPEvolveDataEntity = JsonConvert.DeserializeObject<List<PLPEvolveDataEntity>>(PLPResources.GetText("PLPEvolveData.txt"));
        PLPEvolveData = new List<PLPEvolveData>();
        for (int i = 0; i < PLPEvolveDataEntity.Count; i++)
        {
            PLPEvolveData temp = new PLPEvolveData(PLPEvolveDataEntity[i]);
            PLPEvolveData.Add(temp);
        }
    }
    public void SavePLPEvolveData()
    {
        PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPEvolveDataEntity), "PLPEvolveData.txt");
    }
    /// <summary>
    /// Writes the trap entity list, the same list UpdatePLPTrapData replaces when it reloads.
    /// </summary>
    public void SavePLPTrapData()
    {
        PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPTrapDataEntity), "PLPTrapData.txt");
    }
    public void UpdatePLPTrapData()
    {
        PLPTrapDataEntity = JsonConvert.DeserializeObject<List<PLPTrapDataEntity>>(PLPResources.GetText("PLPTrapData.txt"));
        PLPTrapData = new List<PLPTrapData>();
        for (int i = 0; i < PLPTrapDataEntity.Count; i++)
        {
            PLPTrapData temp = new PLPTrapData(PLPTrapDataEntity[i]);
            PLPTrapData.Add(temp);
        }
    }
    public void UpdatePLPTaskData()
    {
        PLPTaskDataEntity = JsonConvert.DeserializeObject<List<PLPTaskDataEntity>>(PLPResources.GetText("PLPTaskData.txt"));
        PLPTaskData = new List<PLPTaskData>();
        for (int i = 0; i < PLPTaskDataEntity.Count; i++)
        {
            PLPTaskData temp = new PLPTaskData(PLPTaskDataEntity[i]);
            PLPTaskData.Add(temp);
        }
    }
    public void SavePLPTaskData()
    {
        PLPResources.WriteText2Disc(JsonConvert.SerializeObject(PLPTaskDataEntity), "PLPTaskData.txt");
    }
    public void UpdatePLPScenarioData()
    {
        PLPScenarioDataEntity = JsonConvert.DeserializeObject<List<PLPScenarioDataEntity>>(PLPResources.GetText("PLPScenarioData.txt"));
        PLPScenarioData = new List<PLPScenarioData>();
        for (int i = 0; i < PLPScenarioDataEntity.Count; i++)
        {
            PLPScenarioData.Add(new PLPScenarioData(PLPScenarioDataEntity[i]));
        }
    }
}
