/*
 * Holds a runtime world area built from its entity. Init parses the weather and exploration id
 * lists and sets the entity's CurrWeatherData to the first listed weather when it is 0, which
 * throws if WeatherList is empty. It then resolves that id through PLPVersionContainer.Instance.
 */
using System.Collections.Generic;

public class PLPWorldAreaData  {
    public int Id;
    public string Name;
    public List<int> WeatherList;
    public List<int> ExplorAreaList;
    public PLPWeatherData CurrWeatherData;
    public PLPWorldAreaData() { }
    public PLPWorldAreaData(PLPWorldAreaDataEntity data)
    {
        Init(data);
    }
    public void Init(PLPWorldAreaDataEntity data)
    {
        Id = data.Id;
        Name = data.Name;
        WeatherList = PLPTools.str2int(data.WeatherList);
        ExplorAreaList = PLPTools.str2int(data.ExplorAreaList);
        if (data.CurrWeatherData == 0) {
            data.CurrWeatherData = WeatherList[0];
        }
        CurrWeatherData = PLPVersionContainer.Instance.GetWeatherDataById(data.CurrWeatherData);
    }
}
