/*
 * Shows a warning bubble whose "root" child follows a target transform through UIFollowPos. Show
 * parents the prefab under the current scene's UI controller, fills it, and returns the page so
 * the caller can Hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageWarningTip : MonoBehaviour {
	public  Text txtobj;
	public  string txt;
	public UIFollowPos followP;

	void Awake () {
		txtobj = transform.FindChild("root/tip/enter/Text").GetComponent<Text>();
		followP = transform.FindChild("root").GetComponent<UIFollowPos>();
	}
	
	/// <summary>
	/// Re-finds the child references when Awake has not set them, then sets the text and the follow
	/// target.
	/// </summary>
	public void ShowText (Transform target ,string txtcontend) {
		if (txtobj == null) {
			txtobj = transform.FindChild("root/tip/enter/Text").GetComponent<Text>();
			followP = transform.FindChild("root").GetComponent<UIFollowPos>();
		}
		txt = txtcontend;
		txtobj.text = txt;
		followP.target = target;
	}

	public void Hide(){
		Destroy(this.gameObject);
	}

	void Update () {
	}

	/// <summary>
	/// Later checks win: the world UI beats the city UI, which beats the exploration UI. Returns
	/// null when none of them exists.
	/// </summary>
	public static PageWarningTip Show(Transform target ,string txtcontend){
		GameObject canvas = null;
		if (ExplorSceneManager.Instance!=null) {
			canvas = ExplorSceneManager.Instance.explorUIContoller.gameObject;
		}
		if (CityUIController.Instance != null) {
			canvas = CityUIController.Instance.gameObject;
		}
		if (WorldUIController.Instance != null) {
			canvas = WorldUIController.Instance.gameObject;
		}
		if (canvas==null) {
			return null;
		}
		RectTransform obj = PLPResources.PLPUIObj ("Page_WarningTip");
		obj.SetParent (canvas.transform);
		obj.localScale = Vector3.one;
		PageWarningTip page = obj.GetComponent<PageWarningTip> ();
		page.ShowText (target,txtcontend);
		return page;
	}
}
