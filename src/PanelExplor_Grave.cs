/*
 * Runs the transfer screen between the player's bag and a grave. Both are lists in the player
 * data, each shown as a 12-cell grid. Every change to the lists is followed by FillGrave and
 * FillBag, which rebuild both grids from the data. Clicks keep one selected cell across both
 * grids, and holding a cell shows its item tip. ShowPanel creates the panel or reuses the open
 * one, and ClosePanel saves player data and removes the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelExplor_Grave : MonoBehaviour
{

#region 字段
/// <summary>
/// The one live instance. ShowPanel replays the open one instead of creating a second.
/// </summary>
public static GameObject panelobj;

public Transform bagIns;
public Transform bagRoot;

public Transform graveIns;
public Transform graveRoot;

/// <summary>
/// Picks up the pressed item's data and is parked off-screen at x=10000.
/// </summary>
public PanelExplor_Grave_Item dropItem;

/// <summary>
/// Only one cell is focused at a time across both grids, but each field keeps its last pick. Move
/// and discard act on selectBag, and pick-up acts on selectGrave.
/// </summary>
public PanelExplor_Grave_Item selectGrave;
public PanelExplor_Grave_Item selectBag;
#endregion

/// <summary>
/// The two templates stay hidden. Every visible cell is an activated clone of one of them.
/// </summary>
void Awake()
{
	bagIns.gameObject.SetActive(false);
	graveIns.gameObject.SetActive(false);
}

void Start()
{
	StartCoroutine(debugmov());
}

/// <summary>
/// Waits one frame, so the first fill runs in the frame after Start.
/// </summary>
IEnumerator debugmov()
{
	yield return null;
	Init ();
}

/// <summary>
/// 填充背包和墓地
/// </summary>
void Init()
{
	FillGrave();
	FillBag();
}

public void FillGrave()
{
	// Starts at 1, so the first child of the root is kept while every other cell is destroyed
	// before the rebuild.
	for (int i = 1; i < graveRoot.childCount; i++) 
	{
		Destroy( graveRoot.GetChild(i).gameObject );
	}
	
	for(int i = 0; i < PLPGameContainer.Instance.plpPlayerData.itemGraveData.Count; i++)
	{
		Transform ins = Instantiate (graveIns);
		ins.parent = graveRoot;
		ins.localScale = Vector3.one;
		ins.gameObject.SetActive(true);
		
		PanelExplor_Grave_Item it = ins.GetComponent<PanelExplor_Grave_Item>();
		it.Init(PLPGameContainer.Instance.plpPlayerData.itemGraveData[i], true);

		PLPEventTriggerListener.Get(ins.gameObject).onClick = IconGraveClick;
		PLPEventTriggerListener.Get(ins.gameObject).onDown = IconPressDown;
	}
	
	// Pads the grid to 12 cells with blank clones whose icon is hidden. These get no listeners and
	// so cannot be selected.
	for(int i = PLPGameContainer.Instance.plpPlayerData.itemGraveData.Count; i < 12; i++)
	{
		Transform ins = Instantiate (graveIns);
		ins.parent = graveRoot;
		ins.localScale = Vector3.one;
		ins.gameObject.SetActive (true);
		
		ins.FindChild("icon").gameObject.SetActive(false);
	}
}

/// <summary>
/// Clears focus in both grids before focusing the clicked grave cell.
/// </summary>
public void IconGraveClick(GameObject o)
{
	if (selectBag != null) 
	{
		selectBag.isFoucs = false;
	}
	
	if (selectGrave != null) 
	{
		selectGrave.isFoucs = false;
	}
	selectGrave = o.GetComponent<PanelExplor_Grave_Item>();
	selectGrave.isFoucs = true;
}

public void FillBag()
{
	for (int i = 1; i < bagRoot.childCount; i++) 
	{
		Destroy( bagRoot.GetChild(i).gameObject );
	}
	
	for(int i = 0; i < PLPGameContainer.Instance.plpPlayerData.itemData.Count; i++)
	{
		// Bag cells also clone graveIns. Passing false to Init marks them as bag cells.
		Transform ins = Instantiate (graveIns);
		ins.parent = bagRoot;
		ins.localScale = Vector3.one;
		ins.gameObject.SetActive(true);
		
		PanelExplor_Grave_Item it = ins.GetComponent<PanelExplor_Grave_Item>();
		it.Init(PLPGameContainer.Instance.plpPlayerData.itemData[i], false);
		PLPEventTriggerListener.Get(ins.gameObject).onClick = IconBagClick;
		PLPEventTriggerListener.Get(ins.gameObject).onDown = IconPressDown;
	}
	
	for(int i = PLPGameContainer.Instance.plpPlayerData.itemData.Count; i < 12; i++)
	{
		Transform ins = Instantiate (graveIns);
		ins.parent = bagRoot;
		ins.localScale = Vector3.one;
		ins.gameObject.SetActive (true);
		
		ins.FindChild("icon").gameObject.SetActive(false);
	}
}

public void IconBagClick(GameObject o)
{
    if (selectBag != null)
	{
		selectBag.isFoucs = false;
	}
	
	if (selectGrave != null) 
	{
		selectGrave.isFoucs = false;
	}
	selectBag = o.GetComponent<PanelExplor_Grave_Item>();
	selectBag.isFoucs = true;
}

public void IconPressDown(GameObject o)
{
    dropItem.gameObject.SetActive(true);
	dropItem.transform.localPosition = Vector3.right*10000;
    // Tells dropItem whether the pressed cell sits under graveRoot.
    dropItem.Init(o.GetComponent<PanelExplor_Grave_Item>().itemData, o.transform.IsChildOf(graveRoot)); 

	StartCoroutine (RaidIconMove (o));
}

/// <summary>
/// Letting go within 20 frames ends the coroutine with no tip. Otherwise the tip shows and stays up
/// until the mouse button is released.
/// </summary>
IEnumerator RaidIconMove(GameObject o)
{
	for (int i = 0; i < 20; i ++) 
	{
		if(!Input.GetMouseButton(0))
			yield break;
		yield return null;
	}
	PageTips.ShowItemTip(o.GetComponent<PanelExplor_Grave_Item>().itemData.Id, o.transform.position);
	while (Input.GetMouseButton(0)) 
	{
		yield return null;
	}
	PageTips.Hide ();
}

void Update()
{
	
}

public void Click_PickUp()
{
	if (selectGrave == null) 
	{
		return ;
	}
	AddItem (selectGrave.itemData);
	FillGrave ();
	FillBag ();
}


public void Click_PickUpAll()
{
	// Works from the last grave entry back to the first, trying each one once.
	for (int i = PLPGameContainer.Instance.plpPlayerData.itemGraveData.Count - 1; i >= 0; i --)
	{
		if(PLPGameContainer.Instance.plpPlayerData.itemGraveData.Count < 1)
		{
			break;
		}
		AddItem(PLPGameContainer.Instance.plpPlayerData.itemGraveData[i]);
	}

	FillGrave ();
	FillBag ();
}

/// <summary>
/// First tops up bag stacks with the same Id, up to MaxNum, and keeps going over further stacks
/// while some count is left. With a stack at 8/10 and 5 incoming, the stack rises to 10 and 3
/// remain.
/// </summary>
public void AddItem(PLPItemData itemone)
{
	for(int i = 0; i < PLPGameContainer.Instance.plpPlayerData.itemData.Count; i++)
	{
		PLPItemData it = PLPGameContainer.Instance.plpPlayerData.itemData[i];
		if(it.Id == itemone.Id)
		{
			int p = Mathf.Min(itemone.Num, it.MaxNum - it.Num);
			it.Num += p;
			itemone.Num -= p;
			if(itemone.Num <= 0)
			{
				PLPGameContainer.Instance.plpPlayerData.itemGraveData.Remove(itemone);
				break;
			}
		}
	}

	// Any remainder becomes a new bag entry only while the bag holds fewer than 12 entries.
	// Otherwise it stays in the grave with its reduced count.
	if (itemone.Num > 0 && PLPGameContainer.Instance.plpPlayerData.itemData.Count < 12)
	{
		PLPGameContainer.Instance.plpPlayerData.itemData.Add(itemone);
		PLPGameContainer.Instance.plpPlayerData.itemGraveData.Remove(itemone);
	}
}

public void Click_Mov()
{
	if (selectBag == null)
	{
		return ;
	}
	// A grave with 12 or more entries takes nothing more, so the player is asked whether to
	// discard the item instead.
	if (PLPGameContainer.Instance.plpPlayerData.itemGraveData.Count > 11) 
	{
		PageConfirm.ShowConfirm("墓地无空间，是否丢弃", Click_GiveUp_Yes, null);
		return ;
	}
	else
	{
		PLPGameContainer.Instance.plpPlayerData.itemGraveData.Add ( selectBag.itemData );
		PLPGameContainer.Instance.plpPlayerData.itemData.Remove ( selectBag.itemData );
		FillGrave ();
		FillBag ();
	}
}

// 确认丢弃
public void Click_GiveUp_Yes(GameObject o)
{
	// Removes the selected item from the bag with no copy kept, clears the selection and rebuilds
	// only the bag grid.
	PLPGameContainer.Instance.plpPlayerData.itemData.Remove ( selectBag.itemData );
	selectBag = null;
	FillBag ();
}

// 丢弃包裹里的物品
public void Click_GiveUp()
{
	if (selectBag == null)
	{
		return ;
	}
	PageConfirm.ShowConfirm("是否丢弃", Click_GiveUp_Yes, null);
}

#region 静态显示方法
// 显示方法
public static void ShowPanel()
{
	// 如果panelobj已经存在则不实例化panel
	if (panelobj != null)
	{
		PanelExplor_Grave panel = panelobj.GetComponent<PanelExplor_Grave>();
		if(panel != null)
		{
			panel.StopAllCoroutines();
			panel.GetComponent<Animator>().Play("show");
			return ;
		}
	}
	// New panels go under the first Canvas found and are stretched to fill it, with full anchors
	// and a zero size delta.
	Transform canvas = FindObjectOfType<Canvas>().transform;
	if (canvas == null) 
	{
		return ;
	}
	RectTransform ins = PLPResources.PLPUIObj ("PanelExplor_Grave");
	ins.SetParent (canvas);
	ins.localScale = Vector3.one;
	ins.anchorMin = Vector2.zero;
	ins.anchorMax = Vector2.one;
	ins.localPosition = Vector3.zero;
	ins.sizeDelta = Vector2.zero;
	panelobj = ins.gameObject;
	if (ExplorUIController.Instance != null) 
	{
		ExplorUIController.Instance.IsOpenUI = true;
	}
}
#endregion

/// <summary>
/// 关闭 Panel
/// </summary>
public void ClosePanel()
{	
    // Plays the hide animation, clears the UI-open flag and saves player data. The panel object
    // itself is destroyed after one second.
    GetComponent<Animator>().Play ("hide");
	
	if (ExplorUIController.Instance != null) {
        ExplorUIController.Instance.IsOpenUI = false;
	}
	
	StartCoroutine (ClosePanelMov ());
	PLPGameContainer.Instance.gameSaveData.SaveData_Player ();
	
	// Once the grave is empty, its object in the scene is destroyed as well.
	if (PLPGameContainer.Instance.plpPlayerData.itemGraveData.Count == 0)
	{
		Destroy (ExplorSceneManager.Instance.graveGo);
	}
}

IEnumerator ClosePanelMov()
{
    yield return new WaitForSeconds(1f);
	Destroy(gameObject);	
}

/// <summary>
/// Disabling the panel also destroys it.
/// </summary>
void OnDisable()
{
	Destroy(gameObject);
}
}
