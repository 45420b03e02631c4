/*
 * Halves the host's current physical and magical attack. It stores exactly what was removed so
 * that BufEnd, or a cancel, restores it.
 */
using UnityEngine;

public class Buff10300004 : BattleUnitBuffBase
{

	private GameObject tempo;
	private int ackptemp;
	private int ackmtemp;

	public Buff10300004 ()
	{
	}

	public override void BufBegin ()
	{
		print ("降低攻击力");

		tempo = AddFx ("10300004_buff", gameObject);

		// Example: AckPnow 75 gives ackptemp 37 after truncation, leaving 38. BufEnd adds 37 back,
		// giving 75.
		ackptemp = (int)(ownerUnit.AckPnow / 2f);
		ackmtemp = (int)(ownerUnit.AckMnow / 2f);
		ownerUnit.AckPnow = ownerUnit.AckPnow - ackptemp;
		ownerUnit.AckMnow = ownerUnit.AckMnow - ackmtemp;

	}

	public override void BufEnd ()
	{
		ownerUnit.AckPnow = ownerUnit.AckPnow + ackptemp;
		ownerUnit.AckMnow = ownerUnit.AckMnow + ackmtemp;
		MonoBehaviour.Destroy (this);
		MonoBehaviour.Destroy (tempo);
		print ("降低攻击力-end");
	}

	public override void BufCancel ()
	{
		BufEnd ();
	}

}
