/*
 * Shows one full-screen story caption, creating the page once and only updating its text on later
 * calls. Hide destroys it and clears pageObj so the next Show builds a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Page_ScenarioTip : MonoBehaviour {
	public static Page_ScenarioTip instance;
	public static RectTransform pageObj;
	
	void Awake () {
		instance = this;
	}

	public static void Show(string txt)
	{
		PLPUIController controller = FindObjectOfType<PLPUIController>();
		if(controller==null)
		{
			return;
		}
		Transform canvas = controller.transform;
		if (pageObj == null) {
			pageObj = PLPResources.PLPUIObj ("Page_ScenarioTip");
			pageObj.SetParent (canvas);
			pageObj.localScale = Vector3.one;
			pageObj.anchorMin = Vector2.zero;
			pageObj.anchorMax = Vector2.one;
			pageObj.localPosition = Vector3.zero;
			pageObj.sizeDelta = Vector2.zero;
		}
		
		// The text is passed through PLPTools.AutoMutilLine with 14 before display.
		pageObj.FindChild ("bg/Text").GetComponent<Text> ().text = PLPTools.AutoMutilLine (txt, 14);
		instance = pageObj.GetComponent<Page_ScenarioTip>();
	}

	public static void Hide(){
		if (pageObj == null) {
			return;
		}
		Destroy (pageObj.gameObject);
		pageObj = null;
	}
}
