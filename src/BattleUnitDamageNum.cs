/*
 * Holds the damage kinds named by battle skills. drug is the healing kind: BattleUnitController
 * heals on damage Type 2, and the UI shows Type 2 in green.
 */

public static class BattleUnitDamageNum
{
    public enum damageType
    {
        drug = 2
    }
}
