/*
 * Gives allied units a four-round buff that raises current physical and magical defence by a
 * percentage of their base values. Targeting keeps only same-tag units that don't already hold the
 * buff, so the bonus never stacks on one unit. SkillEC attaches the buff, BufBegin adds the
 * amounts, and BufEnd takes the same amounts back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10100003 : BattleUnitSkillBase
{

	public override IEnumerator InitialProperty()
	{
		// Base setup is started but not awaited, so fxEC is set once base reaches its first yield.
		StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("huoyankaijia");
        yield return null;
	}

    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {
        List<GameObject> gos = new List<GameObject>();
        for (int i = 0; i < fieldfrags.Count; i++)
        {
            for (int j = 0; j < fieldfrags[i].objs.Count; j++)
            {
                if (fieldfrags[i].objs[j].tag == gameObject.tag)
                {

                    // Units that already have the buff are skipped so their defence isn't raised
                    // twice.
                    if (fieldfrags[i].objs[j].GetComponent<BattleUnitBuff10100003>() != null)
                    {
                        continue;
                    }
                    if (!gos.Contains(fieldfrags[i].objs[j]))
                    {
                        gos.Add(fieldfrags[i].objs[j]);
                    }
                }
            }
        }
        return gos;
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

            BattleUnitBuff10100003 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10100003>();
            buff.bufTimer = 4;
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.timerType = BattleUnitBuffTimerType.Round;
            buff.bufName = "huoyankaijia";
            Destroy(effect, 2f);
        }
    }
    public class BattleUnitBuff10100003 : BattleUnitBuffBase
    {
        GameObject fx;
        public override void BufBegin()
        {
            fx = AddFx("huoyankaijia_buff", ownerUnit.gameObject);
            // With DefP 80 and a first parameter of 25, DefPnow rises by 20. DefMnow follows the
            // same rule using DefM.
            ownerUnit.DefPnow += ownerUnit.DefP * (skillBase.SkillParam[skillBase.Level][0] / 100f);
            ownerUnit.DefMnow += ownerUnit.DefM * (skillBase.SkillParam[skillBase.Level][0] / 100f);
        }

        public override void BufEnd()
        {
            // The bonus is recomputed from the current DefP, DefM and Level, so this subtraction
            // only matches the earlier addition while those values stay the same.
            ownerUnit.DefPnow -= ownerUnit.DefP * (skillBase.SkillParam[skillBase.Level][0] / 100f);
            ownerUnit.DefMnow -= ownerUnit.DefM * (skillBase.SkillParam[skillBase.Level][0] / 100f);
            if (fx != null)
            {
                DestroyImmediate(fx);
            }

            // The component is removed at once rather than at the end of the frame.
            DestroyImmediate(this);
        }

        public override void BufCancel()
        {
            BufEnd();
        }

    }
}
