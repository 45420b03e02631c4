/*
 * Declares this skill with no overrides, so all behaviour comes from BattleUnitSkillBase.
 */
using UnityEngine;


public class BattleUnitSkill10200006 : BattleUnitSkillBase
{

}
