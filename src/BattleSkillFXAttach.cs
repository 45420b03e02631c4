/*
 * Pins an effect to a unit. Start finds the unit's body part, or the unit's own transform when it
 * has none, and snaps there; Update then copies position and rotation while the flags allow.
 * attachUnit must be set before Start, as SetAttachUnit does right after instantiation.
 */
using UnityEngine;

public class BattleSkillFXAttach : MonoBehaviour
{
    public BattleUnitBodyPartType bodyPartType;
    public GameObject attachUnit;
    public Transform attachPartObj;

    public bool isAttached = true;
    public bool attachedPosition = true;
    public bool attachedRotation = true;

    // Use this for initialization
    void Start()
    {
        if (attachUnit == null)
        {
            return;
        }

        //GetComponent方式从父物体遍历变为个性化子物体自判
        BattleUnitBodyPart tempunitbodypart = attachUnit.GetComponent<BattleUnitBodyPart>();

        if (tempunitbodypart == null)
        {
            attachPartObj = attachUnit.transform;
        }
        else
        {
            attachPartObj = tempunitbodypart.GetPartByType(bodyPartType);

        }

        transform.position = attachPartObj.position;

    }

    // Update is called once per frame
    void Update()
    {
        // Does nothing when no unit was set or the part object has been destroyed, leaving the
        // effect where it was.
        if (attachPartObj == null)
        {
            return;
        }
        if (isAttached)
        {
            if (attachedPosition)
            {
                transform.position = attachPartObj.position;
            }
            if (attachedRotation)
            {
                transform.rotation = attachPartObj.rotation;
            }
        }

    }
}
