// Exploration and battle joined end to end: an enemy group met on a floor is
// fought in the battle scene to its result and the floor comes back; the boss completes the area.
// The floor scenes of the player's scene table hold the tiles and portals.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExplorBattleTests
{
    const int EmberCave = 14000003;
    const string Result = "battleSceneContainer/BattleCanvas/PanelBattle_BattleResult(Clone)";
    static PLPGameContainer C { get { return PLPGameContainer.Instance; } }
    static ExplorSceneManager M { get { return ExplorSceneManager.Instance; } }
    static BattleSceneManager B { get { return BattleSceneManager.Instance; } }
    static List<BattleUnitController> Enemies { get { return BattleTests.Enemies; } }

    static ExplorSceneManager Enter(System.Action<PLPGameContainer> map = null) { return ExplorTests.Enter(EmberCave, map: map); }

    /// <summary>The explorer touches the group; the battle comes up at its start menu.</summary>
    static ExplorEnemyPoint Meet(ExplorEnemyPoint group)
    {
        Game.Until(() => M.explorTimer > 3.5f && !M.explorUnit.iswudi, 10f);
        M.explorUnit.transform.position = group.explorEnemyControllers[0].transform.position + Vector3.left * 0.3f + Vector3.up * 0.6f;
        Game.Until(() => M.SceneEnd, 5f);
        Game.Until(() => B.battleUnitsPlayer.Count > 0 && Enemies.Count == M.currExplorEnemy.enmeyIDList.Count, 10f);
        Game.Wait(1.5f);
        Game.Play("mouse battleSceneContainer/BattleCanvas/PanelBattle_StartMenu(Clone)/Camera/button", "press", "release");
        Game.Until(() => B.initialized, 10f);
        return M.currExplorEnemy;
    }

    /// <summary>Every enemy takes a killing hit from the first pet, as its skills would deal.</summary>
    static void Win()
    {
        BattleUnitController pet = B.battleUnitsPlayer[0];
        foreach (var e in Enemies)
            BattleSceneManager.HitEvent(new BattleUnitDamage(99999, 0) { attacker = pet.gameObject, behiter = e.gameObject });
        Game.Until(() => Game.Find(Result) != null && Game.Find(Result).activeSelf, 5f);
        Game.Wait(2f);
    }

    /// <summary>Walks portal 2 of Cave1, then of Cave2 (its boss trigger already used), to the boss floor.</summary>
    static void ToBossFloor()
    {
        foreach (string floor in new[] { "Cave2", "Cave3" })
        {
            Game.Play("walk Misc/Point_Teleport_2");
            Game.Until(() => M.floorInfo.sencename == floor && !SceneLoader.loading && !M.SceneEnd, 20f);
            Game.Wait(0.5f);
        }
    }

    static void UseBossTrigger(PLPGameContainer c) { c.allTrap.ForEach(t => t.isuse = t.trapData.OrganId == 15100001 ? 1 : t.isuse); }

    /// <summary>The area carries its world area, as on the world map, whose weather then rolls.</summary>
    static void FromTheWorld(PLPGameContainer c)
    {
        c.pLPExploAreaData.WorldAreaData = c.versionContainer.GetWorldAreaDataById(c.versionContainer.PLPWorldAreaData.First(w => w.ExplorAreaList.Contains(EmberCave)).Id);
    }

    [Fact]
    public void AGroupMetOnTheFloorIsFoughtAndWonAndTheFloorComesBackWithoutIt()
    {
        var m = Enter();
        ExplorEnemyPoint group = Meet(m.explorEnemyPoints.First(p => p.pointtype != 1));
        ExplorEnemyController enemy = group.explorEnemyControllers[0];
        PLPPetData pet = Game.PlayerData.petsBattle[0];
        int gold = Game.PlayerData.goldNum + B.totalGold, exp = pet.petExp + B.totalExp, level = pet.Level;
        Assert.True(B.totalGold > 0 && B.totalExp > 0);
        // Fog's hit bonus counts for the roll and leaves the pet's own hit rate as it was.
        BattleUnitController unit = B.battleUnitsPlayer[0];
        float hitRate = unit.HitRate;
        m.currWeatherData = PLPVersionContainer.Instance.GetWeatherDataById(36000005);
        unit.battleUnitSkillBases[0].BattleUnitDamage(Enemies[0].gameObject);
        Assert.Equal(hitRate, unit.HitRate);
        Win();
        Assert.Equal(1, B.battleResult);
        Assert.Equal(gold, Game.PlayerData.goldNum);
        Assert.True(pet.petExp == exp || pet.Level > level);
        Game.Play("send " + Result + " ClickBack2Explor", "wait 2");
        // The floor is back, the beaten group empty and its enemy gone.
        Assert.True(m.explorUnit.gameObject.activeSelf && m.gameObject.activeSelf);
        Assert.False(m.battleSceneContainer.activeSelf);
        Assert.False(m.SceneEnd);
        Assert.Empty(group.enmeyIDList);
        Assert.True(group.enemyPointEntity.timeDefeat > 0);
        Assert.Empty(group.explorEnemyControllers);
        Assert.True(enemy == null || !enemy.enabled);
        Assert.Equal(0, C.explorResult);
        Assert.Empty(Game.Errors());
    }

    [Fact]
    public void ALostBattleInExplorationCostsAHeartAndTheGroupStays()
    {
        var m = Enter();
        ExplorEnemyPoint group = Meet(m.explorEnemyPoints.First(p => p.pointtype != 1));
        var ids = group.enmeyIDList.ToList();
        BattleUnitController pet = B.battleUnitsPlayer[0];
        BattleSceneManager.HitEvent(new BattleUnitDamage(99999, 0) { attacker = Enemies[0].gameObject, behiter = pet.gameObject });
        Game.Until(() => Game.Find(Result) != null && Game.Find(Result).activeSelf, 5f);
        Game.Wait(2f);
        Assert.Equal(2, B.battleResult);
        Assert.Equal(2, m.xinCount);
        Game.Play("send " + Result + " ClickBack2Explor", "wait 2");
        Assert.True(m.explorUnit.gameObject.activeSelf);
        Assert.Equal(2, Enumerable.Range(0, 3).Count(i => Game.Find("Canvas/ExplorUIPanelMain(Clone)/root/xin/" + i + "/you") != null));
        Assert.Equal(ids, group.enmeyIDList);
        Assert.Empty(Game.Errors());
    }

    /// <summary>The boss floor reached through two floor loads: the battle level, UI and all, is
    /// kept in its container.</summary>
    [Fact]
    public void BeatingTheBossInABattleCompletesTheArea()
    {
        var m = Enter(UseBossTrigger);
        ToBossFloor();
        Assert.Equal("Cave3", m.floorInfo.sencename);
        Assert.Equal("Ember Cave Boss层", Game.Find("Canvas/ExplorUIPanelMain(Clone)/root/areaname").GetComponent<UnityEngine.UI.Text>().text);
        ExplorEnemyPoint boss = m.explorEnemyPoints.Single(p => p.pointtype == 1);
        Assert.Equal(new List<int> { 12000001, 12100002 }, boss.enmeyIDList);
        Meet(boss);
        Assert.Equal(0, C.explorResult);
        Win();
        Assert.Equal(1, B.battleResult);
        Assert.Equal(1, C.explorResult);
        Assert.Contains(Game.PlayerData.explorLog, l => l[0] == EmberCave && l[1] == 1);
        Assert.Contains(C.plpBookData, b => b.itemId == EmberCave && b.finishAmount == 1);   // the book: area cleared once
        Transform panel = B.battleUIContoller.panelBattle_BattleResult.transform;
        Assert.True(panel.FindChild("root/Buttoncontinue").gameObject.activeSelf);
        Assert.False(panel.FindChild("root/Buttonexplor").gameObject.activeSelf);
        Game.Play("send " + Result + " ClickBack2Explor", "wait 2");
        Assert.True(m.explorUnit.gameObject.activeSelf);
        Assert.Empty(Game.Errors());
    }

    /// <summary>Entered from the world map (its weather's roll) with every group elite: Cave3 has no
    /// EliteList entries, so its groups roll nothing instead of indexing an empty list.</summary>
    [Fact]
    public void AnEliteRollOnAFloorWithoutElitesUnderWeatherLeavesTheGroupEmpty()
    {
        var m = Enter(c => { UseBossTrigger(c); FromTheWorld(c); PLPUtilityContainer.Instance.plpUtilityData.First(u => u.Name == "EliteListDensity").Float = 100; });
        ToBossFloor();
        Assert.NotNull(m.currWeatherData);
        Assert.Contains(m.explorEnemyPoints, p => p.pointtype == 1);
        Assert.All(m.explorEnemyPoints.Where(p => p.pointtype != 1), p => Assert.Empty(p.enmeyIDList));
        Assert.Empty(Game.Errors());
    }
}
