/// <summary>
/// Raw weather row deserialized from JSON; PLPWeatherData parses SpawnEffect later.
/// </summary>
public class PLPWeatherDataEntity {
    public int Id;
    public string Name;
    public string Icon;
    public string SpawnEffect;
    public string SrcFx, ObjFx,LightStr;
    public string Des;
    public PLPWeatherDataEntity() { }
}
