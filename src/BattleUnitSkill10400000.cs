/*
 * Gives allied units a buff that turns their next basic-attack turn into three attacks in a row.
 * Targeting accepts only units that share this unit's tag. The AI variant drops allies that
 * already carry the buff. SkillEC attaches an effect and a BattleUnitBuff10400000 to each bullet
 * target. The buff hooks the owner's delegateUseSkill event; at selected skill index 0 it calls
 * UseSkill three times one second apart, then unhooks itself and removes its effect and component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10400000 : BattleUnitSkillBase
{
    public override IEnumerator InitialProperty()
    {
        // The base coroutine is started but not awaited, so fxEC is assigned in the same frame,
        // before any later steps of the base setup run.
        StartCoroutine(base.InitialProperty());
        fxEC = PLPResources.SAOFXObj("shandianzhili_EC");
        yield return null;
    }

    public override List<GameObject> GetSkillAreaTarget(List<BattleFieldFrag> fieldfrags)
    {

        List<GameObject> skillTargets = new List<GameObject>();
        for (int k = 0; k < fieldfrags.Count; k++)
        {

            //如果目标在技能范围内地块上
            for (int i = 0; i < fieldfrags[k].objs.Count; i++)
            {
                //只对友方有效
                if (fieldfrags[k].objs[i].tag != gameObject.tag)
                    continue;

                //增加目标时要检查是否已经存在这个单位
                if (!skillTargets.Contains(fieldfrags[k].objs[i]))
                    skillTargets.Add(fieldfrags[k].objs[i]);
            }
        }

        return skillTargets;
    }

    public override List<GameObject> GetSkillAreaTarget_AI(BattleFieldFrag previewfrag)
    {


        List<GameObject> skillTargets = base.GetSkillAreaTarget_AI(previewfrag);
        for (int i = 0; i < skillTargets.Count; i++)
        {
            if (skillTargets[i].GetComponent<BattleUnitBuff10400000>() != null)
            {
                // Stepping i back after RemoveAt re-checks the element that slid into the removed
                // slot, so neighbouring buffed allies are all dropped.
                skillTargets.RemoveAt(i);
                i--;
            }
        }
        return skillTargets;
    }

    public override void SkillEC(BattleSkillBullet bullet)
    {
        Destroy(bullet.gameObject, 1f);

        //如果没有目标战斗单位
        if (targetObjs == null)
            return;


        for (int i = 0; i < bullet.targetObj.Count; i++)
        {
            GameObject fx = Instantiate(fxEC);
            fx.SetActive(true);
            SetAttachUnit(fx, bullet.targetObj[i]);

            print("下回合 是普通攻击，连续攻击三次");
            // This method does not check for an existing buff; only the AI filter above skips
            // allies that already have one.
            BattleUnitBuff10400000 buff = bullet.targetObj[i].AddComponent<BattleUnitBuff10400000>();
            buff.ownerUnit = bullet.targetObj[i].GetComponent<BattleUnitController>();
            buff.skillBase = this;
            buff.bufName = "buff10400000";
            // A timer of 99 or more never runs out, so the buff waits for the attack it repeats.
            buff.bufTimer = 999f;


            Destroy(fx, 2f);
        }
    }

    /// <summary>
    /// 持续三次攻击
    /// </summary>
    public class BattleUnitBuff10400000 : BattleUnitBuffBase
    {
        GameObject fx;

        public override void BufBegin()
        {
            fx = AddFx("shandianzhili_EA", ownerUnit.gameObject);
            ownerUnit.battleUnitEvent.delegateUseSkill += PlayAttack3Count;
        }
        public void PlayAttack3Count()
        {
            // A non-zero index is a skill other than the basic attack and is used once as normal;
            // index 0 starts the three-attack sequence.
            if (ownerUnit.selectSkillIndex != 0)
                ownerUnit.UseSkill();
            else
                StartCoroutine("PlayAttack3CountMov");
        }

        List<GameObject> targets;

        IEnumerator PlayAttack3CountMov()
        {
            targets = ownerUnit.battleUnitSkillBases[0].targetObjs;
            ownerUnit.UseSkill();
            // The index is reset to 0 after each use so the next UseSkill fires the basic attack
            // again.
            ownerUnit.selectSkillIndex = 0;
            yield return new WaitForSeconds(1f);
            ownerUnit.UseSkill();
            ownerUnit.selectSkillIndex = 0;
            yield return new WaitForSeconds(1f);
            ownerUnit.UseSkill();
            // Unhooking before the last wait means later turns use skills normally while the
            // effect is still being cleaned up.
            ownerUnit.battleUnitEvent.delegateUseSkill -= PlayAttack3Count;
            // Each attack's end gives the skill new, empty targets, and the first two attacks'
            // ends may come before or after the third attack begins, whatever the animation's
            // length and the battle speed; so the sequence's targets are given back every frame
            // until the third attack's bullet is made.
            ownerUnit.battleUnitSkillBases[0].delegate_SkillEB += ThirdBullet;
            while (targets != null)
            {
                ownerUnit.battleUnitSkillBases[0].targetObjs = targets;
                yield return null;
            }
            yield return new WaitForSeconds(1f);
            if (fx != null)
                DestroyImmediate(fx);
            enabled = false;
            Destroy(this);
        }

        void ThirdBullet(BattleSkillBullet bullet)
        {
            targets = null;
            ownerUnit.battleUnitSkillBases[0].delegate_SkillEB -= ThirdBullet;
        }

        public override void BufCancel()
        {
            ownerUnit.battleUnitEvent.delegateUseSkill -= PlayAttack3Count;
            if (fx != null)
                DestroyImmediate(fx);
            enabled = false;
            Destroy(this);
        }
    }
}
