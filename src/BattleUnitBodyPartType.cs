/*
 * Attachment points of a battle unit, matching the fields of BattleUnitBodyPart that
 * GetPartByType returns for each value.
 */

public enum BattleUnitBodyPartType
{
    Root,
    UI,
    Body,
    HandL,
    HandR,
    Head
}
