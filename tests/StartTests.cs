// Boot, new game, continue, cheat keys, the game clock and weather, and the loader
// scene, through the player program; then the rules the boot rests on.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots the game through the Game helper, which returns the data folder, then checks the
/// save files in that folder, the city HUD texts, the log and the error list.
/// </summary>
public class StartTests
{
    static string Hud(string child) { return Game.Find("Canvas/PanelCity_Main(Clone)/root/" + child).GetComponent<Text>().text; }
    /// <summary>
    /// Builds the path from the save folder of the given data folder, so it reads what the last
    /// boot or save wrote there.
    /// </summary>
    static string Saved(string data, string file) { return File.ReadAllText(Path.Combine(Game.SaveFolder(data), file)); }

    [Fact]
    public void NewGameWritesTheSavesAndTheCityComesUp()
    {
        string data = Game.Boot();
        // A first boot with no saves is expected to create every one of these files, terrain chunk
        // 0_0 included.
        foreach (string f in new[] { "petsbattle.txt", "playerdata.txt", "hatchslot.txt", "pickupbox.txt", "taskdata.txt", "bookdata.txt", "plpfloors.txt", "plpteleports.txt", "plpConfig.txt", "PLPUnitData.txt", "Terrain/0_0.txt" })
            Assert.True(File.Exists(Path.Combine(Game.SaveFolder(data), f)), f);
        // The starting 300 gold is checked both in the saved JSON and in the HUD text below.
        Assert.Equal(300, (int)JObject.Parse(Saved(data, "playerdata.txt"))["goldNum"]);
        Assert.Equal(12300024, (int)JArray.Parse(Saved(data, "petsbattle.txt"))[0]["Id"]);
        Assert.Equal("300", Hud("goldnum"));
        Assert.Equal("Maple Town", Hud("areaname"));
        Assert.Matches(@"^\d\d:\d\d$", Hud("time"));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ASecondStartContinuesTheSavedGame()
    {
        string data = Game.Boot();
        Game.PlayerData.AddMoney(123);
        Game.PlayerData.AddItem(new PLPItemData(new System.Collections.Generic.List<int> { 27000000, 5 }));
        // The player data is saved explicitly because the second boot reads it back from the same
        // folder: 300 + 123 gives the 423 checked below.
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        Game.Boot("AreaCity", data);
        Assert.Equal(423, Game.PlayerData.goldNum);
        Assert.Equal(5, Game.PlayerData.GetItemNumById(27000000));
        Assert.Equal(12300024, Game.PlayerData.petsBattle.Single().Id);
        Assert.Equal("423", Hud("goldnum"));
    }

    [Fact]
    public void CheatKeysAddPetsToStorageAndSaveIt()
    {
        string data = Game.Boot();
        // The tip shown after the key has to name the added pet, which is the first entry of the
        // unit table.
        Game.Play("key LeftShift+Alpha1");
        int first = PLPVersionContainer.Instance.PLPUnitData[0].Id;
        Assert.Equal(first, Game.PlayerData.petsStorage.Single().Id);
        Assert.Contains(Game.PlayerData.petsStorage[0].Name, Game.Find("Canvas/Page_TextTip(Clone)").GetComponentInChildren<Text>().text);
        Game.Play("key LeftShift+Alpha6", "key D+P", "key LeftShift+Alpha9");
        var stored = JArray.Parse(Saved(data, "petsstorage.txt")).Select(p => (int)p["Id"]).ToList();
        // After all four keys the storage file holds three pets more than the unit table has
        // entries, and 12400003 is second.
        Assert.Equal(3 + PLPVersionContainer.Instance.PLPUnitData.Count, stored.Count);
        Assert.Equal(12400003, stored[1]);
        Game.Play("key Alpha1");                                   // without Left Shift nothing is added
        Assert.Equal(stored.Count, Game.PlayerData.petsStorage.Count);
    }

    [Fact]
    public void TheClockRunsTenTimesFasterAndRerollsTheWeatherOnTheHour()
    {
        string data = Game.Boot();
        Game.PlayerData.gameInstallTime = DateTime.Now.AddMinutes(-54);   // 540 game minutes: 09:00
        // Two frames let the HUD pick up the shifted clock.
        Game.Frames(2);
        Assert.Equal("09:00", Hud("time"));
        // The file is deleted so its return proves the weather check wrote it again.
        File.Delete(Path.Combine(Game.SaveFolder(data), "PLPWorldAreaData.txt"));
        // Up to the frame that checks the weather (about once a minute); 09:00 again at that frame.
        while (PLPGameContainer.Instance.weatherChangeTi + Player.FrameStep <= 60) Game.Frames(1);
        Game.PlayerData.gameInstallTime = DateTime.Now.AddMinutes(-54);
        Game.Frames(1);
        Assert.True(File.Exists(Path.Combine(Game.SaveFolder(data), "PLPWorldAreaData.txt")));
        // One weather line is logged per world area on a change.
        Assert.Equal(PLPVersionContainer.Instance.PLPWorldAreaData.Count, Game.Log.Count(l => l.Contains(" 天气：")));
    }

    [Fact]
    public void TheWeatherChangesOnlyAtTheListedHoursOnMinuteZero()
    {
        Game.Boot();
        // 09:10 is past the first ten minutes of the hour and 10:00 is not a listed hour, so
        // neither call logs anything.
        PLPGameContainer.Instance.ChangeWeather(new DateTime(1, 1, 1, 9, 10, 0));
        PLPGameContainer.Instance.ChangeWeather(new DateTime(1, 1, 1, 10, 0, 0));
        Assert.DoesNotContain(Game.Log, l => l.Contains(" 天气："));
        PLPGameContainer.Instance.ChangeWeather(new DateTime(1, 1, 2, 21, 0, 0));
        Assert.Contains(Game.Log, l => l.Contains(" 天气："));
        // The checks come about ten game minutes apart, so one that falls later in the first ten
        // minutes of a listed hour changes the weather too.
        PLPGameContainer.Instance.ChangeWeather(new DateTime(1, 1, 2, 12, 7, 0));
        // 21:00 and 12:07 each log one line per area, giving twice the area count.
        Assert.Equal(2 * PLPVersionContainer.Instance.PLPWorldAreaData.Count, Game.Log.Count(l => l.Contains(" 天气：")));
        // The city HUD icon follows the current area's weather.
        Assert.Equal(PLPGameContainer.Instance.currWorldAreaData.CurrWeatherData.Icon, CityUIController.Instance.cityMain.weatherIcon.sprite.name);
    }

    [Fact]
    public void TheLoaderSceneLoadsTheTargetAndCallsBack()
    {
        Game.Boot();
        bool called = false;
        // The callback only sets a flag, which the wait below polls for up to 20 seconds.
        SceneLoader.LoadLevel("AreaCity", () => called = true);
        Game.Frames(2);
        // After two frames the loader object has to exist in the scene.
        Assert.NotNull(Game.Find("SceneLoader"));
        Game.Until(() => called, 20f);
        Assert.True(CitySceneManager.Instance.isReady);
        Game.Wait(3f);
        // Three seconds after the callback the loader object has to be gone.
        Assert.Null(Game.Find("SceneLoader"));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ATableAlreadyInTheDataFolderIsNotCopiedAgain()
    {
        string data = Game.NewDataFolder();
        string saves = Game.SaveFolder(data);
        Directory.CreateDirectory(saves);
        // A changed copy of the shipped weather table is put in the saves folder before the first
        // boot.
        string shipped = File.ReadAllText(Path.Combine(Application.streamingAssetsPath ?? "", "PLPWeatherData.txt"));
        string mine = shipped.Replace("\"Sunny\"", "\"Bright\"");
        File.WriteAllText(Path.Combine(saves, "PLPWeatherData.txt"), mine);
        Game.Boot("AreaCity", data);
        // The boot leaves the existing file as it was, and the game loads its changed name.
        Assert.Equal(mine, File.ReadAllText(Path.Combine(saves, "PLPWeatherData.txt")));
        Assert.Equal("Bright", PLPVersionContainer.Instance.GetWeatherDataById(36000000).Name);
        // Tables not yet present are still copied from streaming assets.
        Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "PLPShopData.txt")), File.ReadAllText(Path.Combine(saves, "PLPShopData.txt")));
    }

    [Fact]
    public void DailyTasksLeftUndoneFromAnEarlierDayAreReplaced()
    {
        string data = Game.Boot();
        string file = Path.Combine(Game.SaveFolder(data), "taskdata.txt");
        var tasks = JArray.Parse(File.ReadAllText(file));
        // Daily tasks are those with Type 1.
        var daily = tasks.Where(t => (int)t["Type"] == 1).ToList();
        Assert.NotEmpty(daily);
        string yesterday = DateTime.Now.AddDays(-1).ToString();
        daily[0]["TimeGen"] = yesterday;                              // undone from yesterday: replaced
        var kept = (JObject)daily[0].DeepClone();
        // The clone shares Type 1 but has State 1, so it stands for a daily task started
        // yesterday.
        kept["Id"] = 45200003; kept["State"] = 1; kept["TimeGen"] = yesterday;   // started: kept
        tasks.Add(kept);
        File.WriteAllText(file, tasks.ToString());
        int before = tasks.Count;

        Game.Boot("AreaCity", data);
        var after = PLPGameContainer.Instance.plpTaskData;
        Assert.Contains(after, t => t.Id == 45200003 && t.State == 1);
        // No daily task with State 0 from before today survives the boot.
        Assert.DoesNotContain(after, t => t.Type == 1 && t.State == 0 && t.TimeGen.Date < DateTime.Now.Date);
        // The replacements plus the kept clone leave more daily tasks than the first boot made.
        Assert.True(after.Count(t => t.Type == 1) > daily.Count);

        Game.Boot("AreaCity", data);                                    // the same day again: nothing new
        // A second boot on the same day adds no tasks.
        Assert.Equal(after.Count, PLPGameContainer.Instance.plpTaskData.Count);
    }
}
