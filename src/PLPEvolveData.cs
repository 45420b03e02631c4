/*
 * Turns an evolution table row into game data. The flat condition string is split into pairs of
 * integers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLPEvolveData
{
    public int Id;
    public int fromid;
    public int toid;
    public int needlevel;
    public List<List<int>> condition; 


    public PLPEvolveData()
    { }

    public PLPEvolveData(PLPEvolveDataEntity data)
	{
        Id = data.Id;
        fromid = data.fromid;
        toid = data.toid;
        needlevel = data.needlevel;

        condition = new List<List<int>>();
        // This also rewrites the entity's own string. Each pair of numbers becomes one condition,
        // and an odd leftover is dropped: {1,2,3,4,5} gives [1,2] and [3,4].
        data.condition = data.condition.Replace(";", ",");
        var cdt = PLPTools.str2int(data.condition);

        for (int i = 0; i < cdt.Count/2; i++)
        {
            condition.Add(new List<int> { cdt[i * 2], cdt[i * 2 + 1] });
        }
        
	}




}
