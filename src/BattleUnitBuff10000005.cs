/*
 * Stun buff used by skill 10000005. Begin attaches the "10000005_buff" effect, shows the stun icon
 * and sets isStop. End clears isStop, destroys the effect and removes the component, and cancel
 * goes through end.
 */
using UnityEngine;

/// <summary>
/// 眩晕
/// </summary>
public class BattleUnitBuff10000005 : BattleUnitBuffBase {
    #region 字段

    GameObject fx; //粒子特效
    string fxName;
    #endregion

    #region 实现方法
    //初始化
    public void Init(string bufname, string fxname, float buftime, int buftype)
    {
        bufName = bufname;
        fxName = fxname;
        bufTimer = buftime;
        bufType = buftype;
    }

    public override void BufBegin()
    {
        fx = AddFx("10000005_buff", ownerUnit.gameObject);
        BattleUIContoller.instance.AddBuff(ownerUnit, BattleUnit.BattleUnitBuff.xuanyun);
        ownerUnit.battleUnitBction.isStop = true;

    }
    public override void BufEnd()
    {
        print("眩晕结束");
        ownerUnit.battleUnitBction.isStop = false;

        if (fx != null) DestroyImmediate(fx);
        Destroy(this);
    }
    public override void BufCancel()
    {
        BufEnd();
    }
    #endregion
}
