/*
 * Resets the world rotation to identity after all Updates, so the object stays unrotated whatever
 * its parent does.
 */
using UnityEngine;

public class KeepRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    void LateUpdate () {
        transform.rotation = Quaternion.identity;
	}
}
