/*
 * Status icons shown on the battle UI by BattleUIContoller.AddBuff. The enum lives in the
 * BattleUnit namespace, where some callers name it in full, and the global alias lets the callers
 * without a using line name it plainly as the same type.
 */
global using BattleUnitBuff = BattleUnit.BattleUnitBuff;

namespace BattleUnit
{
    public enum BattleUnitBuff
    {
        xuanyun,
        meihuo,
        shihua
    }
}
