/*
 * Opens the hatching panel on Start and stays attached until ShowScript replaces it.
 */
using UnityEngine;

public class PLPScenarioScript121000045 : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		Click_Hatch();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click_Hatch()
	{

		PanelCity_Hatch.ShowPanel();

	}
}
