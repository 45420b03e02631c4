/// <summary>
/// Serializable world area row; converting from PLPWorldAreaData turns the id lists back into text
/// and keeps only the current weather's Id.
/// </summary>
public class PLPWorldAreaDataEntity {
    public int Id;
    public string Name;
    public string WeatherList;
    public string ExplorAreaList;
    public int CurrWeatherData;
    public PLPWorldAreaDataEntity() { }
    public PLPWorldAreaDataEntity(PLPWorldAreaData data) {
        Id = data.Id;
        Name = data.Name;
        WeatherList = PLPTools.int2str(data.WeatherList);
        ExplorAreaList = PLPTools.int2str(data.ExplorAreaList);
        CurrWeatherData = data.CurrWeatherData.Id;
    }
}
