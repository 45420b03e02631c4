/*
 * Shows one evolution material's icon, name and count, and tracks how many are tentatively in use,
 * so the shown count is itemData.Num minus alreadyUse.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPublic_EvolutionItem : MonoBehaviour {
	public PLPItemData itemData;
	public float evolveRate;
	public PLPEvolveData evolveData;

	public int alreadyUse;
	#region FUNCTION

	// Use this for initialization
	void Start () {
		transform.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Item",itemData.Icon);
		transform.FindChild("attr/name").GetComponent<Text>().text = itemData.Name;
		transform.FindChild("attr/num").GetComponent<Text>().text =  "" + itemData.Num;
	}
	
	public void Refresh(){
		transform.FindChild("attr/num").GetComponent<Text>().text =  "" + itemData.Num;
	}

	/// <summary>
	/// BeUse and UnUse change only alreadyUse and the label and leave itemData.Num as it is;
	/// Refresh shows the raw Num again.
	/// </summary>
	public void BeUse(){
		alreadyUse++;
		transform.FindChild("attr/num").GetComponent<Text>().text =  "" + (itemData.Num - alreadyUse);
		
	}

	public void UnUse(){
		alreadyUse--;
		transform.FindChild("attr/num").GetComponent<Text>().text =  "" + (itemData.Num - alreadyUse);
	}
	#endregion
}
