// The battle, reached from the city's battle episode (scenario script 12100713), played
// with the player's mouse, press, release, click and send lines.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Cells are named by appending X, an underscore and Y to this path, so cell (1, 3) is
    /// field1_3; At and the move tests build their targets this way.
    /// </summary>
    const string Tile = "battleSceneContainer/BattleScene/BattleField/field";
    const string Role = "battleSceneContainer/BattleCanvas/PanelBattle_SelectRoleInfo(Clone)";
    const string Dialog = "Canvas/PanelCity_NPCDialog(Clone)";
    /// <summary>
    /// Pet reads battleUnitsPlayer[0] on each use, so every test treats the first unit the manager
    /// lists as the team's pet.
    /// </summary>
    static BattleSceneManager M { get { return BattleSceneManager.Instance; } }
    static BattleUnitController Pet { get { return M.battleUnitsPlayer[0]; } }
    /// <summary>
    /// Searches the scene anew on each call and counts units tagged Born as well as Enemy; Open
    /// waits until this list holds exactly two.
    /// </summary>
    internal static List<BattleUnitController> Enemies { get { return Object.FindObjectsOfType<BattleUnitController>().Where(u => u.tag == "Enemy" || u.tag == "Born").ToList(); } }
    internal static string At(BattleUnitController u) { return Tile + u.battleUnitfragBase.X + "_" + u.battleUnitfragBase.Y; }

    /// <summary>A game whose story reached the city battle: entering the city runs episode
    /// 12100713, "Fight!" starts the battle with the team (after the team's change, if any);
    /// returns the data folder at the start menu.</summary>
    internal static string Open(System.Action team = null)
    {
        string data = ScenarioTests.BootAfter(1, 2, 3);
        // The team change runs before the seed and the dialog, so the battle is built from the
        // changed team.
        if (team != null) team();
        // Seeding UnityEngine.Random here makes the battle's random rolls repeat from run to run,
        // so the tests can rely on a fixed start.
        Random.InitState(7);
        Game.Play("send " + Dialog + " HideClick " + Dialog + "/root/page1/mask/scroll/grid/0");
        // Counts team slots holding a pet index; a negative entry is an empty slot, so a team of
        // [0, -1, -1] expects one player unit.
        int pets = Game.PlayerData.teamBattle[Game.PlayerData.teamIndex].Count(i => i >= 0);
        // Waits up to 10 s until all team pets and both enemies exist and every pet stands on a
        // cell.
        Game.Until(() => M.battleUnitsPlayer.Count == pets && Enemies.Count == 2 && M.battleUnitsPlayer.All(p => p.battleUnitfragBase != null), 10f);
        Game.Wait(1.5f);
        return data;
    }

    internal static void Begin()
    {
        // Presses and releases on the start menu's button; initialized turns true only once the
        // enemies' entrance is over, as a later test checks.
        Game.Play("mouse battleSceneContainer/BattleCanvas/PanelBattle_StartMenu(Clone)/Camera/button", "press", "release");
        Game.Until(() => M.initialized, 10f);
    }

    /// <summary>
    /// Waits up to 30 s until the battle hands its round to the first pet and that pet is Ready to
    /// act.
    /// </summary>
    internal static void PetsRound() { Game.Until(() => M.actionUnit == Pet && Pet.sta == BattleUnitStatus.Ready, 30f); }

    /// <summary>Puts an enemy on a cell through the battle's own repel event.</summary>
    internal static BattleUnitController EnemyAt(int x, int y)
    {
        BattleUnitController e = Enemies[0];
        // Always moves Enemies[0], and x and y index the field array directly; twelve frames pass
        // before the unit is returned.
        BattleSceneManager.RepelEvent(e.gameObject, M.battleField.field[x, y]);
        Game.Frames(12);
        return e;
    }

    [Fact]
    public void TheBattleLaysItsFieldTheTeamAndTheEnemiesAndShowsTheStartMenu()
    {
        string data = Open();
        // The field array may hold null entries, so only the 24 cells laid out are counted.
        Assert.Equal(24, M.battleField.field.Cast<BattleFieldFrag>().Count(f => f != null));
        // The team's saved position for its first slot, as [x, y], must be the cell the pet stands
        // on.
        List<int> pos = Game.PlayerData.teamBattlePos[Game.PlayerData.teamIndex][0];
        Assert.Same(M.battleField.field[pos[0], pos[1]], Pet.battleUnitfragBase);
        // The ids are sorted so that the scene's search order doesn't matter.
        Assert.Equal(new[] { 12100001, 12300002 }, Enemies.Select(e => e.Id).OrderBy(i => i));
        foreach (BattleUnitController e in Enemies)
        {
            Assert.True(e.battleUnitfragBase.X >= 4 && e.Level >= 2 && e.Level <= 3);
            // Stats built from the same table row and level, without the battle's adjustments,
            // serve as the reference for the softer-attack check.
            var plain = new BattleUnitData(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(e.Id), e.Level);
            Assert.True(e.AckP < plain.AckP);   // a normal point's enemy hits softer
            Assert.Contains(e.Id, Game.PlayerData.petLog);
        }
        Assert.True(Game.Find("battleSceneContainer/BattleCanvas/PanelBattle_StartMenu(Clone)").activeSelf);
        // Reading playerdata.txt from the save folder shows the enemy's id was written to disk,
        // not only held in PlayerData.
        Assert.Contains(12100001, JObject.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "playerdata.txt")))["petLog"].Select(t => (int)t));
        // Each test ends by requiring that no error was logged during the run.
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void APetDraggedOntoAFreeFrontCellMovesThereAndElsewhereGoesBack()
    {
        Open();
        // A drag: press on the unit named Sproutling, move over cell (1, 3), let five frames pass,
        // then release.
        Game.Play("mouse Sproutling", "press", "mouse " + Tile + "1_3", "frames 5", "release");
        Assert.Same(M.battleField.field[1, 3], Pet.battleUnitfragBase);
        Assert.Equal(M.battleField.field[1, 3].transform.position, Pet.transform.position);
        // A drop on cell (3, 0) is refused, so the pet keeps the position of (1, 3).
        Game.Play("mouse Sproutling", "press", "mouse " + Tile + "3_0", "frames 5", "release");
        Assert.Equal(M.battleField.field[1, 3].transform.position, Pet.transform.position);
        Game.Play("mouse Sproutling", "press", "mouse " + Tile + "1_3", "frames 5", "release");   // back onto its own cell
        // Dropped on its own cell, the pet is listed there once, not twice.
        Assert.Equal(new[] { Pet.gameObject }, M.battleField.field[1, 3].objs);
        Game.Play("mouse Sproutling", "press", "mouse battleSceneContainer/BattleCanvas/PanelBattle_StartMenu(Clone)/Camera/button", "frames 5", "release");   // over no cell
        // Released over the start button, off every cell, the pet stays on (1, 3) and its
        // controller is still enabled.
        Assert.Equal(new[] { Pet.gameObject }, M.battleField.field[1, 3].objs);
        Assert.True(Pet.enabled);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ReleasingOnTheStartButtonBringsTheEnemiesInAndSelectsThePet()
    {
        Open();
        Game.Play("mouse battleSceneContainer/BattleCanvas/PanelBattle_StartMenu(Clone)/Camera/button", "press", "release", "frames 1");
        // One frame after the release, the gamestart flag of BattleCaptrue.Instance is set, the
        // start menu hides and the settings buttons show.
        Assert.True(BattleCaptrue.Instance.gamestart);
        Assert.False(M.battleUIContoller.panelBattle_StartMenu.gameObject.activeSelf);
        Assert.True(Game.Find("battleSceneContainer/BattleCanvas/PanelBattle_ButtonSetting(Clone)").activeSelf);
        // The pet becomes the role panel's selected unit as the battle starts.
        Assert.Same(Pet, M.battleUIContoller.panelBattle_SelectRoleInfo.selectUnit);
        Assert.False(M.initialized);   // the enemies' entrance plays first
        Game.Until(() => M.initialized, 5f);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void EachUnitActsWhenItsBarFillsAndAgainAfterItsRound()
    {
        Open();
        Begin();
        PetsRound();
        Assert.Equal(0f, M.bactionRate);   // the other bars wait for this round
        // Skip is sent to the role panel with the skip button's path, which ends the pet's round
        // without acting.
        Game.Play("send " + Role + " Skip " + Role + "/root/skill/skip");
        Assert.NotSame(Pet, M.actionUnit);
        // Its bar starts again; the top bar brings the next unit's round forward at once.
        Assert.True(Pet.battleUnitBction.bctionLeft > 0 && M.actionUnit != null);
        // The first round has just ended, so roundCount reads 1.
        Assert.Equal(1, Pet.roundCount);
        Game.Until(() => M.actionUnit == Pet, 60f);   // and its next round comes
        // By the time the pet acts again, each unit in battleUnits has had at least one round.
        Assert.All(M.battleUnits, u => Assert.True(u.roundCount >= 1));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ClickingShowsAUnitAndAFreeCellInRangeMovesThePetThere()
    {
        Open();
        Begin();
        PetsRound();
        BattleUnitController e = Enemies[0];
        // Clicking an enemy's cell shows that enemy in the role panel as enemyUnit.
        Game.Play("mouse " + At(e), "press", "release");
        Assert.Same(e, M.battleUIContoller.panelBattle_SelectRoleInfo.enemyUnit);
        BattleFieldFrag from = Pet.battleUnitfragBase;
        // Picks the first empty cell at a step distance of 2: from (1, 3) that is one of (0, 2),
        // (0, 4), (1, 1), (1, 5), (2, 2), (2, 4) or (3, 3), where such a cell exists; First throws
        // when none is free.
        BattleFieldFrag to = M.battleField.field.Cast<BattleFieldFrag>().First(f => f.objs.Count == 0 && Mathf.Abs(f.X - from.X) + Mathf.Abs(f.Y - from.Y) == 2);
        Game.Play("mouse " + Tile + to.X + "_" + to.Y, "press", "release", "wait 2");
        Assert.Same(to, Pet.battleUnitfragBase);
        // Only x is compared, to two decimal places, after the two seconds the move is given.
        Assert.Equal(to.transform.position.x, Pet.transform.position.x, 2);
        Assert.Equal(BattleUnitStatus.Ready, Pet.sta);   // the selected unit may still act
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ASkillIsChosenAimedAndReleasedAndItsHitIsPaidShownAndTaken()
    {
        Open();
        Begin();
        PetsRound();
        BattleFieldFrag f = Pet.battleUnitfragBase;
        // The enemy is moved to the cell just right of the pet, where the skill tested below must
        // reach it.
        BattleUnitController e = EnemyAt(f.X + 1, f.Y);
        float hp = e.HPnow, mp = Pet.MPnow;
        Game.Play("click " + Role + "/root/skill/skill1");   // Vine Lash
        // The skill1 button selects index 1 of the pet's skills, whose target list and range
        // markers then include the enemy.
        Assert.Equal(1, Pet.selectSkillIndex);
        Assert.Contains(e.gameObject, Pet.battleUnitSkillBases[1].targetObjs);
        Assert.True(e.battleUnitfragBase.skillrangeobj.Count > 0);
        Game.Play("mouse " + At(e), "press", "release");
        Assert.Equal(BattleUnitStatus.Skilling, Pet.sta);
        // Releasing on the target pays the cost at once: MP drops by 4 while the pet is Skilling.
        Assert.Equal(mp - 4, Pet.MPnow, 2);
        BattleUnitDamage taken = null;
        // The handler is set after the release; assigning with = replaces any handler the delegate
        // held, for the rest of the test.
        e.battleUnitEvent.delegate_CostDamage = d => taken = d;
        Game.Until(() => taken != null, 5f);   // the bullet hit at its DamageTime
        Assert.Same(Pet.gameObject, taken.attacker);
        // HP falls by exactly the damage the handler received, to two decimals, and a zero hit
        // must carry isAvoid.
        Assert.Equal(hp - taken.Num, e.HPnow, 2);
        Assert.True(taken.Num > 0 || taken.isAvoid);
        // At least one damage number has been placed under the canvas's DamageSet child.
        Assert.True(M.battleUIContoller.canvas.FindChild("DamageSet").childCount > 0);
        // After the hit, the pet's status returns to Wait within 5 s.
        Game.Until(() => Pet.sta == BattleUnitStatus.Wait, 5f);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void EnemiesActByThemselvesAndAutoAndSpeedAreSaved()
    {
        string data = Open();
        Begin();
        BattleUnitController e = Enemies[0];
        Game.Until(() => e.roundCount > 0, 30f);   // its round ran without any input
        // The first send turns speed 1 into 2, and Time.timeScale follows; two more sends bring it
        // back to 1, so the speeds run in a cycle of three.
        Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_ButtonSetting(Clone) BattleSpeed");
        Assert.Equal(2, M.battleSpeed);
        Assert.Equal(2f, Time.timeScale);
        Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_ButtonSetting(Clone) BattleSpeed", "send battleSceneContainer/BattleCanvas/PanelBattle_ButtonSetting(Clone) BattleSpeed");
        Assert.Equal(1, M.battleSpeed);
        Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_ButtonSetting(Clone) AutoPlay");
        Assert.True(M.autoPlay);
        // Single requires exactly one plpConfig.txt in the save folder, and both the auto flag and
        // the speed are read back from it.
        JObject config = JObject.Parse(File.ReadAllText(Directory.GetFiles(Game.SaveFolder(data), "plpConfig.txt").Single()));
        Assert.True((bool)config["battleAutoPlay"]);
        Assert.Equal(1, (int)config["battleSpeed"]);
        int rounds = Pet.roundCount;
        Game.Until(() => Pet.roundCount > rounds, 40f);   // the AI played the pet's round
        Assert.Empty(Game.Errors());
    }

    static void GiveBalls(int n)
    {
        var item = new PLPItemData();
        item.Init(PLPGameContainer.Instance.versionContainer.GetItemDataEntityById(27000000));
        item.Num = n;
        Game.PlayerData.itemData.Add(item);
    }

    [Fact]
    public void CaptureUsesABallOnThePetsRoundAndAWinningRollGivesTheEggThatHatchesIntoThePetAtItsLevel()
    {
        string data = Open();
        GiveBalls(2);
        Begin();
        BattleUnitController e = Enemies.Single(u => u.Id == 12300002);   // a Mossback of Lv 2 or 3
        e.battleUnitData.ResCap = new List<int> { -1 };   // any roll wins
        PetsRound();
        // CaptureStart on the role panel, then a press and release on the enemy's cell aims the
        // capture at it.
        Game.Play("send " + Role + " CaptureStart", "mouse " + At(e), "press", "release");
        // The quit confirm, answered no near the roll's end: the egg's notice comes while it hides.
        Game.Wait(0.85f);
        // 0.85 s plus the 0.65 s below make 1.5 s, the time the other capture test waits for the
        // roll; the confirm opened by ResetBattle is answered no, so the battle goes on.
        Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_ButtonSetting(Clone) ResetBattle");
        PageConfirm.instance.ClickNo();
        Game.Wait(0.65f);
        Assert.NotNull(Game.Find("battleSceneContainer/BattleCanvas/Page_Confirm_CapturePet(Clone)"));
        // Of the two balls given, one is left.
        Assert.Equal(1, Game.PlayerData.itemData.Single(i => i.Id == 27000000).Num);
        PLPItemData egg = Game.PlayerData.itemData.Single(i => i.Id == e.battleUnitData.Egg);
        // The caught egg's Attr holds the marker 1, then the caught unit's id, then its level.
        Assert.Equal(new[] { 1, e.Id, e.Level }, egg.Attr);
        // Every kind's egg row carries the egg marker alone, so its caught egg reads [1, id, level] too.
        Assert.All(PLPVersionContainer.Instance.PLPUnitData, u => Assert.Equal("1", PLPVersionContainer.Instance.GetItemDataEntityById(u.Egg).Attr));
        // The egg is among the battle's gained items, the captured enemy counts as Dead, and
        // playerdata.txt already holds the egg's id.
        Assert.Contains(egg, M.gainitems);
        Assert.Equal(BattleUnitStatus.Dead, e.sta);
        Assert.Contains(e.battleUnitData.Egg.ToString(), File.ReadAllText(Path.Combine(Game.SaveFolder(data), "playerdata.txt")));
        PageConfirm.instance.ClickYes();   // the message's ok closes it and ends the round
        Assert.Equal(BattleUnitStatus.Wait, Pet.sta);
        Assert.Empty(Game.Errors());

        // The hatchery on the next start: the saved egg, a catalyst from the Sundry Shop.
        const string Hatch = "Canvas/PanelCity_Hatch(Clone)";
        int level = e.Level;
        // Boot restarts the game in AreaCity from the same save folder, so the egg now comes only
        // from the saved files.
        Game.Boot("AreaCity", data);
        Game.PlayerData.goldNum = 1000;
        // Buys the first good of the Sundry Shop, closes the shop and opens the hatchery.
        Game.Play("send " + Dialog + " Click_Shop_Sundry", "wait 0.5",
            "click Canvas/MainCityUIPanelShop(Clone)/root/itemshop/goodarea/area/area/goodarea/goodtemp(Clone)[0]/root/buybut", "wait 0.5",
            "click Canvas/MainCityUIPanelShop(Clone)/root/close", "send " + Dialog + " Click_Hatch", "wait 0.5");
        // The hatchery lists the saved egg by the species name.
        Assert.Equal("Mossback", Game.Find(Hatch + "/itemIns(Clone)/obj/name").GetComponent<Text>().text);
        // The hatch price comes from the caught level and the species' rarity, and confirming
        // takes exactly that much gold.
        int gold = Game.PlayerData.goldNum, price = PLPFunctionContainer.GetHatchPrice(level, PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12300002).Rarity);
        Game.Play("click " + Hatch + "/itemIns(Clone)", "send " + Hatch + " Tip_Confim_OK", "wait 0.5");
        Assert.Equal(gold - price, Game.PlayerData.goldNum);
        PLPHatchSlotData slot = Game.PlayerData.hatchSlot[0];
        Assert.Equal(12300002, slot.petId);
        // Hatching uses the egg up: no item with its id remains, and the saved slot is no longer
        // empty.
        Assert.DoesNotContain(Game.PlayerData.itemData, i => i.Id == egg.Id);
        Assert.False((bool)JArray.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "hatchslot.txt")))[0]["isEmpty"]);
        // Running: the catalyst finishes it.
        slot.endTime = System.DateTime.Now.AddHours(1);
        // The slot was set to end an hour from now; about 0.2 s later less than an hour remains,
        // so the shown time starts 00:59.
        Game.Play("wait 0.2");
        Assert.StartsWith("00:59", Game.Find(Hatch + "/itemIns(Clone)/obj/time/time").GetComponent<Text>().text);
        Game.Play("click " + Hatch + "/itemIns(Clone)", "send " + Hatch + " Tip_Speed_OK", "wait 0.2");
        // Speeding it up consumes item 27050006 and saves an end time no later than now.
        Assert.DoesNotContain(Game.PlayerData.itemData, i => i.Id == 27050006);
        Assert.True((System.DateTime)JArray.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "hatchslot.txt")))[0]["endTime"] <= System.DateTime.Now);
        Game.Play("click " + Hatch + "/itemIns(Clone)", "send " + Hatch + " PickUpEgg", "wait 0.5");
        Assert.True(Game.PlayerData.hatchSlot[0].isEmpty);
        PLPPetData hatched = Game.PlayerData.petsStorage.Single();
        // The hatched pet keeps the species and the level the enemy had when caught, both in
        // memory and in petsstorage.txt.
        Assert.Equal(new[] { 12300002, level }, new[] { hatched.Id, hatched.Level });
        JToken saved = JArray.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "petsstorage.txt")))[0];
        Assert.Equal(new[] { 12300002, level }, new[] { (int)saved["Id"], (int)saved["Level"] });
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TheLastEnemysDeathWinsSharesExpAndShowsTheResultThenGoesBackToTheCity()
    {
        string data = Open();
        Begin();
        PLPPetData pet = (PLPPetData)Pet.battleUnitData;
        int gold = Game.PlayerData.goldNum, exp = M.totalExp, gainGold = M.totalGold, hunger = pet.HungerValue;
        // Each enemy takes 99999 damage from the pet through the battle's own hit event.
        foreach (BattleUnitController e in Enemies)
            BattleSceneManager.HitEvent(new BattleUnitDamage(99999, 0) { attacker = Pet.gameObject, behiter = e.gameObject });
        Game.Wait(3f);
        // battleResult reads 1 after this win, and 2 in the loss tests below.
        Assert.Equal(1, M.battleResult);
        // The gold the battle had gathered is added to the player's gold, and the pet's hunger
        // drops by 1.
        Assert.Equal(gold + gainGold, Game.PlayerData.goldNum);
        Assert.Equal(hunger - 1, pet.HungerValue);
        Assert.True(pet.petExp == exp || pet.Level > 1);
        Assert.Contains(Game.PlayerData.killLog, k => k[0] == 12100001);
        Assert.True(Game.Find("battleSceneContainer/BattleCanvas/PanelBattle_BattleResult(Clone)").activeSelf);
        Assert.Contains(Game.Find("battleSceneContainer/BattleCanvas/PanelBattle_BattleResult(Clone)").GetComponentsInChildren<Text>(), t => t.text.Contains(pet.petName));
        // petsbattle.txt holds the first pet's new exp.
        JArray saved = JArray.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "petsbattle.txt")));
        Assert.Equal(pet.petExp, (int)saved[0]["petExp"]);
        Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_BattleResult(Clone) ClickBack2Explor", "wait 2");
        // ClickBack2Explor hides the battle container and shows the city scene, which has not
        // ended.
        Assert.False(CitySceneManager.Instance.battleSceneContainer.activeSelf);
        Assert.True(CitySceneManager.Instance.gameObject.activeSelf);
        Assert.False(CitySceneManager.Instance.SceneEnd);
        // The episode's follow-up: its last talk completes index 4, kept for the next start.
        Assert.Equal("Well fought! The town is safe again.", Game.Find(Dialog + "/root/page1/Text").GetComponent<Text>().text);
        Game.Play("send " + Dialog + " HideClick " + Dialog + "/root/page1/mask/scroll/grid/0", "wait 1");
        Assert.Contains(4, JObject.Parse(File.ReadAllText(Path.Combine(Game.SaveFolder(data), "playerdata.txt")))["completeScenario"].Select(t => (int)t));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void QuittingAfterTheConfirmCountsAsALoss()
    {
        Open();
        Begin();
        Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_ButtonSetting(Clone) ResetBattle");
        // ResetBattle opens a confirm; answering yes ends the battle as a loss.
        PageConfirm.instance.ClickYes();
        Game.Wait(2f);
        Assert.Equal(2, M.battleResult);
        Assert.True(Game.Find("battleSceneContainer/BattleCanvas/PanelBattle_BattleResult(Clone)").activeSelf);
        Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_BattleResult(Clone) ClickQuit", "wait 2");
        Assert.True(CitySceneManager.Instance.gameObject.activeSelf);
        Assert.Equal("They were too strong. Rest and try again.", Game.Find(Dialog + "/root/page1/Text").GetComponent<Text>().text);
        Game.Play("send " + Dialog + " HideClick " + Dialog + "/root/page1/mask/scroll/grid/0", "wait 1");
        Assert.DoesNotContain(4, Game.PlayerData.completeScenario);   // the episode comes again
        Assert.Empty(Game.Errors());
    }

    // ---- rules ----

    [Fact]
    public void TheLastPetsDeathLosesAndEveryDeathCostsOnlyAPetHunger()
    {
        Open();
        Begin();
        PLPPetData pet = (PLPPetData)Pet.battleUnitData;
        int hunger = pet.HungerValue;
        BattleUnitController e = Enemies[0];
        BattleSceneManager.HitEvent(new BattleUnitDamage(99999, 0) { attacker = Pet.gameObject, behiter = e.gameObject });
        Assert.Equal(hunger, pet.HungerValue);   // an enemy's death is no pet's
        BattleSceneManager.HitEvent(new BattleUnitDamage(99999, 0) { attacker = e.gameObject, behiter = Pet.gameObject });
        // The pet's own death costs 5 hunger, where the win above cost 1.
        Assert.Equal(hunger - 5, pet.HungerValue);
        Game.Wait(2f);
        Assert.Equal(2, M.battleResult);
        // A pet killed in battle is left with 1 HP.
        Assert.Equal(1, pet.HpNow);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void DamageFollowsTheSkillTypeCritAvoidAndNature()
    {
        Open();
        Begin();
        BattleUnitController a = Pet, d = Enemies.Single(u => u.Id == 12100001);   // wood onto fire
        a.Level = d.Level;   // no level difference in the hit chance
        BattleUnitSkillBase phys = a.battleUnitSkillBases[0];                        // Scratch, type 1 nature 0
        // With no crit and a huge hit rate, the hit is certain and never critical.
        a.Critnow = 0; a.HitRate = 1e6f;
        float p = a.AckPnow;
        BattleUnitDamage hit = phys.BattleUnitDamage(d.gameObject, 1, 100);
        // Physical damage is p² / (p + DefP), truncated: AckP 20 against DefP 5 gives 400 / 25 =
        // 16.
        Assert.Equal((int)(p * p / (p + d.DefPnow)), hit.Num);
        Assert.Equal(0, hit.Type);
        Assert.Equal(0, hit.NatureValue);
        a.Critnow = 1;
        BattleUnitDamage crit = phys.BattleUnitDamage(d.gameObject, 1, 100);
        Assert.Equal(1, crit.Type);
        // A crit multiplies by 1.5 before truncating, so 16 becomes 24.
        Assert.Equal((int)(p * p / (p + d.DefPnow) * 1.5f), crit.Num);
        Assert.False(hit.isAvoid || crit.isAvoid);
        a.Critnow = 0; a.HitRate = 0;   // the hit chance falls to its floor
        var rolls = Enumerable.Range(0, 100).Select(i => phys.BattleUnitDamage(d.gameObject, 1, 100)).ToList();
        // Each roll either misses with 0 damage or deals the same full amount, and 50 to 90 of the
        // 100 rolls must miss.
        Assert.All(rolls, r => Assert.Equal(r.isAvoid ? 0 : hit.Num, r.Num));
        Assert.InRange(rolls.Count(r => r.isAvoid), 50, 90);
        // Nature: a fire skill onto wood adds a fifth; a magic skill reads AckM and DefM.
        BattleUnitController fire = d, wood = a;
        BattleUnitSkillBase ember = fire.battleUnitSkillBases[1];
        fire.Critnow = 0; fire.HitRate = 1e6f;
        // The 120 passed to ember scales AckM by 1.2 before the formula, as the 100 given to
        // Scratch leaves AckP unchanged: AckM 10 gives m = 12.
        float m = fire.AckMnow * 1.2f;
        BattleUnitDamage magic = ember.BattleUnitDamage(wood.gameObject, 1, 120);
        Assert.Equal((int)(m * m / (m + wood.DefMnow)), magic.Num);
        // The nature bonus is a fifth of the base damage, and at least 1: a base of 4 gives 0.8,
        // which is raised to 1.
        Assert.Equal((int)Mathf.Max(1f, m * m / (m + wood.DefMnow) * 0.2f), magic.NatureValue);
        float hp = wood.HPnow;
        BattleSceneManager.HitEvent(magic);
        // HitEvent takes the base damage and the nature bonus from HP together.
        Assert.Equal(hp - magic.Num - magic.NatureValue, wood.HPnow, 2);
        // A heal (type 3) adds its AckM share, capped at full HP.
        BattleTools.AddSkillComp(10200002, wood.gameObject);
        BattleUnitSkillBase mend = wood.GetComponent<BattleUnitSkill10200002>();
        BattleUnitDamage heal = mend.BattleUnitDamage(wood.gameObject, 1, 100);
        Assert.Equal(2, heal.Type);
        // A heal at 100 returns AckMnow, truncated, with Type 2.
        Assert.Equal((int)wood.AckMnow, heal.Num);
        BattleSceneManager.HitEvent(heal);
        // The healed HP is capped at HPMax.
        Assert.Equal(Mathf.Min(wood.HPMax, hp - magic.Num - magic.NatureValue + heal.Num), wood.HPnow, 2);
    }

    [Fact]
    public void AStunLastsItsSecondsAndAMoveBoostItsRounds()
    {
        Open();
        Begin();
        BattleUnitController u = Enemies[0];
        BattleTools.AddSkillComp(10000005, Pet.gameObject);
        BattleTools.AddSkillComp(10000004, Pet.gameObject);
        Game.Frames(2);
        var stun = u.gameObject.AddComponent<BattleUnitBuff10000005>();
        // The stun takes its parameter from the pet's skill component, SkillParam[0][1].
        stun.Init("Buff_10000005", "", Pet.GetComponent<BattleUnitSkill10000005>().SkillParam[0][1], 0);
        stun.ownerUnit = u;
        Game.Frames(1);
        Assert.True(u.battleUnitBction.isStop);
        // While the bar is stopped, AddBction returns false.
        Assert.False(u.battleUnitBction.AddBction(1f));
        // 3.2 s later, the stun has ended and removed its own component.
        Game.Wait(3.2f);
        Assert.False(u.battleUnitBction.isStop);
        Assert.Null(u.GetComponent<BattleUnitBuff10000005>());
        float range = u.MovRangenow;
        var boost = u.gameObject.AddComponent<BattleUnitSkill10000004.BattleUnitBuff10000004>();
        boost.skillBase = Pet.GetComponent<BattleUnitSkill10000004>();
        boost.ownerUnit = u; boost.bufTimer = 2; boost.timerType = BattleUnitBuffTimerType.Round;
        Game.Frames(1);
        // Move range is 2 higher while the boost holds; with bufTimer 2, the first round end
        // leaves it and the second removes it.
        Assert.Equal(range + 2, u.MovRangenow);
        u.battleUnitEvent.delegateRoundEnd();
        Assert.Equal(range + 2, u.MovRangenow);
        u.battleUnitEvent.delegateRoundEnd();
        Assert.Equal(range, u.MovRangenow);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void APetrifiedUnitWithAFullBarWaitsForItsStoneToEndAndTheBattleGoesOn()
    {
        Open(() => Team(12100008));   // a Pyrelynx, whose fourth skill is Petrify
        Begin();
        PetsRound();
        BattleFieldFrag f = Pet.battleUnitfragBase;
        BattleUnitController e = EnemyAt(f.X + 1, f.Y);
        e.battleUnitBction.SetBctionFull();   // its round is due when the pet's ends
        // MP is raised to 100 so that the fourth skill's cost can be paid.
        Pet.MPMax = Pet.MPnow = 100;
        // skill3 is the fourth button, since the buttons count from 0; the pet aims it at the
        // enemy beside it.
        Game.Play("click " + Role + "/root/skill/skill3", "mouse " + At(e), "press", "release");
        Game.Until(() => e.GetComponent<BattleUnitBuff10100009>() != null, 5f);
        // A stun, as Glowbug's Dazzle gives it, that ends while the stone lasts.
        var stun = e.gameObject.AddComponent<BattleUnitBuff10000000>();
        stun.ownerUnit = e; stun.bufName = "xuanyun"; stun.bufTimer = 1; stun.timerType = BattleUnitBuffTimerType.Time;
        Pet.Bctionnow = 0;   // the other enemy takes the rounds while the stone lasts
        int rounds = e.roundCount;
        bool actedAsStone = false;
        Game.Until(() =>
        {
            // Runs on each check: it records whether the enemy got the round while still stoned,
            // keeps the pet at full HP so the battle can't end, and skips each of the pet's
            // rounds.
            actedAsStone |= M.actionUnit == e && e.GetComponent<BattleUnitBuff10100009>() != null;
            Pet.HPnow = Pet.HPMax;
            if (M.actionUnit == Pet && Pet.sta == BattleUnitStatus.Ready) Game.Play("send " + Role + " Skip " + Role + "/root/skill/skip");
            return e.roundCount > rounds;
        }, 60f);
        // The enemy's round came only after the stone, its bar runs again, and battleResult is
        // still 0.
        Assert.False(actedAsStone);
        Assert.False(e.battleUnitBction.isStop);
        Assert.Equal(0, M.battleResult);
        // A stone ended early, as a unit's debuffs are removed, lets the bar run again.
        var stone = e.gameObject.AddComponent<BattleUnitBuff10100009>();
        stone.ownerUnit = e; stone.bufName = "shihua"; stone.bufTimer = 10;
        Game.Frames(2);
        // Removing debuffs with argument 1 ends the fresh stone early, and two frames later the
        // bar is no longer stopped.
        e.battleUnitBuffManager.RemoveUnitDeBuff(1);
        Game.Frames(2);
        Assert.False(e.battleUnitBction.isStop);
        Assert.Empty(Game.Errors());
    }

    /// <summary>The team: one pet of each unit id given, at Lv 4.</summary>
    internal static void Team(params int[] ids)
    {
        PLPPlayerData p = Game.PlayerData;
        // The battle team is replaced; slot i points at pet index i, so Team(12100008) fills slot
        // 0 only and later slots keep their old entries.
        p.petsBattle.Clear();
        for (int i = 0; i < ids.Length; i++)
        {
            var pet = new PLPPetData();
            pet.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(ids[i]), 4);
            p.petsBattle.Add(pet);
            p.teamBattle[p.teamIndex][i] = i;
        }
    }

    [Fact]
    public void AFasterBarGivesItsUnitMoreRounds()
    {
        Open();
        Begin();
        PetsRound();   // every bar waits for this round: all start again from empty
        // The pet's bar speed of 250 is twice each enemy's 125, and ReSetBction then restarts
        // every bar.
        Pet.Bctionnow = 250;
        foreach (BattleUnitController e in Enemies) e.Bctionnow = 125;
        foreach (BattleUnitController u in M.battleUnits) u.battleUnitBction.ReSetBction();
        int[] rounds = Enemies.Select(e => e.roundCount).ToArray();
        int petRounds = Pet.roundCount;
        for (int i = 1; i <= 3; i++)   // the pet's rounds come at 5, 10 and 15 s of bar time
        {
            // Each Skip ends the pet's round, and the pet's faster bar fills again before any
            // enemy's.
            Game.Play("send " + Role + " Skip " + Role + "/root/skill/skip");
            Assert.Same(Pet, M.actionUnit);
            Assert.Equal(petRounds + i, Pet.roundCount);
        }
        // No enemy's roundCount moved during the pet's three rounds.
        Assert.Equal(rounds, Enemies.Select(e => e.roundCount));
        Game.Play("send " + Role + " Skip " + Role + "/root/skill/skip");
        Assert.Contains(M.actionUnit, Enemies);   // 17.5 s: the enemies' bars, before the pet's 20
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void TheCaptureRollFollowsLostHpAndAFullBagRefusesToStart()
    {
        Open();
        Begin();
        BattleUnitController e = Enemies[0];
        e.battleUnitData.ResCap = new List<int> { -1000, 1000 };   // the roll needs over 1000 at full HP, over -500 at a quarter
        GiveBalls(2);
        PetsRound();
        // 1.5 s after the capture is aimed at the enemy, the roll has run, and at full HP it
        // fails.
        Game.Play("send " + Role + " CaptureStart", "mouse " + At(e), "press", "release", "wait 1.5");
        Assert.NotEqual(BattleUnitStatus.Dead, e.sta);
        Assert.Equal(1, Game.PlayerData.GetItemNumById(27000000));   // the ball is used all the same
        PageConfirm.instance.ClickYes();
        // A hit of three quarters of HP leaves a quarter: HP 40 takes 30 and keeps 10.
        BattleSceneManager.HitEvent(new BattleUnitDamage((int)(e.HP * 0.75f), 0) { attacker = Pet.gameObject, behiter = e.gameObject });
        PetsRound();
        Game.Play("send " + Role + " CaptureStart", "mouse " + At(e), "press", "release", "wait 1.5");
        // Now the roll wins: the enemy is Dead and its egg is in the bag.
        Assert.Equal(BattleUnitStatus.Dead, e.sta);
        Assert.Contains(Game.PlayerData.itemData, i => i.Id == e.battleUnitData.Egg);
        PageConfirm.instance.ClickYes();
        while (Game.PlayerData.itemData.Count < Game.PlayerData.itemLimit) GiveBalls(1);
        // With itemData filled up to itemLimit by the loop above, CaptureStart is refused and
        // capureing stays false.
        Game.Play("send " + Role + " CaptureStart");
        Assert.False(BattleCaptrue.Instance.capureing);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void SurvivorsShareTheExpAndLevelUp()
    {
        // Two team pets fight: the second, a Lv 1 Mossback, stands on the team's second cell.
        PLPPetData second = new PLPPetData();
        Open(() =>
        {
            second.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(12300002), 1);
            Game.PlayerData.petsBattle.Add(second);
            Game.PlayerData.teamBattle[Game.PlayerData.teamIndex][1] = Game.PlayerData.petsBattle.Count - 1;
        });
        Begin();
        PLPPetData pet = (PLPPetData)Pet.battleUnitData;
        // need is the exp to clear this level and the next: ExpByLevel values of 10 and 20, with 0
        // exp held, give 30.
        int level = pet.Level, need = PLPFunctionContainer.ExpByLevel(level, pet.Rarity) + PLPFunctionContainer.ExpByLevel(level + 1, pet.Rarity) - pet.petExp;
        // With need 30, totalExp is 120 / 3 + 8 = 48, using integer division.
        M.totalExp = need * 4 / 3 + 8;
        // share = 48 × 1.5 / 2 = 36, which is need + 6, so the pet climbs two levels and keeps 6.
        int share = Mathf.RoundToInt(M.totalExp * (0.5f + 2 * 0.5f) / 2);   // half again for two pets, split by the two survivors
        // Only Player-tagged units remain, so the win coroutine sees the two pets as the
        // survivors.
        M.battleUnits.RemoveAll(u => u.tag != "Player");
        M.StartCoroutine(M.BattleEnd_Win());
        Game.Wait(1f);
        Assert.Equal(level + 2, pet.Level);
        Assert.Equal(share - need, pet.petExp);
        // The second pet's exp, counted back over the levels it gained, equals the same share.
        Assert.Equal(share, second.petExp + Enumerable.Range(1, second.Level - 1).Sum(l => PLPFunctionContainer.ExpByLevel(l, second.Rarity)));
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void EveryShippedSkillFindsItsClassAndEveryClassItsRowAndAUnit()
    {
        // Every row of PLPSkillData.txt must have a class named BattleUnitSkill plus its Id in
        // Assembly-CSharp.
        JArray rows = JArray.Parse(File.ReadAllText(Path.Combine(Player.FindStreamingAssets(), "PLPSkillData.txt")));
        foreach (JToken row in rows)
            Assert.NotNull(Types.GetType("BattleUnitSkill" + (int)row["Id"], "Assembly-CSharp"));
        JArray units = JArray.Parse(File.ReadAllText(Path.Combine(Player.FindStreamingAssets(), "PLPUnitData.txt")));
        var listed = units.SelectMany(u => ((string)u["Skill"]).Split(',')).ToList();
        // The prefix BattleUnitSkill has 15 characters, and only names ending in digits alone
        // count, so BattleUnitSkill10200002 gives 10200002 and BattleUnitSkillBase is skipped.
        var classes = typeof(BattleUnitSkillBase).Assembly.GetTypes().Select(t => t.Name).Where(n => n.StartsWith("BattleUnitSkill") && n.Substring(15).Length > 0 && n.Substring(15).All(char.IsDigit)).Select(n => n.Substring(15)).ToList();
        // Both kinds of miss, classes without a row and classes on no unit, are gathered into one
        // failing list.
        Assert.Empty(classes.Where(id => !rows.Any(r => (int)r["Id"] == int.Parse(id))).Select(id => "no row: " + id)
            .Concat(classes.Where(id => !listed.Contains(id)).Select(id => "on no unit: " + id)));
        // Every unit's first skill is its basic attack, an active skill of cost 0, and the panel shows four at most.
        foreach (JToken unit in units)
        {
            string[] skills = ((string)unit["Skill"]).Split(',');
            JToken first = rows.Single(r => (int)r["Id"] == int.Parse(skills[0]));
            // The unit's first skill must not be SkillType 5 and must have CostMP "0" as text, and
            // a unit lists four skills at most; the unit's Name labels a failure.
            Assert.True((int)first["SkillType"] != 5 && (string)first["CostMP"] == "0" && skills.Length <= 4, (string)unit["Name"]);
        }
    }
}
