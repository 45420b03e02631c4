/*
 * Public methods switch its own GameObject off or on. While it is off its Update stops, but
 * UseAbleMe can still be called on it.
 */
using UnityEngine;

public class DisableMe : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void DisAbleMe()
    {
        gameObject.SetActive(false);
    }

    public void UseAbleMe()
    {
        gameObject.SetActive(true);
    }
}
