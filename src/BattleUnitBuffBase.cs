/*
 * Base for unit buffs kept as components. Start registers the buff with the owner's buff manager,
 * hooks round events for round-timed buffs, then calls BufBegin. Time buffs count bufTimer down in
 * seconds and round buffs by one per round end; reaching zero calls BufEnd. BufEnd unhooks the
 * round events and destroys the component. Subclasses override BufBegin and BufEnd to apply and
 * undo their effects.
 */
using UnityEngine;

public class BattleUnitBuffBase : MonoBehaviour
{
    public BattleUnitSkillBase skillBase;
    public BattleUnitController ownerUnit;
    public string bufName;
    public float bufTimer;
    public int bufType = 99;
    public BattleUnitBuffTimerType timerType = BattleUnitBuffTimerType.Time;
    //--------------------------
    //Initialize
    public virtual void Start()
    {
        ownerUnit.battleUnitBuffManager.AddBuff(this);
        if (timerType == BattleUnitBuffTimerType.Round)
        {
            ownerUnit.battleUnitEvent.delegateRoundStart += RoundStart;
            ownerUnit.battleUnitEvent.delegateRoundEnd += RoundEnd;
        }
        BufBegin();
    }
    //-------------------
    public virtual void Update()
    {
        if (timerType == BattleUnitBuffTimerType.Time)
        {
            // Timers of 99 or more never count down, so such a buff lasts until it is ended some
            // other way.
            if (bufTimer >= 99)
                return;
            bufTimer -= Time.deltaTime;
            if (bufTimer <= 0)
                BufEnd();
        }
    }
    //-------------------
    public virtual void RoundStart()
    {

    }
    public virtual void RoundEnd()
    {
        if (this == null)
        {   //Destoryed
            ownerUnit.battleUnitEvent.delegateRoundEnd -= RoundEnd;
            return;
        }
        // Example: a bufTimer of 3 ends the buff on the third round end.
        bufTimer -= 1;
        if (bufTimer <= 0)
            BufEnd();

    }
    //--------------------
    //AddFx
    public virtual GameObject AddFx(string fxname, GameObject attachto)
    {
        GameObject fxpre = PLPResources.SAOFXObj(fxname);
        if (fxpre == null)
            return null;

        GameObject obj = Instantiate(fxpre);
        PLPTempContainer.PutIn(obj);
        obj.SetActive(true);

        // Includes inactive children so every attach component follows the given object.
        BattleSkillFXAttach[] fxbas = obj.GetComponentsInChildren<BattleSkillFXAttach>(true);
        for (int i = 0; i < fxbas.Length; i++)
        {
            fxbas[i].attachUnit = attachto;
        }
        return obj;
    }
    //--------------------
    public virtual void BufBegin()
    {

    }
    public virtual void BufCost()
    {

    }
    public virtual void BufEnd()
    {
        if (timerType == BattleUnitBuffTimerType.Round)
        {
            ownerUnit.battleUnitEvent.delegateRoundStart -= RoundStart;
            ownerUnit.battleUnitEvent.delegateRoundEnd -= RoundEnd;
        }
        Destroy(this);
    }
    public virtual void BufCancel()
    {
        BufEnd();
    }
}
