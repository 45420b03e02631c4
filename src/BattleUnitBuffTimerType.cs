/*
 * How a buff's bufTimer counts down: Round counts the owner's rounds through its round delegates,
 * Time counts seconds.
 */

public enum BattleUnitBuffTimerType
{
    Round,
    Time
}
