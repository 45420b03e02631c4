/*
 * When a collider tagged Player enters the trigger, sends messageStr to scriptObj with the
 * entering object as argument. If no method receives it, nothing fails.
 */
using UnityEngine;

public class FX_Guide_Trigger : MonoBehaviour {

    public GameObject scriptObj;
    public string messageStr;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void OnTriggerEnter(Collider other)
    {
        if(other.tag!="Player"){
            return;
        }
        if (scriptObj != null)
        {
            scriptObj.SendMessage(messageStr, other.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
