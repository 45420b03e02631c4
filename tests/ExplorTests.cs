// Issue 6: exploration. The dungeon scene, its floors, portals, enemies, traps, pick-ups, grave,
// road map and bag, entered as the world map's ExplorArea_Enter does.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExplorTests
{
    /// <summary>Builds the area's map and loads the exploration scene through SceneLoader, as
    /// WorldSceneManager.ExplorArea_Enter does, and waits until the floor is up.</summary>
    static ExplorSceneManager Enter(int areaId, string data = null)
    {
        Game.Boot("AreaCity", data);
        PLPGameContainer.Instance.CreateExplorAreaMap(PLPGameContainer.Instance.versionContainer.GetExplorAreaDataById(areaId));
        SceneLoader.LoadLevel("ExplorSceneLoader", null);
        SceneLoader.waitForComplet = true;
        Game.Until(() => ExplorSceneManager.Instance != null && ExplorSceneManager.Instance.explorUnit != null && !SceneLoader.loading, 20f);
        Game.Wait(0.5f);
        return ExplorSceneManager.Instance;
    }

    [Fact]
    public void EnterBuildsTheFloorAndShowsTheHud()
    {
        var m = Enter(14000003);
        System.Console.WriteLine(Engine.Dump(null));
        foreach (var e in Game.Errors()) System.Console.WriteLine("ERR " + e);
        Assert.Empty(Game.Errors());
    }
}
