// Exploration. The dungeon scene, its floors, portals, enemies, traps, pick-ups, grave,
// road map and bag, entered as the world map's ExplorArea_Enter does. The floor scenes of the
// player's scene table hold 24 x 24 tiles (enemies and the boss on x 12..20, z 3..15, traps, springs and
// pick-ups on x 5..9), portals 1..3 at x 0, z 2 / 8 / 14, a board, the woods' mystery portal, and
// on Cave1 a pick box and a warning board.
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

    /// <summary>The logged exceptions thrown in the exploration code (not the battle's or the city UI's).</summary>
    static List<string> Errors() { return Game.Errors().Where(e => e.Contains(" at Explor") || e.Contains(" at PanelExplor") || e.Contains(" at FX_Fly2Pos")).ToList(); }

    /// <summary>Starts in the city, builds the area's map and loads the exploration scene through
    /// SceneLoader, as WorldSceneManager.ExplorArea_Enter does.</summary>
    internal static ExplorSceneManager Enter(int areaId, string data = null, System.Action<PLPGameContainer> map = null)
    {
        Game.Boot("AreaCity", data);
        C.CreateExplorAreaMap(C.versionContainer.GetExplorAreaDataById(areaId));
        if (map != null) map(C);
        SceneLoader.LoadLevel("ExplorSceneLoader", null);
        SceneLoader.waitForComplet = true;
        Game.Until(() => M != null && M.explorUnit != null && !SceneLoader.loading && !M.SceneEnd, 20f);
        Game.Wait(0.5f);
        return M;
    }

    /// <summary>Sets the explorer down on a spot and lets physics run.</summary>
    static void SetDownAt(Vector3 pos, float seconds = 0.5f)
    {
        M.explorUnit.transform.position = pos + Vector3.up * 0.6f;
        Game.Wait(seconds);
    }

    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
    internal static int Count(int itemId) { return Game.PlayerData.itemData.Where(i => i.Id == itemId).Sum(i => i.Num); }
    static void GiveItem(int id, int num) { Game.PlayerData.AddItem(new PLPItemData(new List<int> { id, num })); }
    static void Yes() { Game.Play("send Canvas/Page_Confirm(Clone) ClickYes"); }

    // ---- 1. Enter ----
    [Fact]
    public void EnterBuildsTheFloorSpawnsAtTheEntranceAndShowsTheHud()
    {
        var m = Enter(EmberCave);
        Assert.Equal(C.explorFloorEnter, m.floorInfo);
        Vector3 at = m.explorUnit.transform.position;
        Assert.Equal(1.1f, at.x, 1);
        Assert.Equal(2f, at.z, 1);
        Assert.NotNull(m.explorUnit.fragNow);
        // Groups of this floor's lists (EnemyList / EliteList for scene 1), traps and pick-ups of floor 1.
        Assert.NotEmpty(m.explorEnemyPoints);
        Assert.All(m.explorEnemyPoints.SelectMany(p => p.enmeyIDList), id => Assert.Contains(id, new[] { 12100001, 12300002, 12100002 }));
        Assert.Equal(C.allTrap.Count(t => t.floorId == m.floorInfo.floorid), All<ExplorTrap_Base>().Count(t => !(t is ExplorTrap_PickUp) && !(t is ExplorTrap_PickBox)));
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
        SetDownAt(enemy.transform.position + Vector3.left * 2f, 0.1f);
        Game.Until(() => m.SceneEnd, 10f);
        group = m.currExplorEnemy;   // the first group to touch the explorer
        enemy = group.explorEnemyControllers[0];
        Assert.Same(group.enemyPointEntity, m.currExplorEnemyPoint);
        Game.Until(() => m.battleSceneContainer.activeSelf, 5f);
        Assert.False(m.explorUnit.gameObject.activeSelf);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.InRange(m.battleFieldObjs.Count, 12, 24);   // the 6 x 4 tiles around, less those past the field's edge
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
        Game.Play("walk Misc/Point_Teleport_2");
        Game.Until(() => m.floorInfo.sceneIndex == 2 && !SceneLoader.loading && !m.SceneEnd, 20f);
        var entity = m.explorEnemyPoints[0].enemyPointEntity;
        var seen = new HashSet<int>();
        for (int i = 0; i < 60; i++) { m.ReBornEnemyPointData(entity); seen.UnionWith(entity.enmeyIDList); }
        Assert.NotEmpty(seen);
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
        Game.Play("walk Misc/Point_Teleport_2");
        Game.Until(() => m.floorInfo != cave1 && !SceneLoader.loading && !m.SceneEnd, 20f);
        Assert.Equal("Cave2", m.floorInfo.sencename);
        Assert.Equal(2, m.floorInfo.floorIndex);
        Assert.Equal(1.1f, m.explorUnit.transform.position.x, 1);
        Assert.Equal(2f, m.explorUnit.transform.position.z, 1);   // at Cave2's portal 1, the far end of the road
        Assert.Equal(new[] { cave1, m.floorInfo }, m.explorArrivefloors);
        // Cave2's portal 2 leads to the boss floor: hidden while the boss trigger (15100001) is unused.
        Assert.Null(Game.Find("Misc/Point_Teleport_2"));

        Game.Play("walk Misc/Point_Teleport_1");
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
        GameObject p = Game.Find("Misc/Point_Mystery_0");
        m.xinCount = 2;
        SetDownAt(p.transform.position);
        Game.Until(() => M != null && M != m && M.explorUnit != null && !SceneLoader.loading && !M.SceneEnd, 20f);
        Game.Wait(0.5f);
        Assert.Equal(EmberCave, C.pLPExploAreaData.Id);
        Assert.Equal("Cave1", M.floorInfo.sencename);
        Assert.Equal(2, M.xinCount);
        Assert.True(m == null);
        Assert.Empty(Errors());
    }

    /// <summary>The player's click on a UI object.</summary>
    static void Click(Transform t) { CityTests.Click(t.gameObject); }

    /// <summary>Puts every fixed trap and pick-up of the map on the entrance floor, as a roll might.</summary>
    static void AllOnEntrance(PLPGameContainer c)
    {
        foreach (var t in c.allTrap.Concat(c.allPick)) t.floorId = c.explorFloorEnter.floorid;
    }

    static ExplorTrapData Trap(PLPGameContainer c, int organId, ExplorFloorInfo floor)
    {
        PLPTrapData type = PLPVersionContainer.Instance.GetTrapDataById(organId);
        var t = new ExplorTrapData(new ExplorTrapDataEntity { floorId = floor.floorid, traptypeName = type.ModelID }, type);
        c.allTrap.Add(t);
        return t;
    }

    // ---- 4. Pick-ups and pick boxes ----
    [Fact]
    public void APickUpsTipRunsTheFiveSecondBarAndAddsTheItemAndFoodGoesToTheFoodLog()
    {
        var m = Enter(MossyWoods, map: AllOnEntrance);
        ExplorTrap_PickUp apple = All<ExplorTrap_PickUp>().First(p => p.itemId == 27040000);
        SetDownAt(apple.transform.position);
        Assert.True(apple.pageClick.gameObject.activeSelf);
        Click(apple.pageClick.transform.FindChild("root/tip/enter"));
        Assert.True(m.explorUnit.explorUnitMove.actionPicking);
        Game.Wait(4f);
        Assert.Equal(0, Count(27040000));
        Game.Wait(1.5f);
        Assert.Equal(1, Count(27040000));
        Assert.Contains(27040000, Game.PlayerData.foodLog);
        Assert.Equal(1, apple.trapData.isuse);
        Assert.False(m.explorUnit.explorUnitMove.actionPicking);
        Assert.Empty(Errors());
    }

    [Fact]
    public void APickBoxGivesItsItemsAndGoldRecordsItAndSaves()
    {
        string data = Game.NewDataFolder();
        var m = Enter(EmberCave, data: data);
        var pb = Object.FindObjectOfType<ExplorTrap_PickBox>();
        SetDownAt(pb.transform.position);
        Click(pb.pageClick.transform.FindChild("root/tip/enter"));
        Game.Wait(5.5f);
        Assert.Equal(350, Game.PlayerData.goldNum);
        Assert.Equal(2, Count(27010000));
        Assert.Contains(pb.trapData, Game.PlayerData.pickBox);
        string saves = Game.SaveFolder(data);
        Assert.Equal(350, (int)JObject.Parse(File.ReadAllText(Path.Combine(saves, "playerdata.txt")))["goldNum"]);
        var boxes = JArray.Parse(File.ReadAllText(Path.Combine(saves, "pickupbox.txt")));
        Assert.Contains(boxes, b => (int)b["floorId"] == m.floorInfo.floorid && (int)b["isuse"] == 1);
        Game.Wait(2.5f);
        Assert.True(pb == null);
        Assert.Empty(Errors());
    }

    // ---- 5. Recovery and bonfire ----
    [Fact]
    public void ARecoverySpringHealsTheTeamByItsEffectOnce()
    {
        // One spring 15000000 (HP by 100) on the entrance floor.
        var m = Enter(MossyWoods, map: c => { AllOnEntrance(c); c.allTrap.RemoveAll(t => t.trapData.OrganId == 15000000 && t != c.allTrap.First(f => f.trapData.OrganId == 15000000)); });
        var spring = All<ExplorTrap_RecoveryHMP>().First();
        Vector3 at = spring.transform.position;
        Assert.Equal(1, spring.reType);
        Pet.HpNow = 10;
        Pet.MpNow = 1;
        SetDownAt(spring.transform.position, 8f);
        Assert.Equal(Mathf.Min(110, Pet.HP), Pet.HpNow);
        Assert.Equal(1, Pet.MpNow);
        Assert.Equal(1, spring.trapData.isuse);
        Pet.HpNow = 10;
        SetDownAt(new Vector3(3, 0, 3));
        SetDownAt(at, 2f);
        Assert.Equal(10, Pet.HpNow);                            // once: the spring is used up and gone
        Assert.True(spring == null);
        Assert.Empty(Errors());
    }

    /// <summary>Bonfire rule: heals OrganEffect each full second inside its radius, not outside, and
    /// burns out Duration seconds of exploration time after it was lit.</summary>
    [Fact]
    public void ABonfireFromTheBagHealsEachSecondInsideItsRadiusUntilItsDurationRunsOut()
    {
        var m = Enter(EmberCave);
        SetDownAt(new Vector3(3, 0, 5));
        Assert.True(m.AddExplorTrap(15200000));
        Assert.False(m.AddExplorTrap(15200000));   // one per tile
        var fire = All<ExplorTrap_Bonfire>().Single();
        Assert.Equal(2f, fire.sphereCollider.radius);
        Pet.HpNow = 10; Pet.MpNow = 10;
        Game.Wait(1.2f);
        Assert.Equal(30, Pet.HpNow);
        Assert.Equal(30, Pet.MpNow);
        Game.Wait(1f);
        Assert.Equal(50, Pet.HpNow);
        SetDownAt(new Vector3(3, 0, 12), 2.5f);   // outside the radius
        Assert.Equal(50, Pet.HpNow);
        m.explorTimer += 121f;
        Game.Frames(2);
        Assert.True(fire == null);
        Assert.Empty(Errors());
    }

    // ---- 6. Door, boss trigger, guide board, warning board ----
    [Fact]
    public void ADoorTriggerKeepsAPortalHiddenUntilClicked()
    {
        ExplorTrapData door = null;
        var m = Enter(EmberCave, map: c => door = Trap(c, 15100000, c.explorFloorEnter));
        var trigger = All<ExplorTrap_DoorTrigger>().Single();
        Assert.Equal("Point_Teleport_2", trigger.targetTel.name);
        Assert.False(trigger.targetTel.gameObject.activeSelf);
        SetDownAt(trigger.transform.position);
        Click(trigger.pageClick.transform.FindChild("root/tip/enter"));
        Game.Until(() => trigger.targetTel.gameObject.activeSelf, 10f);
        Game.Until(() => !m.SceneEnd, 5f);
        Assert.Equal(1, door.isuse);
        Assert.Empty(Errors());
    }

    [Fact]
    public void TheBossTriggerKeepsTheRoadToTheBossFloorHiddenUntilClicked()
    {
        var m = Enter(EmberCave);
        Game.Play("walk Misc/Point_Teleport_2");
        Game.Until(() => m.floorInfo.sencename == "Cave2" && !SceneLoader.loading && !m.SceneEnd, 20f);
        Game.Wait(0.5f);
        var trigger = All<ExplorTrap_BossTrigger>().Single();
        Assert.Same(C.explorFloorBoss, trigger.targetTel.thisfloor);
        Assert.False(trigger.targetTelObj.gameObject.activeSelf);
        SetDownAt(trigger.transform.position);
        Click(trigger.pageClick.transform.FindChild("root/tip/enter"));
        Game.Until(() => trigger.targetTelObj.gameObject.activeSelf, 10f);
        Game.Until(() => !m.SceneEnd, 5f);
        Assert.Equal(1, trigger.trapData.isuse);
        Assert.NotNull(Game.Find("Canvas/Page_Confirm(Clone)"));   // the way to the boss is open
        Assert.Empty(Errors());
    }

    [Fact]
    public void AGuideBoardTakesATypedNoteAndShowsIt()
    {
        ExplorTrapData rec = null;
        var m = Enter(EmberCave, map: c => rec = Trap(c, 15300000, c.explorFloorEnter));
        var board = All<ExplorTrap_Guideboard>().Single();
        SetDownAt(board.transform.position);
        Assert.True(board.pageClick.gameObject.activeSelf);
        Click(board.pageClick.transform.FindChild("root/tip/enter"));
        PageConfirm.instance.GetComponentInChildren<InputField>().text = "boss";   // a note of up to 4 characters
        PageConfirm.instance.ClickYes();
        Game.Frames(2);
        Assert.Equal("boss", rec.trapParam);
        Assert.True(board.pageTalk.gameObject.activeSelf);
        Assert.Contains(board.pageTalk.GetComponentsInChildren<Text>(), t => t.text == "boss");
        Assert.Empty(Errors());
    }

    [Fact]
    public void AWarningBoardShowsItsMessageWhenTheExplorerEnters()
    {
        var m = Enter(EmberCave);
        var board = Object.FindObjectOfType<ExplorTrap_WarningBoard>();
        SetDownAt(board.transform.position);
        Assert.NotNull(board.pageTip);
        Assert.Contains(board.pageTip.GetComponentsInChildren<Text>(), t => t.text == "Lava below");
        Assert.Empty(Errors());
    }

    // ---- 8. Grave ----
    [Fact]
    public void LosingTheLastHeartLeavesTheBagInAGraveThatStandsOnThatFloorNextTime()
    {
        string data = Game.NewDataFolder();
        var m = Enter(EmberCave, data: data);
        GiveItem(27010000, 3);
        GiveItem(27040000, 2);
        GiveItem(27020000, 1);                // an egg from the shop: its Attr holds one entry
        SetDownAt(new Vector3(4, 0, 6));
        m.xinCount = 0;                       // the last heart went in the battle just lost
        m.InitFromBattleScene(2);
        Assert.Empty(Game.PlayerData.itemData);
        Assert.Equal(new[] { 27010000, 27040000, 27020000 }, Game.PlayerData.itemGraveData.Select(i => i.Id));
        Assert.Equal(1, Game.PlayerData.graveFloor);
        Assert.Equal(EmberCave, Game.PlayerData.graveExplorId);
        Assert.Equal(4f, Game.PlayerData.gravePosition[0], 1);
        Assert.Equal(2, C.explorResult);
        Yes();   // the message's ok: to the world map
        Game.Until(() => M == null, 10f);

        Enter(MossyWoods, data: data);   // another area's floor 1 has no grave
        Assert.Null(Game.Find("point_grave(Clone)"));
        m = Enter(EmberCave, data: data);
        Assert.Same(Game.Find("point_grave(Clone)"), m.graveGo);
        Assert.True((m.graveGo.transform.position - new Vector3(4, 0, 6)).magnitude < 0.05f);
        Assert.Equal(3, Game.PlayerData.itemGraveData.Count);
        Assert.Empty(Errors());
    }

    /// <summary>Grave rules: take one merges into a bag stack up to MaxNum and the rest stays; take all;
    /// move a bag item in; give one up; closing saves.</summary>
    [Fact]
    public void TheGravePanelTakesMergesUpToMaxNumMovesAndGivesUpAndSavesOnClose()
    {
        string data = Game.NewDataFolder();
        var m = Enter(EmberCave, data: data);
        GiveItem(27010000, 97);
        foreach (int id in new[] { 27000000, 27000002, 27000032, 27010001, 27020000, 27020001, 27020002, 27020003, 27020004, 27020005, 27080000 }) GiveItem(id, 1);
        Game.PlayerData.itemGraveData = new List<PLPItemData> { new PLPItemData(new List<int> { 27010000, 5 }), new PLPItemData(new List<int> { 27040000, 2 }) };
        m.PointGraveGet(null);
        Game.Frames(3);
        var panel = PanelExplor_Grave.panelobj.GetComponent<PanelExplor_Grave>();
        Assert.True(ExplorUIController.Instance.IsOpenUI);
        // A cell held down shows its item's tip until it is let go.
        Game.Play("mouse " + CityTests.PathOf(panel.graveRoot.GetChild(1)), "press", "frames 25");
        Assert.Equal(27010000, panel.dropItem.itemId);
        Assert.NotEmpty(Object.FindObjectsOfType<PageTips>());
        Game.Play("release", "frames 1");
        Assert.Empty(Object.FindObjectsOfType<PageTips>());
        panel.IconGraveClick(panel.graveRoot.GetChild(1).gameObject);
        panel.Click_PickUp();                                   // the bag is full (12): only the stack tops up
        Assert.Equal(99, Count(27010000));
        Assert.Equal(3, Game.PlayerData.itemGraveData[0].Num);
        panel.Click_PickUpAll();
        Assert.Equal(0, Count(27040000));                       // no room for the apples either
        Game.Frames(2);
        panel.IconBagClick(panel.bagRoot.GetChild(12).gameObject);  // the bonfire kit goes to the grave
        panel.Click_Mov();
        Assert.Equal(0, Count(27080000));
        panel.Click_PickUpAll();                                // now one entry fits: the last grave entry, the kit
        Assert.Equal(1, Count(27080000));
        Assert.Equal(new[] { 27010000, 27040000 }, Game.PlayerData.itemGraveData.Select(i => i.Id));
        Game.Frames(2);
        panel.IconBagClick(panel.bagRoot.GetChild(1).gameObject);
        panel.Click_GiveUp();
        Yes();
        Assert.Equal(0, Count(27010000));
        panel.ClosePanel();
        Assert.False(ExplorUIController.Instance.IsOpenUI);
        var saved = JObject.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "playerdata.txt")));
        Assert.Equal(2, ((JArray)saved["itemGraveData"]).Count);
        Assert.Empty(Errors());
    }

    // ---- 9. Road map ----
    [Fact]
    public void AMapPointsEnterOpensTheRoadMapWithTheVisitedFloors()
    {
        var m = Enter(EmberCave);
        var point = All<ExplorMapPoint>().Single();
        SetDownAt(point.transform.position + Vector3.right * 0.5f);
        Transform enter = point.transform.FindChild("enter");
        Input.mousePosition = Camera.main.WorldToScreenPoint(enter.position);
        Input.SetMouseButton(0, true); Game.Frames(1);
        Input.SetMouseButton(0, false); Game.Frames(1);
        var map = m.explorUIContoller.panelExplor_RoadMap;
        Assert.True(map.isShow && map.gameObject.activeSelf);
        Assert.True(ExplorUIController.Instance.IsOpenUI);
        Transform icon = map.floorIns.parent.FindChild("" + m.floorInfo.floorid);
        Assert.True(icon.gameObject.activeSelf && icon.FindChild("now").gameObject.activeSelf);
        Assert.False(map.floorIns.parent.FindChild("" + C.explorFloorBoss.floorid).gameObject.activeSelf);
        Assert.Single(map.allroads);                 // Cave1 -> Cave2, drawn half way
        map.ClosePanel();
        Assert.False(ExplorUIController.Instance.IsOpenUI);
        Assert.Empty(Errors());
    }

    // ---- 10. Bag ----
    [Fact]
    public void TheBagUsesAPotionOnTheSelectedPetAndSaves()
    {
        string data = Game.NewDataFolder();
        var m = Enter(EmberCave, data: data);
        GiveItem(27010000, 2);
        Pet.HpNow = 10;
        Game.Play("click Canvas/ExplorUIPanelMain(Clone)/root/roleicon", "frames 3");
        var bag = ExplorUIPanelBag.panelobj.GetComponent<ExplorUIPanelBag>();
        Assert.Same(Pet, bag.currPetdata);
        Click(bag.itemGrid.GetChild(0));
        Assert.Equal(27010000, bag.currItemdata.Id);
        Click(bag.transform.FindChild("root/Area_Bag/butuse"));
        Assert.Equal(Mathf.Min(210, Pet.HP), Pet.HpNow);
        Assert.Equal(1, Count(27010000));
        var saved = JObject.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "playerdata.txt")));
        Assert.Equal(new[] { 27010000, 1 }, saved["itemdata"][0].ToObject<int[]>());
        Assert.Empty(Errors());
    }

    /// <summary>Bag rules by item type: an egg (2) and food (4) are not used, a potion on a full pet
    /// is refused, a bonfire kit (8) places its trap, butsell drops one after the confirm, SortBag
    /// sorts, and the return scroll (27000001) leaves for the world map after its confirm.</summary>
    [Fact]
    public void BagUseFollowsTheItemType()
    {
        var m = Enter(EmberCave);
        GiveItem(27020001, 1); GiveItem(27040000, 1); GiveItem(27010000, 1); GiveItem(27080000, 1); GiveItem(27000001, 1);
        ExplorUIPanelBag.ShowPanel();
        Game.Frames(3);
        var bag = ExplorUIPanelBag.panelobj.GetComponent<ExplorUIPanelBag>();
        System.Action<int> use = slot => { bag.ItemIconClick(bag.itemGrid.GetChild(slot).gameObject); bag.UseItem(null); Game.Frames(3); };
        use(0); use(1); use(2);
        Assert.Equal(1, Count(27020001));
        Assert.Equal(1, Count(27040000));
        Assert.Equal(1, Count(27010000));   // HP already full
        use(3);
        Assert.Equal(0, Count(27080000));
        Assert.Single(All<ExplorTrap_Bonfire>());
        bag.ItemIconClick(bag.itemGrid.GetChild(0).gameObject);
        bag.DelItem(null);
        Yes();
        Game.Wait(0.4f);   // the page hides before the next one opens
        Assert.Equal(0, Count(27020001));
        bag.SortBag();
        Game.Frames(3);
        var ids = Game.PlayerData.itemData.Select(i => i.Id).ToList();
        Assert.Equal(ids.OrderBy(i => i), ids);
        bag.ItemIconClick(bag.itemGrid.GetChild(ids.IndexOf(27000001)).gameObject);
        bag.UseItem(null);
        Assert.Equal(1, Count(27000001));
        Yes();
        Assert.Equal(0, Count(27000001));
        Assert.Equal(3, C.explorResult);
        Game.Until(() => M == null, 10f);
        Assert.Empty(Errors());
    }

    // ---- 11. Leave ----
    [Fact]
    public void ReturnBigMapHealsClearsTheMapSavesAndGoesToTheWorldMap()
    {
        string data = Game.NewDataFolder();
        var m = Enter(EmberCave, data: data);
        Pet.HpNow = 1;
        C.gameSaveData.SaveData_PetBattle();   // as a battle on the floor leaves it
        m.explorUIContoller.explorUiPanelMain.ReturnBigMap(null);
        Assert.Equal(2, C.explorResult);
        Yes();
        Game.Until(() => M == null && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "AreaWorld", 15f);
        Assert.Equal(Pet.HP, Pet.HpNow);
        Assert.Empty(C.allfloor);
        Assert.Empty(C.allFloorEnemy);
        Assert.Equal("[]", File.ReadAllText(Path.Combine(Game.SaveFolder(data), "plpfloors.txt")));
        Assert.Equal(Pet.HP, (float)JArray.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "petsbattle.txt")))[0]["HpNow"]);
        Assert.Empty(Errors());
    }

    // ---- rules the jobs rest on ----
    /// <summary>Groups are rolled one per density block of this floor, from this floor's lists; the
    /// weather's SpawnEffect scales the draw (Rain: Puddlefin x2) without changing the area's table.</summary>
    [Fact]
    public void EnemyGroupRollsFollowDensityAndWeather()
    {
        var m = Enter(MossyWoods);
        var tiles = m.explorEnemyPoints.Where(p => p.pointtype != 1).Select(p => PLPTools.str2int(p.thisIndex)).ToList();
        Assert.Contains(new[] { 8, 9, 10 }, d => tiles.Select(t => (t[0] / d) * 100 + t[2] / d).Distinct().Count() == tiles.Count);
        var area = C.pLPExploAreaData;
        var rain = PLPVersionContainer.Instance.GetWeatherDataById(36000002);
        int puddle = 0;
        for (int i = 0; i < 3000; i++) if (area.EnemyList[PLPTools.CreateEnemyRandomIndex(1, area.EnemyList, rain)].enemyId == 12200001) puddle++;
        Assert.All(area.EnemyList.Where(e => e.enemyId == 12200001), e => Assert.Equal(20f, e.bornRate));
        Assert.InRange(puddle / 3000f, 0.28f, 0.39f);    // 40 of 120, against 20 of 100 in sunshine
        // Every draw for a floor's scene lands on that scene's entries, the last of them included.
        for (int i = 0; i < 3000; i++)
        {
            Assert.Equal(3, area.EnemyList[PLPTools.CreateEnemyRandomIndex(3, area.EnemyList)].sceneIndex);
            Assert.Equal(3, area.EnemyList[PLPTools.CreateEnemyRandomIndex(3, area.EnemyList, rain)].sceneIndex);
        }
        Assert.Empty(Errors());
    }
}
