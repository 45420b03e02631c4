/*
 * Binds one bag or drop slot to an item record: Init shows the item's icon and, for stackable
 * items, its count, and RemoveItem takes away one unit and saves the player data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemButton : MonoBehaviour {

	public PLPItemData itemdata;
	public int num;

	/// <summary>
	/// 初始化道具（背包，掉落）
	/// 1. 显示icon状态
	/// 2. 加载icon
	/// 3. 显示并计算num
	/// </summary>

	public void Init(PLPItemData data){
		if (data == null) {
			return;
		}
		itemdata = data;
		transform.FindChild ("icon").gameObject.SetActive (true);
		if (transform.FindChild ("lock") != null) {
			transform.FindChild ("lock").gameObject.SetActive (false);
		}
		transform.FindChild ("icon").GetComponent<Image> ().sprite = PLPResources.PLPSpriteByType ("Icon_Item", data.Icon);

		// Items with MaxNum 1 show no count and hold num 1.
		if (itemdata.MaxNum > 1) {
			num = data.Num;
			transform.FindChild ("num").gameObject.SetActive (true);
			transform.FindChild ("num").GetComponent<Text> ().text = data.Num + ("");
		} else {
			num = 1;
			transform.FindChild ("num").gameObject.SetActive (false);
		}
	}


	/// <summary>
	/// 使用道具  扣除道具数量
	/// True:道具用没了
	/// False：道具还有
	/// </summary>
	/// <returns><c>true</c>, if item was removed, <c>false</c> otherwise.</returns>
	public bool RemoveItem(){
		// Decrements both the record and the local count. At zero the record leaves the player's
		// item list and true tells the caller to rebuild; otherwise only this slot's label
		// changes.
		itemdata.Num--;
		num--;
		if (itemdata.Num == 0) {
			PLPGameContainer.Instance.plpPlayerData.itemData.Remove (itemdata);
			PLPGameContainer.Instance.gameSaveData.SaveData_Player ();

			return true;
		} else {
			transform.FindChild ("num").GetComponent<Text> ().text = num + ("");
			PLPGameContainer.Instance.gameSaveData.SaveData_Player ();
			return false;
		}

	}

}
