/*
 * Hits each target and halves its attack for two rounds. InitialProperty waits for the base setup,
 * then loads fxEB. SkillEC attaches an effect, sends the skill's damage and adds a Buff10500004.
 * When the buff begins it stores the amounts it removes in ackptemp and ackmtemp. It adds exactly
 * those amounts back when it ends or is cancelled.
 */
using UnityEngine;
using System.Collections;

public class BattleUnitSkill10500004 : BattleUnitSkillBase
{
    public override IEnumerator InitialProperty()
    {
        yield return StartCoroutine(base.InitialProperty());
        fxEB = PLPResources.SAOFXObj("10500004");
    }



    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1f);


        if (targetObjs == null)
            return;

        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            GameObject fx = Instantiate(fxEC);
            fx.SetActive(true);
            SetAttachUnit(fx, bullet.targetObj[i]);

            BattleSceneManager.HitEvent(BattleUnitDamage(bullet.targetObj[i]));
            Destroy(fx, 5f);
            //添加buff
            Buff10500004 buff = bullet.targetObj[i].AddComponent<Buff10500004>();
            buff.bufTimer = 2;
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.timerType = BattleUnitBuffTimerType.Round;
            buff.bufName = "Buff10500004";

        }
    }
}


public class Buff10500004 : BattleUnitBuffBase
{
    GameObject tempo;

    public int ackptemp;
    public int ackmtemp;

    public override void BufBegin()
    {
        print("降低攻击力");
        tempo = AddFx("10500004_buff", gameObject);

        // Example: AckPnow 75 gives a cut of 37, leaving 38; storing the truncated cut lets BufEnd
        // add back exactly what was removed.
        ackptemp = (int)(ownerUnit.AckPnow * 0.5f);
        ackmtemp = (int)(ownerUnit.AckMnow * 0.5f);

        ownerUnit.AckPnow -= ackptemp;
        ownerUnit.AckMnow -= ackmtemp;


    }

    public override void BufEnd()
    {
        ownerUnit.AckPnow += ackptemp;
        ownerUnit.AckMnow += ackmtemp;

        Destroy(this);
        Destroy(tempo);
        print("降低攻击力-end");
    }

    public override void BufCancel()
    {
        BufEnd();
    }
}
