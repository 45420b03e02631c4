/*
 * A skill that only loads its "shuibaoshu" hit effect and keeps all other behaviour from the base
 * class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BattleUnitSkill10200004 : BattleUnitSkillBase
{

    public override IEnumerator InitialProperty()
    {
        StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("shuibaoshu");
        yield return null;
    }
}
