/*
 * Wraps the object's Animator, cached in Awake, so callers can play the Idle and Run states by
 * name and set the jump bool.
 */
using UnityEngine;

public class ExplorEnemyAnimator : MonoBehaviour {

    private Animator ani;

    // Use this for initialization
    void Awake () {
        ani = GetComponent<Animator>(); ;
    }
    public void PlayIdle()
    {
        ani.Play("Idle");
    }
    public void PlayRun()
    {
        ani.Play("Run");
    }
    void Start () {
	}
    public void SetJump(bool jumping)
    {
        ani.SetBool("jump", jumping);
    }
	// Update is called once per frame
	void Update () {
	
	}

    
}
