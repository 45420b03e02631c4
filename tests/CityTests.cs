// The city hub and the shared panels, opened as the city HUD and the NPC dialog's buttons
// open them, played through the player's script lines.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Boots the game and exercises the city hub's panels through script commands (send, click, key,
/// touch, mouse, wait). It then checks the live player data, the on-screen text and the JSON save
/// files. Helpers resolve UI paths, wait for the unit to land, add pets through cheat keys and call
/// panel methods by name on the open panel's instance. Every test starts from Game.Boot, and its
/// returned save folder lets a test read the written files or boot again from them to see that a
/// change survived a restart.
/// </summary>
public class CityTests
{
    const string Hud = "Canvas/PanelCity_Main(Clone)/root/";
    const string Dialog = "Canvas/PanelCity_NPCDialog(Clone)";
    const string Shop = "Canvas/MainCityUIPanelShop(Clone)/root/";
    /// <summary>
    /// Goods addresses the first cloned good row and its parent holds all the rows; the tests
    /// append an index such as [1] to reach another row of the same name.
    /// </summary>
    const string Goods = Shop + "itemshop/goodarea/area/area/goodarea/goodtemp(Clone)";
    const string Hatch = "Canvas/PanelCity_Hatch(Clone)";

    /// <summary>
    /// A property, so it reads Game.PlayerData anew on each use, and tests that boot again see
    /// whatever that holds after the new boot.
    /// </summary>
    static PLPPlayerData P { get { return Game.PlayerData; } }
    static string Text(string path) { return Game.Find(path).GetComponent<Text>().text; }
    /// <summary>
    /// Parses a save file from the boot's data folder, so assertions check what was written to disk
    /// and not just what is in memory.
    /// </summary>
    static JToken Saved(string data, string file) { return JToken.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), file))); }

    /// <summary>The unit, landed on the city scene's ground, which its ground sensor reports.</summary>
    static CityUnitController Ground()
    {
        CityUnitController unit = CitySceneManager.Instance.unit;
        // The 0.3 second wait lets the unit settle first; the jump and walk tests measure from
        // this grounded position.
        Game.Wait(0.3f);
        Assert.NotNull(unit.fragNow);
        return unit;
    }

    /// <summary>Stored pets from the cheat keys (Left Shift + 1..n).</summary>
    static void CheatPets(int n)
    {
        // One pet per key press, and the tests rely on distinct keys giving distinct kinds; the
        // short wait lets the additions land before storage is read.
        for (int i = 1; i <= n; i++) Game.Play("key LeftShift+Alpha" + i);
        Game.Wait(0.2f);
    }

    [Fact]
    public void HudShowsTheCityAndItsButtonsOpenThePanels_AndTheUnitJumps()
    {
        string data = Game.Boot();
        Assert.Equal("Maple Town", Text(Hud + "areaname"));
        // 300 is the starting gold that the shop and task tests also count from.
        Assert.Equal("300", Text(Hud + "goldnum"));
        Assert.Equal(PLPGameContainer.Instance.GetCurrentTime().ToString("HH:mm"), Text(Hud + "time"));
        Assert.Equal("Lv1", Text(Hud + "playerbar/grid/0/iconbg/lv"));
        Assert.Equal(1f, Game.Find(Hud + "playerbar/grid/0/hpbg/hp").GetComponent<Image>().fillAmount);
        Assert.Null(Game.Find(Hud + "playerbar/grid/1")); // one pet in the team: the other slots hide

        // The weather and time tips show while pressed.
        GameObject weather = Game.Find(Hud + "weathericon"), tip = Game.Find(Hud + "weathericon").transform.parent.FindChild("tip").gameObject;
        // The tip follows the held pointer: down shows it with the current weather description,
        // and up hides it again.
        EventSystem.SimulatePointerDown(weather);
        Assert.True(tip.activeSelf);
        Assert.Equal(PLPGameContainer.Instance.currWorldAreaData.CurrWeatherData.Des, tip.GetComponentInChildren<Text>().text);
        EventSystem.SimulatePointerUp(weather);
        Assert.False(tip.activeSelf);
        GameObject clock = Game.Find(Hud + "time"), clockTip = clock.transform.parent.FindChild("tiptime").gameObject;
        EventSystem.SimulatePointerDown(clock);
        // The clock tip shows the full date, while the HUD clock shows only HH:mm.
        Assert.Equal(PLPGameContainer.Instance.GetCurrentTime().ToString("yyyy-MM-dd HH:mm"), clockTip.GetComponentInChildren<Text>().text);
        EventSystem.SimulatePointerUp(clock);

        // The earlier panels stay open, so all three are found after a single wait.
        Game.Play("click " + Hud + "roleicon", "click " + Hud + "playerbar/grid/0", "send Canvas/PanelCity_Main(Clone) OpenSetting", "wait 0.5");
        Assert.NotNull(Game.Find("Canvas/ExplorUIPanelBag(Clone)"));
        Assert.NotNull(Game.Find("Canvas/PanelPublic_TeamConfig(Clone)"));
        Assert.NotNull(Game.Find("Canvas/PanelPublic_Setting(Clone)"));

        CityUnitController unit = Ground();
        float y0 = unit.transform.position.y;
        // Five frames after Space the unit must be over 0.3 above its grounded height, which needs
        // Ground to have settled it first.
        Game.Play("key Space", "frames 5");
        Assert.True(unit.transform.position.y > y0 + 0.3f);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ATouchDragOnTheJoystickWalksTheUnitOntoTheNextGroundWhereItsPositionIsRecorded()
    {
        Game.Boot();
        CityUnitController unit = Ground();
        Vector3 start = unit.transform.position;
        // The stick pushed right walks the unit along the camera's right, onto the next ground piece 2 away.
        Vector3 right = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0) * Vector3.right;
        // A touch at x 200 dragged to x 300 pushes the stick fully right, and the axis must read 1
        // to two decimals while the touch is held.
        Game.Play("touch 200 150", "touch 300 150", "wait 1.5");
        Assert.Equal(1f, PLPUIController.Instance.uiJoystick.inputAxis.x, 2);
        Game.Play("untouch", "wait 0.2");
        // Lifting the touch returns the axis to zero.
        Assert.Equal(Vector2.zero, PLPUIController.Instance.uiJoystick.inputAxis);
        Vector3 walked = unit.transform.position - start;
        // Over 3 along the camera's right after 1.5 seconds of full stick, and the height must
        // stay equal to one decimal place, which shows the walk stayed on level ground.
        Assert.True(Vector3.Dot(walked, right) > 3, "walked " + walked);
        Assert.Equal(start.y, unit.transform.position.y, 1);
        // unitPosCity holds x, y and z, and its y is replaced by the start height so only the
        // horizontal offset is measured; a value between 1 and 2.5 is short of the more than 3
        // walked.
        var recorded = new Vector3(P.unitPosCity[0], start.y, P.unitPosCity[2]) - start;
        Assert.InRange(Vector3.Dot(recorded, right), 1f, 2.5f); // where it stepped onto the tile
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void BuyingAGoodPaysItsPriceStacksTheItemLogsTheGoodAndSaves()
    {
        string data = Game.Boot();
        // The NPC dialog's Click_Shop_HP opens the item shop, whose rows come in the order
        // asserted next.
        Game.Play("send " + Dialog + " Click_Shop_HP", "wait 0.5");
        Assert.Equal("Item Shop", Text(Shop + "itemshop/shopname"));
        Assert.Equal(new[] { "Capture Ball", "Small Potion", "Ether", "Return Scroll" },
            Game.Find(Goods).transform.parent.Cast<Transform>().Select(t => t.FindChild("root/name").GetComponent<Text>().text));
        // Two clicks on the second row buy two Small Potions at 60 each: 300 - 120 = 180.
        Game.Play("click " + Goods + "[1]/root/buybut", "click " + Goods + "[1]/root/buybut", "wait 0.5");
        Assert.Equal(300 - 60 - 60, P.goldNum);
        // Single also rejects a second slot with this item id, which is what makes the Num of 2 a
        // stacking check.
        PLPItemData potion = P.itemData.Single(i => i.Id == 27010000);
        Assert.Equal(2, potion.Num); // stacked in one slot
        // The log records the good's id, which differs from the item id the bag holds.
        Assert.Equal(46000101, P.goodLog[0]);
        // The save file already shows 180 with no close or exit, so the purchase is written at
        // once.
        Assert.Equal(180, (int)Saved(data, "playerdata.txt")["goldNum"]);
        Assert.Equal("180", Text(Shop + "gold/Text"));
        Game.Play("click " + Goods + "[0]/root/buybut", "wait 0.5"); // 250: too little gold
        Assert.Equal(180, P.goldNum);
        // The refused purchase adds no item and takes no gold.
        Assert.Null(P.itemData.FirstOrDefault(i => i.Id == 27000000));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void SellingABagItemTakesItOutAndPaysItsSellPrice()
    {
        string data = Game.Boot();
        Game.Play("send " + Dialog + " Click_Shop_HP", "wait 0.5", "click " + Goods + "[1]/root/buybut", "wait 0.5");
        int gold = P.goldNum;
        // The test expects the bag grid's slot 0 to hold the potions just bought.
        string slot = Shop + "itemshop/bagarea/mask/scroll/grid/0";
        Game.Play("click " + slot, "click " + Shop + "itemshop/butsell", "wait 1");
        Assert.DoesNotContain(P.itemData, i => i.Id == 27010000);
        // The sell price of 30 is half of the 60 the potion cost in this shop.
        Assert.Equal(gold + 30, P.goldNum);
        Assert.Empty(Game.Errors());
        // Booting from the earlier data folder reloads the saved files, so the same checks repeat
        // against what was written.
        Game.Boot(data: data); // a restart keeps the sale
        Assert.Equal(gold + 30, P.goldNum);
        Assert.DoesNotContain(P.itemData, i => i.Id == 27010000);
    }

    [Fact]
    public void PetShopSellsTheMarkedStoredPetsForTheirTotal()
    {
        string data = Game.Boot();
        CheatPets(2);
        Game.Play("key LeftShift+Alpha1", "wait 0.2"); // a second pet of the first species, levelled
        // Levelling the third stored pet makes the two of the first kind differ, so the sale below
        // can tell which of them was removed.
        P.petsStorage[2].LevelUp(500);
        Game.Play("send " + Dialog + " Click_Shop_HP", "send Canvas/MainCityUIPanelShop(Clone) OpenPetShop", "wait 0.5");
        string grid = Shop + "petshop/pet/petarea/area/grid/";
        PLPPetData kept = P.petsStorage[0], a = P.petsStorage[1], b = P.petsStorage[2];
        // Each row's sell toggle marks one pet, and grid rows 1 and 2 match storage indices 1 and
        // 2.
        Game.Play("click " + grid + "1/sell", "click " + grid + "2/sell");
        // The label must show the sum of GetPetPrice over the marked pets, each priced by its own
        // level and rarity.
        int total = PLPFunctionContainer.GetPetPrice(a.Level, a.Rarity) + PLPFunctionContainer.GetPetPrice(b.Level, b.Rarity);
        Assert.Equal(total + "", Text(Shop + "petshop/pet/sellprice"));
        // The sale asks for confirmation, so ClickYes completes it.
        Game.Play("click " + Shop + "petshop/pet/butsell", "send Canvas/Page_Confirm(Clone) ClickYes", "wait 1");
        Assert.Same(kept, P.petsStorage.Single()); // the marked pet goes, not its species' first
        Assert.Equal(300 + total, P.goldNum);
        Assert.Empty(Game.Errors());
        Game.Boot(data: data); // a restart keeps the sale
        Assert.Equal(300 + total, P.goldNum);
        // The pet left after the restart has level 1, so the levelled pet b was the one removed on
        // disk as well.
        Assert.Equal(1, P.petsStorage.Single().Level);
    }

    /// <summary>Presses a prefab-bound button of the open panel of type T (its OnClick method).</summary>
    static void Send<T>(string method) where T : Component { Game.Play("send Canvas/" + Object.FindObjectOfType<T>().name + " " + method, "wait 0.2"); }
    internal static void Click(GameObject go) { Game.Play("click " + PathOf(go.transform)); }
    /// <summary>
    /// Recurses up to the root and joins names with '/', so a root object gives its bare name and a
    /// nested one gives a path such as Canvas/Panel/root.
    /// </summary>
    internal static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    [Fact]
    public void EvolutionUsesTheChosenItemsAndReplacesThePetWithItsTarget()
    {
        string data = Game.Boot();
        var pet = new PLPPetData();
        // A level 10 pet of the form whose evolution target is asserted below.
        pet.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12300024), 10);
        // s[0] is used as the skill id for the lookup and s[1] is set to that skill's LevelLimit,
        // so every skill is maxed before evolving.
        foreach (var s in pet.Skill) s[1] = PLPVersionContainer.Instance.GetBattleSkillDataById(s[0]).LevelLimit;
        P.AddPetData(pet);
        // Three of one evolution item: two are chosen below and one should remain.
        P.AddItem(new PLPItemData(new System.Collections.Generic.List<int> { 27000002, 3 }));
        Game.Play("send " + Dialog + " Click_Evolve", "wait 0.5");
        Send<PanelCity_Evolution>("UseItem");
        // Single picks the picker entry for this item id and rejects a duplicate entry.
        var crystal = Object.FindObjectsOfType<PanelPublic_EvolutionItem>().Single(i => i.itemData.Id == 27000002);
        Assert.Equal(60f, crystal.evolveRate);
        Click(crystal.gameObject);
        Send<PanelCity_Evolution>("SelectSecItem");
        Click(crystal.gameObject); // 60 + 60: sure to succeed
        Send<PanelCity_Evolution>("ClickEvolveOK");
        // Three seconds for the evolution to finish before the stored pet is read.
        Game.Wait(3);
        PLPPetData evolved = P.petsStorage.Single();
        Assert.Equal(12300025, evolved.Id);
        // Two of the three were spent, one for each chosen slot.
        Assert.Equal(1, P.GetItemNumById(27000002));
        Assert.Empty(Game.Errors());
        Game.Boot(data: data); // a restart keeps the new form and the crystal left
        Assert.Equal(12300025, P.petsStorage.Single().Id);
        Assert.Equal(1, P.GetItemNumById(27000002));
    }

    [Fact]
    public void StorageMovesPetsBetweenTeamAndStorageAndSpendsPotentialPoints()
    {
        string data = Game.Boot();
        CheatPets(1);
        PLPPetData stored = P.petsStorage[0];
        // Two potential points to spend later on the third tab.
        stored.ExecAdd = 2;
        Game.Play("send " + Dialog + " Click_Storage", "wait 0.5");
        var panel = Object.FindObjectOfType<PanelPublic_StorageOperate>();
        // Two buttons: the team's starting pet and the one cheat pet; the team pet's status text
        // must be the in-team label.
        Assert.Equal(2, panel.petAreaGrid.childCount);
        Transform battleBut = panel.petAreaGrid.Cast<Transform>().Single(t => t.GetComponent<UIPetButton>().data != stored);
        Assert.Equal("战队中", battleBut.FindChild("status").GetComponent<Text>().text);
        Click(panel.petAreaGrid.Cast<Transform>().Single(t => t.GetComponent<UIPetButton>().data == stored).gameObject);
        Assert.Same(stored, panel.currPetData);
        Send<PanelPublic_StorageOperate>("SetPet2Battle");
        Assert.Contains(stored, P.petsBattle);
        // The saved team file grows to two entries as soon as the pet joins, and drops back to one
        // when it is stored again.
        Assert.Equal(2, ((JArray)Saved(data, "petsbattle.txt")).Count);
        Send<PanelPublic_StorageOperate>("SetPet2Storage");
        Assert.Contains(stored, P.petsStorage);
        Assert.Single((JArray)Saved(data, "petsbattle.txt"));

        // The attributes are captured before spending so the net change can be compared.
        float str = stored.Str, con = stored.Con;
        Send<PanelPublic_StorageOperate>("ClickChange");
        Send<PanelPublic_StorageOperate>("ClickChange"); // the third tab: the points
        string grid = PathOf(panel.transform) + "/root/data2/grid/";
        // With 2 points: Str add leaves 1, Str add leaves 0, Str cut gives 1 back, Con add leaves
        // 0, and the last Con add finds none, so each attribute nets +1.
        Game.Play("click " + grid + "Str/add", "click " + grid + "Str/add", "click " + grid + "Str/cut", "click " + grid + "Con/add", "click " + grid + "Con/add");
        // OkExecDian commits the allocation, leaving zero points both in memory and in the storage
        // file.
        Send<PanelPublic_StorageOperate>("OkExecDian");
        Assert.Equal(str + 1, stored.Str);
        Assert.Equal(con + 1, stored.Con);
        Assert.Equal(0, stored.ExecAdd);
        Assert.Equal(0, (int)Saved(data, "petsstorage.txt")[0]["ExecAdd"]);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void FeedingRaisesMoodAndHungerByTheFoodAndSavesOnClose()
    {
        string data = Game.Boot();
        PLPPetData pet = P.petsBattle[0];
        // Mood and hunger start at 50 to leave room for the food's gain.
        pet.MoodValue = 50; pet.HungerValue = 50;
        P.AddItem(new PLPItemData(new System.Collections.Generic.List<int> { 27040000, 2 }));
        Game.Play("send " + Dialog + " Click_Storage", "wait 0.5");
        Send<PanelPublic_StorageOperate>("WeiyangPet");
        // One of the two foods is eaten, leaving a single item in the bag.
        Send<PanelPublicStorageOperateEat>("UseItem");
        Assert.Contains(pet.LikeFood, f => f[0] == 27040000); // liked: half again, 10 -> 15 and 30 -> 45
        Assert.Equal(65, pet.MoodValue);
        Assert.Equal(95, pet.HungerValue);
        Assert.Equal(1, P.itemData.Single(i => i.Id == 27040000).Num);
        // The file is read only after ClosePanel, matching the save on close.
        Send<PanelPublicStorageOperateEat>("ClosePanel");
        Assert.Equal(65, (int)Saved(data, "petsbattle.txt")[0]["MoodValue"]);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TrainingConsumesAStoredPetOfTheSameNatureForExecPoints()
    {
        string data = Game.Boot();
        var unit = PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12300002);
        PLPPetData trained = new PLPPetData(), fodder = new PLPPetData();
        // Both pets come from one unit entry, so the fodder shares the trained pet's nature; they
        // are levels 3 and 5.
        trained.Init(unit, 3); fodder.Init(unit, 5);
        // 50 potential points, from which the gained exec points are taken.
        trained.PoteAdd = 50;
        P.AddPetData(trained); P.AddPetData(fodder);
        Game.Play("send " + Dialog + " Click_Storage", "wait 0.5");
        var storage = Object.FindObjectOfType<PanelPublic_StorageOperate>();
        Click(storage.petAreaGrid.Cast<Transform>().Single(t => t.GetComponent<UIPetButton>().data == trained).gameObject);
        Send<PanelPublic_StorageOperate>("ExecPet");
        var exec = Object.FindObjectOfType<PanelPublicStorageOperateExec>();
        // The exec panel lists only the fodder as a candidate.
        Assert.Same(fodder, exec.petData.Single());
        Click(exec.petGrid.GetChild(0).gameObject);
        Send<PanelPublicStorageOperateExec>("ClickOkBut");
        Game.Wait(2.5f);
        // The expected gain comes from the same function the game uses, with the fodder's level 5
        // and its rarity.
        int add = PLPFunctionContainer.GetExecAdd(5, 2, fodder.Rarity);
        Assert.Equal(add, trained.ExecAdd);
        Assert.Equal(50 - add, trained.PoteAdd);
        Assert.DoesNotContain(fodder, P.petsStorage);
        // The storage file now holds only the trained pet, because the fodder is consumed.
        Assert.Equal(add, (int)((JArray)Saved(data, "petsstorage.txt")).Single()["ExecAdd"]);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TasksListProgressSendThePlayerOnAndPayFinishedRewards()
    {
        string data = Game.Boot();
        Game.Play("send " + Dialog + " Click_Task", "wait 0.5");
        var panel = Object.FindObjectOfType<PanelPublic_Task>();
        // The first task of type 0 still in state 0; the checks below show state 1 as claimable
        // and state 2 as claimed.
        PLPTaskData first = PLPGameContainer.Instance.plpTaskData.First(t => t.Type == 0 && t.State == 0);
        string row = PathOf(panel.taskGrid) + "/0/";
        // The progress cell shows PlanNow/Plan.
        Assert.Equal(first.PlanNow + "/" + first.Plan, Text(row + "jindu"));
        Game.Play("click " + row + "butgoto", "wait 0.5"); // Collector I: to the hatchery
        Assert.NotNull(Object.FindObjectOfType<PanelCity_Hatch>());

        CheatPets(3); // three kinds of pets: Collector I is done, its 200 gold can be claimed
        // Init is called again so the panel re-reads task progress after the cheat pets were
        // added.
        panel.Init();
        Assert.Equal(1, first.State);
        Game.Play("wait 0.2", "click " + row + "butget", "wait 0.5");
        // The 300 starting gold plus the 200 reward gives 500, and both the gold and the task's
        // state are saved.
        Assert.Equal(500, P.goldNum);
        Assert.Equal(2, first.State);
        Assert.Equal(500, (int)Saved(data, "playerdata.txt")["goldNum"]);
        Assert.Equal(2, (int)((JArray)Saved(data, "taskdata.txt")).First(t => (int)t["Id"] == first.Id)["State"]);

        // Explorer's five potions join the stack the bag holds, once.
        PLPTaskData explorer = PLPGameContainer.Instance.plpTaskData.First(t => t.Id == 45100002);
        // The log entry is what lets Explorer be claimed here, and the two potions give its reward
        // a stack to join.
        P.explorLog.Add(new System.Collections.Generic.List<int> { 14000000, 2 });
        P.AddItem(new PLPItemData(new System.Collections.Generic.List<int> { 27000000, 2 }));
        // Counted after the setup, so the check below is exactly +5.
        int potions = ExplorTests.Count(27000000);
        panel.Init();
        // The claim button is found by the task's index in cjTaskData, which the grid rows follow.
        Game.Play("wait 0.2", "click " + PathOf(panel.taskGrid) + "/" + panel.cjTaskData.IndexOf(explorer) + "/butget", "wait 0.5");
        Assert.Equal(2, explorer.State);
        Assert.Equal(potions + 5, ExplorTests.Count(27000000));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void SettingsShowTheBooksProgressAndSwapTheirOnOffButtons()
    {
        Game.Boot();
        CheatPets(3);
        Game.Play("key LeftShift+Alpha1", "wait 0.2");   // a kind owned twice counts once
        // Kinds are the distinct ids across the team and storage together.
        int kinds = P.petsBattle.Concat(P.petsStorage).Select(p => p.Id).Distinct().Count();
        PLPGameContainer.Instance.AddBookData_ExplorClear(14000000);
        // Only areas with ids below 14900000 are counted, and one cleared area shows as 1/areas in
        // whole percent, e.g. 25% for 4 areas.
        int areas = PLPVersionContainer.Instance.PLPExplorAreaData.Count(a => a.Id < 14900000);
        Game.Play("send Canvas/PanelCity_Main(Clone) OpenSetting", "wait 0.5");
        string page = "Canvas/PanelPublic_Setting(Clone)/root/";
        Assert.Equal(kinds + "/" + PLPVersionContainer.Instance.PLPUnitData.Count, Text(page + "page1/mask/scroll/grid/shoujipet/jindu"));
        Assert.Equal((1f / areas).ToString("0%"), Text(page + "page1/mask/scroll/grid/sousuo/jindu"));
        GameObject on = Game.Find(page + "page2/yinyue/on"), off = Game.Find(page + "page2/yinyue/off");
        // Clicking on hides on and shows off, and clicking off swaps them back.
        Game.Play("click " + page + "page2/yinyue/on");
        Assert.False(on.activeSelf);
        Assert.True(off.activeSelf);
        Game.Play("click " + page + "page2/yinyue/off");
        Assert.True(on.activeSelf);
        Assert.False(off.activeSelf);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TeamConfigFillsAndEmptiesTheTeamArrangesTheFormationAndSwitchesTeams()
    {
        string data = Game.Boot();
        var pet = new PLPPetData();
        pet.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12300002), 1);
        // Added straight to petsBattle, so it shows as the second grid row, temp(Clone)[1].
        P.petsBattle.Add(pet);
        Game.Play("click " + Hud + "playerbar/grid/0", "wait 0.5");
        var panel = Object.FindObjectOfType<PanelPublic_TeamConfig>();
        Game.Play("click " + PathOf(panel.petGrid) + "/temp(Clone)[1]");
        Assert.Same(pet, panel.currPetData);
        Send<PanelPublic_TeamConfig>("Click2Team");
        // teamBattle[0] holds three slots of pet indices with -1 for an empty one, and the new pet
        // takes slot 1.
        Assert.Equal(new[] { 0, 1, -1 }, P.teamBattle[0]);
        Assert.Equal(1, (int)Saved(data, "playerdata.txt")["teamBattle"][0][1]);
        // ClickOutTeam empties the slot and saves -1; the pet is then put back so the formation
        // has two icons.
        Send<PanelPublic_TeamConfig>("ClickOutTeam");
        Assert.Equal(-1, (int)Saved(data, "playerdata.txt")["teamBattle"][0][1]);
        Send<PanelPublic_TeamConfig>("Click2Team");

        // The formation: the first slot's icon (cell 12) dragged onto cell 03.
        Send<PanelPublic_TeamConfig>("GotoRaid");
        string page = PathOf(panel.transform) + "/root/Area_Page2/";
        // Pressing on cell 12, moving over cell 03 for five frames and releasing makes a drag,
        // which stores 3 as the second value of the first slot's position.
        Game.Play("mouse " + page + "12", "press", "mouse " + page + "03", "frames 5", "release");
        Assert.Equal(new[] { 0, 3 }, P.teamBattlePos[0][0]);
        Assert.Equal(3, (int)Saved(data, "playerdata.txt")["teamBattlePos"][0][0][1]);
        Assert.True(Game.Find(page + "03/icon").activeSelf);

        // TeamR moves to the next team and saves teamIndex 1.
        Send<PanelPublic_TeamConfig>("TeamR");
        Assert.Equal(1, (int)Saved(data, "playerdata.txt")["teamIndex"]);
        Send<PanelPublic_TeamConfig>("ClosePanel"); // team 2 is empty: back to the first, and the HUD shows both pets
        Assert.Equal(0, P.teamIndex);
        Assert.NotNull(Game.Find(Hud + "playerbar/grid/1"));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void AnotherCityLoadsItsOwnScene_AndAReturnFromABattleBringsTheCityBack()
    {
        Game.Boot();
        CitySceneManager city = CitySceneManager.Instance;
        city.SceneEnd = true; // a battle is running: the city is hidden
        city.unit.gameObject.SetActive(false);
        CityUIController.Instance.gameObject.SetActive(false);
        // InitFromBattleScene(1) must undo all three: SceneEnd cleared, the battle container
        // hidden, and the unit and HUD shown.
        city.InitFromBattleScene(1);
        Game.Wait(0.2f);
        Assert.False(city.SceneEnd);
        Assert.False(city.battleSceneContainer.activeSelf);
        Assert.True(city.unit.gameObject.activeSelf);
        Assert.NotNull(Game.Find("Canvas/PanelCity_Main(Clone)"));

        // The world map's city marker sets cityData (WorldUIPanelMain.ShowHomeInfo), GotoHome loads the city.
        PLPGameContainer.Instance.cityData = PLPVersionContainer.Instance.GetExplorAreaDataById(14900002);
        SceneLoader.LoadLevel("AreaCity");
        // Waits up to 10 seconds for a new manager instance to replace the old one and report
        // ready.
        Game.Until(() => CitySceneManager.Instance != null && CitySceneManager.Instance != city && CitySceneManager.Instance.isReady, 10f);
        Assert.Equal("EmberPort", CitySceneManager.Instance.citySceneName);
        Game.Wait(0.5f);
        Assert.Equal("Ember Port", Text(Hud + "areaname"));
        // The new city also has ground under the unit.
        Ground();
        // Entering the city records its area id as the player's area.
        Assert.Equal(14900002, P.explorAreaId);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void Rules_AFullBagRefusesAGoodWithoutAStackToJoinAndPickupIsRefusedPastStorageMax()
    {
        Game.Boot();
        // Ample gold, so a refusal can only come from the full bag.
        P.goldNum = 5000;
        while (P.itemData.Count < P.itemLimit) P.AddItem(new PLPItemData(new System.Collections.Generic.List<int> { 27020003, 1, 12100001, 1 })); // caught eggs
        // Buys the sundry shop's first good.
        Game.Play("send " + Dialog + " Click_Shop_Sundry", "wait 0.5", "click " + Goods + "[0]/root/buybut", "wait 0.2");
        Assert.Equal(5000, P.goldNum); // Hatch Catalyst stacks, but no slot holds one yet

        // A filled hatch slot whose end time is already reached.
        P.hatchSlot[0] = new PLPHatchSlotData { petId = 12300002, petLv = 1, isEmpty = false, startTime = System.DateTime.Now, endTime = System.DateTime.Now };
        int max = PLPGameContainer.Instance.plpUtilityContainer.GetIntByName("StorageMax");
        var pet = P.petsBattle[0];
        while (P.petsStorage.Count <= max) P.AddPetData(pet);
        Game.Play("click " + Shop + "close", "send " + Dialog + " Click_Hatch", "wait 0.5", "click " + Hatch + "/itemIns(Clone)", "send " + Hatch + " PickUpEgg", "wait 0.2");
        // The count is unchanged at max + 1 and the slot is still full, so the egg stayed in the
        // hatch.
        Assert.Equal(max + 1, P.petsStorage.Count);
        Assert.False(P.hatchSlot[0].isEmpty);
    }
}
