// Exploration (issue 6) and battle (issue 7) joined end to end: an enemy group met on a floor is
// fought in the battle scene to its result and the floor comes back; the boss completes the area.
// The floor scenes are blank, so a floor's field of tiles and its portals are built when it loads
// (a short form of ExplorTests' floor).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExplorBattleTests
{
    const int EmberCave = 14000003;
    const string Result = "BattleCanvas/PanelBattle_BattleResult(Clone)";
    static PLPGameContainer C { get { return PLPGameContainer.Instance; } }
    static ExplorSceneManager M { get { return ExplorSceneManager.Instance; } }
    static BattleSceneManager B { get { return BattleSceneManager.Instance; } }
    static List<BattleUnitController> Enemies { get { return Object.FindObjectsOfType<BattleUnitController>().Where(u => u.tag == "Enemy" || u.tag == "Born").ToList(); } }

    /// <summary>Enters Ember Cave as the world map does (its area carries its world area), with each
    /// floor scene holding 16 x 16 tiles (enemies from x 12) and portals 1..3 at x 0.</summary>
    static ExplorSceneManager Enter(System.Action<PLPGameContainer> map = null)
    {
        Game.Boot();
        var table = Engine.SceneBuilder;
        Engine.SceneBuilder = s =>
        {
            table(s);
            if (!s.StartsWith("Cave")) return;
            var field = new GameObject("Field");
            for (int x = 0; x < 16; x++)
                for (int z = 0; z < 16; z++)
                {
                    var t = new GameObject("grass_field_grass_01 (" + (x * 16 + z) + ")") { layer = LayerMask.NameToLayer("Terrain") };
                    t.transform.SetParent(field.transform);
                    t.transform.position = new Vector3(x, 0, z);
                    t.AddComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
                    var f = t.AddComponent<ExplorFieldFrag>();
                    f.canMove = true;
                    f.canEnmey = f.canBoss = x >= 12;
                }
            for (int i = 1; i <= 3; i++)
            {
                var p = new GameObject("Point_Teleport_" + i);
                p.transform.SetParent(GameObject.Find("Misc").transform);
                p.transform.position = new Vector3(0, 0.5f, 6 * i - 4);
                p.transform.rotation = Quaternion.Euler(0, 90, 0);
            }
        };
        GameObject unit = Resources.Load<GameObject>("ExplorUnit/PLPPlayerUnit");
        unit.tag = "Player";
        BoxCollider sensor = unit.transform.FindChild("CF").GetComponent<BoxCollider>();
        sensor.isTrigger = true;
        sensor.size = Vector3.one * 0.3f;
        GameObject joy = Resources.Load<GameObject>("UI/Panel_Joystick");
        joy.GetComponent<ZENTATROJoystickArrow>().zentatroJoystickController = joy.GetComponent<ZENTATROJoystickController>();
        Object.DestroyImmediate(new GameObject().AddComponent<ExplorEnemyMove>().gameObject);
        var prefabs = Engine.PrefabBuilder;
        Engine.PrefabBuilder = (path, go) =>
        {
            prefabs(path, go);
            if (path.Contains("/ExplorTrap_")) go.AddComponent<SphereCollider>().isTrigger = true;
            if (path.StartsWith("BattleUnit/")) { var c = go.GetComponent<CapsuleCollider>(); c.center = new Vector3(0, 0.8f, 0); c.height = 1.6f; }
        };
        PLPExploAreaData area = C.versionContainer.GetExplorAreaDataById(EmberCave);
        area.WorldAreaData = C.versionContainer.GetWorldAreaDataById(C.versionContainer.PLPWorldAreaData.First(w => w.ExplorAreaList.Contains(EmberCave)).Id);
        C.CreateExplorAreaMap(area);
        if (map != null) map(C);
        SceneLoader.LoadLevel("ExplorSceneLoader", null);
        SceneLoader.waitForComplet = true;
        Game.Until(() => M != null && M.explorUnit != null && !SceneLoader.loading && !M.SceneEnd, 20f);
        Game.Wait(0.5f);
        return M;
    }

    /// <summary>The explorer touches the group; the battle comes up at its start menu.</summary>
    static ExplorEnemyPoint Meet(ExplorEnemyPoint group)
    {
        Game.Until(() => M.explorTimer > 3.5f && !M.explorUnit.iswudi, 10f);
        M.explorUnit.transform.position = group.explorEnemyControllers[0].transform.position + Vector3.left * 0.3f + Vector3.up * 0.6f;
        Game.Until(() => M.SceneEnd, 5f);
        Game.Until(() => B.battleUnitsPlayer.Count > 0 && Enemies.Count == M.currExplorEnemy.enmeyIDList.Count, 10f);
        Game.Wait(1.5f);
        Game.Play("mouse BattleCanvas/PanelBattle_StartMenu(Clone)/button", "press", "release");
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

    [Fact]
    public void AGroupMetOnTheFloorIsFoughtAndWonAndTheFloorComesBackWithoutIt()
    {
        var m = Enter();
        ExplorEnemyPoint group = Meet(m.explorEnemyPoints.First(p => p.pointtype != 1));
        int gold = Game.PlayerData.goldNum, exp = Game.PlayerData.petsBattle[0].petExp, level = Game.PlayerData.petsBattle[0].Level;
        Win();
        Assert.Equal(1, B.battleResult);
        Assert.Empty(group.enmeyIDList);
        Game.Play("send " + Result + " ClickBack2Explor", "wait 2");
        Assert.True(m.explorUnit.gameObject.activeSelf);
        Assert.False(m.battleSceneContainer.activeSelf);
        Assert.False(m.SceneEnd);
        Assert.True(Game.PlayerData.goldNum > gold);
        Assert.True(Game.PlayerData.petsBattle[0].petExp > exp || Game.PlayerData.petsBattle[0].Level > level);
        Assert.Empty(Game.Errors());
    }
}
