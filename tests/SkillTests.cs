// Issue 18: every skill class cast once in the city battle through its unit's round. The units of
// the unit table that carry a nature's skills join the team as pets, three to a battle; on each
// pet's round its next skill is chosen on the panel, aimed at a unit in its range and released.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SkillTests
{
    const string Tile = "battleSceneContainer/BattleScene/BattleField/field";
    const string Role = "battleSceneContainer/BattleCanvas/PanelBattle_SelectRoleInfo(Clone)";
    const string Dialog = "Canvas/PanelCity_NPCDialog(Clone)";
    static BattleSceneManager M { get { return BattleSceneManager.Instance; } }
    static List<BattleUnitController> Enemies { get { return M.battleUnits.Where(u => u.tag == "Enemy" && u.sta != BattleUnitStatus.Dead).ToList(); } }
    static List<Type> Classes { get { return typeof(BattleUnitSkillBase).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BattleUnitSkillBase)) && t.Name.StartsWith("BattleUnitSkill") && t.Name.Substring(15).All(char.IsDigit)).ToList(); } }
    static int IdOf(Type t) { return int.Parse(t.Name.Substring(15)); }

    /// <summary>Skills that name a buff of another id, as their SkillEC adds it.</summary>
    static readonly Dictionary<int, string> Names = new Dictionary<int, string> {
        { 10200005, "Buff" }, { 10300009, "BattleUnitBuff_NianYe" }, { 10300010, "BattleUnitBuff_NianYe" },
        { 10400001, "BattleUnitBuff10000000" }, { 10400009, "BattleUnitBuff10100015" }, { 10500000, "BattleUnitBuff10500002" },
        { 11100003, "BattleUnitBuff10100015" } };
    /// <summary>Skills whose buff comes only on a condition (a push that cannot be made, a target
    /// already weakened): their hit or push is what they always do.</summary>
    static readonly int[] Sometimes = { 10000000, 10400008 };

    /// <summary>The buff and field classes a skill names: its own id's, or those of <see cref="Names"/>.</summary>
    static List<Type> Named(int id)
    {
        string[] names = Names.ContainsKey(id) ? new[] { Names[id] }
            : new[] { "BattleUnitBuff" + id, "Buff" + id, "Buff" + id + "_1", "BattleUnitFieldSkill" + id };
        return typeof(BattleUnitSkillBase).Assembly.GetTypes().Where(t => names.Contains(t.Name)).ToList();
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void EverySkillOfANatureIsCastInBattleAndDoesWhatItsCodeSays(int nature)
    {
        JArray units = JArray.Parse(File.ReadAllText(Path.Combine(Assets(), "PLPUnitData.txt")));
        List<int> left = Classes.Select(IdOf).Where(id => id / 100000 % 10 == nature && units.Any(u => Skills(u).Contains(id))).ToList();
        var team = new List<int>();
        while (left.Count > 0)
        {
            JToken best = units.OrderByDescending(u => Skills(u).Intersect(left).Count()).First();
            team.Add((int)best["Id"]);
            left = left.Except(Skills(best)).ToList();
        }
        for (int i = 0; i < team.Count; i += 3)
            Fight(team.Skip(i).Take(3).ToList(), nature);
    }

    static List<int> Skills(JToken unit) { return ((string)unit["Skill"]).Split(',').Select(int.Parse).ToList(); }

    /// <summary>One battle: the units join the team, and each casts its skills of the nature.</summary>
    static void Fight(List<int> units, int nature)
    {
        string data = Game.Boot();
        PLPPlayerData p = Game.PlayerData;
        p.completeScenario.AddRange(new[] { 1, 2, 3 });
        p.petsBattle.Clear();
        for (int i = 0; i < units.Count; i++)
        {
            var pet = new PLPPetData();
            pet.Init(PLPVersionContainer.Instance.GetBattleUnitDataEntityById(units[i]), 4);   // above the enemies' level: a hit is never avoided
            p.petsBattle.Add(pet);
            p.teamBattle[p.teamIndex][i] = i;
        }
        PLPGameContainer.Instance.gameSaveData.SaveData_Player();
        PLPGameContainer.Instance.gameSaveData.SaveData_PetBattle();
        Game.Boot("AreaCity", data);
        Game.Play("send " + Dialog + " HideClick " + Dialog + "/root/page1/mask/scroll/grid/0");
        Game.Until(() => M.battleUnitsPlayer.Count == units.Count && M.battleUnitsPlayer.All(u => u.battleUnitfragBase != null) && Object.FindObjectsOfType<BattleUnitController>().Count(u => u.tag == "Enemy" || u.tag == "Born") == 2, 10f);
        Game.Wait(1.5f);
        Game.Play("mouse battleSceneContainer/BattleCanvas/PanelBattle_StartMenu(Clone)/Camera/button", "press", "release");
        Game.Until(() => M.initialized, 10f);
        foreach (BattleUnitController e in Enemies) { e.Bctionnow = 1; e.battleUnitBction.ReSetBction(); }   // the pets take the rounds

        var casts = M.battleUnitsPlayer.ToDictionary(u => u, u => new Queue<int>(Enumerable.Range(0, u.battleUnitSkillBases.Length)
            .Where(i => u.battleUnitSkillBases[i].Id / 100000 % 10 == nature && u.battleUnitSkillBases[i].SkillType != 5)));
        while (casts.Values.Any(q => q.Count > 0))
        {
            Game.Until(() => M.actionUnit != null && M.actionUnit.tag == "Player" && M.actionUnit.sta == BattleUnitStatus.Ready, 60f);
            BattleUnitController u = M.actionUnit;
            if (casts[u].Count == 0) Game.Play("send " + Role + " Skip " + Role + "/root/skill/skip");
            else Cast(u, casts[u].Dequeue());
        }
        Assert.Empty(Game.Errors());
    }

    static void Cast(BattleUnitController u, int i)
    {
        BattleUnitSkillBase s = u.battleUnitSkillBases[i];
        foreach (BattleUnitController b in M.battleUnits) b.HPnow = b.tag == "Player" ? b.HPMax / 2 : b.HPMax;   // a heal shows on a pet
        u.MPnow = u.MPMax;
        u.HitRate = 1e6f;
        BattleFieldFrag f = Aim(u, s);
        Assert.True(f != null, s.Id + " finds no target in its range");
        if (i < 4) Game.Play("click " + Role + "/root/skill/skill" + i);
        else u.battleUnitEvent.SelectSkill(i);
        Assert.True(u.selectSkillIndex == i, s.Id + " is not chosen");

        List<Type> named = Sometimes.Contains(s.Id) ? new List<Type>() : Named(s.Id);
        var had = new HashSet<Object>(named.SelectMany(t => Object.FindObjectsOfType(t)));
        var hp = M.battleUnits.ToDictionary(b => b, b => b.HPnow);
        var at = M.battleUnits.ToDictionary(b => b, b => b.battleUnitfragBase);
        Game.Play("mouse " + Tile + f.X + "_" + f.Y, "press", "release");
        Assert.True(u.sta == BattleUnitStatus.Skilling, s.Id + " is not released");
        List<GameObject> targets = s.targetObjs.ToList();
        Func<bool> done = named.Count > 0
            ? (Func<bool>)(() => named.SelectMany(t => Object.FindObjectsOfType(t)).Any(o => !had.Contains(o)))
            : () => hp.Any(b => (b.Key != u || targets.Contains(u.gameObject)) && b.Key.HPnow != b.Value) || at.Any(b => b.Key.battleUnitfragBase != b.Value);
        float end = Time.time + 8f;
        while (!done() && Time.time < end) Game.Frames(1);
        Console.WriteLine("DBG " + s.Id + " f " + f.X + "," + f.Y + " u " + u.battleUnitfragBase.X + "," + u.battleUnitfragBase.Y + " targets " + string.Join(",", targets.Select(t => t.name)) + " hp " + string.Join(",", hp.Select(b => b.Key.name + ":" + b.Value + "->" + b.Key.HPnow)));
        Assert.True(done(), s.Id + (named.Count > 0 ? " puts no " + named[0].Name + " on its target" : " neither hits nor moves a unit"));
        Game.Until(() => u.sta != BattleUnitStatus.Skilling, 10f);
    }

    /// <summary>A cell in the skill's range whose area holds a target standing on that cell; when
    /// none does, an enemy, then a teammate, is put on each free cell of the range in turn through
    /// the battle's repel event.</summary>
    static BattleFieldFrag Aim(BattleUnitController u, BattleUnitSkillBase s)
    {
        List<BattleFieldFrag> range = BattleTools.GetSkillRange(u.battleUnitfragBase, u.gameObject, s.skillRange, false);
        Func<BattleFieldFrag> find = () => range.FirstOrDefault(f =>
        {
            List<GameObject> t = s.GetSkillAreaTarget(BattleTools.GetSkillRange(f, u.gameObject, s.skillArea, s.reDir));
            return f.objs.Any(t.Contains) || t.Contains(f.gameObject) && f.objs.Count > 0;
        });
        BattleFieldFrag hit = find();
        foreach (BattleUnitController m in Enemies.Concat(M.battleUnitsPlayer.Where(b => b != u)))
            foreach (BattleFieldFrag f in range.Where(f => f.objs.Count == 0).ToList())
            {
                if (hit != null) return hit;
                BattleSceneManager.RepelEvent(m.gameObject, f);
                Game.Frames(12);
                hit = find();
            }
        return hit;
    }

    static string Assets()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "src", "StreamingAssets"))) return Path.Combine(dir.FullName, "src", "StreamingAssets");
        return Application.streamingAssetsPath;
    }
}
