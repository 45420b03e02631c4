/*
 * Drives a follow camera. Initialize records the starting rotation, offset direction and distance
 * from the CameraTarget child, and FixedUpdate keeps that target near targetObj, eases the camera
 * toward it and scales distance and fog by a zoom factor. A pinch with two fingers changes that
 * factor, a tap is classified by raycast, and ShockCamera jitters the camera for a set time. When
 * an animator camera object is set, FixedUpdate only follows that object and skips all of the
 * above.
 */
using UnityEngine;
using System.Collections;
public class PLPCameraControlS:MonoBehaviour {
	public Transform cameraTarget;
	public Vector3 cameraTargetPos;
	public Vector3 cameraOffset;
	public Vector3 camreadir;
	public Quaternion cameraRot0;
	public float targetDis0,targetDis1;
	public float CameraScale;
	public float warOffset;
	public Transform targetObj;
	public LayerMask uiLayer;
	public LayerMask movLayer;
	public LayerMask monsterLayer;
	public LayerMask roleLayer;
	public bool inGesture;
	public bool canmov;
	/// <summary>
	/// Limits for the zoom factor: 0.5 gives half the starting distance and 2 gives twice it.
	/// </summary>
	public Vector2 distanceLimt=new Vector2(0.5f,2);
	public static PLPCameraControlS Instance;
	public float animatorCameraforce=0.2f;
	/// <summary>
	/// Starting distance to the animator camera object; the rotation blend is measured against it.
	/// </summary>
	private float animatorDis=0.1f;
	public float fogStart0,fogEnd0;
	public bool inWar;
	public float cameraFllowRange=2;
	public GameObject animatorCameraObj;
	public Camera mainCa;
	public Renderer bgPic;
	/// <summary>
	/// Runs before anything else here because the static Instance and the CameraTarget child must
	/// exist before Initialize reads them.
	/// </summary>
	public virtual void Awake () {
		Instance = this;
		cameraTarget=transform.FindChild("CameraTarget");
		if(ExplorSceneManager.Instance!=null){
			bgPic.material.mainTexture=ExplorSceneManager.Instance.explorCameraContoller.screenShot;
		}
		Initialize();
	}
	public virtual void Initialize(){
		enabled=true;
		if(mainCa==null){
			mainCa=GetComponentInChildren<Camera>();
		}
		// These values become the rest pose: FixedUpdate eases rotation back to cameraRot0 and
		// rebuilds the offset from camreadir times the scaled distance.
		cameraRot0=mainCa.transform.rotation;
		cameraOffset=mainCa.transform.position-cameraTarget.position;
		camreadir=cameraOffset.normalized;
		targetDis1=targetDis0=cameraOffset.magnitude;
		CameraScale=0;

		// The fog range is stored once so zoom can scale it from these values each step instead of
		// compounding.
		fogStart0=RenderSettings.fogStartDistance;
		fogEnd0=RenderSettings.fogEndDistance;
		mainCa.gameObject.SetActive(true);
		StartCoroutine(movtime());
	}
	public virtual void ResetCameraTargetObj(Transform target){
		cameraTarget.position=target.position;
		mainCa.transform.position=cameraTarget.position+cameraOffset;
		targetObj=target;
	}
	/// <summary>
	/// Switches to following the given object. StopAllCoroutines also ends any shake or pinch
	/// coroutine, so inGesture is cleared here because that coroutine can no longer clear it.
	/// </summary>
	public void BeginAnimatorCameraObj(GameObject animatorcameraobj){
		animatorCameraObj=animatorcameraobj;
		StopAllCoroutines();
		animatorDis=(animatorcameraobj.transform.position-mainCa.transform.position).magnitude;
		inGesture=false;
	}
	/// <summary>
	/// Sets a new rest pose from two transforms. Unlike the other Initialize, it does not save a
	/// fog baseline or start movtime.
	/// </summary>
	public void Initialize(Transform caPos,Transform cameratarget) {
		mainCa.transform.position=caPos.position;
		mainCa.transform.rotation=caPos.rotation;
		Instance = this;
		if(cameraTarget!=null){
			cameraTarget.position=cameratarget.position;
			cameraTarget.rotation=cameratarget.rotation;
		}
		cameraRot0=mainCa.transform.rotation;
		cameraOffset=mainCa.transform.position-cameraTarget.position;
		
		camreadir=cameraOffset.normalized;
		targetDis1=targetDis0=cameraOffset.magnitude;
		
		CameraScale=0;
	}
	/// <summary>
	/// Sets canmov 0.1 seconds after Initialize.
	/// </summary>
	IEnumerator movtime(){
		yield return new WaitForSeconds(0.1f);
		canmov=true;
		if(canmov)
			yield return null;
	}
	
