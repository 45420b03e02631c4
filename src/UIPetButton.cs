/*
 * Holds the pet data for a pet button; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPetButton : MonoBehaviour {
    public PLPPetData data;
	// Use this for initialization
	void Start () {
	}

	void Update () {
	}
}
