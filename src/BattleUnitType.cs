/*
 * Type of BattleUnitController.battleUnitType. No code reads or sets that field, so no value is
 * named yet and the field keeps its default.
 */

public enum BattleUnitType
{
}
