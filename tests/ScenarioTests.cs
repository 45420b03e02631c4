// Story scenarios, played through the player program on the scene table's scenes: the
// city's opening rows, the shipped episodes in the city and Ember Cave, and the rules of the
// conditions, the open rows and the function codes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts its own game through Game.Boot, which resets the engine and the game's static
/// fields, so the tests share no game state. Tests that boot more than once drop the earlier game;
/// the later asserts read the objects of the new one.
/// </summary>
public class ScenarioTests
{
    /// <summary>
    /// The cloned NPC dialog panel. G is its grid of option buttons, whose children are named by
    /// option index, so G + "/0" is the first option.
    /// </summary>
    const string D = "Canvas/PanelCity_NPCDialog(Clone)";
    const string G = D + "/root/page1/mask/scroll/grid";
    const int City = 14900001;
    /// <summary>The click tip of the first NPC that the unit came by.</summary>
    const string Tip = "Canvas/UITemp/Page_ClickTip(Clone)[0]/root/tip/enter";

    /// <summary>
    /// Both accessors read the singleton anew on every use, so after a second Boot they give the
    /// new game's instances and not those of the game before.
    /// </summary>
    static PLPScenarioContainer Container { get { return PLPScenarioContainer.Instance; } }
    static PanelCity_NPCDialog Dialog { get { return PanelCity_NPCDialog.Instance; } }
    static string Say(string path) { return Game.Find(path).GetComponent<Text>().text; }
    /// <summary>
    /// Sends HideClick to the dialog with the option button's path, then waits half a second so
    /// that the chained row, panel or reward it leads to is in place before the next assert.
    /// </summary>
    static void Choose(int option) { Game.Play("send " + D + " HideClick " + G + "/" + option, "wait 0.5"); }

    /// <summary>A new game whose saved story has these indexes completed, started again.</summary>
    internal static string BootAfter(params int[] done)
    {
        // The first boot gives a fresh data folder; the indexes are then written into its save.
        string data = Game.Boot();
        // AddRange appends, so indexes already in the fresh save stay and none are removed.
        Game.PlayerData.completeScenario.AddRange(done);
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        // Booting again on the same folder loads the saved story, so the city's open rows are
        // worked out from it, as they are for a player coming back.
        return Game.Boot("AreaCity", data);
    }

    /// <summary>Adds a row to the loaded table, as the shipped table would hold it.</summary>
    static PLPScenarioData Row(int talkId, int pre, int index, string condition, string talk, string options = "", string functions = "")
    {
        // Speaker and icon are fixed; only the ids, condition, talk, options and function codes
        // vary from row to row.
        var row = new PLPScenarioData(new PLPScenarioDataEntity { TalkId = talkId, IndexPre = pre, Index = index, NPCIcon = "", Condition = condition, NpcName = "Baker", Talk = talk, Options = options, Functions = functions });
        PLPGameContainer.Instance.versionContainer.PLPScenarioData.Add(row);
        // The refresh works out the open rows again, so the new row is judged along with the
        // shipped ones.
        Container.ReFreshScenario();
        return row;
    }

