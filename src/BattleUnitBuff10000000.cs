/*
 * Stun applied by skill 10000000. Begin attaches the "xuanyun" effect, shows the stun icon and
 * sets isStop. End clears isStop, destroys the effect and removes this component; cancel does the
 * same as end.
 */
using UnityEngine;

public class BattleUnitBuff10000000 : BattleUnitBuffBase {

    #region 字段

    GameObject fx; //粒子特效
    #endregion

    #region 实现方法
    public override void BufBegin()
    {
        fx = AddFx("xuanyun", ownerUnit.gameObject);
        BattleUIContoller.instance.AddBuff(ownerUnit, BattleUnit.BattleUnitBuff.xuanyun);
        ownerUnit.battleUnitBction.isStop = true;
        
    }
    public override void BufEnd()
    {
        ownerUnit.battleUnitBction.isStop=false;

        if (fx != null) DestroyImmediate(fx);
        Destroy(this);
    }
    public override void BufCancel()
    {
        BufEnd();
    }
    #endregion
}
