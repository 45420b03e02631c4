/*
 * Healing trap that restores HP, MP or both to every filled slot of the active battle team when
 * the explorer touches it. Init reads the trap record, removes traps already spent and picks
 * reType from the organ id. OnTriggerEnter then marks the trap spent, starts CloseMe to shrink and
 * destroy it, and starts one RecoveryBallFly per filled team slot. Each RecoveryBallFly sends a
 * ball effect from the trap, waits for it to finish, adds reValue to that slot's pet, then
 * refreshes and flashes the pet's icon. trapData.isuse is the shared state: 1 means spent, and -1
 * is reset to 0.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Explor trap_ recovery HMP. 治疗陷阱
/// </summary>
public class ExplorTrap_RecoveryHMP : ExplorTrap_Base
{
    /// <summary>
    /// The re value. 治疗值
    /// </summary>
    public float reValue;

    /// <summary>
    /// The type of the re. /1 HP; 2 MP ; 3 HP & MP
    /// </summary>
    public int reType;

    /// <summary>
    /// The fxobj. 陷阱魔法阵
    /// </summary>
    public GameObject fxobj;

    /// <summary>
    /// The random speed. 随机速度值
    /// </summary>
    public float randomSpeed = 0.1f;

    public override void Init(ExplorTrapData data)
    {
        base.Init(data);
        // A trap already spent (isuse 1) is destroyed at once so it cannot heal twice; trapData is
        // read only after base.Init(data) has run.
        if (trapData.isuse == 1)
        {
            Destroy(gameObject);
            return;
        }
        else if (trapData.isuse == -1)
        {
            trapData.isuse = 0;
        }
        reValue = data.trapData.OrganEffect;
        // Any organ id other than these three leaves reType at its previous value, which is 0 by
        // default.
        switch (data.trapData.OrganId)
        {
            case 15000000:
                reType = 1;
                break;
            case 15000001:
                reType = 2;
                break;
            case 15000002:
                reType = 3;
                break;
        }

    }
	
    #region 触发处理
    public override void OnTriggerEnter(Collider other)
    {
        if (ExplorSceneManager.Instance == null)
            return;
        if (ExplorSceneManager.Instance.SceneEnd)
            return;
        if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject)
        {
            // Marking the record spent makes a later Init with the same data destroy the trap.
            trapData.isuse = 1;
            StartCoroutine(CloseMe());
            // Disabling the collider stops further trigger entries while CloseMe shrinks the trap.
            GetComponent<Collider>().enabled = false;
            for (int j = 0; j < PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex].Count; j++)
            {
                // Slots holding -1 are empty and get no ball; for example, a team of [3, -1, 7]
                // starts balls for slots 0 and 2 only.
                if (PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][j] > -1)
                    StartCoroutine(RecoveryBallFly(j));
            }
            Destroy(fxobj);
            string fxname = string.Empty;
            switch (reType)
            {
                case 1:
                    fxname = "fx_recoveryHP";
                    break;
                case 2:
                    fxname = "fx_recoveryMP";
                    break;
                case 3:
                    fxname = "fx_recoveryHMP";
                    break;
            }
            if (fxname != string.Empty)
            {
            }
        }
    }
	
    IEnumerator CloseMe()
    {
        yield return null;
        Transform[] ts = GetComponentsInChildren<Transform>();
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
        foreach (var p1 in ps)
            p1.gameObject.SetActive(false);
        // Each frame halves the local scale of every transform, so after 60 frames each is 0.5^60
        // of its start and the trap is visually gone before the 3 second wait and Destroy.
        for (int i = 0; i < 60; i++)
        {
            foreach (var t1 in ts)
                t1.localScale *= 0.5f;
            yield return null;
        }
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
	
    IEnumerator RecoveryBallFly(int petindex)
    {
        // Random drift has x and z in [-randomSpeed, randomSpeed] and y in [0, randomSpeed], then
        // it is doubled; with the default 0.1, each component ends within 0.2 and y never points
        // downward.
        Vector3 flyspeed = new Vector3(Random.Range(-randomSpeed, randomSpeed), Random.Range(0f, randomSpeed), Random.Range(-randomSpeed, randomSpeed));
        flyspeed *= 2f;
        yield return null;
        GameObject fx_ball = null;
        switch (reType)
        {
            case 1:
                fx_ball = PLPResources.PLPToolObj("recoveryHpball");
                break;
            case 2:
                fx_ball = PLPResources.PLPToolObj("recoveryMpball");
                break;
            case 3:
                fx_ball = PLPResources.PLPToolObj("recoveryHpball");
                break;
        }
		
        FX_Fly2Pos flys = fx_ball.GetComponent<FX_Fly2Pos>();
        fx_ball.transform.position = transform.position;
        // The y of the target falls by 0.2 per slot: slot 0 gets 0.7, slot 1 gets 0.5 and slot 2
        // gets 0.3.
        flys.StartFlyScreen(flyspeed, transform.position, new Vector3(1, 0.7f - petindex * 0.2f, 5));
        yield return null;
        // Healing waits until the ball object is gone, the scene ends, or 200 frames pass,
        // whichever comes first.
        for (int i = 0; i < 200; i++)
        {
            if (ExplorSceneManager.Instance.SceneEnd)
                break;
            if (fx_ball == null)
                break;
            yield return null;
        }
        // Type 3 adds the same reValue to both HP and MP of the pet in this slot.
        switch (reType)
        {
            case 1:
                PLPGameContainer.Instance.plpPlayerData.petsBattle[PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][petindex]].AddHP(reValue);
                break;
            case 2:
                PLPGameContainer.Instance.plpPlayerData.petsBattle[PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][petindex]].AddMP(reValue);
                break;
            case 3:
                PLPGameContainer.Instance.plpPlayerData.petsBattle[PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][petindex]].AddHP(reValue);
                PLPGameContainer.Instance.plpPlayerData.petsBattle[PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][petindex]].AddMP(reValue);
                break;
        }
        StartCoroutine(UpdateIcon(petindex));
        UnityEngine.UI.Image ima = ExplorUIController.Instance.explorUiPanelMain.petIcons[petindex].FindChild("light").GetComponent<UnityEngine.UI.Image>();
        ima.gameObject.SetActive(true);
        // Alpha rises by 0.1 for ten frames and then falls by 0.1 for ten more, giving a flash of
        // about twenty frames.
        for (int i = 0; i < 10; i++)
        {
            ima.color += new Color(0, 0, 0, 0.1f);
            yield return null;
        }
        for (int i = 0; i < 10; i++)
        {
            ima.color -= new Color(0, 0, 0, 0.1f);
            yield return null;
        }
        ima.gameObject.SetActive(false);

        yield return null;
    }
	
    IEnumerator UpdateIcon(int petindex)
    {
        // The HP display is refreshed every frame for ten frames, and then a full icon update and
        // a fast HP update finish it.
        for (int i = 0; i < 10; i++)
        {
            ExplorUIController.Instance.explorUiPanelMain.UpdatePetIcon_HP(petindex);
            yield return null;
        }
        ExplorUIController.Instance.explorUiPanelMain.UpdatePetIcon();
        ExplorUIController.Instance.explorUiPanelMain.UpdatePetIcon_HPFast(petindex);
    }
    #endregion
}
