/*
 * Emotion icons that BattleUnitUIFace.AddFace can show over a unit, in the order its switch lists
 * them.
 */

public enum BattleUnitFaceState
{
    ku,
    xiao,
    wuyu,
    kuaisile,
    jiong,
    shengqi
}
