/*
 * Phase of a battle unit's turn, held in BattleUnitController.sta. A unit charges its action bar
 * only while Idle or Ready. RoundStart sets Ready, a move goes ReadyMove then ReadySkill, a skill
 * sets Skilling, and RoundEnd sets Wait, after which nothing else changes the state until the
 * next RoundStart. Wait therefore shares Idle's value, so a unit that has acted keeps charging
 * toward its next turn. Dead ends the unit.
 */

public enum BattleUnitStatus
{
    Idle = 0,
    Ready = 1,
    ReadyMove = 2,
    ReadySkill = 3,
    Skilling = 4,
    Wait = Idle,
    Dead = 5
}
