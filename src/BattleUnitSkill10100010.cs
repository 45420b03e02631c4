/*
 * Declares a skill with no overrides, so all of its behaviour comes from BattleUnitSkillBase.
 */
using UnityEngine;

public class BattleUnitSkill10100010 : BattleUnitSkillBase
{

}
