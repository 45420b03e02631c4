/*
 * Drives animators on request. PlayAni plays any state on player. The ByName methods play Run,
 * Idle or Attack on every animator in players whose object name matches. EndAni only sets the
 * public endAni flag, which nothing here reads or resets.
 */
using UnityEngine;

public class Scenario_AnimatorPlayer : MonoBehaviour {
    public Animator player;
    public Animator[] players;
    public bool endAni;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void PlayAni(string statename)
    {
        if (player != null)
        {
            player.Play(statename);
        }
    }
    public void EndAni()
    {
        endAni = true;
    }
    public void PlayRunByName(string objname)
    {
        // Every match plays, not only the first. Each entry of players must be non-null.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].name == objname)
            {
                players[i].Play("Run");
            }
        }
    }
    public void PlayIdleByName(string objname)
    {
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].name == objname)
            {
                players[i].Play("Idle");
            }
        }
    }
    public void PlayAttackByName(string objname)
    {
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].name == objname)
            {
                players[i].Play("Attack");
            }
        }
    }
}
