/*
 * Sets up a movable unit in Awake: the game container, move and animator components, a Rigidbody
 * that cannot tip over, and a capsule collider. It also connects the child CF trigger so landing
 * on terrain updates fragNow, the field piece the unit stands on. PLPUnitMove reads CF.isFly from
 * here to tell ground from air.
 */
using UnityEngine;


public class PLPUnitController: MonoBehaviour

{
	public PLPUnitMove plpUnitMove;
	public PLPUnitAnimator plpUnitAnimator;
	public TriggerStaus CF,CB;
	public PLPFieldFrag fragNow;
	public virtual void  Awake (){
		if(PLPGameContainer.Instance== null) PLPGameContainer.CreateInstance();
		plpUnitMove=this.GetComponent<PLPUnitMove>();
		if(plpUnitMove==null) plpUnitMove=gameObject.AddComponent<PLPUnitMove>();
		plpUnitAnimator=this.GetComponent<PLPUnitAnimator>();
		if(plpUnitAnimator==null) plpUnitAnimator=gameObject.AddComponent<PLPUnitAnimator>();
		Rigidbody tempRig=gameObject.GetComponent<Rigidbody>();
		if(tempRig==null) 
			tempRig=gameObject.AddComponent<Rigidbody>();
		// Rotation is frozen so physics cannot tip the unit over. Facing is set by PLPUnitMove.
		tempRig.constraints= RigidbodyConstraints.FreezeRotation;
		CapsuleCollider tempCol=gameObject.GetComponent<CapsuleCollider>();
		if(tempCol==null)
			tempCol=gameObject.AddComponent<CapsuleCollider>();
		// A height of 1.6 centred at 0.8 puts the bottom of the capsule at the unit's origin.
		tempCol.center=new Vector3(0,0.8f,0);
		tempCol.radius=0.5f;
		tempCol.height=1.6f;
		// A child named CF with a TriggerStaus component is required. Its landing callback is
		// routed to ChangLandObj.
		CF=transform.FindChild("CF").GetComponent<TriggerStaus>();
		CF.changelandObj=ChangLandObj;
	}
	
	public virtual void  Start (){}

	public virtual void  Update (){
	}
	
	public virtual void ChangLandObj(GameObject o){
		// Objects on other layers leave fragNow unchanged. Terrain without a PLPFieldFrag clears
		// it.
		if(o.layer==LayerMask.NameToLayer("Terrain")){
        	PLPFieldFrag tempfrag=o.GetComponent<PLPFieldFrag>();
	        if(tempfrag!=null){
	            fragNow=tempfrag;
	        }
	        else{
	            fragNow=null;
	        }
		}
    }
    public virtual void StopMove(){
    	plpUnitMove.StopMove();
    }
}
