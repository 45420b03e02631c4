/*
 * Starts the battle when the "button" collider under this object is clicked, raycasting from a
 * camera that copies the main battle camera every frame.
 */
using UnityEngine;

public class PanelBattle_StartMenu : MonoBehaviour
{
    public Camera startCa;

    private float ti;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Clicks in the first second after enabling are ignored.
        ti += Time.deltaTime;
        if (ti < 1)
            return;

        RaycastHit hitInfo;

        if (Input.GetMouseButtonUp(0) && Physics.Raycast(startCa.ScreenPointToRay(Input.mousePosition), out hitInfo, 1000, 1 << LayerMask.NameToLayer("BattleStart")))
        {
            if (hitInfo.transform.IsChildOf(transform) && hitInfo.collider.name == "button")
            {
                BattleCaptrue.Instance.GameStart(null);
            }
        }
    }

    /// <summary>
    /// The pose is copied after Update, so the next frame's ray is cast from the main camera's
    /// latest view.
    /// </summary>
    void LateUpdate()
    {
        startCa.transform.position = BattleCameraControlS.Instance.mainCa.transform.position;
        startCa.transform.rotation = BattleCameraControlS.Instance.mainCa.transform.rotation;
    }
}
