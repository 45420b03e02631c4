/*
 * Gives allied units a buff that scales the damage of their next skill hit by a percentage and
 * then ends itself. Targeting keeps each same-tag unit once, the AI preview skips units already
 * buffed, and SkillEC attaches BattleUnitBuff10100008 for one round. The buff hooks AddExtraDamage
 * onto delegate_CostSkillDamageExtra of every skill the owner has, and BufEnd unhooks all of them.
 * So whichever skill deals damage first uses up the bonus.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitSkill10100008 : BattleUnitSkillBase
{

    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> gos = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                if (fieldfrags[i].objs[j].tag == gameObject.tag)
                {
                    if (!gos.Contains(fieldfrags[i].objs[j]))
                    {
                        gos.Add(fieldfrags[i].objs[j]);
                    }
                }
            }
        }
        return gos;
    }
    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {
        List<GameObject> objs = base.GetSkillAreaTarget_AI(previewfrag);
        for (int i = 0; i < objs.Count; i++)
        {
            // Removing the entry and stepping i back means the element that shifts into slot i is
            // checked next.
            if (objs[i].GetComponent<BattleUnitBuff10100008>() != null)
            {
                objs.RemoveAt(i);
                i--;
            }
        }

        return objs;
    }
    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1f);
        if (targetObjs == null)
        {
            return;
        }
        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            GameObject effect = Instantiate(fxEC) as GameObject;
            effect.SetActive(true);
            SetAttachUnit(effect, bullet.targetObj[i]);
            print("增加下回合攻击伤害");
            BattleUnitBuff10100008 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10100008>();
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.timerType = BattleUnitBuffTimerType.Round;
            buff.bufType = 1;
            buff.bufName = "Buff10100008";
            // One round, which BufBegin extends to two when the buff sits on the owner's own
            // object.
            buff.bufTimer = 1;
            Destroy(effect, 2f);

        }
    }
}

public class BattleUnitBuff10100008 : BattleUnitBuffBase
{
    public GameObject fx;
    public override void BufBegin()
    {
        if (gameObject == ownerUnit.gameObject)
        {
            bufTimer = bufTimer + 1f;
        }
        fx = AddFx("10100008_buff", gameObject);
        for (int i = 0; i < ownerUnit.battleUnitSkillBases.Length; i++)
        {
            ownerUnit.battleUnitSkillBases[i].delegate_CostSkillDamageExtra += AddExtraDamage;
        }

    }
    public void AddExtraDamage(BattleUnitDamage damage)
    {
        // This multiplies rather than adds, and the result is truncated to int. With a first
        // parameter of 150, 200 damage becomes 300; values below 100 lower the damage.
        damage.Num = (int)(damage.Num * (skillBase.SkillParam[skillBase.Level][0] / 100f));
        // Ending here makes the bonus single-use. The delegate call already in progress still runs
        // its other handlers.
        BufEnd();
    }
    public override void BufEnd()
    {
        // This loop must mirror the subscription loop in BufBegin so that no skill keeps a
        // reference to this component.
        for (int i = 0; i < ownerUnit.battleUnitSkillBases.Length; i++)
        {
            ownerUnit.battleUnitSkillBases[i].delegate_CostSkillDamageExtra -= AddExtraDamage;
        }
        if (fx != null)
        {
            Destroy(fx.gameObject);
        }
        Destroy(this);
    }
    public override void BufCancel()
    {
        BufEnd();
    }

}
