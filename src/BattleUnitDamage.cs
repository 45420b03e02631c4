/*
 * Carries one damage event between battle units: attacker, target, amount, kinds, flags and an
 * optional callback that receives the record.
 */
using UnityEngine;

public class BattleUnitDamage{

	public GameObject attacker;
	public GameObject behiter;
	public int Num;
	public int Type;
	public int skillType;
	public int Nature;
	public int NatureValue;
	public bool isbreak;
	public bool isAvoid;

	public delegate void PLPDelegate_DamageFunction(BattleUnitDamage damage);
	public PLPDelegate_DamageFunction extraFunc;

	public BattleUnitDamage(int num, int type){
		Num = num;
		Type = type;
	}

	public BattleUnitDamage(){

	}

	/// <summary>
	/// Copies only attacker, target, amount, Type, Nature and isAvoid; skillType, NatureValue,
	/// isbreak and extraFunc keep their own values.
	/// </summary>
	public void Clone(BattleUnitDamage damage){
		attacker = damage.attacker;
		behiter = damage.behiter;
		Num = damage.Num;
		Type = damage.Type;
		Nature = damage.Nature;
		isAvoid = damage.isAvoid;
	}
}
