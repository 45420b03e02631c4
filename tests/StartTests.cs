// Issue: start. Boot, new game and continue, through the player program.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameWritesTheSavesAndTheCityComesUp()
    {
        string data = Game.Boot();
        string saves = Game.SaveFolder(data);
        foreach (string f in new[] { "petsbattle.txt", "playerdata.txt", "hatchslot.txt", "pickupbox.txt", "taskdata.txt", "bookdata.txt", "plpfloors.txt", "plpteleports.txt", "plpConfig.txt", "PLPUnitData.txt" })
            Assert.True(File.Exists(Path.Combine(saves, f)), f);
        Assert.Equal(300, (int)JObject.Parse(File.ReadAllText(Path.Combine(saves, "playerdata.txt")))["goldNum"]);
        var pets = JArray.Parse(File.ReadAllText(Path.Combine(saves, "petsbattle.txt")));
        Assert.Equal(12300024, (int)pets[0]["Id"]);
        Assert.Equal("300", Game.Find("Canvas/PanelCity_Main(Clone)/root/goldnum").GetComponent<Text>().text);
        Assert.Equal("Maple Town", Game.Find("Canvas/PanelCity_Main(Clone)/root/areaname").GetComponent<Text>().text);
        Assert.Empty(Game.Errors());
    }
}
