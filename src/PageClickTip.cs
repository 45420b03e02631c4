/*
 * Shows a tip page with a clickable "enter" button that is tied to a world transform. Each static
 * Show method finds a UI parent and makes sure it has a "UITemp" child. It then takes a page
 * RectTransform from PLPResources.PLPUIObj and stretches it over UITemp. Finally it passes the
 * target transform to the page's UIFollowPos and sets the button's click handler. Every call
 * overwrites the static pageObj and instance, so they refer to the latest page only, and nothing
 * here removes earlier pages.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageClickTip : MonoBehaviour {
	/// <summary>
	/// Awake sets this, and each Show call sets it again to the new page's component.
	/// </summary>
	public static PageClickTip instance;
	public static RectTransform pageObj;

	void Awake(){
		instance=this;
	}
	/// <summary>
	/// 显示显示点击（编辑面板）
	/// </summary>
	/// <param name="worldPos">目标点的世界坐标</param>
	/// <param name="click">点击确定按钮的回调</param>
	/// <returns></returns>
	public static PageClickTip ShowClickTip_Edit(Transform worldPos, PLPEventTriggerListener.VoidDelegate click){
		//初始化
		PLPUIController uiController=FindObjectOfType<PLPUIController>();
		// Returns null when no PLPUIController is in the scene, so callers must handle a null
		// result.
		if(uiController==null){
			return null;
		}
		Transform parent=uiController.transform;
		if(parent==null){
			return null;
		}
		// UITemp is created once and kept as the first sibling, so its pages draw beneath the
		// parent's other UI children.
		if(parent.FindChild("UITemp") ==null){
			GameObject go=new GameObject();
			go.name="UITemp";
			// A RectTransform stretched over the parent, so a page stretched over UITemp fills it.
			RectTransform rect=go.AddComponent<RectTransform>();
			go.transform.SetParent(parent);
			go.transform.localPosition=Vector3.zero;
			go.transform.localScale=Vector3.one;
			go.transform.localRotation=Quaternion.identity;
			go.transform.SetSiblingIndex(0);
			rect.anchorMin=Vector2.zero;
			rect.anchorMax=Vector2.one;
			rect.sizeDelta=Vector2.zero;
		}
		// Uses the "Page_ClickTip_Edit" page in place of "Page_ClickTip"; the other steps match
		// ShowClickTip.
		pageObj = PLPResources.PLPUIObj("Page_ClickTip_Edit");
		pageObj.SetParent (parent.FindChild ("UITemp"));
		pageObj.localScale = Vector3.one;
		// Anchors from 0 to 1 with a zero sizeDelta make the page fill UITemp exactly, whatever
		// its size.
		pageObj.anchorMin = Vector2.zero;
		pageObj.anchorMax = Vector2.one;
		pageObj.localPosition = Vector3.zero;
		pageObj.sizeDelta = Vector2.zero;
		instance = pageObj.GetComponent<PageClickTip>();
		pageObj.FindChild ("root").GetComponent<UIFollowPos> ().Init (worldPos);
		// Assigning onClick replaces any handler already on the button; with a null click no
		// handler is set here.
		if (click != null) {
			PLPEventTriggerListener.Get (pageObj.FindChild ("root/tip/enter").gameObject).onClick = click;
		}
		return instance;
	}
	/// <summary>
	/// 根据点击的类型显示显示点击（事物小标签）
	/// </summary>
	/// <param name="worldPos">目标点的世界坐标</param>
	/// <param name="click">点击确定按钮的回调</param>
	/// <param name="type">点击的对象类型</param>
	/// <returns></returns>
	public static PageClickTip ShowClickTipByType(Transform worldPos, PLPEventTriggerListener.VoidDelegate click, PageClickType type){
		//初始化
		PLPUIController uiController=FindObjectOfType<PLPUIController>();
		if(uiController==null){
			return null;
		}
		Transform parent=uiController.transform;
		if(parent==null){
			return null;
		}
		if(parent.FindChild("UITemp") ==null){
			GameObject go=new GameObject();
			go.name="UITemp";
			// A RectTransform stretched over the parent, so a page stretched over UITemp fills it.
			RectTransform rect=go.AddComponent<RectTransform>();
			go.transform.SetParent(parent);
			go.transform.localPosition=Vector3.zero;
			go.transform.localScale=Vector3.one;
			go.transform.localRotation=Quaternion.identity;
			go.transform.SetSiblingIndex(0);
			rect.anchorMin=Vector2.zero;
			rect.anchorMax=Vector2.one;
			rect.sizeDelta=Vector2.zero;
		}
		pageObj = PLPResources.PLPUIObj("Page_ClickTip");
		pageObj.SetParent (parent.FindChild ("UITemp"));
		pageObj.localScale = Vector3.one;
		pageObj.anchorMin = Vector2.zero;
		pageObj.anchorMax = Vector2.one;
		pageObj.localPosition = Vector3.zero;
		pageObj.sizeDelta = Vector2.zero;
		instance = pageObj.GetComponent<PageClickTip>();
		pageObj.FindChild ("root").GetComponent<UIFollowPos> ().Init (worldPos);
		// An empty path keeps the page's own sprite; normal and any unlisted type leave it empty,
		// while for example muchang swaps in PLPSpriteByType("Icon_Click", "muchang").
		string clicktipbgpath=string.Empty;
		switch (type)
		{
		case PageClickType.normal:
			break;
		case PageClickType.gonghui:
			clicktipbgpath="gonghui";
			break;
		case PageClickType.chongwujia:
			clicktipbgpath="chongwujia";
			break;
		case PageClickType.yaoshuidian:
			clicktipbgpath="yaoshuidian";
			break;
		case PageClickType.zahuodian:
			clicktipbgpath="zahuodian";
			break;
		case PageClickType.shicaidian:
			clicktipbgpath="shicaidian";
			break;
		case PageClickType.muchang:
			clicktipbgpath="muchang";
			break;
		default:
			break;
		}
		if (clicktipbgpath != string.Empty) {
			pageObj.FindChild ("root/tip/enter").GetComponent<Image> ().sprite = PLPResources.PLPSpriteByType ("Icon_Click", clicktipbgpath);
		}

		if (click != null) {
			PLPEventTriggerListener.Get (pageObj.FindChild ("root/tip/enter").gameObject).onClick = click;
		}
		return instance;
	}
	/// <summary>
	/// 显示显示点击
	/// </summary>
	/// <param name="worldPos">目标点的世界坐标</param>
	/// <param name="click">点击确定按钮的回调</param>
	/// <returns></returns>
	public static PageClickTip ShowClickTip(Transform worldPos, PLPEventTriggerListener.VoidDelegate click){
		//初始化
		PLPUIController uiController=FindObjectOfType<PLPUIController>();
		// Same steps as ShowClickTipByType with the normal type, so the enter button keeps the
		// page's own sprite.
		if(uiController==null){
			return null;
		}
		Transform parent=uiController.transform;
		if(parent==null){
			return null;
		}
		if(parent.FindChild("UITemp") ==null){
			GameObject go=new GameObject();
			go.name="UITemp";
			// A RectTransform stretched over the parent, so a page stretched over UITemp fills it.
			RectTransform rect=go.AddComponent<RectTransform>();
			go.transform.SetParent(parent);
			go.transform.localPosition=Vector3.zero;
			go.transform.localScale=Vector3.one;
			go.transform.localRotation=Quaternion.identity;
			go.transform.SetSiblingIndex(0);
			rect.anchorMin=Vector2.zero;
			rect.anchorMax=Vector2.one;
			rect.sizeDelta=Vector2.zero;
		}
		pageObj = PLPResources.PLPUIObj("Page_ClickTip");
		pageObj.SetParent (parent.FindChild ("UITemp"));
		pageObj.localScale = Vector3.one;
		pageObj.anchorMin = Vector2.zero;
		pageObj.anchorMax = Vector2.one;
		pageObj.localPosition = Vector3.zero;
		pageObj.sizeDelta = Vector2.zero;
		instance = pageObj.GetComponent<PageClickTip>();
		pageObj.FindChild ("root").GetComponent<UIFollowPos> ().Init (worldPos);
		if (click != null) {
			PLPEventTriggerListener.Get (pageObj.FindChild ("root/tip/enter").gameObject).onClick = click;
		}
		return instance;
	}
	/// <summary>
	/// 在探索页面 显示显示点击
	/// </summary>
	/// <param name="worldPos">目标点的世界坐标</param>
	/// <param name="click">点击确定按钮的回调</param>
	/// <returns></returns>
	public static PageClickTip ShowClickTipExplor(Transform worldPos, PLPEventTriggerListener.VoidDelegate click){
		//初始化
		if(ExplorSceneManager.Instance==null){
			return null;
		}
		// Unlike the other Show methods, a null worldPos also returns null here.
		if(worldPos == null){
			return null;
		}
		// The parent is the explorUIContoller of ExplorSceneManager.Instance rather than a
		// PLPUIController; the remaining steps match ShowClickTip.
		Transform parent=ExplorSceneManager.Instance.explorUIContoller.transform;
		if(parent==null){
			return null;
		}
		if(parent.FindChild("UITemp") ==null){
			GameObject go=new GameObject();
			go.name="UITemp";
			// A RectTransform stretched over the parent, so a page stretched over UITemp fills it.
			RectTransform rect=go.AddComponent<RectTransform>();
			go.transform.SetParent(parent);
			go.transform.localPosition=Vector3.zero;
			go.transform.localScale=Vector3.one;
			go.transform.localRotation=Quaternion.identity;
			go.transform.SetSiblingIndex(0);
			rect.anchorMin=Vector2.zero;
			rect.anchorMax=Vector2.one;
			rect.sizeDelta=Vector2.zero;
		}
		pageObj = PLPResources.PLPUIObj("Page_ClickTip");
		pageObj.SetParent (parent.FindChild ("UITemp"));
		pageObj.localScale = Vector3.one;
		pageObj.anchorMin = Vector2.zero;
		pageObj.anchorMax = Vector2.one;
		pageObj.localPosition = Vector3.zero;
		pageObj.sizeDelta = Vector2.zero;
		instance = pageObj.GetComponent<PageClickTip>();
		pageObj.FindChild ("root").GetComponent<UIFollowPos> ().Init (worldPos);
		if (click != null) {
			PLPEventTriggerListener.Get (pageObj.FindChild ("root/tip/enter").gameObject).onClick = click;
		}
		return instance;
	}
}
