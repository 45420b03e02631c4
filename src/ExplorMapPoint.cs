/*
 * Works like the grave marker, with two differences. The marker appears on trigger enter, and a
 * click on its "enter" child opens the road-map panel through ExplorUIController. The Animator's
 * "show" bool is set by the trigger callbacks and gates whether Update accepts a click.
 */
using UnityEngine;
using UnityEngine.Assertions.Must;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExplorMapPoint : MonoBehaviour {
    private Animator ani;
    // Use this for initialization
    void Start () {
        ani = this.gameObject.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
        if (ExplorSceneManager.Instance.SceneEnd) return;
        if (Input.GetMouseButtonUp(0)) {
            if (EventSystem.current == null) {
                return;
            }
            if (!ani.GetBool("show")) {
                return;
            }
            // Only clicks that are not over a UI element reach the scene raycast.
            if (!EventSystem.current.IsPointerOverGameObject()) {
                //执行射线检测
                RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition));
                for (int i = 0; i < hits.Length; i++) {
                    if (hits[i].collider.transform.IsChildOf(this.transform) && hits[i].collider.transform.name == "enter") {
                        ani.Play("click");
                        ExplorUIController.Instance.panelExplor_RoadMap.ShowPanel();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Set once on entry and stays true until OnTriggerExit clears it.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (ExplorSceneManager.Instance == null) return;
        if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject) {
            ani.SetBool("show", true);
        }
    }

    void OnTriggerExit(Collider other) {
        if (ExplorSceneManager.Instance == null) return;
        if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject) {
            ani.SetBool("show", false);
        }
    }
}
