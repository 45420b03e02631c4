/*
 * Drives the battle toolbar. The auto-play and speed icons mirror BattleSceneManager's state, and
 * the speed button cycles 1, 2, 3, applying the value to Time.timeScale and saving it to config.
 * The quit button asks for confirmation before ending the battle as a loss.
 */
using UnityEngine;

public class PanelBattle_ButtonSetting : MonoBehaviour {

	bool autoPlay = false;
	int battleSpeed = 1;

	// Use this for initialization
	void Start () {

		autoPlay = BattleSceneManager.Instance.autoPlay;
		if(autoPlay)
		{
			transform.FindChild("ButAuto/on").gameObject.SetActive(true);
			transform.FindChild("ButAuto/off").gameObject.SetActive(false);
		}
		else
		{
			transform.FindChild("ButAuto/on").gameObject.SetActive(false);
			transform.FindChild("ButAuto/off").gameObject.SetActive(true);
		}

		battleSpeed = BattleSceneManager.Instance.battleSpeed;
		// Applies the stored speed to the game clock and shows only the icon child named after it,
		// so the speed has to be 1, 2 or 3 for that child to exist.
		Time.timeScale = battleSpeed;
		transform.FindChild("ButSpeed/1").gameObject.SetActive(false);
		transform.FindChild("ButSpeed/2").gameObject.SetActive(false);
		transform.FindChild("ButSpeed/3").gameObject.SetActive(false);
		transform.FindChild("ButSpeed/"+battleSpeed).gameObject.SetActive(true);
	}

	void Update () {

	}

	public void ResetBattle()
	{
		// Both confirm answers reset Time.timeScale from the manager's speed; quitting also starts
		// the loss ending.
		PageConfirm.ShowConfirm(PLPTextContainer.GetText("00002001"), QuitBattle, ContinueBattle);
	}

	public void QuitBattle(GameObject o)
	{
		Time.timeScale = BattleSceneManager.Instance.battleSpeed;
		BattleSceneManager.Instance.StartCoroutine(BattleSceneManager.Instance.BattleEnd_Los());
	}

	public void ContinueBattle(GameObject o)
	{
		Time.timeScale = BattleSceneManager.Instance.battleSpeed;
	}

	public void AutoPlay()
	{
		BattleSceneManager.Instance.AutoPlay();
	}

	/// <summary>
	/// Reads the state back from the manager to switch the on/off icons, while AutoPlay only asks
	/// the manager to toggle.
	/// </summary>
	public void SetAutoPlay()
	{
		autoPlay = BattleSceneManager.Instance.autoPlay;
		if(autoPlay)
		{
			transform.FindChild("ButAuto/on").gameObject.SetActive(true);
			transform.FindChild("ButAuto/off").gameObject.SetActive(false);
		}
		else
		{
			transform.FindChild("ButAuto/on").gameObject.SetActive(false);
			transform.FindChild("ButAuto/off").gameObject.SetActive(true);
		}
	}

	public void BattleSpeed()
	{
		// Cycles 1 to 2 to 3 to 1: (3+1)%4 gives 0, which is replaced by 1.
		BattleSceneManager.Instance.battleSpeed =  (BattleSceneManager.Instance.battleSpeed+1)%4;
		if(BattleSceneManager.Instance.battleSpeed == 0)
			BattleSceneManager.Instance.battleSpeed = 1;

		PLPGameContainer.Instance.plpConfig.battleSpeed = battleSpeed = BattleSceneManager.Instance.battleSpeed;
		PLPGameContainer.Instance.plpConfig.Save();
		transform.FindChild("ButSpeed/1").gameObject.SetActive(false);
		transform.FindChild("ButSpeed/2").gameObject.SetActive(false);
		transform.FindChild("ButSpeed/3").gameObject.SetActive(false);
		transform.FindChild("ButSpeed/"+battleSpeed).gameObject.SetActive(true);
		
		Time.timeScale = battleSpeed;
	}
}
