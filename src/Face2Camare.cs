/*
 * Billboard: after all Updates, turns the object to face the same way as the main camera. It is
 * skipped when there is no main camera.
 */
using UnityEngine;

public class Face2Camare : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void LateUpdate(){
		if(Camera.main!=null){
			transform.forward=Camera.main.transform.forward;
		}
	}
}
