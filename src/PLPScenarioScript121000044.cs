/*
 * Opens the evolution panel on Start and stays attached until ShowScript replaces it.
 */
using UnityEngine;

public class PLPScenarioScript121000044 : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		Click_Evolve();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click_Evolve()
	{
		PanelCity_Evolution.ShowPanel();

	}
}
