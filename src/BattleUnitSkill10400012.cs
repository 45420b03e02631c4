/*
 * Counterattacks when this unit is damaged while its HP is low, and the counter adds a debuff that
 * deals damage each round. BeginAddExtra subscribes AddBuff to delegateCostDamageObj. AddBuff
 * either shows the extra-skill marker and starts AttackMov against the attacker, or hides the
 * marker. AttackMov sends a damage whose extraFunc is AddBuff2, which attaches
 * BattleUnitBuff10400012 to the unit that was hit. That buff shows a counter on the HP bar and
 * deals SkillParam[Level][2] at each round end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnitSkill10400012 : BattleUnitSkillBase
{
    public GameObject extraskilluiobj;
    public override void BeginAddExtra()
    {
        battleUnitController.delegateCostDamageObj += AddBuff;
    }

    //挨打时的额外技能效果

    public void AddBuff(BattleUnitDamage damage)
    {
        if (damage.attacker == gameObject)
            return;
        // Example: HPMax 1000 and SkillParam[Level][0] of 30 give a threshold of 300, so HP 299
        // counters and HP 300 does not; HP 0 never counters.
        if (battleUnitController.HPnow > 0 && battleUnitController.HPnow < battleUnitController.HPMax * SkillParam[Level][0] / 100f)
        {
            if (extraskilluiobj == null)
                extraskilluiobj = battleUnitController.battleUnitHPBar.ShowExtraSkillUI(Id);

            BattleUIContoller.instance.panelBattle_SelectRoleInfo.ResetButtonColorByExtraSkill();

            StartCoroutine(AttackMov(damage.attacker));
        }
        else
        {
            BattleUIContoller.instance.panelBattle_SelectRoleInfo.ResetButtonColorByExtraSkill();
            if (extraskilluiobj != null)
            {
                extraskilluiobj.SetActive(false);
                extraskilluiobj = null;
            }
        }
    }

    IEnumerator AttackMov(GameObject target)
    {
        // bactionRate stays 0 for the whole second of the counter and goes back to 1 only after
        // the hit is sent.
        BattleSceneManager.Instance.bactionRate = 0;
        yield return new WaitForSeconds(0.5f);
        {

            battleUnitController.battleUnitAnimator.PlayAnimation("Attack");

            yield return new WaitForSeconds(0.5f);

            //伤害
            BattleUnitDamage damage = BattleUnitDamage(target, 1, SkillParam[Level][1]);

            damage.extraFunc += AddBuff2;
            BattleSceneManager.HitEvent(damage);
            BattleSceneManager.Instance.bactionRate = 1;
        }
    }

    public void AddBuff2(BattleUnitDamage damage)
    {
        if (damage.attacker == gameObject)
        {
            print("流血");
            BattleUnitBuff10400012 buff7 = damage.behiter.AddComponent<BattleUnitBuff10400012>();
            buff7.bufTimer = SkillParam[Level][3];
            buff7.ownerUnit = damage.behiter.GetComponent<BattleUnitController>();
            buff7.skillBase = this;
            buff7.bufType = 0;
            buff7.bufName = "Buff_liuxue";
            buff7.timerType = BattleUnitBuffTimerType.Round;
        }
    }

}


public class BattleUnitBuff10400012 : BattleUnitBuffBase
{

    public Transform tempo;

    public override void BufBegin()
    {

        tempo = ownerUnit.GetComponent<BattleUnitHPBar>().buffUI.transform.FindChild("grid/liuxue");
        string des = string.Format("{0} {1}回合", skillBase.battleSkillData.BuffDes[0], bufTimer);
        BattleUIContoller.instance.AddBuff_1(ownerUnit, new List<string> { des });

        tempo.gameObject.SetActive(true);

        // The icon's text shows the remaining bufTimer and is refreshed at every round end.
        ShowCount((int)bufTimer);
    }

    private void ShowCount(int num)
    {
        UnityEngine.UI.Text t = tempo.GetComponentInChildren<UnityEngine.UI.Text>();
        t.text = "" + num;
    }

    public override void RoundEnd()
    {
        base.RoundEnd();

        BattleUnitDamage damage = new BattleUnitDamage();

        // Example: a value of 50 against a unit with 30 HP is cut to 29, so this tick stays below
        // the current HP; Mathf.Max keeps it from going negative.
        damage.Num = (int)skillBase.SkillParam[skillBase.Level][2];
        if (damage.Num >= ownerUnit.HPnow)
        {
            damage.Num = Mathf.Max(0, (int)ownerUnit.HPnow - 1);
        }

        damage.Type = DamageType.Illusion;

        damage.attacker = ownerUnit.gameObject;
        damage.behiter = gameObject;
        BattleSceneManager.HitEvent(damage);

        ShowCount((int)bufTimer);
    }

    public override void BufEnd()
    {
        if (timerType == BattleUnitBuffTimerType.Round)
        {
            ownerUnit.battleUnitEvent.delegateRoundStart -= RoundStart;
            ownerUnit.battleUnitEvent.delegateRoundEnd -= RoundEnd;
        }
        if (tempo != null)
            tempo.gameObject.SetActive(false);
        Destroy(this);
    }
}
