/*
 * Empty component with no behaviour; its Start and Update are empty.
 */
using UnityEngine;
public class FieldPathFind : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
