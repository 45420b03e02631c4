/*
 * One item cell in the bag or grave grid. Init fills the cell's icon and count from item data. The
 * focus setter shows or hides the "select" marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelExplor_Grave_Item : MonoBehaviour
{
    public int itemId;

	public bool isGrave = false;

	public PLPItemData itemData;

	private bool _isFoucs = false;
public bool isFoucs
{
	set
	{
		_isFoucs = value;
		if (_isFoucs)
		{
			transform.FindChild("select").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("select").gameObject.SetActive(false);
		}
	}
	get
	{
		return _isFoucs;
	}
}

	void Start ()
	{

	}	

	void Update ()
	{

	}

	public void Init(PLPItemData itemdata, bool isgrave)
	{
		itemId = itemdata.Id;
		itemData = itemdata;
		isGrave = isgrave;
		// The icon comes from the item's static entity, looked up by Id. The shown count comes
		// from the held data.
		PLPItemDataEntity itemEn = new PLPItemDataEntity( PLPGameContainer.Instance.versionContainer.GetItemDataEntityById( itemId ) );

	    transform.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType ("Icon_Item", itemEn.Icon);
		
		transform.FindChild("num").GetComponent<Text> ().text = itemdata.Num + "";
	}
}
