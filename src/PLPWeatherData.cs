/*
 * Holds a runtime weather record built from a PLPWeatherDataEntity. Init keeps the entity, copies
 * the plain fields, parses SpawnEffect text into nested int lists, and turns literal backslash-n
 * pairs in Des into line breaks.
 */
using System;
using System.Collections.Generic;

public class PLPWeatherData{
    public int Id;
    public string Name;
    public string Icon;
    public string SrcFx, ObjFx, LightStr;
    public string Des;
    public PLPWeatherDataEntity DataEntity;
    public List<List<int>> SpawnEffect = new List<List<int>>();
    public PLPWeatherData() { }
    public PLPWeatherData(PLPWeatherDataEntity data)
    {
        Init(data);
    }
    public void Init(PLPWeatherDataEntity data)
    {
        DataEntity = data;
        Id = data.Id;
        Name = data.Name;
        Icon = data.Icon;
        SpawnEffect = PLPTools.str2int2(data.SpawnEffect);
        SrcFx = data.SrcFx;
        ObjFx = data.ObjFx;
        LightStr = data.LightStr;
        Des = data.Des;
		Des = Des.Replace("\\n", "\n");
    }
}
