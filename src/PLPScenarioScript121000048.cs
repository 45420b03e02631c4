/*
 * Opens the shop panel set up as the pet shop on Start; it stays attached until ShowScript
 * replaces it.
 */
using UnityEngine;

public class PLPScenarioScript121000048 : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		Click_Shop_Pet();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click_Shop_Pet()
	{
		MainCityUIPanelShop.ShowPanel();
		MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitPetShop();
	}
}
