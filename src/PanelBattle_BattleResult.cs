/*
 * Runs the post-battle result panel. ShowRealut activates it and starts a coroutine that clears
 * old rows, picks the win or lose title, then reveals pet experience rows, a gold count-up and egg
 * items one at a time. After each row is added, the coroutine waits a frame before
 * UI_SetHeightByChild refreshes the content height. Meanwhile Update scrolls the content toward
 * its end until the sequence finishes. A win at an exploration enemy point also records
 * exploration progress, and the hide flag lets only the first back or quit click play the hide
 * animation and leave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelBattle_BattleResult : MonoBehaviour {
	private Text msgTxt;
	public bool hide;
	public Transform txtIns;
	public Transform txtRoot;
	public List<Transform> txtlist;
	public Transform itemIns;
	public Transform itemRoot;
	public List<Transform> itemList;
	public int goldNum;
	public Text goldTxt;
	public ScrollRect scroll;
	public RectTransform scrollrec;
	public int battleResult;

	/// <summary>
	/// True while the reveal sequence runs; Update auto-scrolls only while it is set, and the
	/// coroutine clears it after the last item.
	/// </summary>
	bool aniing = true;

	void Start () {
	}

	void Awake()
	{
		txtIns = transform.FindChild("root/txtMask/txtRect/contend/txtgrid/txtitemins");
		txtRoot = transform.FindChild("root/txtMask/txtRect/contend/txtgrid");
		itemIns = transform.FindChild("root/txtMask/txtRect/contend/itemgrid/gaintitem");
		itemRoot = transform.FindChild("root/txtMask/txtRect/contend/itemgrid");
		scroll = transform.FindChild("root/txtMask/txtRect").GetComponentInChildren<ScrollRect>();
		scrollrec = scroll.GetComponent<RectTransform>();
		goldTxt = transform.FindChild("root/txtMask/txtRect/contend/gold/num").GetComponent<Text>();
	}

	// Update is called once per frame
	void Update () {
		if(aniing)
		{
			// Scrolls only when the content is taller than the viewport. Each frame it closes 20%
			// of the gap to content size minus viewport size on both axes, so a gap of 100 moves
			// 20, then 16, then 12.8.
			if(scroll.content.sizeDelta.y > scrollrec.sizeDelta.y)
			{
				scroll.content.anchoredPosition += (scroll.content.sizeDelta-scrollrec.sizeDelta-scroll.content.anchoredPosition)*0.2f;
			}
		}
	}

	/// <summary>
	/// goldNum must already hold the amount by the time the gold row appears, since the coroutine
	/// reads it only then.
	/// </summary>
	public void ShowRealut(int resultype, List<PanelBattle_BattleResult_PetGain> petgains, List<PLPItemData> itemgains)
	{
		gameObject.SetActive(true);
		StartCoroutine(ShowRealutMov(resultype, petgains, itemgains));
	}

	IEnumerator ShowRealutMov(int resultype, List<PanelBattle_BattleResult_PetGain> petgains, List<PLPItemData> itemgains)
	{
		battleResult = resultype;

		SetExplorLog(battleResult);

		// Destroyed objects compare equal to null in Unity, so rows destroyed by an earlier call
		// and still held in the lists are skipped.
		for(int i=0; i<txtlist.Count; i++)
		{
			if(txtlist[i] != null)
				Destroy(txtlist[i].gameObject);
		}

		for(int i=0; i<itemList.Count; i++)
		{
			if(itemList[i] != null)
				Destroy(itemList[i].gameObject);
		}

		transform.FindChild("root/txtMask/txtRect/contend/tittle").gameObject.SetActive(false);
		transform.FindChild("root/txtMask/txtRect/contend/txtgrid").gameObject.SetActive(false);
		transform.FindChild("root/txtMask/txtRect/contend/gold").gameObject.SetActive(false);
		transform.FindChild("root/txtMask/txtRect/contend/itemgrid").gameObject.SetActive(false);
		goldTxt.text = "0";
		// One frame passes so the destroyed rows and hidden sections take effect before anything
		// is revealed.
		yield return null;

		hide = false;
		BattleSceneManager.Instance.bactionRate = 0;

		gameObject.SetActive(true);
		transform.FindChild("root/txtMask/txtRect/contend/tittle").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		transform.FindChild("root/txtMask/txtRect/contend/txtgrid").gameObject.SetActive(true);
		// Result 1 shows the win title and win gain label, and 2 shows the lose ones; any other
		// value leaves them as they were.
		switch(resultype)
		{
		case 1:
			transform.FindChild("root/tittle/win").gameObject.SetActive(true);
			transform.FindChild("root/tittle/lose").gameObject.SetActive(false);
			transform.FindChild("root/txtMask/txtRect/contend/gold/gainitemwin").gameObject.SetActive(true);
			transform.FindChild("root/txtMask/txtRect/contend/gold/gainitemlose").gameObject.SetActive(false);
			break;
		case 2:
			transform.FindChild("root/tittle/lose").gameObject.SetActive(true);
			transform.FindChild("root/tittle/win").gameObject.SetActive(false);
			transform.FindChild("root/txtMask/txtRect/contend/gold/gainitemwin").gameObject.SetActive(false);
			transform.FindChild("root/txtMask/txtRect/contend/gold/gainitemlose").gameObject.SetActive(true);
			break;
		}

		UI_SetHeightByChild regrid = GetComponentInChildren<UI_SetHeightByChild>();
		// Each row waits a frame so the layout contains the new child before the height refresh,
		// with 0.05 s between rows.
		for(int i=0; i<petgains.Count; i++)
		{
			AddTxt(petgains[i]);
			yield return null;
			regrid.Refresh();
			yield return new WaitForSeconds(0.05f);
		}

		transform.FindChild("root/txtMask/txtRect/contend/gold").gameObject.SetActive(true);
		// Counts the gold text up from 0 to goldNum.
		goldTxt.GetComponent<FX_NumGain>().SetNum(0, goldNum);
		yield return null;
		regrid.Refresh();
		yield return new WaitForSeconds(0.05f);

		transform.FindChild("root/txtMask/txtRect/contend/itemgrid").gameObject.SetActive(true);

		for(int i=0; i<itemgains.Count; i++)
		{
			AddItem(itemgains[i]);
			yield return null;
			regrid.Refresh();
			yield return new WaitForSeconds(0.1f);
		}

		// Stops Update's auto-scroll once the last item has appeared.
		aniing = false;
	}

	/// <summary>
	/// Acts only inside an exploration scene, at an enemy point of type 1, on result 1. There,
	/// areas with Id below 14900000 update the player's log, and every such win records the area
	/// clear and sets explorResult to 1.
	/// </summary>
	public void SetExplorLog(int type)
	{
		if(ExplorSceneManager.Instance == null)
			return;
		if(ExplorSceneManager.Instance.currExplorEnemyPoint.pointtype == 1)
		{
			if(type == 1)
			{
				if(PLPGameContainer.Instance.pLPExploAreaData.Id < 14900000)
					PLPGameContainer.Instance.plpPlayerData.UpdateExplorLog(PLPGameContainer.Instance.pLPExploAreaData.Id);

				PLPGameContainer.Instance.AddBookData_ExplorClear(PLPGameContainer.Instance.pLPExploAreaData.Id);
				PLPGameContainer.Instance.explorResult = 1;
			}
		}
	}

	/// <summary>
	/// Level-up gains show the new level; other gains show the experience gained and how much is
	/// still needed.
	/// </summary>
	public void AddTxt(PanelBattle_BattleResult_PetGain petgain)
	{
		if(petgain.lvup)
		{
			AddTxt_Lvup(petgain.name, petgain.exp, petgain.lv);
		}
		else
		{
			AddTxt_Exp(petgain.name, petgain.exp, petgain.left);
		}
	}

	/// <summary>
	/// Clones the hidden template row and has its number count from 0 to exp between the coloured
	/// name prefix and the suffix. It then parents the row under the text grid and tracks it for
	/// clearing.
	/// </summary>
	void AddTxt_Exp(string name, int exp, int left)
	{
		Transform tran = Instantiate(txtIns) as Transform;
		FX_NumGain numgain = tran.FindChild("text").GetComponent<FX_NumGain>();
		numgain.SetNum(0, exp);
		numgain.txtBefore = "["+"<color=#61A206FF>"+name+"</color>"+"]获得"+"<color=#61A206FF>";
		numgain.txtAfter = "</color>经验值  （"+"<color=#e3f700>"+"还差"+"<color=#61A206FF>"+left+"</color>"+"经验升级"+"</color>"+"）";
		tran.SetParent(txtRoot);
		tran.localScale = Vector3.one;
		tran.gameObject.SetActive(true);
		txtlist.Add(tran);
	}

	void AddTxt_Lvup(string name, int exp, int lv)
	{
		Transform tran = Instantiate(txtIns) as Transform;
		FX_NumGain numgain = tran.FindChild("text").GetComponent<FX_NumGain>();
		numgain.SetNum(0, exp);
		numgain.txtBefore = "["+"<color=#61A206FF>"+name+"</color>"+"]获得"+"<color=#61A206FF>";
		numgain.txtAfter = "</color>经验值  （"+"等级提升至 "+"<color=#D5B177FF>"+lv+"</color> "+"）";
		tran.SetParent(txtRoot);
		tran.localScale = Vector3.one;
		tran.gameObject.SetActive(true);
		txtlist.Add(tran);
	}

	public void AddItem(PLPItemData item)
	{
		Transform tran = Instantiate(itemIns) as Transform;
		tran.SetParent(itemRoot);
		tran.localScale = Vector3.one;
		tran.FindChild("obj/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Item", item.Icon);
		// Names the egg after the battle unit whose id is in Attr[1].
		tran.FindChild("obj/name").GetComponent<Text>().text = PLPVersionContainer.Instance.GetBattleUnitDataById(item.Attr[1]).Name+"的蛋";

		// Only item 75000000 writes its count; other clones keep the template's count text.
		if(item.Id == 75000000)
		{
			tran.FindChild("obj/name/num").GetComponent<Text>().text = ""+item.Num;
		}

		tran.gameObject.SetActive(true);
		itemList.Add(tran);
	}

	/// <summary>
	/// Hides the name and places obj at world position (0,100,0), then eases it toward an offset of
	/// half the item's width and height, moving 20% of the remaining distance per step. It tilts in
	/// proportion to that distance, snaps upright within 1 unit, and shows the name again.
	/// </summary>
	IEnumerator ItemAppearMov(RectTransform item)
	{
		item.FindChild("obj/name").gameObject.SetActive(false);
		float rotz = Random.Range(-9f,9f);
		yield return null;

		Vector3 dis0 = new Vector3(item.sizeDelta.x/2f,-item.sizeDelta.y/2f+20.7f,0);

		Transform obj = item.FindChild("obj");
		obj.position = new Vector3(0, 100, 0);
		while(true)
		{
			float dis = (dis0-obj.localPosition).magnitude;
			obj.localEulerAngles = new Vector3(0,0,rotz*dis);
			if(dis < 1f)
			{
				obj.localPosition = dis0;
				obj.localEulerAngles = Vector3.zero;
				break;
			}
			yield return null;
			yield return new WaitForEndOfFrame();
			obj.localPosition += (dis0-obj.localPosition)*0.2f;
		}
		item.FindChild("obj/name").gameObject.SetActive(true);
		yield return null;
	}

	/// <summary>
	/// Shows the continue and quit buttons and hides the return-to-exploration button.
	/// </summary>
	public void BossComplete()
	{
		transform.FindChild("root/Buttoncontinue").gameObject.SetActive(true);
		transform.FindChild("root/Buttonquit").gameObject.SetActive(true);
		transform.FindChild("root/Buttonexplor").gameObject.SetActive(false);
	}

	public void ClickBack2Explor()
	{
		// Once the panel starts leaving, further clicks are ignored.
		if(hide)
			return;
		hide = true;
		GetComponent<Animator>().Play("hide",0,0);
		
		BattleSceneManager.Instance.StartCoroutine(BattleSceneManager.Instance.Wait1secLoadScene());
	}

	public void ClickQuit()
	{
		if(hide)
			return;
		hide = true;
		GetComponent<Animator>().Play("hide",0,0);
		// Outside an exploration scene the battle scene manager loads the next scene; otherwise
		// the exploration manager sends the player to the city or the world.
		if(ExplorSceneManager.Instance == null)
		{
			BattleSceneManager.Instance.StartCoroutine(BattleSceneManager.Instance.Wait1secLoadScene());
			return;
		}
		if(ExplorSceneManager.Instance.IsCityToExplorArea())
		{
			ExplorSceneManager.Instance.GotoCity(gameObject);
		}
		else
		{
			ExplorSceneManager.Instance.GotoWorld(gameObject);
		}
	}
}

/// <summary>
/// Data for one pet's row: left is shown only without a level-up, and lv only with one.
/// </summary>
public class PanelBattle_BattleResult_PetGain
{
	public string name;
	public int exp;
	public int left;
	public bool lvup;
	public int lv;
}
