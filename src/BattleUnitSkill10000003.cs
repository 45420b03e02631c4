/*
 * Skill that starts base initialisation and, one frame later, loads the "jushidaji" effect; it
 * adds nothing else.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using BattleUnit;

public class BattleUnitSkill10000003 : BattleUnitSkillBase
{

    #region 实现方法
    //初始化技能参数
    public override IEnumerator InitialProperty()
    {
        StartCoroutine(base.InitialProperty());
        yield return null;

        fxEC = PLPResources.SAOFXObj("jushidaji");
    }
    #endregion
}
