/*
 * Skill with only base initialisation and no targeting or hit behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BattleUnitSkill10000001 : BattleUnitSkillBase {
    #region 实现方法
    //初始化技能参数
    public override IEnumerator InitialProperty()
    {
        StartCoroutine(base.InitialProperty());
        yield return null;
    }


    #endregion
}
