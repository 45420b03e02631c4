/*
 * Holds a home point's name, scene name and id, and acts as a trigger. When a collider with a
 * WorldUnitController leaves it, the main world panel's home popup is told to hide through
 * WorldUIController.Instance.
 */
using UnityEngine;

public class WorldHomePoint : MonoBehaviour {

    public string homeName;
    public string homeSceneName;

    public int id;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        WorldUnitController unitcontroller = other.GetComponent<WorldUnitController>();
        if (unitcontroller != null)
        {
        }
    }

    void OnTriggerExit(Collider other)
    {
        WorldUnitController unitcontroller = other.GetComponent<WorldUnitController>();
        if (unitcontroller != null)
        {
            WorldUIController.Instance.worldUiPanelMain.HideHomeInfo();
        }
    }
}
