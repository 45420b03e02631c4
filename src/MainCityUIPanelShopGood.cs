/*
 * Fills one shop tile from the good data looked up by id, then each frame shows the second price
 * label only while the good costs more than the player's gold. Init must run first; until then
 * data is null and Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainCityUIPanelShopGood : MonoBehaviour {
	public PLPGoodData data;
	// Use this for initialization
	public void Init(int id) {
		// The text fields append string.Empty so the number formats as text; price and price1 get
		// the same value.
		data=PLPGameContainer.Instance.versionContainer.GetGoodDataById(id);
		transform.FindChild("root/icon").GetComponent<Image>().sprite=PLPResources.PLPSpriteByType("Icon_Item",data.ItemData.Icon);
		transform.FindChild("root/num").GetComponent<Text>().text=data.Num+string.Empty;
		transform.FindChild("root/price").GetComponent<Text>().text=data.Price+string.Empty;
		transform.FindChild("root/price1").GetComponent<Text>().text=data.Price+string.Empty;
		transform.FindChild("root/name").GetComponent<Text>().text=data.ItemData.Name+string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
		if(data==null) return;
		// Equal gold and price counts as affordable, so price1 is hidden.
		if(data.Price>PLPGameContainer.Instance.plpPlayerData.goldNum){
			transform.FindChild("root/price1").gameObject.SetActive(true);
		}else{
			transform.FindChild("root/price1").gameObject.SetActive(false);
		}
	}
}
