/*
 * Keeps a UI marker at the screen position of its target unit's body part, recalculated after each
 * frame's movement.
 */
using UnityEngine;

public class UIBattle_Click : MonoBehaviour
{
    public GameObject o;

    // Use this for initialization
    void Start()
    {
    }

    void LateUpdate()
    {
        if (o == null)
            return;
        transform.localPosition = BattleTools.WorldToScreen(o.GetComponent<BattleUnitController>().battleUnitBodyPart.Body.position);
    }

    public void Init(GameObject target)
    {
        o = target;
    }
}
