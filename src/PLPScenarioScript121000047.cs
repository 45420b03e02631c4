/*
 * Opens the shop panel with item list 47000002 on Start; it stays attached until ShowScript
 * replaces it.
 */
using UnityEngine;

public class PLPScenarioScript121000047 : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		Click_Shop_Sundry();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click_Shop_Sundry()
	{
		MainCityUIPanelShop.ShowPanel();
		MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitItemShop(47000002);
	}
}
