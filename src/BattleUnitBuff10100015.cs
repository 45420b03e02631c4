/*
 * A damage-over-time buff: each round end it sends a Type 0 hit of damageNum through
 * BattleSceneManager.HitEvent, with ownerUnit as attacker and this object as target. Ending it
 * removes its effect object and the component itself.
 */
using UnityEngine;

public class BattleUnitBuff10100015 : BattleUnitBuffBase {
	#region 特效物体
	public GameObject fx ;
	#endregion
	#region 伤害数值
	public int damageNum;
    #endregion
	public override void BufBegin() {
		fx = AddFx("", gameObject); 
	}

    public override void RoundEnd()
    {
        base.RoundEnd();
        BattleUnitDamage damage = new BattleUnitDamage();
        damage.Num = damageNum ;
        damage.Type = DamageType.Illusion;
        damage.attacker = ownerUnit.gameObject;
        damage.behiter = gameObject;
        BattleSceneManager.HitEvent(damage);
    }

	public override void BufEnd(){
		// Only round-timed buffs have round handlers to remove; other timer types skip the
		// unhooking.
		if (timerType == BattleUnitBuffTimerType.Round) {
			ownerUnit.battleUnitEvent.delegateRoundStart-=RoundStart;
			ownerUnit.battleUnitEvent.delegateRoundEnd-=RoundEnd;
		}
		if(fx!=null)GameObject.DestroyImmediate (fx);
		Destroy (this);
	}
}
