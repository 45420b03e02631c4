/*
 * Builds and fills pop-up tip pages from UI prefabs loaded through PLPResources, parenting each
 * under the active canvas and resetting its local transform. Skill, item, EXP and egg tips share
 * one static page in pageObj and its content panel uiObj. Most builders create that page only
 * while pageObj is null and otherwise just refill it, and Hide destroys it. Text and task tips are
 * separate objects that destroy themselves on a timer. Tip height is estimated from the visible
 * character count after UseUnStyleStr strips rich-text tags, and egg tips refine it a frame later
 * through the Resize coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PageTips : MonoBehaviour {
	/// <summary>
	/// Holds the component on whichever page was built last; the egg tips run their Resize
	/// coroutine on it.
	/// </summary>
	public static PageTips instance;
	/// <summary>
	/// Shared root of the current skill, item, EXP or egg tip; a null value is what makes the
	/// builders create a new page.
	/// </summary>
	public static RectTransform pageObj;
	/// <summary>
	/// The page's "tips/ui" panel that the builders fill and shift upward.
	/// </summary>
	public static Transform uiObj;
	/// <summary>
	/// Height already added to the current skill or item page's bottom and panel offset.
	/// </summary>
	private static float addedY;

	public PageTips () {
	}

	void Awake () {
		instance = this;
	}
	
	/// <summary>
	/// Picks the left or right prefab from the sign of weizhi.x, parents it to the battle canvas
	/// and moves its "tips" child to weizhi. The MP cost uses Level clamped to the last CostMP
	/// entry, and a cost below 1 prints as a percent, so 0.25 shows "25%". Height example: 30
	/// visible characters give ceil(30/12) = 3 lines, minus the two the layout already fits, so 23
	/// units are added to the bottom and the panel is raised by the same amount.
	/// </summary>
	public static void ShowSkillTip (BattleUnitSkillBase data, Vector3 weizhi) {
		if (pageObj == null) {
			if (weizhi.x < 0) {
				pageObj = PLPResources.PLPUIObj ("Page_SkillTip_L");
			} else {
				pageObj = PLPResources.PLPUIObj ("Page_SkillTip_R");
			}
			pageObj.SetParent (BattleUIContoller.instance.canvas);
			addedY = 0;
			pageObj.localPosition = Vector3.zero;
			pageObj.localScale = Vector3.one;
			pageObj.localRotation = Quaternion.identity;
			instance = pageObj.GetComponent<PageTips>();
			pageObj.FindChild("tips").position = weizhi;	
		
			uiObj = pageObj.FindChild("tips/ui");
		}
	
		uiObj.FindChild("skillicon").GetComponent<Image>().sprite = PLPResources.PLPUIBattleSkillIconSprite (data.Icon);
		uiObj.FindChild("name").GetComponent<Text>().text = data.SkillName;
		if (data.CostMP[Mathf.Min(data.CostMP.Count-1,data.Level)] < 1) {
			uiObj.FindChild("mpcost").GetComponent<Text>().text = data.CostMP[Mathf.Min(data.CostMP.Count-1,data.Level)].ToString("0%");
		}
		else{
			uiObj.FindChild("mpcost").GetComponent<Text>().text = data.CostMP[Mathf.Min(data.CostMP.Count-1,data.Level)] + "";
		}	
		uiObj.FindChild("natureText").GetComponent<Text>().text = PLPTools.GetNatrueName (data.Nature);
		uiObj.FindChild("natureIcon").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById (data.Nature);
		
		uiObj.FindChild("lv").GetComponent<Text>().text  = "Lv." + data.Level;
		// The description's %d markers are filled with this level's skill parameters before
		// measuring.
		string txt = SkillDes (data.Desc, data.SkillParam[data.Level]);
		uiObj.FindChild("des").GetComponent<Text>().text = txt;
		// Measured without tags so markup does not count toward the length.
		txt = UseUnStyleStr(txt);
		float ytemp = 23 * Mathf.Max(0 , Mathf.Ceil(txt.Length/12f) - 2);
		uiObj.FindChild("bottom").GetComponent<RectTransform>().sizeDelta += new Vector2(0,ytemp - addedY);
		uiObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(0,ytemp - addedY);
		addedY = ytemp;
	}
	
	/// <summary>
	/// Same fill as the battle overload, but for a BattleSkillData at an explicit Level on the
	/// PLPUIController canvas. It always builds a new page and replaces pageObj, and it grows only
	/// the bottom without shifting the panel.
	/// </summary>
	public static void ShowSkillTip (BattleSkillData data,int Level, Vector3 weizhi) {
		Hide();
		if (weizhi.x < 0) {
			pageObj = PLPResources.PLPUIObj ("Page_SkillTip_L");
		} else {
			pageObj = PLPResources.PLPUIObj ("Page_SkillTip_R");
		}
		PLPUIController controller = FindObjectOfType<PLPUIController>();
		if(controller==null)
		{
			return;
		}
		Transform canvas = controller.transform;
		
		pageObj.SetParent (canvas);
		pageObj.localPosition = Vector3.zero;
		pageObj.localScale = Vector3.one;
		pageObj.localRotation = Quaternion.identity;

		instance = pageObj.GetComponent<PageTips>();
		pageObj.FindChild("tips").position = weizhi;	
		
		uiObj = pageObj.FindChild("tips/ui");

		uiObj.FindChild("skillicon").GetComponent<Image>().sprite = PLPResources.PLPUIBattleSkillIconSprite (data.Icon);
		uiObj.FindChild("name").GetComponent<Text>().text = data.SkillName;
		if (data.CostMP[Mathf.Min(data.CostMP.Count-1,Level)] < 1) {
			uiObj.FindChild("mpcost").GetComponent<Text>().text = data.CostMP[Mathf.Min(data.CostMP.Count-1,Level)].ToString("0%");
		}
		else{
			uiObj.FindChild("mpcost").GetComponent<Text>().text = data.CostMP[Mathf.Min(data.CostMP.Count-1,Level)] + "";
		}	
		uiObj.FindChild("natureText").GetComponent<Text>().text = PLPTools.GetNatrueName (data.Nature);
		uiObj.FindChild("natureIcon").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById (data.Nature);
		
		uiObj.FindChild("lv").GetComponent<Text>().text  = "Lv." + Level;
		string txt = SkillDes (data.Desc, data.SkillParam[Level]);
		uiObj.FindChild("des").GetComponent<Text>().text = txt;
		txt = UseUnStyleStr(txt);
		float ytemp = 23 * Mathf.Max(0 , Mathf.Ceil(txt.Length/12f) - 2);
		uiObj.FindChild("bottom").GetComponent<RectTransform>().sizeDelta += new Vector2(0,ytemp);

	}
	
	/// <summary>
	/// Built once per page. When weizhi.x &gt; 0 the panel snaps to the "tips/left" anchor,
	/// otherwise it snaps to "tips/right".
	/// </summary>
	public static void ShowItemTip (int itemid, Vector3 weizhi ) {
		if (pageObj == null) {
			pageObj = PLPResources.PLPUIObj ("Page_ItemTip");
			addedY = 0;
			PLPUIController controller = FindObjectOfType<PLPUIController>();
			if(controller==null)
			{
				return;
			}
			Transform canvas = controller.transform;
			pageObj.SetParent (canvas);
			pageObj.localPosition = Vector3.zero;
			pageObj.localScale = Vector3.one;
			pageObj.localRotation = Quaternion.identity;

			instance = pageObj.GetComponent<PageTips>();
			pageObj.FindChild("tips").position = weizhi;		
			
			uiObj = pageObj.FindChild("tips/ui");
			if (weizhi.x>0) {
				uiObj.position = pageObj.FindChild("tips/left").position;	
			} else {
				uiObj.position = pageObj.FindChild("tips/right").position;	
			}
			
		}

		// Looks up the item by id and fills the icon, name, description and type label; height
		// grows by the same 12-characters-per-line estimate.
		PLPItemDataEntity item = PLPGameContainer.Instance.versionContainer.GetItemDataEntityById (itemid);
		uiObj.FindChild("icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Item", item.Icon);
		uiObj.FindChild("name").GetComponent<Text>().text = item.Name;
		uiObj.FindChild("des").GetComponent<Text>().text = item.Des;
		uiObj.FindChild("attr").GetComponent<Text>().text = PLPTools.GetItemTypeNameByType (item.Type);
		string txt = UseUnStyleStr(item.Des);
		float ytemp = 23 * Mathf.Max(0 , Mathf.Ceil(txt.Length/12f) - 2);
		uiObj.FindChild("bottom").GetComponent<RectTransform>().sizeDelta += new Vector2(0,ytemp - addedY);
		uiObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(0,ytemp - addedY);
		addedY = ytemp;
	}

	
	public static void ShowGoodTip( int itemid ,Vector3 weizhi ){
		ShowItemTip (itemid, weizhi);
	}


	
	/// <summary>
	/// Writes the same string into every Text under the page, so all of the prefab's labels show
	/// it.
	/// </summary>
	public static void ShowEXPTip( string txt ,Vector3 weizhi ){
		if (pageObj == null) {
			pageObj = PLPResources.PLPUIObj ("Page_EXPTip");
			PLPUIController controller = FindObjectOfType<PLPUIController>();
			if(controller==null)
			{
				return;
			}
			Transform canvas = controller.transform;
			pageObj.SetParent (canvas);
			pageObj.localPosition = Vector3.zero;
			pageObj.localScale = Vector3.one;
			pageObj.localRotation = Quaternion.identity;
			
			instance = pageObj.GetComponent<PageTips>();
			pageObj.FindChild("tips").position = weizhi;		
			
			uiObj = pageObj.FindChild("tips/ui");
			
		}
		Text[] allTexts = pageObj.GetComponentsInChildren<Text>();
		for (int i = 0; i < allTexts.Length; i++) {
			allTexts[i].text = txt;
		}
	}

	/// <summary>
	/// Repeatedly removes the span from the first '&lt;' to the first '&gt;', re-scanning after
	/// each cut, at most 50 times. It stops when either bracket is missing or '&gt;' comes before
	/// '&lt;'. Example: "&lt;color=red&gt;12&lt;/color&gt; HP" becomes "12 HP".
	/// </summary>
	public static string UseUnStyleStr( string txt ){
		string result = txt;
		int a = result.IndexOf("<");
		int b = result.IndexOf(">");
		for (int i = 0; i < 50; i++) {
			if(a>-1 && b>-1 && b>a){
				result = result.Remove(a,b-a+1);
				a = result.IndexOf("<");
				b = result.IndexOf(">");
			}else{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Splits on "%d", dropping empty pieces, appends each parameter after its piece, then appends
	/// the last piece. Example: "Deal %d damage for %d turns" with [30, 2] gives "Deal 30 damage
	/// for 2 turns". It expects more text pieces than parameters.
	/// </summary>
	public static string SkillDes( string str ,List<float> skillparam){
		string[] ss = str.Split(new string[]{"%d"},System.StringSplitOptions.RemoveEmptyEntries);
		str = string.Empty;
		for (int i = 0; i < skillparam.Count; i++) {
			str+= ss[i] + skillparam[i];
		}
		str += ss[ss.Length-1];
		return str;
	}

	/// <summary>
	/// Destroys the shared page; the builders test pageObj == null, which Unity reports as true
	/// once the object is destroyed.
	/// </summary>
	public static void Hide(){
		if (pageObj!=null) {
			Destroy(pageObj.gameObject);
		}
	}	
	
	/// <summary>
	/// Two-second text tip.
	/// </summary>
	public static void ShowTextTip (string txt) {
		ShowTextTip(txt,2F);
	}	
	
	/// <summary>
	/// strs[0] must be an integer type code and is removed from the caller's list. Type 0 keeps the
	/// prefab's colours, and any other value turns every label green. The remaining strings are
	/// joined with newlines into every Text, and the tip destroys itself after 5 seconds. It does
	/// not touch pageObj, so several can be shown at once.
	/// </summary>
	public static void ShowTaskTip (List<string> strs) {

		Transform obj = PLPResources.PLPUIObj ("Page_TaskTip");	
		if(obj == null)
		{
			return;
		}
		PLPUIController controller = FindObjectOfType<PLPUIController>();
		if(controller==null)
		{
			return;
		}
		Transform canvas = controller.transform;
		obj.SetParent (canvas);
		obj.localPosition = Vector3.zero;
		obj.localScale = Vector3.one;
		obj.localRotation = Quaternion.identity;
		
		Text[] allTexts = obj.GetComponentsInChildren<Text>();
		
		int type = int.Parse(strs[0]);
		strs.RemoveAt(0);
		if(type==0)
		{
			for (int i = 0; i < allTexts.Length; i++) {
				allTexts[i].text = string.Empty;
			}
		}
		else
		{	
			for (int i = 0; i < allTexts.Length; i++) {
				allTexts[i].text = string.Empty;
				allTexts[i].color = Color.green;
			}
		}

		for (int k = 0; k < allTexts.Length; k++) {
			for (int i = 0; i < strs.Count; i++) {
				allTexts[k].text += strs [i];
				if (i!=strs.Count-1) {
					allTexts[k].text += "\n";
				}
			}	
		}

		
		Destroy (obj.gameObject,5);
	}
	
	/// <summary>
	/// Animator speed is 1/desti, so a desti of 2 plays the animation at half speed, taking twice
	/// its normal length. The 0.01 floor keeps the speed finite for zero or negative desti. The
	/// object is destroyed 2 seconds after desti.
	/// </summary>
	public static void ShowTextTip (string txt,float desti) {
		Transform obj = PLPResources.PLPUIObj ("Page_TextTip");
	
		if(obj == null)
		{
			return;
		}
		PLPUIController controller = FindObjectOfType<PLPUIController>();
		if(controller==null)
		{
			return;
		}
		Transform canvas = controller.transform;
		obj.SetParent (canvas);
		obj.localPosition = Vector3.zero;
		obj.localScale = Vector3.one;
		obj.localRotation = Quaternion.identity;

		obj.GetComponent<Animator> ().speed = 1/Mathf.Max (0.01F, desti);
		Text[] allTexts = obj.GetComponentsInChildren<Text>();
		for (int i = 0; i < allTexts.Length; i++) {
			allTexts[i].text = txt;
		}
		Destroy (obj.gameObject,desti+2F);
	}


	/// <summary>
	/// Stretches the page over the whole canvas (anchors 0 to 1, zero sizeDelta) and places the
	/// "tips" child at the hatch item's anchoredPosition. After the character-count estimate,
	/// Resize corrects the background once the text has been laid out.
	/// </summary>
	public static void ShowTipEgg (PanelCity_HatchItem eggitem) {
		if (pageObj == null) {
			PLPUIController controller = FindObjectOfType<PLPUIController>();
			if(controller==null)
			{
				return;
			}
			Transform canvas = controller.transform;
			pageObj = PLPResources.PLPUIObj ("Page_EggTip");
			pageObj.SetParent (canvas);
			pageObj.localScale = Vector3.one;
			pageObj.anchorMin = Vector2.zero;
			pageObj.anchorMax = Vector2.one;
			pageObj.localPosition = Vector3.zero;
			pageObj.sizeDelta = Vector2.zero;
			
			instance = pageObj.GetComponent<PageTips>();
			pageObj.FindChild("tips").GetComponent<RectTransform>().anchoredPosition = eggitem.GetComponent<RectTransform>().anchoredPosition;	
			
			uiObj = pageObj.FindChild("tips/ui");
		}
		
		uiObj.FindChild("skillicon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType ("Icon_Role",eggitem.eggEntity.ModelId);
		uiObj.FindChild("name").GetComponent<Text>().text = eggitem.eggEntity.Name;
		uiObj.FindChild("natureText").GetComponent<Text>().text = PLPTools.GetNatrueName (eggitem.eggEntity.Nature);
		uiObj.FindChild("natureIcon").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById (eggitem.eggEntity.Nature);
		uiObj.FindChild("des").GetComponent<Text>().text = eggitem.eggEntity.Desc;
		uiObj.FindChild("lv").GetComponent<Text>().text  = "Lv." + eggitem.eggLevel;
		
		string txt = UseUnStyleStr(eggitem.eggEntity.Desc);
		float ytemp = 23 * Mathf.Max(0 , Mathf.Ceil(txt.Length/12f) - 2);
		uiObj.FindChild("bottom").GetComponent<RectTransform>().sizeDelta += new Vector2(0,ytemp);
		uiObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(0,ytemp);
		instance.StartCoroutine (instance.Resize (uiObj.FindChild("des").GetComponent<Text>(), uiObj.FindChild("bottom").GetComponent<RectTransform>()));
	}	
	
	/// <summary>
	/// Same as the hatch-item version, but looks up the pet by the slot's petId, shows the slot's
	/// level and places the tip at the slot's world position.
	/// </summary>
	public static void ShowTipEgg (PanelCity_HatchSlot eggitem) {
		if (pageObj == null) {
			PLPUIController controller = FindObjectOfType<PLPUIController>();
			if(controller==null)
			{
				return;
			}
			Transform canvas = controller.transform;
			pageObj = PLPResources.PLPUIObj ("Page_EggTip");
			pageObj.SetParent (canvas);
			pageObj.localScale = Vector3.one;
			pageObj.anchorMin = Vector2.zero;
			pageObj.anchorMax = Vector2.one;
			pageObj.localPosition = Vector3.zero;
			pageObj.sizeDelta = Vector2.zero;
			
			instance = pageObj.GetComponent<PageTips>();
			pageObj.FindChild("tips").position = eggitem.transform.position;
			
			uiObj = pageObj.FindChild("tips/ui");
		}
		
		BattleUnitDataEntity eggEntity = PLPVersionContainer.Instance.GetBattleUnitDataEntityById (eggitem.slotData.petId);
		
		uiObj.FindChild("skillicon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType ("Icon_Role",eggEntity.ModelId);
		uiObj.FindChild("name").GetComponent<Text>().text = eggEntity.Name;
		uiObj.FindChild("natureText").GetComponent<Text>().text = PLPTools.GetNatrueName (eggEntity.Nature);
		uiObj.FindChild("natureIcon").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById (eggEntity.Nature);
		uiObj.FindChild("des").GetComponent<Text>().text = eggEntity.Desc;
		uiObj.FindChild("lv").GetComponent<Text>().text  = "Lv." + eggitem.slotData.petLv;
		
		string txt = UseUnStyleStr(eggEntity.Desc);
		float ytemp = 23 * Mathf.Max(0 , Mathf.Ceil(txt.Length/12f) - 2);
		uiObj.FindChild("bottom").GetComponent<RectTransform>().sizeDelta += new Vector2(0,ytemp);
		uiObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(0,ytemp);
		instance.StartCoroutine (instance.Resize (uiObj.FindChild("des").GetComponent<Text>(), uiObj.FindChild("bottom").GetComponent<RectTransform>()));
	}


	/// <summary>
	/// Waits one frame so the Text's cached generator holds the real line count. With one line, the
	/// background width becomes the text width plus 60. With more lines, the height grows 23 per
	/// line past the first, so 3 lines add 46, on top of the estimate already applied.
	/// </summary>
	public  IEnumerator Resize (Text txt ,RectTransform bg) {
		yield return null;

		if (txt.cachedTextGenerator.lineCount == 1) {
			bg.sizeDelta = new Vector2 (txt.preferredWidth + 60, bg.sizeDelta.y);
		} else {
			float ytemp = 23 * Mathf.Max (0, txt.cachedTextGenerator.lineCount - 1);
			bg.sizeDelta+= new Vector2 (0, ytemp);
		}
	}

	/// <summary>
	/// Logs the text with a "ttt" prefix on each of ten consecutive frames.
	/// </summary>
	public  IEnumerator debugs (Text txt ) {
		for (int i = 0; i < 10; i++) {
			print(("ttt" +txt.text));
			yield return null;
		}
	
	}
	
	public static void ShowGetItemUI (string txt) {
	}
	
}
