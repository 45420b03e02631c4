/*
 * Shows a grave marker while the player's explore unit stands in its trigger. A left-click
 * released over the marker's child named "enter" plays the click animation and passes this
 * transform to ExplorSceneManager.PointGraveGet. The trigger callbacks only set the Animator's
 * "show" bool, and Update reads that bool to decide whether a click counts, so it is the only
 * state linking the two.
 */
using UnityEngine;
using UnityEngine.Assertions.Must;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 探索功能墓碑组件。
/// </summary>
public class ExplorGravePoint : MonoBehaviour {
    private Animator ani;
    // Use this for initialization
    void Start() {
        ani = this.gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ExplorSceneManager.Instance.SceneEnd) return;
        if (Input.GetMouseButtonUp(0)) {
            if (EventSystem.current == null) {
                return;
            }
            if (!ani.GetBool("show")) {
                return;
            }
            // Clicks over a UI element are ignored, so pressing a button does not also pick the
            // marker behind it.
            if (!EventSystem.current.IsPointerOverGameObject()) {
                //执行射线检测
                RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition));
                for (int i = 0; i < hits.Length; i++) {
                    // RaycastAll returns every collider on the ray, so each hit on a child named
                    // "enter" under this transform triggers the click once.
                    if (hits[i].collider.transform.IsChildOf(this.transform) && hits[i].collider.transform.name == "enter") {
                        ani.Play("click");
                        ExplorSceneManager.Instance.PointGraveGet(this.transform);
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider other) {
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