    static List<int> SavedStory(string data)
    {
        // Reads the save file on disk and not the list in memory, so an assert on it shows the
        // completion was written out.
        var save = JObject.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "playerdata.txt")));
        return save["completeScenario"].Select(t => (int)t).ToList();
    }

    // ---- jobs ----

    [Fact]
    public void EnteringTheCityStartsTheOpenRowOfItsCondition()
    {
        Game.Boot();
        // A fresh game has the city's opening row running and its dialog up as soon as Boot
        // returns.
        Assert.Equal(12100001, Container.runingScenario.TalkId);
        Assert.True(Dialog.showing);
        // The open rows in the order the container lists them: the opening row and the breeder's
        // menu row.
        Assert.Equal(new[] { 12100001, 12100900 }, Container.currentScenario.Select(r => r.TalkId));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void DialogShowsSpeakerTextAndOptionsAndChainsOnTheChosenOne()
    {
        Game.Boot();
        Assert.Equal("Elder", Say(D + "/root/name"));
        Assert.Equal("Welcome to Maple Town, young tamer!", Say(D + "/root/page1/Text"));
        Assert.Equal("Hello!", Say(G + "/0/Text"));
        Assert.Equal("Not now", Say(G + "/1/Text"));
        Choose(0);
        Assert.Equal("Your partner looks strong. Explore the woods west of town.", Say(D + "/root/page1/Text"));
        Assert.Equal("Thanks", Say(G + "/0/Text"));
        // The chained row has a single option, so the second button is hidden and not just left
        // empty.
        Assert.False(Dialog.butGrid.FindChild("1").gameObject.activeSelf);
        Assert.True(Dialog.showing);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ScriptRowsOpenTheirPanelAndGiveTheirReward()
    {
        // With index 1 completed, the city opens on the shopkeeper's row; option 1 runs its
        // script, which opens the item shop.
        BootAfter(1);
        Assert.Equal("Shopkeeper", Say(D + "/root/name"));
        Choose(1);
        Assert.Equal("Item Shop", Say("Canvas/MainCityUIPanelShop(Clone)/root/itemshop/shopname"));
        // The row's script component has been taken off the scenario player once its panel is
        // open.
        Assert.Null(Container.scenarioPlayer.GetComponent<PLPScenarioScript121000041>());

        // A second BootAfter starts another game, so the pet count is read from this one before
        // the choice.
        string data = BootAfter(1, 2);
        int pets = Game.PlayerData.petsStorage.Count;
        Choose(0);
        // Added to the half second of Choose, so the reward and the save have a full second.
        Game.Wait(0.5f);
        Assert.Equal(pets + 1, Game.PlayerData.petsStorage.Count);
        // The gift is one of two pets, so only that the newest stored pet has one of the two ids
        // is checked.
        Assert.Contains(Game.PlayerData.petsStorage.Last().Id, new[] { 12300002, 12400003 });
        Assert.Contains(3, SavedStory(data));
        Assert.Null(Container.scenarioPlayer.GetComponent<PLPScenarioScript12100720>());
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void CompletionIsSavedAndASecondStartGoesOnFromIt()
    {
        // Three choices through the opening chain complete indexes 0 and 1; the next open row is
        // then the shopkeeper's.
        string data = Game.Boot();
        Choose(0);
        Choose(0);
        Choose(0);
        Assert.Equal(new[] { 0, 1 }, SavedStory(data));
        Assert.Equal(new[] { 12100011, 12100900 }, Container.currentScenario.Select(r => r.TalkId));

        // Booting again on the same folder resumes from the saved story, not from the opening.
        Game.Boot("AreaCity", data);
        Assert.Equal(12100011, Container.runingScenario.TalkId);
        Assert.Equal("Shopkeeper", Say(D + "/root/name"));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ClickingANpcWithAChatBubbleStartsItsTalkInTheTimeWindow()
    {
        Game.Boot();
        CityNPCController npc = Game.Find("NPC_10000024").GetComponent<CityNPCController>();
        // The bubble comes and goes on the NPC's own timer, so the wait is bounded by its TalkTime
        // plus one second.
        Game.Until(() => npc.pageTalk.gameObject.activeSelf, npc.TalkTime + 1f);
        Assert.Contains(npc.pageTalk.GetComponent<Text>().text, npc.talk);
        // The bubble follows the NPC's UI child, so it stays over the NPC as it moves.
        Assert.Same(npc.transform.FindChild("UI"), npc.pageTalk.transform.FindChild("root").GetComponent<UIFollowPos>().target);
        Assert.False(npc.pageClick.gameObject.activeSelf);

        // Coming near the NPC swaps the bubble for its click tip; Tip points at the first click
        // tip clone.
        Game.Play("walk NPC_10000024", "wait 0.2");
        Assert.True(npc.pageClick.gameObject.activeSelf);
        Assert.False(npc.pageTalk.gameObject.activeSelf);
        Game.Play("click " + Tip, "wait 0.5");
        Assert.Equal(12100900, Container.runingScenario.TalkId);
        Assert.Equal("What can I do for you?", Say(D + "/root/page1/Text"));
        Assert.Equal("Breeder", Say(D + "/root/name"));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void GuideMarkerShowsACaptionAndArrivingCompletesTheEpisode()
    {
        Game.Boot();
        // A row with no condition, started directly; its text opens with the {s} mark and a
        // caption line.
        PLPScenarioData row = Row(12101011, 0, 902, "", "{s}\nWalk to the marker.");
        Container.ScenarioStart(row);
        Game.Wait(0.5f);
        // The follow camera: the city camera looks at it until it goes.
        PLPCameraControlS camera = CitySceneManager.Instance.cityCameraController;
        // The unit's transform, read before the episode moves the camera, to show the camera comes
        // back to it.
        Transform before = CitySceneManager.Instance.unit.transform;
        GameObject cam = GameObject.Find("camerafllow(Clone)");
        Assert.Same(cam.transform, camera.targetObj);
        // After 2.5 seconds the follow object is gone and the camera looks at the unit again.
        Game.Wait(2.5f);
        Assert.Same(before, camera.targetObj);
        CityUnitController unit = CitySceneManager.Instance.unit;
        Assert.Contains("Walk", Page_ScenarioTip.pageObj.FindChild("bg/Text").GetComponent<Text>().text);

        FX_Guide_Trigger marker = UnityEngine.Object.FindObjectOfType<FX_Guide_Trigger>();
        // The marker reports to the scenario player's object, which is how arriving reaches the
        // running episode.
        Assert.Same(Container.scenarioPlayer.gameObject, marker.scriptObj);
        // Moving the unit onto the marker stands in for walking there; 0.2 seconds let the trigger
        // fire.
        unit.transform.position = marker.transform.position;
        Game.Wait(0.2f);
        Assert.Contains(902, Game.PlayerData.completeScenario);
        Assert.Null(Page_ScenarioTip.pageObj);
        // Unity's equality on a destroyed object is true against null, while Assert.Null would see
        // the C# reference, which is still set.
        Assert.True(marker == null);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TheCityBattleEpisodeOpensWithItsTalk()
    {
        BootAfter(1, 2, 3);
        Assert.Equal("Wild pets broke into town! Drive them off!", Say(D + "/root/page1/Text"));
    }

    // ---- rules ----

    [Fact]
    public void EachConditionTypeChecksItsTrigger()
    {
        Game.Boot();
        PLPScenarioContainer c = Container;
        PLPTaskData task = PLPGameContainer.Instance.plpTaskData[0];
        // State 0 keeps the task-complete rows from matching until the task is marked done further
        // down.
        task.State = 0;
        // A row of each type a trigger raises; the trigger with another argument raises none.
        Row(99000001, 0, 901, "1,10000099,9999-01-01 00:00:00,9999-01-01 23:59:59", "Hello.");
        Row(99000002, 0, 902, "1,10000098,9999-01-01 12:00:00,9999-01-01 13:00:00", "Noon only.");
        Row(99000003, 0, 903, "4,14000001,2", "Entered.");
        Row(99000004, 0, 904, "3,14000001,12300002", "Beaten.");
        Row(99000005, 0, 905, "7,14000001,12100001", "Met.");
        Row(99000006, 0, 906, "8,12300024", "Led.");
        Row(99000007, 0, 907, "9," + task.Id, "Task done!");
        Row(99000008, 0, 908, "8,12300002;9," + task.Id, "Mixed.");
        // Every trigger call from here to the second StartBattlePlayerPet misses, so the running
        // row must still be this one.
        PLPScenarioData before = c.runingScenario;
        c.ScenarioCondition_ClickNpc(10000098);   // outside its hours
        // Floor 1 misses row 903's "4,14000001,2"; floor 2 raises it below.
        c.ScenarioCondition_EnterExplor(14000001, 1);
        c.ScenarioCondition_OutBattle(14000001, new List<int> { 12100001 });
        // Region 14000002 misses row 905, whose region is 14000001.
        c.ScenarioCondition_StartBattle(14000002, new List<int> { 12100001 });
        c.ScenarioCondition_StartBattlePlayerPet(new List<int> { 12300002 });
        c.ScenarioCondition_TaskComplete();
        task.State = 1;
        c.ScenarioCondition_StartBattlePlayerPet(new List<int> { 12300002 });   // the mixed row needs every condition of type 8
        Assert.Same(before, c.runingScenario);
        // Runs a trigger and gives the TalkId then running; each matching trigger starts its row
        // in place of the running one.
        Func<Action, int> raised = trigger => { trigger(); return c.runingScenario.TalkId; };
        Assert.Equal(99000001, raised(() => c.ScenarioCondition_ClickNpc(10000099)));
        Assert.Equal(99000003, raised(() => c.ScenarioCondition_EnterExplor(14000001, 2)));
        Assert.Equal(99000004, raised(() => c.ScenarioCondition_OutBattle(14000001, new List<int> { 12300002 })));
        Assert.Equal(99000005, raised(() => c.ScenarioCondition_StartBattle(14000001, new List<int> { 12100001 })));
        Assert.Equal(99000006, raised(() => c.ScenarioCondition_StartBattlePlayerPet(new List<int> { 12300024 })));
        Assert.Equal(99000007, raised(c.ScenarioCondition_TaskComplete));
        // No trigger sets a pet or an amount: types 5 and 6 are judged from what is set.
        Func<string, bool> judge = s => c.ScenarioCondition_Judge(s.Split(',').ToList());
        // ClearCondition empties what earlier triggers set, then the NPC, pet and amount are set
        // by hand.
        c.ClearCondition(); c.npcId = 10000099; c.petId = 12300024; c.petAmount = 3;
        // Type 6 holds at the set amount and below it: with 3 set, 3 and 2 pass and 4 fails, and a
        // different NPC fails too.
        Assert.True(judge("5,10000099,12300024") && judge("6,10000099,3") && judge("6,10000099,2"));
        Assert.False(judge("5,10000099,12300002") || judge("5,10000098,12300024") || judge("6,10000099,4") || judge("6,10000098,3"));
        // A type code outside the handled ones is judged false.
        Assert.False(judge("0,1"));
    }

    [Fact]
    public void OpenRowsAreThoseWithACompletedIndexPreAndAnOpenIndex()
    {
        Game.Boot();
        // The list is replaced outright, and the refresh recomputes the open rows from it.
        Game.PlayerData.completeScenario = new List<int> { 0, 1, 2 };
        Container.ReFreshScenario();
        // 12100021 is open (IndexPre 2, Index 3); its chained row 12100720 has no condition. The
        // breeder's menu (Index -1) is never completed, so it stays open.
        Assert.Equal(new[] { 12100021, 12100900 }, Container.currentScenario.Select(r => r.TalkId));
        Game.PlayerData.completeScenario = new List<int> { 0, 1, 2, 3 };
        Container.ReFreshScenario();
        // After the gift both the city battle and the first exploration episode are open.
        Assert.Equal(new[] { 12100713, 12100900, 12100007 }, Container.currentScenario.Select(r => r.TalkId));
        // Negative indexes are never recorded.
        Container.ScenarioStart(Row(99000004, 4, -1, "4,1,1", "Again and again."));
        Container.ScenarioComplete();
        Assert.DoesNotContain(-1, Game.PlayerData.completeScenario);
    }

    [Fact]
    public void EachFunctionCodeDoesItsPart()
    {
        Game.Boot();
        // Five options, with one function group per option split by semicolons: option 0 is
        // "1,99000011", 1 is "2", 2 is "7,121000043", 3 is "8" and 4 is "3".
        Row(99000010, 0, 910, "", "Pick one.", "a,b,c,d,e", "1,99000011;2;7,121000043;8;3");
        // Shares Index 910 with the first row, so the chained row does not complete a different
        // index.
        Row(99000011, 0, 910, "", "Chained, no options.", "", "2");
        PLPScenarioContainer c = Container;
        // Starts the five-option row anew for each case, since each case ends or replaces the
        // talk.
        Action open = () => { c.ScenarioStart(c.GetScenarioDataById(99000010)); Game.Wait(0.2f); };
        // Sends Click_Scenar, not HideClick as Choose does: this path keeps the dialog open when a
        // function does not end it.
        Action<int> press = i => Game.Play("send " + D + " Click_Scenar " + G + "/" + i, "wait 0.2");

        open(); Choose(0);                       // 1: chains to another row, shown on page2 alone
        Assert.Equal(99000011, c.runingScenario.TalkId);
        Assert.Equal("Chained, no options.", Say(D + "/root/page2/Text"));
        Assert.False(Dialog.page1.gameObject.activeSelf);
        Assert.True(Dialog.showing);
        Game.Play("click " + D + "/root/click", "wait 0.2");   // a row without options: a tap is option 0
        Assert.False(Dialog.showing);

        // Option 4 runs code 3, so the row and the dialog stay as they were.
        open(); press(4);                        // 3 (like 4 and 5): nothing
        Assert.True(Dialog.showing);
        Assert.Equal(99000010, c.runingScenario.TalkId);
        press(1);                                // 2: ends the talk
        Assert.False(Dialog.showing);

        open(); Choose(2);                       // 7: runs its script (121000043 opens the storage panel)
        Assert.NotNull(CityUIController.Instance.panelPublic_StorageOperate);
        // Running a script by code 7 does not complete the row's index.
        Assert.DoesNotContain(910, Game.PlayerData.completeScenario);

        open(); Choose(3);                       // 8: completes the scenario
        Assert.Contains(910, Game.PlayerData.completeScenario);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TheShippedStoryGoesOnFromTheCityBattleThroughTheBreederAndTheRanch()
    {
        const string H = "Canvas/PanelCity_Hatch(Clone)";
        // With indexes 1 to 4 done, the city opens on the talk that sends the player to the
        // breeder.
        string data = BootAfter(1, 2, 3, 4);
        Assert.Equal("The breeder by the well hatches eggs. Go and talk to her.", Say(D + "/root/page1/Text"));
        Choose(0);
        Game.PlayerData.AddItem(new PLPItemData(new List<int> { 27020001, 1, 12300002, 1 }));   // an egg as a capture saves it
        // This item goes through the game container's AddItem, not the player data's.
        PLPGameContainer.Instance.AddItem(27050006, 1);
        Game.Play("wait 3", "walk NPC_10000024", "wait 0.5", "click " + Tip, "wait 0.5");
        Assert.Equal("Let me show you how to hatch an egg.", Say(D + "/root/page1/Text"));
        Choose(0);
        // The hatch panel's steps in order: pick the egg and confirm, pick it again and speed it
        // up, then pick it up once hatched.
        Game.Play("click " + H + "/itemIns(Clone)", "send " + H + " Tip_Confim_OK", "wait 0.5",
            "click " + H + "/itemIns(Clone)", "send " + H + " Tip_Speed_OK", "wait 0.2",
            "click " + H + "/itemIns(Clone)", "wait 0.2", "send " + H + " PickUpEgg", "wait 1.5");
        Assert.Equal("It hatched! Take good care of it.", Say(D + "/root/page1/Text"));
        // The hatch episode's script is gone from the scenario player once the egg has hatched.
        Assert.Null(Container.scenarioPlayer.GetComponent<PLPScenarioScript12100111>());
        Assert.Contains(5, SavedStory(data));
        Choose(0);

        Game.Boot("AreaCity", data);
        // From the breeder, whose tip only plays its hide clip, to the rancher's tip after it.
        Game.Play("walk NPC_10000023", "wait 0.5", "click " + Tip.Replace("[0]", "[1]"), "wait 0.5");
        // The rancher's menu row, whose first option opens the storage panel.
        Assert.Equal("宠物牧场", Say(G + "/0/Text"));
        Choose(0);
        var storage = UnityEngine.Object.FindObjectOfType<PanelPublic_StorageOperate>();
        // Picks the second pet in the storage grid, moves it to the battle team and closes the
        // panel, which leads into the team talk.
        Game.Play("click Canvas/PanelPublic_StorageOperate(Clone)/root/Area_Pet/mask/grid/1", "wait 0.2",
            "send Canvas/PanelPublic_StorageOperate(Clone) SetPet2Battle", "wait 0.2",
            "send Canvas/PanelPublic_StorageOperate(Clone) ClosePanel", "wait 1.5");
        Assert.Equal("Two pets make a team. The cave west of town is open to you now.", Say(D + "/root/page1/Text"));
        Choose(0);
        Game.Wait(2.5f);
        Assert.Contains(6, SavedStory(data));

        Game.Boot("AreaCity", data);
        Game.Wait(3f);
        // On the third boot the next episode shows its guide caption at once; only the start of
        // the text is compared.
        Assert.StartsWith("Walk to the m", Page_ScenarioTip.pageObj.FindChild("bg/Text").GetComponent<Text>().text);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TheGateMarkerIsReachedOnFootAndTheTrainingEpisodeFollowsTheRanchTabsAndPicksThePetToTrain()
    {
        const string S = "Canvas/PanelPublic_StorageOperate(Clone)";
        // Indexes 1 to 7 done, so the gate marker episode is the one running.
        string data = BootAfter(1, 2, 3, 4, 5, 6, 7);
        PLPPetData pet = new PLPPetData();   // an Emberkit from the cave's capture, levelled up
        pet.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12100001), 3);
        // PoteAdd is set by hand so the pet counts as levelled up for the training episode.
        pet.PoteAdd = 4;
        Game.PlayerData.AddPetData(pet);
        // The save shows the marker was reached by walking to it, not by moving the unit there.
        Game.Play("wait 3", "walk Guide_MoveTarget(Clone) 30", "wait 1");   // 12102111's marker at (68, 113.5)
        Assert.Contains(8, SavedStory(data));

        // 12102212 at the rancher: the gift's tip is tapped away, then the storage panel's tabs in turn.
        Func<string> tip = () => Page_ScenarioTip.pageObj.FindChild("bg/Text").GetComponent<Text>().text.Replace("\n", "");
        Game.Play("walk NPC_10000023 30", "wait 0.5", "click " + Tip, "wait 2", "mouse NPC_10000023", "press", "release", "wait 1");
        Assert.Equal("Open the pet data.", tip());
        Game.Play("send " + S + " ClickChange", "wait 0.5");
        Assert.Equal("Now the second page.", tip());
        Game.Play("send " + S + " ClickChange", "wait 0.5");
        Assert.Equal("Training starts from here.", tip());
        // The panel's current pet is the very object added above, not a copy of it.
        Assert.Same(pet, CityUIController.Instance.panelPublic_StorageOperate.currPetData);
        Assert.Equal(pet.Nature, Game.PlayerData.petsStorage.Last().Nature);   // the partner given, of the trainee's nature
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TheShippedFirstExplorationWakesGivesBallsGuidesTeachesTheBattleAndGoesHome()
    {
        const string R = "battleSceneContainer/BattleCanvas/PanelBattle_SelectRoleInfo(Clone)";
        string data = BootAfter(1, 2, 3);
        // Fixes Unity's random sequence before the cave is entered, so random draws after it
        // repeat from run to run.
        UnityEngine.Random.InitState(7);
        // City teleport, confirmed, then the world map's region 14000003 and its go button, each
        // with time to load.
        Game.Play("send CitySceneManager Teleport", "send Canvas/Page_Confirm(Clone) ClickYes", "wait 6",
            "send WorldSceneManager ShowRegionInfo 14000003", "send Canvas/PanelWorld_UIMain(Clone) ClickGotoYes", "wait 8",
            "press", "wait 1", "release", "wait 3");
        Assert.Equal("Wake up, sleepyhead!", Say(D + "/root/page1/Text"));
        Choose(0);
        Game.Wait(1.5f);
        Choose(0);
        Game.Wait(1f);
        // After the wake-up talk the bag holds 5 of item 27000000.
        Assert.Equal(5, Game.PlayerData.itemData.Single(i => i.Id == 27000000).Num);
        Choose(0);
        Game.Wait(4f);
        // The guide marker stands at (62, 71), on the ledge at the end of the floor's trail.
        Walk("walk Guide_MoveTarget(Clone) 30", "wait 4");
        Assert.Equal("A wild pet! Walk into it to fight.", Say(D + "/root/page1/Text"));
        Choose(0);
        // The first enemy of the first enemy point, the one the guide talk points at.
        ExplorEnemyController enemy = ExplorSceneManager.Instance.explorEnemyPoints[0].explorEnemyControllers[0];
        Game.Play("walk Field/grass_field_grass_01 (3,70) 30", "walk Field/grass_field_grass_01 (3,15) 30", "walk " + enemy.name + " 20", "wait 5");   // back down the trail
        BattleSceneManager b = BattleSceneManager.Instance;
        // Drags the pet onto field0_1 to place it, presses the start button, then taps twice to
        // pass the opening pages.
        Game.Play("mouse " + b.battleUnitsPlayer[0].name, "press", "mouse battleSceneContainer/BattleScene/BattleField/field0_1", "frames 5", "release", "wait 1",
            "mouse battleSceneContainer/BattleCanvas/PanelBattle_StartMenu(Clone)/Camera/button", "press", "release", "wait 3", "press", "release", "wait 3");
        BattleUnitController pet = b.battleUnitsPlayer[0], foe = b.battleUnits.Last(u => u.tag == "Enemy");
        Func<string> tip = () => Page_ScenarioTip.pageObj.FindChild("bg/Text").GetComponent<Text>().text;
        // Waits, up to a minute, until it is the pet's turn and the pet is ready to act.
        Action round = () => Game.Until(() => b.actionUnit == pet && pet.sta == BattleUnitStatus.Ready, 60f);
        Assert.StartsWith("Move your pet", tip());
        round();
        Game.Play("mouse battleSceneContainer/BattleScene/BattleField/field1_1", "press", "release", "wait 2");
        Assert.StartsWith("Skip the turn", tip());
        Game.Play("send " + R + " Skip " + R + "/root/skill/skip");
        // Skipping must hand the turn on before the next round can be waited for.
        Game.Until(() => b.actionUnit != pet, 10f);
        round();
        // A free field cell one step from the foe along a row or a column, for example X+1 with
        // the same Y.
        BattleFieldFrag next = b.battleField.field.Cast<BattleFieldFrag>().First(f => f.objs.Count == 0 && Mathf.Abs(f.X - foe.battleUnitfragBase.X) + Mathf.Abs(f.Y - foe.battleUnitfragBase.Y) == 1);
        Game.Play("mouse battleSceneContainer/BattleScene/BattleField/field" + next.X + "_" + next.Y, "press", "release", "wait 2");
        Assert.Equal("Attack!", tip());
        Game.Play("click " + R + "/root/skill/skill0", "wait 0.5");
        Assert.StartsWith("Pick the enem", tip());
        Game.Play("mouse " + foe.name, "press", "release");
        // Attacks until the foe is at 40% of its HP or less, with at most 20 rounds.
        for (int i = 0; i < 20 && foe.HPnow / foe.HPMax > 0.4f; i++)
        {
            round();
            Game.Play("click " + R + "/root/skill/skill0", "mouse " + foe.name, "press", "release", "wait 1");
        }
        round();
        Assert.Equal("Throw a ball.", tip());
        Game.Play("send " + R + " CaptureStart", "mouse " + foe.name, "press", "release", "wait 3");
        Assert.Equal(5, Game.PlayerData.itemData.Single(i => i.Id == 27000000).Num);   // one thrown, one given
        Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_BattleResult(Clone) ClickBack2Explor", "wait 3");
        Assert.Equal("You caught it! Let us go home.", Say(D + "/root/page1/Text"));
        Choose(0);
        Game.Wait(4f);
        // Its marker too stands on the ledge, at the end of the trail.
        Walk("walk Guide_MoveTarget(Clone) 30", "wait 8");
        // Index 20 saved and the city loaded again show the trip home ended the episode.
        Assert.Contains(20, SavedStory(data));
        Assert.NotNull(CitySceneManager.Instance);
        Assert.Empty(Game.Errors());
    }

    /// <summary>Walks Cave1's trail (north along x 3, east along z 70), then plays the lines.</summary>
    static void Walk(params string[] then)
    {
        // Two legs along the trail in order; walking straight at the target would not follow the
        // floor's path.
        Game.Play("walk Field/grass_field_grass_01 (3,15) 20", "walk Field/grass_field_grass_01 (3,70) 30");
        Game.Play(then);
    }

    /// <summary>Ember Cave entered from the city by the world map, after these story indexes.</summary>
    static void EnterEmberCaveAfter(params int[] done)
    {
        // Reuses BootAfter, so each call starts a whole new game on a fresh folder.
        BootAfter(done);
        UnityEngine.Random.InitState(7);
        Game.Play("send CitySceneManager Teleport", "send Canvas/Page_Confirm(Clone) ClickYes", "wait 6",
            "send WorldSceneManager ShowRegionInfo 14000003", "send Canvas/PanelWorld_UIMain(Clone) ClickGotoYes", "wait 8");
    }

    /// <summary>
    /// The type of each script component on the scenario player, to tell which episodes are
    /// running.
    /// </summary>
    static Type[] Running() { return Container.scenarioPlayer.GetComponents<PLPScenarioScriptBase>().Select(c => c.GetType()).ToArray(); }

    [Fact]
    public void LaterCaveEpisodesRunOnTheirFloorAndBattleAndWaitForWhatTheirCodeReads()
    {
        // Floor 1 after the team episode: a pick-up ends, the move clip plays, the hunger talk follows.
        EnterEmberCaveAfter(1, 2, 3, 20, 21);
        Assert.Contains(typeof(PLPScenarioScript12100611), Running());
        // Picking up the item ends the floor, which starts the episode's move clip.
        Game.Play("wait 4", "walk ExplorTrap_PickUp(Clone) 20", "wait 0.5", "click Canvas/UITemp/Page_ClickTip(Clone)/root/tip/enter", "wait 5");
        Assert.True(ExplorSceneManager.Instance.SceneEnd);
        Assert.NotNull(GameObject.Find("Obj_Scenario_12100611_moveRoleAni1"));
        Game.Wait(5f);
        Assert.Equal("That looked tasty. How hungry is your pet?", Say(D + "/root/page1/Text"));
        Choose(0);
        Assert.Contains(typeof(PLPScenarioScript12100614), Running());

        // The task report episode leaves at once while its task is not done, and stays open.
        EnterEmberCaveAfter(1, 2, 3, 20, 21, 22);
        // Two frames are enough for the report episode to check its task and leave.
        Game.Frames(2);
        Assert.DoesNotContain(typeof(PLPScenarioScript12102011), Running());
        // The logged line shows the episode left because of its task, not for some other reason.
        Assert.Contains(Game.Log, l => l.Contains("还差几个"));
        Assert.Contains(Container.currentScenario, r => r.TalkId == 12102011);

        // The team episode starts on floor 2, not on floor 1; a battle with Mossback in the team
        // starts the skill episode.
        EnterEmberCaveAfter(1, 2, 3, 20);
        PLPPetData moss = new PLPPetData();
        moss.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12300002), 5);
        Game.PlayerData.petsBattle.Add(moss);
        List<int> team = Game.PlayerData.teamBattle[Game.PlayerData.teamIndex];
        // The first empty slot, marked -1, of the current team is pointed at the new pet's index
        // in the battle list.
        team[team.IndexOf(-1)] = Game.PlayerData.petsBattle.IndexOf(moss);
        // On floor 1 the team episode has not started yet.
        Assert.DoesNotContain(typeof(PLPScenarioScript12100311), Running());
        Game.Play("walk Misc/Point_Teleport_2 20", "wait 8");
        Assert.Equal(2, ExplorSceneManager.Instance.floorInfo.sceneIndex);
        Assert.Contains(typeof(PLPScenarioScript12100311), Running());
        // Waits until the floor has run past 3.5 seconds and iswudi is off, so touching the enemy
        // starts a battle.
        Game.Until(() => ExplorSceneManager.Instance.explorTimer > 3.5f && !ExplorSceneManager.Instance.explorUnit.iswudi, 10f);
        // Puts the unit just above the enemy to start the battle without walking there.
        ExplorSceneManager.Instance.explorUnit.transform.position = ExplorSceneManager.Instance.explorEnemyPoints[0].explorEnemyControllers[0].transform.position + Vector3.up * 0.6f;
        Game.Wait(6f);
        Game.Play("mouse battleSceneContainer/BattleCanvas/PanelBattle_StartMenu(Clone)/Camera/button", "press", "release", "wait 3");
        Assert.Contains(typeof(PLPScenarioScript12100205), Running());
        // The skill episode starts its battle with bactionRate at zero.
        Assert.Equal(0f, BattleSceneManager.Instance.bactionRate);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void GuideScriptsWithoutTheirNpcRemoveOnlyThemselves()
    {
        Game.Boot();
        // Destroy takes effect at the end of the frame, so one frame is ticked before any episode
        // starts.
        foreach (CityNPCController npc in UnityEngine.Object.FindObjectsOfType<CityNPCController>()) UnityEngine.Object.Destroy(npc.gameObject);
        Game.Frames(1);
        foreach (int id in new[] { 12100111, 12100211 })
        {
            // Each row takes the script's id as its TalkId, so starting it adds the guide script
            // of that id.
            Container.ScenarioStart(Row(id, 0, 920, "", "{s}"));
            Game.Frames(3);
            // Reports which id took the player down, since the loop runs more than one.
            Assert.True(Container.scenarioPlayer != null, id + " destroyed the scenario player");
            // The script itself must be gone, while the player that held it stays.
            Assert.Null(Container.scenarioPlayer.GetComponent(Types.GetType("PLPScenarioScript" + id, "Assembly-CSharp")));
        }
        Assert.Empty(Game.Errors());
    }
}
