// Issue 6: exploration. The dungeon scene, its floors, portals, enemies, traps, pick-ups, grave,
// road map and bag, entered as the world map's ExplorArea_Enter does. The floor scenes are blank,
// so the tests that need field tiles, portals or boards build the few objects a floor would hold
// when the floor scene loads, and give the missing prefabs the colliders their prefabs carry.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExplorTests
{
    const int MossyWoods = 14000000, EmberCave = 14000003;

    static PLPGameContainer C { get { return PLPGameContainer.Instance; } }
    static ExplorSceneManager M { get { return ExplorSceneManager.Instance; } }
    static PLPPetData Pet { get { return Game.PlayerData.petsBattle[0]; } }

    /// <summary>The logged exceptions thrown in this issue's code (the battle and the city UI are others').</summary>
    static List<string> Errors() { return Game.Errors().Where(e => e.Contains(" at Explor") || e.Contains(" at PanelExplor") || e.Contains(" at FX_Fly2Pos")).ToList(); }

    /// <summary>Starts in the city, builds the area's map and loads the exploration scene through
    /// SceneLoader, as WorldSceneManager.ExplorArea_Enter does; with floor set, the floor scenes hold
    /// a field of tiles and portals.</summary>
    static ExplorSceneManager Enter(int areaId, bool floor = true, string data = null, System.Action<PLPGameContainer> map = null)
    {
        Game.Boot("AreaCity", data);
        if (floor) BuildFloors();
        C.CreateExplorAreaMap(C.versionContainer.GetExplorAreaDataById(areaId));
        if (map != null) map(C);
        SceneLoader.LoadLevel("ExplorSceneLoader", null);
        SceneLoader.waitForComplet = true;
        Game.Until(() => M != null && M.explorUnit != null && !SceneLoader.loading && !M.SceneEnd, 20f);
        Game.Wait(0.5f);
        return M;
    }

    /// <summary>A floor scene's field: 16 x 16 unit tiles (tops at y 0) on the Terrain layer; enemies and the boss
    /// may stand from x 12 on (out of reach of the portals), traps, springs and pick-ups on x 5..9,
    /// and Misc holds portals 1..3 at x 0 facing east and a board. The prefabs get what theirs hold:
    /// the explorer's ground sensor and Player tag, trap triggers, the joystick's wiring.</summary>
    static void BuildFloors()
    {
        var table = Engine.SceneBuilder;
        Engine.SceneBuilder = s =>
        {
            table(s);
            if (!s.StartsWith("Cave") && !s.StartsWith("Forest")) return;
            var field = new GameObject("Field");
            for (int x = 0; x < 16; x++)
                for (int z = 0; z < 16; z++)
                {
                    var t = new GameObject("grass_field_grass_01 (" + (x * 16 + z) + ")");
                    t.layer = LayerMask.NameToLayer("Terrain");
                    t.transform.SetParent(field.transform);
                    t.transform.position = new Vector3(x, 0, z);
                    t.AddComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0); // walked on at y 0
                    var f = t.AddComponent<ExplorFieldFrag>();
                    f.canMove = true;
                    f.canEnmey = f.canBoss = x >= 12;
                    f.canTrap = f.canRecover = f.canPick = x >= 5 && x <= 9;
                }
            Transform misc = GameObject.Find("Misc").transform;
            for (int i = 1; i <= 3; i++) Point(misc, "Point_Teleport_" + i, new Vector3(0, 0.5f, 4 * i));
            Point(misc, "Point_board_1", new Vector3(3, 0.5f, 15));
        };
        GameObject unit = Resources.Load<GameObject>("ExplorUnit/PLPPlayerUnit");
        unit.tag = "Player";
        GameObject cf = unit.transform.FindChild("CF").gameObject;
        BoxCollider sensor = cf.GetComponent<BoxCollider>();
        sensor.isTrigger = true;
        sensor.size = Vector3.one * 0.3f;
        GameObject joy = Resources.Load<GameObject>("UI/Panel_Joystick");
        joy.GetComponent<ZENTATROJoystickArrow>().zentatroJoystickController = joy.GetComponent<ZENTATROJoystickController>();
        // The enemy's mover is a script the code adds (ExplorEnemyController.Awake), not one its
        // battle-unit prefab carries: let the engine know before the first enemy asks for it.
        Object.DestroyImmediate(new GameObject().AddComponent<ExplorEnemyMove>().gameObject);
        var prefabs = Engine.PrefabBuilder;
        Engine.PrefabBuilder = (path, go) =>
        {
            prefabs(path, go);
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (name.StartsWith("ExplorTrap_") || name == "point_grave" || name == "mappoint") go.AddComponent<SphereCollider>().isTrigger = true;
            if (name == "point_grave") go.AddComponent<ExplorGravePoint>();
            if (name == "mappoint") { go.AddComponent<ExplorMapPoint>(); go.transform.FindChild("enter").gameObject.AddComponent<BoxCollider>().isTrigger = true; }
        };
    }

    static void Point(Transform misc, string name, Vector3 pos)
    {
        var p = new GameObject(name);
        p.transform.SetParent(misc);
        p.transform.position = pos;
        p.transform.rotation = Quaternion.Euler(0, 90, 0);
    }

    /// <summary>Walks the explorer onto a spot (the joystick is a touch device) and lets physics run.</summary>
    static void WalkTo(Vector3 pos, float seconds = 0.5f)
    {
        M.explorUnit.transform.position = pos + Vector3.up * 0.6f;
        Game.Wait(seconds);
    }

    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
    static int Count(int itemId) { return Game.PlayerData.itemData.Where(i => i.Id == itemId).Sum(i => i.Num); }
    static void GiveItem(int id, int num) { Game.PlayerData.AddItem(new PLPItemData(new List<int> { id, num })); }
    static void Yes() { Game.Play("send Canvas/Page_Confirm(Clone) ClickYes"); }

    // ---- 1. Enter ----
    [Fact]
    public void EnterBuildsTheFloorSpawnsAtTheEntranceAndShowsTheHud()
    {
        var m = Enter(EmberCave);
        Assert.Equal(C.explorFloorEnter, m.floorInfo);
        Assert.NotNull(Game.Find("Field"));
        Vector3 at = m.explorUnit.transform.position;
        Assert.Equal(1.1f, at.x, 1);
        Assert.Equal(4f, at.z, 1);
        Assert.NotNull(m.explorUnit.fragNow);
        // Groups of this floor's lists (EnemyList / EliteList for scene 1), traps and pick-ups of floor 1.
        Assert.NotEmpty(m.explorEnemyPoints);
        Assert.All(m.explorEnemyPoints.SelectMany(p => p.enmeyIDList), id => Assert.Contains(id, new[] { 12100001, 12300002, 12100002 }));
        Assert.Equal(C.allTrap.Count(t => t.floorId == m.floorInfo.floorid), All<ExplorTrap_Base>().Count(t => !(t is ExplorTrap_PickUp)));
        Assert.Equal(C.allPick.Count(t => t.floorId == m.floorInfo.floorid), All<ExplorTrap_PickUp>().Length);
        // Portal 1 is the way in (Enter), portal 2 the road to Cave2, portal 3 leads nowhere.
        Assert.Equal("Point_Teleport_1", m.explorEnterPoint.name);
        Assert.Equal(new[] { "Point_Teleport_2" }, m.explorTeleportPoints.Select(t => t.name));
        Assert.Null(Game.Find("Misc/Point_Teleport_3"));
        // HUD: name, three hearts, gold, clock, the one team pet.
        var hud = "Canvas/ExplorUIPanelMain(Clone)/";
        Assert.Equal("Ember Cave", Game.Find(hud + "root/areaname").GetComponent<Text>().text);
        Assert.Equal(3, Enumerable.Range(0, 3).Count(i => Game.Find(hud + "root/xin/" + i + "/you") != null));
        Assert.Equal("300", Game.Find(hud + "root/goldnum").GetComponent<Text>().text);
        Assert.Matches(@"^\d\d:\d\d$", Game.Find(hud + "root/time").GetComponent<Text>().text);
        Assert.NotNull(Game.Find(hud + "playerbar/grid/0"));
        Assert.Null(Game.Find(hud + "playerbar/grid/1"));
        // The scenario condition for entering.
        Assert.Equal(EmberCave, PLPScenarioContainer.Instance.explorId);
        Assert.Equal(1, PLPScenarioContainer.Instance.sceneIndex);
        Assert.Empty(Errors());
    }

    // ---- 2. Move and meet enemies ----
    [Fact]
    public void AnEnemyGroupNoticesChasesAndStartsABattleAndTheFloorComesBackAfterIt()
    {
        var m = Enter(EmberCave);
        Game.Until(() => m.explorTimer > 3.5f && !m.explorUnit.iswudi, 10f);
        ExplorEnemyPoint group = m.explorEnemyPoints[0];
        ExplorEnemyController enemy = group.explorEnemyControllers[0];
        Assert.Equal(3f, enemy.Alert);
        // Stand 2 from the enemy (inside Alert 3): it turns to chase and touches the explorer.
        WalkTo(enemy.transform.position + Vector3.left * 2f, 0.1f);
        Game.Until(() => m.SceneEnd, 10f);
        group = m.currExplorEnemy;   // the first group to touch the explorer
        enemy = group.explorEnemyControllers[0];
        Assert.Same(group.enemyPointEntity, m.currExplorEnemyPoint);
        Game.Until(() => m.battleSceneContainer.activeSelf, 5f);
        Assert.False(m.explorUnit.gameObject.activeSelf);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(24, m.battleFieldObjs.Count);
        Assert.Equal(group.enmeyIDList, m.currExplorEnemyPoint_list);
        Game.Until(() => Game.Find("tempTerrain") != null, 5f); // BattleSceneManager.BattleStart built its field

        // The battle's way back: Wait1secLoadScene -> InitFromBattleScene.
        BattleSceneManager.Instance.StartCoroutine(BattleSceneManager.Instance.Wait1secLoadScene());
        Game.Until(() => m.explorUnit.gameObject.activeSelf, 5f);
        Assert.False(m.battleSceneContainer.activeSelf);
        Assert.True(enemy.gameObject.activeSelf);
        Assert.False(m.SceneEnd);
        Assert.Null(m.currExplorEnemyPoint);
        Assert.Equal(m.explorTimer, m.outBattleTimer, 1);
        Assert.True(m.explorUnit.iswudi);
        Assert.Empty(Errors());
    }

    [Fact]
    public void ABeatenGroupComesBackAfterReBornTimeFromThisFloorsLists()
    {
        var m = Enter(EmberCave);
        ExplorEnemyPoint group = m.explorEnemyPoints[0];
        // What a won battle leaves on the group: no enemies, the time of defeat.
        group.enemyPointEntity.enmeyIDList = new List<int>();
        m.explorTimer = 100f;                                      // 100 s into the exploration
        group.enemyPointEntity.timeDefeat = m.explorTimer - 58f; // beaten 58 s ago; ReBornTime is 60
        group.EnemyData(group.enemyPointEntity);
        Game.Wait(1f);
        Assert.Empty(group.explorEnemyControllers);
        Assert.Empty(group.enmeyIDList);
        Game.Wait(1.5f);
        Assert.Single(group.explorEnemyControllers);
        Assert.Equal(-1, group.enemyPointEntity.timeDefeat);
        Assert.NotEmpty(group.enmeyIDList);
        Assert.Empty(Errors());
    }

    /// <summary>Slip mended: a respawned group rolled an index into this floor's list but read the
    /// area's whole EnemyList / EliteList with it, so on Cave2 it came back with Cave1's pets.</summary>
    [Fact]
    public void RespawnedGroupsRollFromTheFloorsOwnListsNotTheAreas()
    {
        var m = Enter(EmberCave);
        var tele = m.explorTeleportPoints[0];
        WalkTo(tele.transform.position);
        Game.Until(() => m.floorInfo.sceneIndex == 2 && !SceneLoader.loading && !m.SceneEnd, 20f);
        var entity = m.explorEnemyPoints[0].enemyPointEntity;
        var seen = new HashSet<int>();
        for (int i = 0; i < 60; i++) { m.ReBornEnemyPointData(entity); seen.UnionWith(entity.enmeyIDList); }
        Assert.Subset(new HashSet<int> { 12100001, 12400003, 12500001 }, seen);
        Assert.Empty(Errors());
    }

    // ---- 3. Portals ----
    [Fact]
    public void APortalTakesTheExplorerToTheLinkedFloorAndBackWithThatFloorsEnemies()
    {
        var m = Enter(EmberCave);
        ExplorFloorInfo cave1 = m.floorInfo;
        var cave1Groups = m.explorEnemyPoints.Select(p => p.enemyPointEntity).ToList();
        WalkTo(Game.Find("Misc/Point_Teleport_2").transform.position);
        Game.Until(() => m.floorInfo != cave1 && !SceneLoader.loading && !m.SceneEnd, 20f);
        Assert.Equal("Cave2", m.floorInfo.sencename);
        Assert.Equal(2, m.floorInfo.floorIndex);
        Assert.Equal(1.1f, m.explorUnit.transform.position.x, 1);
        Assert.Equal(4f, m.explorUnit.transform.position.z, 1);   // at Cave2's portal 1, the far end of the road
        Assert.Equal(new[] { cave1, m.floorInfo }, m.explorArrivefloors);
        // Cave2's portal 2 leads to the boss floor: hidden while the boss trigger (15100001) is unused.
        Assert.Null(Game.Find("Misc/Point_Teleport_2"));

        WalkTo(Game.Find("Misc/Point_Teleport_1").transform.position);
        Game.Until(() => m.floorInfo == cave1 && !SceneLoader.loading && !m.SceneEnd, 20f);
        Assert.Equal(8f, m.explorUnit.transform.position.z, 1);   // back at Cave1's portal 2
        Assert.Equal(cave1Groups, m.explorEnemyPoints.Select(p => p.enemyPointEntity));
        Assert.Equal(2, m.explorArrivefloors.Count);
        Assert.Empty(Errors());
    }

    [Fact]
    public void AMysteryPortalBuildsTheHiddenAreaAndEntersItWithTheHeartsKept()
    {
        var m = Enter(MossyWoods);
        var p = new GameObject("Point_Mystery_0");
        p.transform.SetParent(Game.Find("Misc").transform);
        p.transform.position = new Vector3(3, 0.5f, 12);
        p.AddComponent<ExplorMysteryTeleport>().Init(C.pLPExploAreaData.ExplorConnect[0]);
        m.xinCount = 2;
        WalkTo(p.transform.position);
        Game.Until(() => M != null && M != m && M.explorUnit != null && !SceneLoader.loading && !M.SceneEnd, 20f);
        Game.Wait(0.5f);
        Assert.Equal(EmberCave, C.pLPExploAreaData.Id);
        Assert.Equal("Cave1", M.floorInfo.sencename);
        Assert.Equal(2, M.xinCount);
        Assert.True(m == null);
        Assert.Empty(Errors());
    }
}
