/*
 * Skill with no overrides, so all its behaviour comes from BattleUnitSkillBase.
 */
using UnityEngine;

public class BattleUnitSkill10400002 : BattleUnitSkillBase
{
}
