/*
 * Static battle helpers that read the grid and unit list owned by BattleSceneManager.Instance.
 * Movement reach grows outward tile by tile through GetAroundNode. Skill areas come from rotating
 * offset lists around a target tile and clipping them to the field, and
 * GetSkillTargetUnitByFieldFrag feeds that placement into the skill's own area query to collect
 * units. Combat helpers cover elemental advantage, a hit-or-dodge roll that can zero a damage
 * record, and weather lookups keyed on weather ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleTools : MonoBehaviour {
    private static Dictionary<string, int> lq;

    private void Start() {
    }

    private void Update() {
    }

    /// <summary>
    /// The search from the tile under the unit's position.
    /// </summary>
    public static List<BattleFieldFrag> GetMoveRange(float range, Transform unitObj) {
        return GetMoveRange(range, unitObj.position);
    }

    /// <summary>
    /// Each loop pass copies everything already reached into next, then adds each neighbour that
    /// is walkable, accepted by CanMoveTo(string.Empty) and not yet listed. So reached holds every
    /// tile within i+1 steps, not only the newest ring. The loop runs while i &lt; range:
    /// range 2.5 gives three steps, and 0 or less gives none.
    /// </summary>
    public static List<BattleFieldFrag> GetMoveRange(float range, Vector3 unitpos) {
        List<BattleFieldFrag> result = new List<BattleFieldFrag>();
        List<BattleFieldFrag> reached = new List<BattleFieldFrag>();
        List<BattleFieldFrag> next = new List<BattleFieldFrag>();
        BattleFieldFrag pos = BattleSceneManager.Instance.battleField.GetPos(unitpos);
        reached.Add(pos);
        for (int i = 0; i < range; i++) {
            next.AddRange(reached);
            for (int j = 0; j < reached.Count; j++) {
                foreach (BattleFieldFrag around in BattleSceneManager.Instance.battleField.GetAroundNode(reached[j])) {
                    if (!around.Walkable || next.Contains(around) || !around.CanMoveTo(string.Empty)) {
                        continue;
                    }
                    next.Add(around);
                }
            }
            reached.Clear();
            reached.AddRange(next);
            next.Clear();
        }
        // Keeps each walkable tile once; the starting tile is then appended last whatever its own
        // walkability.
        using (List<BattleFieldFrag>.Enumerator enumerator = reached.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                BattleFieldFrag frag = enumerator.Current;
                if (!frag.Walkable || result.Contains(frag)) {
                    continue;
                }
                result.Add(frag);
            }
        }
        result.Add(pos);
        return result;
    }

    /// <summary>
    /// The matrix moves the origin to the centre tile (X, Y) and turns local +z toward the facing.
    /// Facing right from (3,4), offset (0,1) lands on (4,4) and (1,0) on (3,3); facing forward,
    /// they land on (3,5) and (4,4). Results are rounded to whole tiles, and tiles outside fieldX
    /// by fieldY are dropped.
    /// </summary>
    public static List<BattleFieldFrag> GetSkillRange(BattleFieldFrag centerfield, GameObject roleObj, List<Vector2> skillrange, bool redir) {
        List<BattleFieldFrag> result = new List<BattleFieldFrag>();
        if (BattleSceneManager.Instance == null) {
            return result;
        }
        if (BattleSceneManager.Instance.battleField == null) {
            return result;
        }
        Vector3 facing = Vector3.right;
        // With redir, the shape turns toward whichever of four axes points from the caster to the
        // centre tile; roleObj is read only in that case.
        if (redir) {
            facing = BattleTools.GetTarget4Dir(roleObj.transform.position, centerfield.transform.position);
        }
        Matrix4x4 matrix = Matrix4x4.TRS(new Vector3((float)centerfield.X, 0f, (float)centerfield.Y), Quaternion.LookRotation(facing), Vector3.one);
        for (int i = 0; i < skillrange.Count; i++) {
            Vector3 cell = matrix.MultiplyPoint(new Vector3(skillrange[i].x, 0f, skillrange[i].y));
            int tileX = Mathf.RoundToInt(cell.x);
            int tileY = Mathf.RoundToInt(cell.z);
            if (tileX >= 0 && tileX < BattleSceneManager.Instance.battleField.fieldX && tileY >= 0 && tileY < BattleSceneManager.Instance.battleField.fieldY) {
                result.Add(BattleSceneManager.Instance.battleField.field[tileX, tileY]);
            }
        }
        return result;
    }

    public static List<BattleFieldFrag> GetSkillRange(BattleFieldFrag centerfield, GameObject roleObj, List<Vector2> skillrange, bool redir, int unitsize) {
        List<BattleFieldFrag> result = new List<BattleFieldFrag>();
        if (BattleSceneManager.Instance == null) {
            return result;
        }
        if (BattleSceneManager.Instance.battleField == null) {
            return result;
        }
        // Unlike the first overload, a role object without a BattleUnitController yields an empty
        // list.
        BattleUnitController controller = roleObj.GetComponent<BattleUnitController>();
        if (controller == null) {
            return result;
        }
        Vector3 facing = Vector3.right;
        if (redir) {
            facing = BattleTools.GetTarget4Dir(roleObj.transform.position, centerfield.transform.position);
        }
        Matrix4x4 matrix = Matrix4x4.TRS(new Vector3((float)centerfield.X, 0f, (float)centerfield.Y), Quaternion.LookRotation(facing), Vector3.one);
        for (int i = 0; i < skillrange.Count; i++) {
            switch(unitsize) {
            case 1: {
                Vector3 cell = matrix.MultiplyPoint(new Vector3(skillrange[i].x, 0f, skillrange[i].y));
                int tileX = Mathf.RoundToInt(cell.x);
                int tileY = Mathf.RoundToInt(cell.z);
                if (tileX >= 0 && tileX < BattleSceneManager.Instance.battleField.fieldX && tileY >= 0 && tileY < BattleSceneManager.Instance.battleField.fieldY) {
                    result.Add(BattleSceneManager.Instance.battleField.field[tileX, tileY]);
                }
                break;
            }
            case 2:
                break;
            case 3:
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// A dot of at least 0.5 means within 60 degrees of an axis, and later checks overwrite earlier
    /// ones. Facing (0.71, 0, 0.71) passes both forward and right, so right wins. A facing that
    /// passes none, such as one tilted mostly upward, stays right.
    /// </summary>
    public static Vector3 GetRoleDir(GameObject roleObj) {
        Vector3 b = Vector3.right;
        if (Vector3.Dot(roleObj.transform.forward, Vector3.forward) >= 0.5f) {
            b = Vector3.forward;
        }
        if (Vector3.Dot(roleObj.transform.forward, Vector3.back) >= 0.5f) {
            b = Vector3.back;
        }
        if (Vector3.Dot(roleObj.transform.forward, Vector3.left) >= 0.5f) {
            b = Vector3.left;
        }
        if (Vector3.Dot(roleObj.transform.forward, Vector3.right) >= 0.5f) {
            b = Vector3.right;
        }
        return b;
    }

    /// <summary>
    /// Snaps the flat direction to the target onto one of four axes by yaw, where 0 degrees is +z
    /// and 90 is +x. A target 1 right and 2 ahead has a yaw of about 26.6, which falls in the band
    /// of up to 45 and gives forward.
    /// </summary>
    public static Vector3 GetTarget4Dir(Vector3 center, Vector3 targetpos) {
        Vector3 result = Vector3.right;
        Vector3 b = targetpos - center;
        b.y = 0f;
        b = Quaternion.LookRotation(b.normalized).eulerAngles;
        if (b.y > 45f && b.y <= 135f) {
            result = Vector3.right;
        }
        if (b.y > 135f && b.y <= 225f) {
            result = Vector3.back;
        }
        if (b.y > 225f && b.y <= 315f) {
            result = Vector3.left;
        }
        if (b.y > 315f || b.y <= 45f) {
            result = Vector3.forward;
        }
        return result;
    }

    /// <summary>
    /// Maps to coordinates centred on the screen, in a frame 720 units tall and 720 times the
    /// aspect ratio wide. On 1920 by 1080, viewport (1, 1) becomes (640, 360) and the screen centre
    /// becomes (0, 0); depth is dropped. Needs Camera.main.
    /// </summary>
    public static Vector3 WorldToScreen(Vector3 worldPos) {
        float frameHeight = 720f;
        float aspect = (float)Screen.width / (float)Screen.height;
        Vector3 viewport = Camera.main.WorldToViewportPoint(worldPos);
        return new Vector3((viewport.x - 0.5f) * frameHeight * aspect, (viewport.y - 0.5f) * frameHeight, 0f);
    }

    /// <summary>
    /// Candidates come from the manager's unit list, skipping the searcher, or, with no manager,
    /// from a scene-wide scan that matches on tag alone. Distance is Manhattan on x and z: a unit
    /// at (5, 0, 1) is 5 from a tile at (2, 0, 3). Only distances under 1000 count, ties keep the
    /// earlier unit, and the result is null when none qualify.
    /// </summary>
    public static BattleUnitController GetNearestUnitByTag(GameObject origin, string targettag, BattleUnitController searcher) {
        List<BattleUnitController> candidates = new List<BattleUnitController>();
        if (BattleSceneManager.Instance != null) {
            for (int i = 0; i < BattleSceneManager.Instance.battleUnits.Count; i++) {
                if (BattleSceneManager.Instance.battleUnits[i].tag != targettag) {
                    continue;
                }
                if (BattleSceneManager.Instance.battleUnits[i] != searcher) {
                    candidates.Add(BattleSceneManager.Instance.battleUnits[i]);
                }
            }
        } else {
            BattleUnitController[] units = UnityEngine.Object.FindObjectsOfType<BattleUnitController>();
            for (int j = 0; j < units.Length; j++) {
                if (units[j].tag == targettag) {
                    candidates.Add(units[j]);
                }
            }
        }
        float bestDistance = 1000f;
        int bestIndex = -1;
        for (int k = 0; k < candidates.Count; k++) {
            float distance = Mathf.Abs(candidates[k].transform.position.x - origin.transform.position.x) + Mathf.Abs(candidates[k].transform.position.z - origin.transform.position.z);
            if (distance < bestDistance) {
                bestDistance = distance;
                bestIndex = k;
            }
        }
        if (bestIndex >= 0) {
            return candidates[bestIndex];
        }
        return null;
    }

    /// <summary>
    /// Tags other than Player or Enemy have no opposing side and get an empty string.
    /// </summary>
    public static string GetEnemyTag(string tag) {
        switch(tag) {
        case "Player":
            return "Enemy";

        case "Enemy":
            return "Player";
        }
        return string.Empty;
    }

    /// <summary>
    /// Places the skill area with the four-argument GetSkillRange, asks the skill which objects
    /// stand there, and keeps each BattleUnitController once. "All" accepts every tag; any other
    /// value must equal the object's tag.
    /// </summary>
    public static List<BattleUnitController> GetSkillTargetUnitByFieldFrag(BattleFieldFrag skillfrag, GameObject skillowner, string targettag, BattleUnitSkillBase skillbase) {
        List<BattleUnitController> list = new List<BattleUnitController>();
        List<BattleFieldFrag> skillRange = BattleTools.GetSkillRange(skillfrag, skillowner, skillbase.skillArea, skillbase.reDir);
        List<GameObject> skillAreaTarget = skillbase.GetSkillAreaTarget(skillRange);
        foreach (GameObject current in skillAreaTarget) {
            BattleUnitController component = current.GetComponent<BattleUnitController>();
            if (component != null) {
                if (targettag == "All") {
                    if (!list.Contains(component)) {
                        list.Add(component);
                    }
                } else if (current.tag == targettag) {
                    if (!list.Contains(component)) {
                        list.Add(component);
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns only the advantage bonus, not the total damage: 20 percent of the damage, at least
    /// 1, when the attacker's nature beats the defender's, and 0 otherwise. 1 beats 3, 3 beats 2, 2
    /// beats 1, and 4 and 5 beat each other. Damage 30 from nature 1 onto 3 adds 6; damage 3 adds 1
    /// rather than 0.6.
    /// </summary>
    public static float GetNatureFuncion(float damage, int attackerNature, int defenderNature) {
        float result = 0f;
        float advantageRate = 0.2f;
        switch(attackerNature) {
        case 1:
            if (defenderNature == 3) {
                result = Mathf.Max(1f, damage * advantageRate);
            }
            break;

        case 2:
            if (defenderNature == 1) {
                result = Mathf.Max(1f, damage * advantageRate);
            }
            break;

        case 3:
            if (defenderNature == 2) {
                result = Mathf.Max(1f, damage * advantageRate);
            }
            break;

        case 4:
            if (defenderNature == 5) {
                result = Mathf.Max(1f, damage * advantageRate);
            }
            break;

        case 5:
            if (defenderNature == 4) {
                result = Mathf.Max(1f, damage * advantageRate);
            }
            break;
        }
        return result;
    }

    /// <summary>
    /// Returns the nature that the given one beats, matching the pairs in GetNatureFuncion; 0 and
    /// unknown values give 0.
    /// </summary>
    public static int GetRestrainNature(int nature) {
        int result = 0;
        switch(nature) {
        case 0:
            result = 0;
            break;

        case 1:
            result = 3;
            break;

        case 2:
            result = 1;
            break;

        case 3:
            result = 2;
            break;

        case 4:
            result = 5;
            break;

        case 5:
            result = 4;
            break;
        }
        return result;
    }

    /// <summary>
    /// Only skill types 1 and 2 can miss. Hit chance is hit / (hit + avoid * 0.08) plus 0.1 per
    /// level of difference, floored at 0.3 and allowed above 1. Hit 100 against avoid 50 gives
    /// 0.96, and level 10 against 12 lowers that to 0.76. A roll above the chance zeroes the damage
    /// record in place and sets isAvoid.
    /// </summary>
    public static void GetAvoid(BattleUnitSkillBase skill, BattleUnitDamage damage, float attckerhit, float atacklv, float behitavoid, float behitlv) {
        if (skill.SkillType != 1 && skill.SkillType != 2) {
            return;
        }
        float hitChance = attckerhit / (attckerhit + behitavoid * 0.08f) + (atacklv - behitlv) * 0.1f;
        hitChance = Mathf.Max(0.3f, hitChance);
        if (Random.Range(0f, 1f) > hitChance) {
            damage.NatureValue = 0;
            damage.Num = 0;
            damage.isAvoid = true;
        }
    }

    /// <summary>
    /// Draws Number distinct integers from minNum to maxNum inclusive; the + 1 offsets the
    /// exclusive upper bound of integer Random.Range. A repeat undoes the step with i-- and draws
    /// again, so Number must not exceed maxNum - minNum + 1 or the loop never ends.
    /// </summary>
    public static int[] GetRandomArray(int Number, int minNum, int maxNum) {
        int[] array = new int[Number];
        int i;
        for (i = 0; i < Number; i++) {
            int candidate = UnityEngine.Random.Range(minNum, maxNum + 1);
            int repeats = 0;
            for (int j = 0; j < i; j++) {
                if (array[j] == candidate) {
                    repeats++;
                }
            }
            if (repeats == 0) {
                array[i] = candidate;
            } else {
                i--;
            }
        }
        return array;
    }

    /// <summary>
    /// Returns the in-bounds orthogonal neighbours in the order +Y, -Y, +X, -X, with no walkability
    /// check; a corner tile gets two.
    /// </summary>
    public static List<BattleFieldFrag> GetAroundFieldFrags(BattleFieldFrag nowfieldfrag) {
        List<BattleFieldFrag> list = new List<BattleFieldFrag>();
        List<Vector2> list2 = new List<Vector2>
        {
            new Vector2(0f, 1f),
            new Vector2(0f, -1f),
            new Vector2(1f, 0f),
            new Vector2(-1f, 0f)
        };
        for (int i = 0; i < list2.Count; i++) {
            int num = nowfieldfrag.X + (int)list2[i].x;
            int num2 = nowfieldfrag.Y + (int)list2[i].y;
            if (num > -1 && num < BattleSceneManager.Instance.battleField.fieldX && num2 > -1 && num2 < BattleSceneManager.Instance.battleField.fieldY) {
                list.Add(BattleSceneManager.Instance.battleField.field[num, num2]);
            }
        }
        return list;
    }

    /// <summary>
    /// Each of five weather ids favours one nature, and true means the given nature is that one.
    /// Nature 0 never gains, and other ids favour none.
    /// </summary>
    public static bool IsAddAckByWeather(int nature, PLPWeatherData weather) {
        if (nature == 0) {
            return false;
        }
        int num = 0;
        switch(weather.Id) {
        case 36000000:
            num = 4;
            break;

        case 36000001:
            num = 5;
            break;

        case 36000002:
            num = 2;
            break;

        case 36000003:
            num = 3;
            break;

        case 36000004:
            num = 1;
            break;
        }
        return num == nature;
    }

    /// <summary>
    /// Only two weather ids set a favoured nature, 1 and 3 respectively.
    /// </summary>
    public static bool IsAddMovRangeByWeather(int nature, PLPWeatherData weather) {
        int num = 0;
        if (weather.Id == 36000004) {
            num = 1;
        }
        if (weather.Id == 36000002) {
            num = 3;
        }
        return num != 0 && num == nature;
    }

    public static bool IsAddHitRateByWeather(PLPWeatherData weather) {
        return weather.Id == 36000005;
    }

    /// <summary>
    /// The behaviour class must be named BattleUnitSkill plus the id, for example
    /// BattleUnitSkill1001 for skill 1001, and is looked up by name in Assembly-CSharp.
    /// </summary>
    public static void AddSkillComp(int skillid, GameObject roleobj) {
        string str = "BattleUnitSkill" + skillid;
        roleobj.AddComponent(Types.GetType(str, "Assembly-CSharp"));
    }
}
