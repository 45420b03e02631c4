/*
 * Support skill for units sharing the caster's tag that have a BattleUnitController. Each target
 * shows an effect for 2 s and gets two buffs lasting 2 rounds. Buff10000006_1 adds 100 to AckMnow
 * and AckPnow until it ends. Buff10000006_2 sends a Type 2, Num 100 HitEvent from the caster at
 * each round start, which is the heal. AI targeting skips units carrying either buff.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitSkill10000006 : BattleUnitSkillBase
{

    #region 字段
    #endregion
    #region 实现方法


    //返回范围内的目标
    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> target = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                if (fieldfrags[i].objs[j].tag != gameObject.tag) continue;
                // Objects without a controller are skipped because the buffs take ownerUnit from
                // that component.
                if (fieldfrags[i].objs[j].GetComponent<BattleUnitController>() == null) continue;
                if (target.Contains(fieldfrags[i].objs[j])) continue;
                target.Add(fieldfrags[i].objs[j]);
            }
        }
        return target;
    }
    //返回技能范围内的目标
    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> target = base.GetSkillAreaTarget_AI(previewfrag);

        for (int i = 0; i < target.Count; i++)
        {
            // Either buff alone is enough to exclude the target.
            if (target[i].GetComponent<Buff10000006_1>() != null||target[i].GetComponent<Buff10000006_2>()!=null)
            {
                target.RemoveAt(i);
                i--;
            }
        }
        return target;
    }
    //技能生效
    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1);
        if (targetObjs == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {

            GameObject fx = Instantiate(PLPResources.SAOFXObj("10000006_1")) as GameObject;
            SetAttachUnit(fx, bullet.targetObj[i]);
            Destroy(fx, 2);

            // The two buffs are separate components and each counts its own 2 rounds.
            Buff10000006_1 buff = bullet.targetObj[i].AddComponent<Buff10000006_1>();
            buff.bufTimer = 2;
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufName = "Buff10000006_1";
            buff.bufType = 1;
            buff.timerType = BattleUnitBuffTimerType.Round;

            Buff10000006_2 buff2 = bullet.targetObj[i].AddComponent<Buff10000006_2>();
            buff2.bufTimer = 2;
            buff2.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff2.skillBase = this;
            buff2.bufName = "Buff10000006_2";
            buff2.bufType = 1;
            buff2.timerType = BattleUnitBuffTimerType.Round;

        }
    }
    #endregion
}
public class Buff10000006_1 : BattleUnitBuffBase
{
    /// <summary>
    /// Effect object kept so BufEnd can destroy it.
    /// </summary>
    GameObject tempo;
    //增加属性
    public override void BufBegin()
    {
        print("增加攻击力");
        tempo = AddFx("10000006_buff_1",gameObject);
        // Flat +100 to both attack values; BufEnd subtracts exactly the same amount.
        ownerUnit.AckMnow += 100;
        ownerUnit.AckPnow += 100;
    }
    //减少属姓
    public override void BufEnd()
    {
        ownerUnit.AckMnow -= 100;
        ownerUnit.AckPnow -= 100;
        Destroy(this);
        Destroy(tempo);
        print("增加攻击力-end");
    }

    public override void BufCancel()
    {
        BufEnd();
    }
}
public class Buff10000006_2 : BattleUnitBuffBase
{
    /// <summary>
    /// Runs once per round start for as long as the buff lasts; the effect is removed after 2 s.
    /// </summary>
    public override void RoundStart()
    {
        print("加血");
        GameObject fx = AddFx("10000006_buff_2",gameObject);
        if (fx != null) Destroy(fx, 2);

        // The caster's skill object is sent as attacker and the owner as target.
        BattleSceneManager.HitEvent(new BattleUnitDamage {attacker = skillBase.gameObject, behiter = ownerUnit.gameObject, Type=2, Num=100});
    }
    public override void BufCancel()
    {
        // This class does not override BufEnd, so cancelling uses the base ending.
        BufEnd();
    }
}
