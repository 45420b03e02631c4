/*
 * Opens the item shop for list 47000001, then removes itself from the player object.
 */
using UnityEngine;

public class PLPScenarioScript121000041 : PLPScenarioScriptBase {

	void Start()
	{
		MainCityUIPanelShop.ShowPanel();
		MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitItemShop(47000001);
		
		Destroy(this);
	}
}
