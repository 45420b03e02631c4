/*
 * Opens the storage panel on Start, then removes itself from the player object.
 */
using UnityEngine;

public class PLPScenarioScript121000043 : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		Click_Storage();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click_Storage()
	{
		PanelPublic_StorageOperate.ShowPanel();
        Destroy(this);
	}
}
