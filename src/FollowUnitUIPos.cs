/*
 * After each frame's movement, places this element at the screen point of the followed unit's UI
 * body part.
 */
using UnityEngine;

public class FollowUnitUIPos : MonoBehaviour {

	public GameObject o;

	void Start () {
	}

	void LateUpdate () {
		if(o != null)
			transform.localPosition = BattleTools.WorldToScreen(o.GetComponent<BattleUnitController>().battleUnitBodyPart.UI.position);
	}
}
