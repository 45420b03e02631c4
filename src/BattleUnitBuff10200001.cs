/*
 * Attack buff that lasts until the owner changes field fragment: for units of Nature 2 it adds
 * AckM and AckP to their current values on start, and takes the same amounts back on end.
 */
using UnityEngine;

public class BattleUnitBuff10200001 : BattleUnitBuffBase
{
    public override void Start()
    {
        base.Start();
        ownerUnit.battleUnitEvent.delegate_ChangeFieldFrag += OnUnitChangeFieldFrag;
        if (ownerUnit.Nature == 2)
        {
            ownerUnit.AckMnow += ownerUnit.AckM;
            ownerUnit.AckPnow += ownerUnit.AckP;
        }
    }
    //On Unit Change
    public void OnUnitChangeFieldFrag(BattleUnitController unit, BattleFieldFrag fragnow)
    {
        // Unsubscribes first so the handler ends the buff only once.
        ownerUnit.battleUnitEvent.delegate_ChangeFieldFrag -= OnUnitChangeFieldFrag;
        BufEnd();
    }
    //---------------
    public override void Update()
    {

    }
    //---------------
    //End
    public override void BufEnd()
    {
        ownerUnit.battleUnitEvent.delegate_ChangeFieldFrag -= OnUnitChangeFieldFrag;
        if (ownerUnit.Nature == 2)
        {
            ownerUnit.AckMnow -= ownerUnit.AckM;
            ownerUnit.AckPnow -= ownerUnit.AckP;
        }
        Destroy(this);
    }
    public override void BufCancel()
    {
        BufEnd();
    }
}
