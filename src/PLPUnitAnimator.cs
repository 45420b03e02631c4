/*
 * Wraps the Animator so unit code sets its run, jump, action and speed parameters through named
 * calls.
 */
using UnityEngine;

public class PLPUnitAnimator:MonoBehaviour
	
{
	public Animator ani;
	public virtual void Awake(){
		ani=this.GetComponent<Animator>();
	}
	
	public virtual void  Start (){}

	public virtual void  Update (){}

	public void SetSpeed(float movspeed){
		ani.SetFloat("speed",movspeed);
	}
	public void PlayIdle(){
		// While the land, float or jump state plays on layer 0, run is left unchanged so the
		// airborne animation is not cut short.
		AnimatorStateInfo tempas=ani.GetCurrentAnimatorStateInfo(0);
		if(tempas.IsName("land")||tempas.IsName("float")||tempas.IsName("jump")){
			return;
		}
		ani.SetBool("run",false);
	}
	public void PlayRun(){
		ani.SetBool("run",true);
	}
	public void SetJump(bool jumping){
		// Returns early when the value has not changed, so the jump crossfade is not restarted
		// every frame.
		if(ani.GetBool("jump")==jumping){
			return;
		}
		if(jumping){
			ani.CrossFade("jump",0.05f);
		}
		ani.SetBool("jump",jumping);
		ani.SetBool("run",false);
	}
	public void FallDown(){
		ani.CrossFade("float",0.05f);
		ani.SetBool("jump",true);
		ani.SetBool("run",false);
	}
	
	/// <summary>
	/// Each action crossfades straight to its state, sets its own flag and clears run. PLPUnitMove
	/// clears the flag when the action ends.
	/// </summary>
	public void PlayTrap(){
		ani.CrossFade("OpenTrap",0.05f);
		ani.SetBool("trap",true);
		ani.SetBool("run",false);
	}

	public void PlayPick(){
		ani.CrossFade("Pick",0.05f);
		ani.SetBool("pick",true);
		ani.SetBool("run",false);
	}

	public void PlaySleep(){
		ani.CrossFade("Dogsleep",0.05f);
		ani.SetBool("sleep",true);
		ani.SetBool("run",false);
	}

	
	
}
