/*
 * Petrification buff: on begin it breaks the owner's AI, stops its movement coroutines, swaps in a
 * stone material, freezes the animator and stops the action bar as the stuns do, so a unit whose
 * bar is already full is given no turn. Every frame it then pins the action value to the amount
 * captured at begin and keeps the bar stopped. Ending removes the fx, restores the old material,
 * sets animator speed back to 1 and lets the bar run again.
 */
using UnityEngine;

public class BattleUnitBuff10100009 : BattleUnitBuffBase
{
    // ==========================================
    //石化	时间式	  行动停止
    GameObject fx;
    //------------
    float bactionNow;
    //-------------
    public override void Update()
    {   //改写角色的Bction值 并且静止动作
        ownerUnit.battleUnitBction.bctionTi = bactionNow;
        ownerUnit.battleUnitAnimator.ani.speed = 0;
        if (timerType == BattleUnitBuffTimerType.Time)
        {
            // Time-type countdown scaled by the scene's action rate; it replaces the base
            // countdown, so the base rule that timers of 99 or more never run down does not apply
            // here.
            bufTimer -= Time.deltaTime * BattleSceneManager.Instance.bactionRate;
            if (bufTimer <= 0)
                BufEnd();
        }
    }
    // A stun that ends while the stone lasts clears isStop in its own Update, so it is set again
    // after every Update for as long as the stone lasts (BufEnd disables this component).
    void LateUpdate()
    {
        ownerUnit.battleUnitBction.isStop = true;
    }
    //---------------------------
    //Initialize
    public override void BufBegin()
    {
        ownerUnit.battleUnitAIModule.BreakAI();
        ownerUnit.battleUnitMove.StopAllCoroutines();
        fx = AddFx("shihua", ownerUnit.gameObject);
        BattleUIContoller.instance.AddBuff(ownerUnit, BattleUnitBuff.shihua);
        bactionNow = ownerUnit.battleUnitBction.bctionTi;
        ownerUnit.battleUnitBction.isStop = true;
        Material mat = PLPResources.PLPMaterial("met_stone");
        ownerUnit.battleUnitEffect.SetNewMaterial(mat);
        ownerUnit.GetComponent<Animator>().speed = 0.0f;
    }
    //---------------
    //End
    public override void BufEnd()
    {
        if (fx != null)
            DestroyImmediate(fx);
        //材质复原
        ownerUnit.battleUnitEffect.SetOldMaterial();
        ownerUnit.GetComponent<Animator>().speed = 1.0f;
        ownerUnit.battleUnitBction.isStop = false;
        enabled = false;
        Destroy(this);
    }
    public override void BufCancel()
    {
        BufEnd();
    }
}
