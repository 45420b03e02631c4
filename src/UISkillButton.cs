/*
 * Holds a battle skill's data and level for a skill button.
 */
using UnityEngine;

public class UISkillButton : MonoBehaviour {
    public BattleSkillData skillData;
    public int skillLv = 0;
}
