/*
 * Keeps this UI element over a world target each frame by converting the target's world position
 * to UI coordinates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFollowPos : MonoBehaviour {
    public Transform target;
    
	// Use this for initialization
	void Start () {
		
	}
    public void Init(Transform pos)
    {
        target = pos;
    }

	// Update is called once per frame
	void LateUpdate () {
        if (target != null)
        {
            // LateUpdate runs after movement scripts, so the label uses this frame's final target
            // position.
            transform.localPosition = PLPTools.WorldToUIposition(target.position);
        }
	}
}
