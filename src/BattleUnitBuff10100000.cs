/*
 * Charm buff: while it lasts, the owner's tag is swapped to the enemy tag so it counts as the
 * other side, with the meihuo fx attached; ending puts the old tag back and removes the fx.
 */
using UnityEngine;

public class BattleUnitBuff10100000 : BattleUnitBuffBase
{
    GameObject fx;
    string tempTag;
    //-------------
    //Initialize
    public override void BufBegin()
    {
        BattleUIContoller.instance.AddBuff(ownerUnit, BattleUnitBuff.meihuo);
        fx = AddFx("meihuo", ownerUnit.gameObject);
        // Saved before the swap so BufEnd can restore it.
        tempTag = ownerUnit.gameObject.tag;
        ownerUnit.gameObject.tag = BattleTools.GetEnemyTag(ownerUnit.gameObject.tag);
    }
    //---------------
    //End
    public override void BufEnd()
    {
        ownerUnit.gameObject.tag = tempTag;
        if (fx != null)
            DestroyImmediate(fx);
        DestroyImmediate(this);
    }
    public override void BufCancel()
    {
        BufEnd();
    }
}
