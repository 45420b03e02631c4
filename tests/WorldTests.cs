// World map. A new game started on the map, its terrain streamed around the unit, the
// areas' weather and popups as the unit lands on their pieces, entering an exploration area, going
// home and the HUD buttons; then the rules of the map generation (fixed RoadMap and random maps).
// The unit lands on the terrain pieces (solid ground on the Terrain layer, as the player's prefab
// shapes give them); it is walked with the joystick or set down on a piece.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
    const int MossyWoods = 14000000, EmberCave = 14000003, MapleTown = 14900001;
    const string Hud = "Canvas/PanelWorld_UIMain(Clone)";

    static WorldSceneManager W { get { return WorldSceneManager.Instance; } }
    static PLPGameContainer C { get { return PLPGameContainer.Instance; } }
    static WorldUIPanelMain Panel { get { return WorldUIController.Instance.worldUiPanelMain; } }
    static string Text(string path) { return Game.Find(Hud + "/" + path).GetComponent<Text>().text; }

    /// <summary>Waits until InitMov has placed the unit, brought up the HUD and closed the loader.</summary>
    static void UntilWorld()
    {
        Game.Until(() => W != null && W.unit != null && WorldUIController.Instance.worldUiPanelMain != null && !SceneLoader.loading, 20f);
        Game.Wait(0.5f);
    }

    /// <summary>Loads the map through the loader scene, as the city and the exploration leave for it.</summary>
    static void ToWorld()
    {
        SceneLoader.LoadLevel("AreaWorld");
        Game.Until(() => SceneLoader.loading, 5f);
        UntilWorld();
    }

    /// <summary>A new game in the city, whose teleport confirm takes the player to the map through
    /// the loader.</summary>
    static void FromCity()
    {
        Game.Boot();
        Game.Play("send CitySceneManager Teleport", "send Canvas/Page_Confirm(Clone) ClickYes");
        Game.Until(() => SceneLoader.loading, 5f);
        UntilWorld();
    }

    /// <summary>Sets the unit down on the tile at (x, z), held until its chunk has streamed in, and
    /// lets it land.</summary>
    static void SetDownOn(int x, int z)
    {
        Rigidbody body = W.unit.GetComponent<Rigidbody>();
        body.isKinematic = true;
        W.unit.transform.position = new Vector3(x, 0.6f, z);
        string chunk = "WorldSceneManager/terrainRoot/" + Mathf.RoundToInt(x / 5f) + "_" + Mathf.RoundToInt(z / 5f);
        Game.Until(() => Game.Find(chunk) != null && Game.Find(chunk).transform.childCount == 25, 5f);
        body.isKinematic = false;
        Game.Wait(0.3f);
    }

    static List<string> Chunks() { return Enumerable.Range(0, W.terrainRoot.transform.childCount).Select(i => W.terrainRoot.transform.GetChild(i).name).OrderBy(n => n).ToList(); }
    static List<string> Window(int x0, int x1) { return (from x in Enumerable.Range(x0, x1 - x0 + 1) from z in Enumerable.Range(-1, 3) select x + "_" + z).OrderBy(n => n).ToList(); }

    [Fact]
    public void ANewGameStartsOnTheMapWithTheTerrainAroundTheUnitAndTheHud()
    {
        Game.Boot("AreaWorld");
        UntilWorld();
        Assert.Equal(0f, W.unit.transform.position.x, 3);   // the scene's ExplorPlayer point
        Assert.Equal(0f, W.unit.transform.position.z, 3);
        Assert.Equal(Window(-1, 1), Chunks());
        WorldFieldFrag[] town = Game.Find("WorldSceneManager/terrainRoot/0_0").GetComponentsInChildren<WorldFieldFrag>();
        Assert.Equal(25, town.Length);
        Assert.Equal(Vector3.zero, town.Single(f => f.explorId == MapleTown).transform.position);
        Assert.Equal("300", Text("root/goldnum"));
        Assert.Equal(C.GetCurrentTime().ToString("HH:mm"), Text("root/time"));
        Assert.Equal("Lv" + Game.PlayerData.petsBattle[0].Level, Text("root/playerbar/grid/0/iconbg/lv"));
        Assert.Null(Game.Find(Hud + "/root/playerbar/grid/1"));   // an empty team slot is hidden
        // Walking east drops the west column and streams in the east one (there is no column 3).
        W.unit.transform.position = new Vector3(10f, W.unit.transform.position.y, 0f);
        Game.Wait(2f);
        Assert.Equal(Window(1, 2), Chunks());
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TheUnitIsPlacedAtItsSavedPointTheReturnPointOrThePointsExitAfterAWin()
    {
        string data = Game.NewDataFolder();
        Game.Boot("AreaWorld", data);
        UntilWorld();
        Game.PlayerData.unitPos = new List<float> { 3f, 0f, -2f };
        C.gameSaveData.SaveData_Player();
        Game.Boot("AreaWorld", data);
        UntilWorld();
        Assert.Equal(new Vector2(3f, -2f), new Vector2(W.unit.transform.position.x, W.unit.transform.position.z));
        // Back from the woods: where the unit left the map, or the woods' exit after a win.
        W.unit.transform.position = new Vector3(1f, W.unit.transform.position.y, 4f);
        Game.Frames(1);
        C.pLPExploAreaData = C.versionContainer.GetExplorAreaDataById(MossyWoods);
        ToWorld();
        Assert.Equal(new Vector2(1f, 4f), new Vector2(W.unit.transform.position.x, W.unit.transform.position.z));
        C.explorResult = 1;
        ToWorld();
        Assert.Equal(new Vector2(-5f, 0f), new Vector2(W.unit.transform.position.x, W.unit.transform.position.z));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void LandingOnAnotherAreaShowsItsWeatherAndNameAndOnAPointItsPopup()
    {
        FromCity();
        // The unit lands on the town it starts on: Green Meadow in its first weather, the home popup.
        Assert.Equal("Green Meadow", Text("root/areaname"));
        Assert.Equal(36000000, W.currworldAreaData.CurrWeatherData.Id);
        Assert.True(Panel.homeAni.GetBool("show"));
        Assert.Equal("Maple Town", Text("homeInfo/Text"));
        Assert.Equal(MapleTown, C.cityData.Id);
        SetDownOn(-4, 0);   // the road: no point, the popup closes
        Assert.False(Panel.homeAni.GetBool("show"));
        SetDownOn(-5, 0);
        Assert.True(Panel.regionAni.GetBool("show"));
        Assert.Equal("Mossy Woods", Text("regionInfo/Text"));
        Assert.Null(Game.Find("WorldCamera/mainCa/weather/srcfx"));   // sunny has no screen effect
        Game.Play("walk WorldArea13000001/explorId14000003", "wait 0.3");   // over the road to the hills' cave
        Assert.Equal("Ember Hills", Text("root/areaname"));
        Assert.Equal(36000003, W.currworldAreaData.CurrWeatherData.Id);
        Assert.NotNull(Game.Find("WorldCamera/mainCa/weather/srcfx"));
        Assert.Equal("Ember Cave", Text("regionInfo/Text"));
        SetDownOn(5, 3);   // the road: no point, both popups close
        Assert.False(Panel.regionAni.GetBool("show"));
        // Clicking the weather text steps through the weathers from the first.
        Game.Play("click WorldSceneManager/txtweather");
        Assert.Equal(36000000, W.currworldAreaData.CurrWeatherData.Id);
        Game.Play("click WorldSceneManager/txtweather");
        Assert.Equal(36000001, W.currworldAreaData.CurrWeatherData.Id);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void AnAreaWhoseConditionsFailShowsNoPopup()
    {
        FromCity();
        PLPExploAreaData cave = C.versionContainer.GetExplorAreaDataById(EmberCave);
        cave.ConditionWeath = new List<int> { 36000005 };   // fog only; the hills start in a breeze
        SetDownOn(5, 5);
        Assert.False(Panel.regionAni.GetBool("show"));
        cave.ConditionWeath.Clear();
        cave.ConditionPet = new List<int> { 12100002 };      // a pet the new game lacks
        SetDownOn(5, 3);
        SetDownOn(5, 5);
        Assert.False(Panel.regionAni.GetBool("show"));
        cave.ConditionPet.Clear();
        cave.ConditionPreExplor = new List<int> { MossyWoods };   // not in the book yet
        SetDownOn(5, 3);
        SetDownOn(5, 5);
        Assert.False(Panel.regionAni.GetBool("show"));
        cave.ConditionPreExplor.Clear();
        SetDownOn(5, 3);
        SetDownOn(5, 5);
        Assert.True(Panel.regionAni.GetBool("show"));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void GoingToAnAreaShowsItsDetailAndYesEntersItsMapWithTheTeamHealed()
    {
        FromCity();
        SetDownOn(-5, 0);
        Game.PlayerData.petLog.Add(12300002);
        Game.PlayerData.foodLog.Add(27040000);
        PLPPetData pet = Game.PlayerData.petsBattle[0];
        pet.HpNow = 1;
        Game.Play("send " + Hud + " GoToArea");
        Assert.Equal("Mossy Woods", Text("detail/txtareaname"));
        Assert.Equal("怪物Lv：1 - 4", Text("detail/txtpetlv"));
        // The seen pet by name, then one blank per unseen boss, elite and pet; pick-ups alike.
        Transform pets = Game.Find(Hud + "/detail/petarea/mask/scroll/grid").transform;
        Assert.Equal(new[] { "Mossback" }.Concat(Enumerable.Repeat("temp(Clone)", 21)), Enumerable.Range(0, pets.childCount).Select(i => pets.GetChild(i).name));
        Transform food = Game.Find(Hud + "/detail/foodarea/mask/scroll/grid").transform;
        Assert.Equal(new[] { "Apple", "temp(Clone)", "temp(Clone)" }, Enumerable.Range(0, food.childCount).Select(i => food.GetChild(i).name));
        Game.Play("send " + Hud + " ClickGotoYes");
        Assert.Equal(MossyWoods, C.pLPExploAreaData.Id);
        Assert.Equal(pet.HP, pet.HpNow);
        Game.Until(() => ExplorSceneManager.Instance != null && ExplorSceneManager.Instance.explorUnit != null && !SceneLoader.loading, 20f);
        Assert.Same(C.explorFloorEnter, ExplorSceneManager.Instance.floorInfo);
        Assert.True(W == null);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void GoingHomeLoadsTheCity()
    {
        Game.Boot("AreaWorld");
        UntilWorld();
        Game.Play("send " + Hud + " GotoHome");
        Game.Until(() => CitySceneManager.Instance != null && CitySceneManager.Instance.isReady && !SceneLoader.loading, 20f);
        Assert.Equal("Maple Town", Game.Find("Canvas/PanelCity_Main(Clone)/root/areaname").GetComponent<Text>().text);
        Game.Wait(0.5f);
        Assert.True(W == null);
        Assert.Empty(Object.FindObjectsOfType<WorldUnitController>());   // the map's unit stayed behind
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TheHudButtonsOpenTheirPanels()
    {
        Game.Boot("AreaWorld");
        UntilWorld();
        Game.Play("click " + Hud + "/root/roleicon");
        Assert.NotNull(Game.Find("Canvas/ExplorUIPanelBag(Clone)"));
        Game.Play("click " + Hud + "/root/playerbar/grid/0");
        Assert.NotNull(Game.Find("Canvas/PanelPublic_TeamConfig(Clone)"));
        var buttons = new Dictionary<string, string>
        {
            { "Click_Storage", "PanelPublic_StorageOperate" }, { "Click_Shop", "MainCityUIPanelShop" },
            { "Click_Evolve", "PanelCity_Evolution" }, { "Click_Hatch", "PanelCity_Hatch" },
            { "Click_Task", "PanelPublic_Task" }, { "OpenSetting", "PanelPublic_Setting" },
        };
        foreach (var b in buttons)
        {
            Game.Play("send " + Hud + " " + b.Key);
            Assert.True(Game.Find("Canvas/" + b.Value + "(Clone)") != null, b.Key);
        }
        Game.Play("send " + Hud + " ClickGotoShop");
        Assert.Equal(47000001, MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().shopData.Id);
        Assert.Empty(Game.Errors());
    }

    // ---- map generation ----

    static IEnumerable<string> Links() { return C.teleportRoadList.Select(t => t.thisfloor.sencename + "#" + t.thisIndex + ">" + t.gotofloor.sencename + "#" + t.gotoIndex); }

    [Fact]
    public void AFixedMapFollowsItsRoadMapWithTheEntranceFirstAndTheBossLast()
    {
        Game.Boot();
        C.CreateExplorAreaMap(EmberCave);   // RoadMap 1,2,2,1;2,2,3,1
        Assert.Equal(new[] { "Cave1", "Cave2", "Cave3" }, C.allfloor.Select(f => f.sencename));
        Assert.Equal(new[] { 1, 2, 3 }, C.allfloor.Select(f => f.sceneIndex));
        Assert.Equal(new[] { 1, 2, 3 }, C.allfloor.Select(f => f.floorIndex));
        Assert.Same(C.allfloor[0], C.explorFloorEnter);
        Assert.Same(C.allfloor[2], C.explorFloorBoss);
        Assert.Equal(C.allfloor, C.bestfloor);
        Assert.Equal(new[] { "Cave1#2>Cave2#1", "Cave2#2>Cave3#1", "Cave2#1>Cave1#2", "Cave3#1>Cave2#2" }, Links());
        // The boss trigger stands on the floor before the boss; no trap on the boss floor.
        Assert.Equal(1, C.allTrap.Single(t => t.trapData.OrganId == 15100001).floorId);
        Assert.DoesNotContain(C.allTrap, t => t.floorId == C.explorFloorBoss.floorid);
    }

    [Fact]
    public void ARandomMapLinksItsRouteToTheBossJoinsItsSideFloorsAndMirrorsEachPortal()
    {
        Game.Boot();
        PLPExploAreaData woods = C.versionContainer.GetExplorAreaDataById(MossyWoods);
        for (int seed = 0; seed < 30; seed++)
        {
            Random.InitState(seed);
            C.CreateExplorAreaMap(woods);
            List<ExplorFloorInfo> route = C.bestfloor;
            Assert.Equal(woods.BestCount, route.Count);
            Assert.Same(C.explorFloorEnter, route[0]);
            Assert.Same(C.explorFloorBoss, route[route.Count - 1]);
            Assert.Equal(Enumerable.Range(1, route.Count), route.Select(f => f.floorIndex));
            for (int i = 0; i < route.Count - 1; i++)
                Assert.Contains(C.teleportRoadList, t => t.thisfloor == route[i] && t.gotofloor == route[i + 1]);
            foreach (ExplorTeleportInfo t in C.teleportRoadList)
                Assert.Single(C.teleportRoadList, u => u.thisfloor == t.gotofloor && u.thisIndex == t.gotoIndex && u.gotofloor == t.thisfloor && u.gotoIndex == t.thisIndex);
            Assert.Equal(C.teleportRoadList.Count, C.teleportRoadList.Select(t => t.thisfloor.floorid + "#" + t.thisIndex).Distinct().Count());
            foreach (ExplorFloorInfo side in C.allfloor.Except(route))
                Assert.Contains(C.teleportRoadList, t => t.thisfloor == side && C.allfloor.Contains(t.gotofloor) && t.gotofloor.floorIndex == side.floorIndex - 1);
            // Every floor keys its enemy list and density on the scene it loads, as fixed maps do.
            foreach (ExplorFloorInfo f in C.allfloor)
                Assert.Equal(woods.SceneName[0] + f.sceneIndex, f.sencename);
        }
    }

    [Fact]
    public void ARandomMapPlacesTrapsAndPickUpsOnlyOnItsFinalFloors()
    {
        Game.Boot();
        PLPExploAreaData woods = C.versionContainer.GetExplorAreaDataById(MossyWoods);
        woods.MinCount = woods.MaxCount = 8;   // more side floors than the route's free portals take
        woods.TrapList = new List<List<int>> { new List<int> { 15000000, 6, 6 } };
        woods.PickUpList = new List<List<int>> { new List<int> { 27040000, 6, 6 } };
        for (int seed = 0; seed < 30; seed++)
        {
            Random.InitState(seed);
            C.CreateExplorAreaMap(woods);
            Assert.True(C.allfloor.Count < 8);
            List<int> kept = C.allfloor.Select(f => f.floorid).ToList();
            Assert.Equal(6, C.allTrap.Count);
            Assert.All(C.allTrap, t => Assert.Contains(t.floorId, kept));
            Assert.DoesNotContain(C.allTrap, t => t.floorId == C.explorFloorBoss.floorid);
            Assert.Equal(6, C.allPick.Count);
            Assert.All(C.allPick, p => Assert.Contains(p.floorId, kept));
            Assert.All(C.allPick, p => Assert.Equal("27040000", p.trapParam));
        }
    }
}
