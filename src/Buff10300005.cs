/*
 * Lowers the host's current attack by SkillParam[Level][1] percent. It reports the buff through
 * the battle UI and shows the HP bar's "grid/tuci" icon with a counter. BufEnd restores the stored
 * amounts and hides the icon.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Buff10300005 : BattleUnitBuffBase
{

	private GameObject fx;
	private Transform tempo;
	public int ackptemp;
	public int ackmtemp;
	public Buff10300005 ()
	{
	}

	public override void BufBegin ()
	{
		print ("降低攻击力");

		fx = AddFx ("10300005_buff", gameObject);

		// Example: AckPnow 120 and a parameter of 25 remove (int)(120 * 25 / 100) = 30. The value
		// is kept in ackptemp so that the exact amount can be added back.
		ackptemp = (int)(ownerUnit.AckPnow * skillBase.SkillParam [skillBase.Level] [1] / 100f);
		ackmtemp = (int)(ownerUnit.AckMnow * skillBase.SkillParam [skillBase.Level] [1] / 100f);
		ownerUnit.AckPnow = ownerUnit.AckPnow - ackptemp;
		ownerUnit.AckMnow = ownerUnit.AckMnow - ackmtemp;

		string os = string.Format ("{0} {1}回合", skillBase.battleSkillData.BuffDes [0], 1);
		BattleUIContoller.instance.AddBuff_1 (ownerUnit, new List<string>{os});

		// The host needs a BattleUnitHPBar whose buff UI contains "grid/tuci". BufEnd hides that
		// same transform.
		tempo = ownerUnit.GetComponent<BattleUnitHPBar> ().buffUI.transform.FindChild ("grid/tuci");
		tempo.gameObject.SetActive (true);

		Text temptext = tempo.GetComponentInChildren<Text> ();
		// The counter is fixed at 1, matching the one-round timer the skill sets.
		temptext.text = "" + 1;

	}

	public override void BufEnd ()
	{

		ownerUnit.AckPnow = ownerUnit.AckPnow + ackptemp;
		ownerUnit.AckMnow = ownerUnit.AckMnow + ackmtemp;
		MonoBehaviour.Destroy (this);
		MonoBehaviour.Destroy (fx);
		tempo.gameObject.SetActive (false);
		print ("降低攻击力-end");
	}

	public override void BufCancel ()
	{
		BufEnd ();
	}

}
