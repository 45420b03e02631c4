/*
 * Destroys its own GameObject `time` seconds after Start.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour {
	public float time;

	// Use this for initialization
	void Start () {
		Destroy(gameObject, time);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
