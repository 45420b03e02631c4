/*
 * Opens the shop panel with item list 47000000 on Start; it stays attached until ShowScript
 * replaces it.
 */
using UnityEngine;

public class PLPScenarioScript121000042 : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		Click_Shop_Food();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click_Shop_Food()
	{
		MainCityUIPanelShop.ShowPanel();
		MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitItemShop(47000000);
	}
}
