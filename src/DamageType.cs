/*
 * Damage Type numbers for BattleUnitDamage.Type, which is an int. CostDamage lowers HP for Types 0
 * and 1 and heals for Type 2; 1 is the critical hit with its own face and animation. Illusion is
 * the damage that buffs and bleeds deal outside an attack, so it takes the plain damage value 0.
 */

public static class DamageType
{
    public const int Illusion = 0;
}
