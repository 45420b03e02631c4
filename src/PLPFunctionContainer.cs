/*
 * Static game formulas for stats, experience, prices, training participation and hatching. Each
 * result depends only on its arguments, and int results are truncated toward zero. Start and
 * Update are empty.
 */
using UnityEngine;

public class PLPFunctionContainer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// 根据级别及稀有度以及属性百分比得到实际属性值
	/// </summary>
	/// <returns>The battle unit real parameter.</returns>
	/// <param name="level">Level.</param>
	/// <param name="rarity">Rarity.</param>
	/// <param name="param">Parameter.</param>
	/// <param name="scale">Scale.</param>
	public static float GetBattleUnitRealParam(float level, float rarity, float param, float scale) {
		// level^2.2, times 1.1 for each rarity step above 1, times 5, plus 300, then times param
		// and scale. Level 1 with rarity 1 gives 305, and level 10 with rarity 1 gives about 1092,
		// each then multiplied by param and scale.
		return (Mathf.Pow(level, 2.2f) * Mathf.Pow (1.1f, rarity - 1f) * 5 + 300) * param * scale;
	}

	/// <summary>
	/// 根据级别及稀有度得到训练经验
	/// </summary>
	/// <returns>The by level.</returns>
	/// <param name="level">Level.</param>
	/// <param name="rarity">Rarity.</param>
	public static int ExpByLevel(float level, float rarity) {
		// Level 1 with rarity 1 gives 160. Level 10 with rarity 1 gives 10^1.4 ≈ 25.1, times 60,
		// plus 100, so 1607.
		return (int)(Mathf.Pow(level, 1.4f) * Mathf.Pow (1.101f, rarity - 1f) * 60 + 100);
	}

	/// <summary>
	/// 击杀敌人获得经验
	/// </summary>
	/// <returns>The enemy exp.</returns>
	/// <param name="level">Level.</param>
	/// <param name="rarity">Rarity.</param>
	/// <param name="type">Type.</param>
	/// <param name="floor">Floor.</param>
	public static int GetEnemyExp(float level, float rarity, float type, float floor) {
		// Ten percent of ExpByLevel, times type and floor, times a bonus of 6 minus the square
		// root of level that never drops below 1. Level 1 with rarity, type and floor all 1 gives
		// 160 × 0.1 × 5 = 80. From level 25 up the bonus is 1.
		return (int)(PLPFunctionContainer.ExpByLevel(level, rarity) * 0.1f * type * floor * Mathf.Max(1f, 6f - Mathf.Pow(level, 0.5f)));
	}

	/// <returns>The pet price.</returns>
	/// <param name="level">宠物等级.</param>
	/// <param name="rarity">宠物稀有.</param>
	public static int GetPetPrice(float level, float rarity) {
		// Level 1 with rarity 1 gives 61. Level 4 with rarity 4 gives (8 + 60) × 8 = 544.
		return (int) ((Mathf.Pow(level, 1.5f) + 60f) * Mathf.Pow(rarity, 1.5f));
	}
	
	/// <summary>
	/// 宠物在训练场中的参与值
	/// </summary>
	/// <returns>The exec add.</returns>
	/// <param name="leveldiff">和训练场等级差异.</param>
	/// <param name="rarity">宠物的稀有度.</param>
	public static int GetExecAdd(int leveldiff, int rarity) {
		// A negative leveldiff is also multiplied by rarity, so it lowers the sum further; the
		// result is clamped to at least 1. leveldiff 2 with rarity 3 gives 14.8, so 14. leveldiff
		// -10 with rarity 3 gives -8, so 1.
		return Mathf.Max((int)(5 + leveldiff + (leveldiff * rarity * 0.3f + rarity * 2)), 1);
	}

    /// <summary>
    /// 宠物在训练场中的参与值
    /// </summary>
    /// <returns>The exec add.</returns>
    /// <param name="petaddlv">额外增加.</param>
    /// <param name="leveldiff">和训练场等级差异.</param>
    /// <param name="rarity">宠物的稀有度.</param>
    public static int GetExecAdd(int petaddlv, int leveldiff, int rarity)
    {
        // Unlike the two-argument form, the leveldiff × rarity × 0.3 term is floored at 0, so a
        // lower level subtracts only leveldiff itself. Example: arguments 0, -10 and 3 give 5 - 10
        // + 0 + 6 = 1.
        return Mathf.Max((int)(5 + petaddlv + leveldiff + Mathf.Max(0, leveldiff * rarity * 0.3f) + rarity * 2), 1);
    }

	/// <summary>
	/// 孵蛋时间
	/// </summary>
	/// <returns>The hatch time.</returns>
	/// <param name="egglv">Egglv.</param>
	/// <param name="eggrate">Eggrate.</param>
	public static int GetHatchTime(int egglv, int eggrate) {
		// eggrate 4 with egglv 2 gives 8 × 2 × 2 = 32.
		return (int)(Mathf.Pow(eggrate, 1.5f) * egglv * 2f);
	}

	/// <returns>The hatch price.</returns>
	/// <param name="egglv">Egglv.</param>
	/// <param name="eggrate">Eggrate.</param>
	public static int GetHatchPrice(int egglv, int eggrate) {
		// egglv 4 gives 8 × 3 + 50 = 74.
		return (int) (Mathf.Pow(egglv, 1.5f) * 3f + 50f);
	}
}
