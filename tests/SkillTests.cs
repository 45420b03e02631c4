// Every skill class cast once in the city battle through its unit's round. The units of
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
    static BattleSceneManager M { get { return BattleSceneManager.Instance; } }
    static List<BattleUnitController> Enemies { get { return M.battleUnits.Where(u => u.tag == "Enemy" && u.sta != BattleUnitStatus.Dead).ToList(); } }
    static List<Type> Classes { get { return Types.Where(t => t.IsSubclassOf(typeof(BattleUnitSkillBase)) && t.Name.StartsWith("BattleUnitSkill") && t.Name.Substring(15).All(char.IsDigit)).ToList(); } }
    static readonly Type[] Types = typeof(BattleUnitSkillBase).Assembly.GetTypes();
    static int IdOf(Type t) { return int.Parse(t.Name.Substring(15)); }

    /// <summary>Skills that name a buff of another id, as their SkillEC adds it, and Fire Rain,
    /// whose traps fall on four cells of its area by chance.</summary>
    static readonly Dictionary<int, string> Names = new Dictionary<int, string> {
        { 10100007, "DamageObj" }, { 10200005, "Buff" }, { 10300009, "BattleUnitBuff_NianYe" }, { 10300010, "BattleUnitBuff_NianYe" },
        { 10400001, "BattleUnitBuff10000000" }, { 10400009, "BattleUnitBuff10100015" }, { 10500000, "BattleUnitBuff10500002" },
        { 11100003, "BattleUnitBuff10100015" } };
    /// <summary>Skills whose buff comes only on a condition (a push that cannot be made, a target
    /// already weakened): their hit or push is what they always do.</summary>
    static readonly int[] Sometimes = { 10000000, 10400008 };
    /// <summary>Skills that step their caster toward or away from the target, or push the target,
    /// aimed where the cell to move to is free (10300001 and 10300013 step too, but toward a target
    /// next to them, whose cell is never free: their hit is what they do).</summary>
    static readonly Dictionary<int, int> Movers = new Dictionary<int, int> { { 10300000, -1 }, { 10300011, 1 }, { 10400007, 2 }, { 10500011, 1 } };   // away, toward, push

    /// <summary>The buff and field classes a skill names: its own id's, or those of <see cref="Names"/>.</summary>
    static List<Type> Named(int id)
    {
        string[] names = Names.ContainsKey(id) ? new[] { Names[id] }
            : new[] { "BattleUnitBuff" + id, "Buff" + id, "Buff" + id + "_1", "BattleUnitFieldSkill" + id };
        return Types.Where(t => names.Contains(t.Name) && (t.DeclaringType == null || t.DeclaringType.Name == "BattleUnitSkill" + id)).ToList();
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
        JArray units = JArray.Parse(File.ReadAllText(Path.Combine(Player.FindStreamingAssets(), "PLPUnitData.txt")));
        // A class on no unit's list fails BattleTests' table check instead.
        List<int> left = Classes.Select(IdOf).Where(id => id / 100000 % 10 == nature && units.Any(u => Skills(u).Contains(id))).ToList();
        var team = new List<int>();
        while (left.Count > 0)
        {
            JToken best = units.OrderByDescending(u => Skills(u).Intersect(left).Count()).First();
            team.Add((int)best["Id"]);
            left = left.Except(Skills(best)).ToList();
        }
        var failed = new List<string>();
        for (int i = 0; i < team.Count; i += 3)
            failed.AddRange(Fight(team.Skip(i).Take(3).ToList(), nature));
        Assert.Empty(failed.Where(f => f != null).Distinct());
    }

    static List<int> Skills(JToken unit) { return ((string)unit["Skill"]).Split(',').Select(int.Parse).ToList(); }

    /// <summary>One battle: the units join the team, and each casts its skills of the nature.</summary>
    static List<string> Fight(List<int> units, int nature)
    {
        BattleTests.Open(() => BattleTests.Team(units.ToArray()));   // above the enemies' level: a hit is never avoided
        BattleTests.Begin();
        for (int i = 0; i < 2; i++) Game.Play("send battleSceneContainer/BattleCanvas/PanelBattle_ButtonSetting(Clone) BattleSpeed");   // at triple speed
        foreach (BattleUnitController e in Enemies) { e.Bctionnow = 1; e.battleUnitBction.ReSetBction(); }   // the pets take the rounds

        var failed = new List<string>();
        var casts = M.battleUnitsPlayer.ToDictionary(u => u, u => new Queue<int>(Enumerable.Range(0, u.battleUnitSkillBases.Length)
            .Where(i => u.battleUnitSkillBases[i].SkillType != 5 && (Nature(u.battleUnitSkillBases[i].Id) == nature || i == First(u) && Passives(u, nature).Any()))));
        // A passive (type 5) acts on its trigger: its unit's hits, a low-HP hit taken, a round's start, a kill.
        var passives = M.battleUnitsPlayer.SelectMany(u => Passives(u, nature)).ToList();
        var hooks = passives.Where(s => s.Id != 10400012 && Named(s.Id).Any()).ToList();
        var seen = new HashSet<BattleUnitSkillBase>();
        foreach (BattleUnitSkillBase s in passives.Where(s => s.Id == 10400011 && s.battleUnitController.MovRangenow <= s.battleUnitController.MovRange)) failed.Add(s.Id + " adds no move range");
        Heal();
        while (casts.Values.Any(q => q.Count > 0) || passives.Any(s => s.Id == 10400014 && !seen.Contains(s)))
        {
            Game.Until(() => M.actionUnit != null && M.actionUnit.tag == "Player" && M.actionUnit.sta == BattleUnitStatus.Ready, 60f);
            BattleUnitController u = M.actionUnit;
            foreach (BattleUnitSkillBase s in passives.Where(s => s.Id == 10400014 && s.battleUnitController == u && u.roundCount > 0 && seen.Add(s)))
                if (!M.battleUnitsPlayer.Any(b => b.Nature == 4 && b.HPnow > b.HPMax / 2)) failed.Add(s.Id + " heals no light ally at its round's start");
            if (casts[u].Count > 0) failed.Add(Cast(u, casts[u].Dequeue(), hooks.Where(s => s.battleUnitController == u).ToList(), seen));
            if (M.actionUnit == u && (u.sta == BattleUnitStatus.Ready || u.sta == BattleUnitStatus.ReadySkill)) Game.Play("send " + Role + " Skip " + Role + "/root/skill/skip");
            Heal();
        }
        failed.AddRange(hooks.Where(s => !seen.Contains(s)).Select(s => s.Id + " puts no " + Named(s.Id)[0].Name + " on its unit's targets"));
        foreach (BattleUnitSkillBase s in passives.Where(s => s.Id == 10400012 || s.Id == 10400013 || s.Id == 10100018))
        {
            BattleUnitController u = s.battleUnitController, e = Enemies[0];
            u.HPnow = u.HPMax * 0.1f;
            float hp = u.HPnow, ehp = e.HPnow;
            BattleSceneManager.HitEvent(new BattleUnitDamage(1, 0) { attacker = e.gameObject, behiter = u.gameObject });
            Game.Wait(2f);
            if (s.Id == 10400012 && e.GetComponent<BattleUnitBuff10400012>() == null) failed.Add(s.Id + " puts no BattleUnitBuff10400012 on its attacker");
            if (s.Id == 10400013 && e.HPnow >= ehp) failed.Add(s.Id + " does not strike back");
            if (s.Id == 10100018 && u.HPnow <= hp - 1) failed.Add(s.Id + " does not heal its unit");
        }
        foreach (BattleUnitSkillBase s in passives.Where(s => s.Id == 10300014 || s.Id == 10300016))   // 16 acts again on a roll: only its run counts
        {
            float crit = s.battleUnitController.Critnow;
            BattleSceneManager.HitEvent(new BattleUnitDamage(99999, 0) { attacker = s.gameObject, behiter = Enemies[0].gameObject });
            Game.Frames(2);
            if (s.Id == 10300014 && s.battleUnitController.Critnow <= crit) failed.Add(s.Id + " adds no crit after a kill");
        }
        failed.AddRange(Game.Errors());
        return failed;
    }

    [Fact]
    public void TripleSparksThirdAttackHitsWhenTheEarlierAttacksEndAfterItBegins()
    {
        BattleTests.Open(() => BattleTests.Team(12400003));   // a Glowbug: Scratch first, Triple Spark fourth
        BattleTests.Begin();
        BattleUnitController u = M.battleUnitsPlayer[0];
        foreach (BattleUnitController e in Enemies) { e.Bctionnow = 1; e.battleUnitBction.ReSetBction(); }   // the pet takes the rounds
        u.MPnow = u.MPMax;
        BattleTests.PetsRound();
        Game.Play("click " + Role + "/root/skill/skill3", "mouse " + BattleTests.At(u), "press", "release");
        Game.Until(() => u.GetComponent<BattleUnitSkill10400000.BattleUnitBuff10400000>() != null && M.actionUnit != u, 10f);
        BattleTests.PetsRound();
        BattleUnitController t = BattleTests.EnemyAt(u.battleUnitfragBase.X + 1, u.battleUnitfragBase.Y);
        u.HitRate = 1e6f;
        var hits = new List<float>();
        t.battleUnitEvent.delegate_CostDamage = d => { if (d.attacker == u.gameObject) hits.Add(Time.time); };
        Game.Play("click " + Role + "/root/skill/skill0", "mouse " + BattleTests.At(t), "press", "release");
        float begun = Time.time;
        // A hit taken after the second attack has begun breaks the first two attacks' animation,
        // so their ends come after the third attack has begun and before its bullet.
        Game.Wait(1.2f);
        BattleSceneManager.HitEvent(new BattleUnitDamage(1, 0) { attacker = t.gameObject, behiter = u.gameObject });
        Game.Wait(2.5f);
        Assert.Contains(hits, h => h > begun + 2f);
        Assert.Empty(Game.Errors());
    }

    static int Nature(int id) { return id / 100000 % 10; }
    static List<BattleUnitSkillBase> Passives(BattleUnitController u, int nature) { return u.battleUnitSkillBases.Where(s => s.SkillType == 5 && Nature(s.Id) == nature).ToList(); }
    /// <summary>The unit's first skill that can be chosen.</summary>
    static int First(BattleUnitController u) { return Array.FindIndex(u.battleUnitSkillBases, s => s.SkillType != 5); }

    /// <summary>Every pet at half its HP, so that a heal shows, and every enemy at full.</summary>
    static void Heal() { foreach (BattleUnitController b in M.battleUnits) b.HPnow = b.tag == "Player" ? b.HPMax / 2 : b.HPMax; }

    /// <summary>Casts the unit's skill on its round; returns what went wrong, or null.</summary>
    static string Cast(BattleUnitController u, int i, List<BattleUnitSkillBase> hooks, HashSet<BattleUnitSkillBase> seen)
    {
        BattleUnitSkillBase s = u.battleUnitSkillBases[i];
        u.MPnow = u.MPMax;
        u.HitRate = 1e6f;
        BattleFieldFrag f = Aim(u, s);
        if (f == null) return s.Id + " finds no target in its range";
        if (i < 4) Game.Play("click " + Role + "/root/skill/skill" + i);
        else u.battleUnitEvent.SelectSkill(i);
        if (u.selectSkillIndex != i) return s.Id + " is not chosen";

        List<Type> named = Sometimes.Contains(s.Id) ? new List<Type>() : Named(s.Id);
        var had = new HashSet<Object>(named.Concat(hooks.SelectMany(h => Named(h.Id))).SelectMany(t => Object.FindObjectsOfType(t)));
        Func<List<Type>, bool> added = types => types.SelectMany(t => Object.FindObjectsOfType(t)).Any(o => !had.Contains(o));
        var hp = M.battleUnits.ToDictionary(b => b, b => b.HPnow);
        var at = M.battleUnits.ToDictionary(b => b, b => b.battleUnitfragBase);
        // Released on a unit that the shown area targets, else on the aimed cell.
        GameObject t = s.targetObjs.FirstOrDefault(o => o.GetComponent<BattleUnitController>() != null);
        if (t != null) f = t.GetComponent<BattleUnitController>().battleUnitfragBase;
        Game.Play("mouse " + Tile + f.X + "_" + f.Y, "press", "release");
        if (u.sta != BattleUnitStatus.Skilling) return s.Id + " is not released";
        List<GameObject> targets = s.targetObjs.ToList();
        int marks = Object.FindObjectsOfType<BattleUnitBuff_NianYe>().Sum(b => b.count);   // a mark on the target stacks
        Func<bool> done = named.Count > 0 ? (Func<bool>)(() => added(named) || named.Contains(typeof(BattleUnitBuff_NianYe)) && Object.FindObjectsOfType<BattleUnitBuff_NianYe>().Sum(b => b.count) > marks)
            : Movers.ContainsKey(s.Id) ? () => at.Any(b => b.Key.battleUnitfragBase != b.Value)
            : () => hp.Any(b => (b.Key != u || targets.Contains(u.gameObject)) && b.Key.HPnow != b.Value) || at.Any(b => b.Key.battleUnitfragBase != b.Value);
        float end = Time.time + 8f;
        while (Time.time < end && (!done() || hooks.Any(h => !seen.Contains(h))))
        {
            Game.Frames(1);
            seen.UnionWith(hooks.Where(h => added(Named(h.Id))));
            if (u.sta != BattleUnitStatus.Skilling && done()) break;
        }
        if (!done()) return s.Id + (named.Count > 0 ? " puts no " + named[0].Name + " on its target" : Movers.ContainsKey(s.Id) ? " moves no unit" : " neither hits nor moves a unit");
        Game.Until(() => u.sta != BattleUnitStatus.Skilling, 10f);
        return null;
    }

    /// <summary>A cell in the skill's range whose area holds a target, best one standing on that
    /// cell (for a mover, the one with most room, an enemy put there first); when none does, the
    /// first enemy, then a teammate, is put on a free cell of the range or of its areas through the
    /// battle's repel event; a unit in a mover's way steps aside the same way.</summary>
    static BattleFieldFrag Aim(BattleUnitController u, BattleUnitSkillBase s)
    {
        BattleFieldFrag c = u.battleUnitfragBase;
        Func<int, int, int> open = (x, y) => x >= 0 && y >= 0 && x < M.battleField.fieldX && y < M.battleField.fieldY && M.battleField.field[x, y].objs.Count == 0 ? 1 : 0;
        int kind = Movers.ContainsKey(s.Id) ? Movers[s.Id] : 0;
        // The cell a mover moves a unit to (behind the caster, between it and a target two cells
        // off, or past the target), and its room: that cell is free.
        Func<BattleFieldFrag, int[]> to = f => { int dx = Math.Sign(f.X - c.X), dy = Math.Sign(f.Y - c.Y);
            return kind == -1 ? new[] { c.X - dx, c.Y - dy } : kind == 2 ? new[] { f.X + dx, f.Y + dy } : f.X - dx != c.X || f.Y - dy != c.Y ? new[] { c.X + dx, c.Y + dy } : null; };
        Func<BattleFieldFrag, int> room = f => { int[] p = to(f); return p == null ? 0 : open(p[0], p[1]); };
        List<BattleFieldFrag> range = BattleTools.GetSkillRange(c, u.gameObject, s.skillRange, false).OrderBy(f => kind != 0 ? -room(f) : 0).ToList();
        Func<BattleFieldFrag, List<BattleFieldFrag>> area = f => BattleTools.GetSkillRange(f, u.gameObject, s.skillArea, s.reDir);
        Func<BattleFieldFrag, bool> holds = f => { List<GameObject> t = s.GetSkillAreaTarget(area(f)); return f.objs.Any(t.Contains) || t.Contains(f.gameObject) && f.objs.Count > 0; };
        Func<BattleFieldFrag> find = () => range.FirstOrDefault(holds) ?? range.FirstOrDefault(f => s.GetSkillAreaTarget(area(f)).Any(o => o.GetComponent<BattleUnitController>() != null));
        BattleFieldFrag roomy = range.FirstOrDefault(f => f.objs.Count == 0);
        if (kind != 0 && roomy != null && (find() == null || room(roomy) > room(find())))
        {
            BattleSceneManager.RepelEvent(Enemies[0].gameObject, roomy);
            Game.Frames(12);
        }
        foreach (BattleUnitController m in new[] { Enemies[0], M.battleUnitsPlayer.FirstOrDefault(b => b != u) })
        {
            BattleFieldFrag free = range.Concat(range.SelectMany(area)).FirstOrDefault(f => f.objs.Count == 0);
            if (find() != null || m == null || free == null) break;
            BattleSceneManager.RepelEvent(m.gameObject, free);
            Game.Frames(12);
        }
        // A unit standing on the cell that the mover moves a unit to steps aside to a free cell.
        BattleFieldFrag aim = find();
        int[] to0 = kind != 0 && aim != null && room(aim) == 0 ? to(aim) : null;
        if (to0 != null && to0[0] >= 0 && to0[1] >= 0 && to0[0] < M.battleField.fieldX && to0[1] < M.battleField.fieldY)
            foreach (GameObject o in M.battleField.field[to0[0], to0[1]].objs.ToList())
            {
                BattleSceneManager.RepelEvent(o, M.battleField.field.Cast<BattleFieldFrag>().First(f => f.objs.Count == 0));
                Game.Frames(12);
            }
        return aim;
    }
}
