/*
 * Opens the task panel on Start and stays attached until ShowScript replaces it.
 */
using UnityEngine;

public class PLPScenarioScript121000046 : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		Click_Task();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click_Task()
	{
		PanelPublic_Task.ShowPanel();
	}
}