	void FixedUpdate () {
		if(animatorCameraObj!=null){
			mainCa.transform.position=Vector3.Lerp(mainCa.transform.position,animatorCameraObj.transform.position,animatorCameraforce);
			// The blend factor grows as the camera closes in: at the starting distance it is 0,
			// and halfway it is 0.1 with the default force. Quaternion.Lerp clamps it, so a camera
			// farther than the start does not rotate.
			mainCa.transform.rotation=Quaternion.Lerp(mainCa.transform.rotation,animatorCameraObj.transform.rotation,animatorCameraforce*(1-(animatorCameraObj.transform.position-mainCa.transform.position).magnitude/animatorDis));
			return;
		}
		
		if(targetObj!=null){
			if(cameraTarget!=null){
				// Each check below moves the target halfway back toward the allowed box. Example:
				// range 2, x offset 3, so the step adds (2 - 3) * 0.5 = -0.5 and the offset
				// becomes 2.5.
				Vector3 temppos=cameraTarget.position-targetObj.position;
				if(temppos.x>cameraFllowRange){
					cameraTarget.position+=(targetObj.position+new Vector3(cameraFllowRange,temppos.y,temppos.z)-cameraTarget.position)*0.5f;
				}
				if(temppos.x<-cameraFllowRange){
					cameraTarget.position+=(targetObj.position+new Vector3(-cameraFllowRange,temppos.y,temppos.z)-cameraTarget.position)*0.5f;
				}
				if(temppos.z>cameraFllowRange){
					cameraTarget.position+=(targetObj.position+new Vector3(temppos.x,temppos.y,cameraFllowRange)-cameraTarget.position)*0.5f;
				}
				if(temppos.z<-cameraFllowRange){
					cameraTarget.position+=(targetObj.position+new Vector3(temppos.x,temppos.y,-cameraFllowRange)-cameraTarget.position)*0.5f;
				}
				// Any height difference is halved each step rather than bounded.
				if(Mathf.Abs(temppos.y)>0){
					cameraTarget.position+=(targetObj.position+new Vector3(temppos.x,0,temppos.z)-cameraTarget.position)*0.5f;
				}
			}else{
				cameraTarget.position+=(targetObj.position-cameraTarget.position)*0.5f;
			}
		}
		if(cameraTarget==null) return;
		// The offset uses targetDis1 from the previous step, so a zoom change shows one step
		// later.
		cameraOffset=camreadir*targetDis1;
		mainCa.transform.rotation=Quaternion.Lerp(mainCa.transform.rotation,cameraRot0,animatorCameraforce);
		cameraTargetPos=cameraTarget.position;
		
		// Example: CameraScale 0.3 and warOffset 0 give 1.3, so distance and both fog limits are
		// 1.3 times their starting values. A sum of 2.5 is clamped to 2.
		float tempScale=Mathf.Clamp(1+CameraScale+warOffset,distanceLimt.x,distanceLimt.y);
		targetDis1=tempScale*targetDis0;

		RenderSettings.fogStartDistance=fogStart0*tempScale;
		RenderSettings.fogEndDistance=fogEnd0*tempScale;

		// The camera covers half the gap each step, capped at 1 unit. A gap of 3 gives 1.5, which
		// is then cut to length 1.
		Vector3 tempcd=cameraTargetPos+cameraOffset-mainCa.transform.position;
		tempcd*=0.5f;
		if(tempcd.magnitude>1)
			tempcd=tempcd.normalized;
		mainCa.transform.position+=tempcd;
		
		// Input is ignored while the game is paused or nearly paused.
		if(Time.timeScale<0.1f) return;
		int tempinputmode=0;
		// A click is classified once. ShowRocker is called only when the click hit no UI, monster
		// or role.
		if(Input.GetMouseButtonDown(0)&&!inGesture){
			tempinputmode=rayInput();
		}
		if(Input.touchCount>1&&!inGesture){
			StartCoroutine(gestureInput());
		}
		
		if(Input.GetMouseButtonDown(0)&&tempinputmode==0)
			ShowRocker();
	}
	void ShowRocker(){
	}
	/// <summary>
	/// Returns 1 over UI, 2 for a monster hit, 3 for a role hit, or 0 for none, checked in that
	/// order within 1000 units.
	/// </summary>
	int rayInput () {
		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
			return 1;
		RaycastHit temphit;
		if(Physics.Raycast(mainCa.ScreenPointToRay(Input.mousePosition), out temphit,1000,monsterLayer)){
			return 2;
		}
		if(Physics.Raycast(mainCa.ScreenPointToRay(Input.mousePosition), out temphit,1000,roleLayer)){
			return 3;
		}
		return 0;
	} 
	/// <summary>
	/// Each frame adds 1 minus the new finger distance over the old one. Fingers moving apart from
	/// 200 to 250 pixels add -0.25, which brings the camera closer. The value is not clamped here,
	/// only where it is used.
	/// </summary>
	IEnumerator gestureInput(){
		inGesture=true;
		float tempdis0=(Input.touches[0].position-Input.touches[1].position).magnitude;
		while(Input.touchCount>1){
			float tempdis=(Input.touches[0].position-Input.touches[1].position).magnitude;
			CameraScale+=1-tempdis/tempdis0;
			tempdis0=tempdis;
			yield return null;
		}
		// The extra frame keeps the lifting of the second finger from starting a tap or another
		// gesture in the same frame.
		yield return null;
		inGesture=false;
	}
	/// <summary>
	/// Requires Instance to be set. Shake is skipped while the component is disabled or an animator
	/// camera object is active.
	/// </summary>
	public static void ShockCamera(float range,float time){
		if(!Instance.enabled)return;
		Instance.ShockCamera1(range, time);
	}
	public void ShockCamera1(float range,float time){
		if(animatorCameraObj==null)
			StartCoroutine(ShockCameraTime(range,time));
	}
	public void WarCamera(){
		inWar=true;
	}
	public void PeaceCamera(){
		inWar=false;
	}
	IEnumerator ShockCameraTime(float range,float time){
		canmov=false;
		float timeStart=Time.time;
		while(Time.time-timeStart<time){
			if(!Instance.enabled)yield break;
			// Each frame sets the camera to its rest position plus a random offset inside a cube
			// of half-size range.
			mainCa.transform.position=cameraTargetPos+cameraOffset+new Vector3(UnityEngine.Random.Range(-range,range),UnityEngine.Random.Range(-range,range),UnityEngine.Random.Range(-range,range));
			yield return null;
		}
		canmov=true;
	}
}
