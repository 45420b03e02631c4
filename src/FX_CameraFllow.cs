/*
 * While enabled, points the scene's PLPCameraControlS at this object. It saves the camera's
 * previous target and gives it back when disabled.
 */
using UnityEngine;

public class FX_CameraFllow : MonoBehaviour {

    PLPCameraControlS ca;
    Transform targettemp;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnDisable()
    {
        if(ca!=null){
            ca.targetObj=targettemp;
        }
    }
    public void OnEnable()
    {
        print("OnEnable");
        // Looked up again on every enable, so it follows whichever camera controller exists at
        // that moment.
        ca=FindObjectOfType<PLPCameraControlS>();
        if (ca != null)
        {
            targettemp=ca.targetObj;
            ca.targetObj = transform;
        }
    }

}
