/*
 * Moves a unit each frame from the shared UI joystick or the space key. Ground and air changes
 * come from con.CF.isFly and are turned into fall and land animations. Jumps are a coroutine that
 * pushes the unit toward a peak, and a short landing lock limits movement after touchdown. While a
 * trap, pick, sleep or idle action flag is set, Update does nothing. The Set methods start those
 * actions and stop horizontal motion.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class PLPUnitMove: MonoBehaviour
{
	public PLPUnitController con;
	private Rigidbody rig;
	public bool actionTraping,actionPicking,actionSleping,actionIdleing;
	public GameObject pickingObj;
	public bool landing,jumping;
	/// <summary>
	/// Whether the unit was airborne last frame, used to detect the moment of leaving or touching
	/// the ground.
	/// </summary>
	private bool tempfly;
	public float speed=3;
	public float jumpheight=1.5f,jumpSpeed=6;
	public float flyReduce=20;
	
	public Vector3 movSpeed=Vector3.zero;
	public float debugf=0.5f,debugf1=0.96f;
	
	public virtual void Awake(){
		con=GetComponent<PLPUnitController>();
		rig=GetComponent<Rigidbody>();

	}

	public virtual void  Start (){
		
		con=GetComponent<PLPUnitController>();
		
		rig=GetComponent<Rigidbody>();
		
	}
	
	public virtual void  Update (){
		// Any action flag freezes input, jumping and fall detection until the flag is cleared.
		if(actionTraping||actionPicking||actionSleping||actionIdleing)return;
		if(!jumping){
			if(con.CF.isFly){
				// FallDown runs only on the frame the unit leaves the ground, not every frame in
				// the air.
				if(!tempfly)con.plpUnitAnimator.FallDown();
				}
			else {
				if(tempfly){
					// isFly is false here, so this ends the jump animation. The 0.1-second landing
					// lock follows.
					con.plpUnitAnimator.SetJump(con.CF.isFly);	
					landing=true;
					StartCoroutine(landingMov());
				}
			}
			tempfly=con.CF.isFly;
		}

		if(Input.GetKeyDown(KeyCode.Space)||PLPUIController.Instance.uiJoystick.jumpIng){
			// A jump needs solid ground with no landing or jump already running. Holding the key
			// or joystick does not stack jumps.
			if(!con.CF.isFly&&!landing&&!jumping){
				StartCoroutine(JumpMov());
			}
		}
		
		Move(PLPUIController.Instance.uiJoystick.inputAxis);
		

	}
	IEnumerator JumpMov(){
		jumping=true;
		// Setting tempfly means the next grounded frame after the jump counts as a landing.
		tempfly=true;
		con.plpUnitAnimator.SetJump(true);
		float standtime=0;
		con.plpUnitAnimator.ani.CrossFade("jump",0.05f,0,0.8f);
		float ti=0;
		// standtime is 0, so this wind-up loop is skipped and the rise starts at once.
		while(ti<standtime){
			rig.velocity=new Vector3(0,0,0);
			yield return null;
			if(con.CF.isFly) {
				jumping=false;
				yield break;
			};
			ti+=Time.deltaTime;
		}
		Vector3 temppos=transform.position;
		float jumpti=0;
		while(true){
			// Vertical velocity is zeroed so gravity does not fight the scripted rise. Each frame
			// moves the unit a share of the height still left. Example: jumpheight 1.5, jumpSpeed
			// 6 and a 0.02 frame give 1.5 × 0.12 = 0.18 on the first frame.
			rig.velocity=new Vector3(rig.velocity.x,0,rig.velocity.z);
			transform.position+=new Vector3(0,(temppos.y+jumpheight-transform.position.y)*jumpSpeed*Time.deltaTime,0);
			jumpti+=Time.deltaTime;
			// The rise ends after 1 second or within 0.2 of the peak. After that, gravity brings
			// the unit down.
			if(jumpti>1)break;
			if(Mathf.Abs(temppos.y+jumpheight-transform.position.y)<0.2f)break;
			yield return null;
		}
		jumping=false;
	}
	
	
	
	IEnumerator landingMov(){
		landing=true;
		yield return new WaitForSeconds(0.1f);
		landing=false;
		
	}
	public void LaningOver(){
		landing=false;
	}
	private void Move(Vector2 inputAxis){
		if(landing){
			// During the landing lock only the speed parameter follows the stick. Velocity and
			// facing do not change.
			con.plpUnitAnimator.SetSpeed(inputAxis.magnitude);
			return;
		}
		// Turns stick input by the camera's yaw so pushing up moves away from the camera. Example:
		// yaw 90 turns input (0, 1) into world (1, 0, 0).
		Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, UnityEngine.Camera.main.transform.eulerAngles.y, 0), Vector3.one);
		Vector3 var = matrix.MultiplyPoint( new Vector3( inputAxis.x, 0, inputAxis.y ) );
		float inputx  = var.x;
		float inputz = var.z;
		if(inputAxis.magnitude>0.1f){//走
			// Vertical velocity is kept so gravity and falls continue while the unit walks.
			movSpeed=new  Vector3(inputx*speed,rig.velocity.y,inputz*speed);
			rig.velocity=movSpeed;
			transform.localRotation=Quaternion.LookRotation(new Vector3(inputx,0,inputz));
			if(!con.CF.isFly&&!jumping){
				con.plpUnitAnimator.PlayRun();
				con.plpUnitAnimator.SetSpeed(inputAxis.magnitude);
			}
		}else{//停
			// In the air with no input, horizontal momentum is kept.
			if(con.CF.isFly) return;
			rig.velocity=new  Vector3(0,rig.velocity.y,0);
			con.plpUnitAnimator.PlayIdle();
		}
	
		}
	public void StopMove(){
		rig.velocity=new  Vector3(0,rig.velocity.y,0);
	}

	/// <summary>
	/// Passing true starts the animation and freezes Update. Passing false clears the flag so
	/// control comes back. SetPick and SetSleep work the same way.
	/// </summary>
	public void SetTrap(bool isaction){
		if(isaction){
			con.plpUnitAnimator.PlayTrap();
		}
		actionTraping=isaction;
		con.plpUnitAnimator.ani.SetBool("trap",isaction);
		StopMove();
	}

	public void SetPick(bool isaction){
		if(isaction){
			con.plpUnitAnimator.PlayPick();
		}
		actionPicking=isaction;
		con.plpUnitAnimator.ani.SetBool("pick",isaction);
		StopMove();
	}

	public void SetSleep(bool isaction){
		if(isaction){
			con.plpUnitAnimator.PlaySleep();
		}
		actionSleping=isaction;
		con.plpUnitAnimator.ani.SetBool("sleep",isaction);
		StopMove();
	}
	
}
