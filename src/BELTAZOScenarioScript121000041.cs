/*
 * Opens the item shop for list 47000001, then removes itself from the player object.
 */
using UnityEngine;

public class BELTAZOScenarioScript121000041 : BELTAZOScenarioScriptBase {

	void Start()
	{
		MainCityUIPanelShop.ShowPanel();
		MainCityUIPanelShop.panelobj.GetComponent<MainCityUIPanelShop>().InitItemShop(47000001);
		
		Destroy(this);
	}
}
