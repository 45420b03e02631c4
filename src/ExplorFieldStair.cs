/*
 * Holds the player's unit still on a stair tile. While the joystick is near rest, the unit's
 * Rigidbody turns kinematic so it does not slide; leaving the tile restores physics.
 */
using UnityEngine;

public class ExplorFieldStair : MonoBehaviour {

    private PLPUnitController unit;
    private Rigidbody rig;

    // Use this for initialization
    void Start () {
		
	}
	

    void LateUpdate()
    {
        if(unit == null)
        {
            return;
        }

        if(PLPUIController.Instance == null)
        {
            return;
        }

        if(PLPUIController.Instance.uiJoystick == null)
        {
            return;
        }

        // Input below 0.1 counts as idle and freezes the body; any larger push lets physics move
        // it again.
        if (PLPUIController.Instance.uiJoystick.inputAxis.magnitude < 0.1f)
        {
            rig.isKinematic = true;
        }
        else
        {
            rig.isKinematic = false;
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "CF")
        {
            unit = other.gameObject.GetComponentInParent<PLPUnitController>();
            rig = unit.GetComponent<Rigidbody>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "CF" && other.gameObject.GetComponentInParent<PLPUnitController>() == unit)
        {
            // Resetting isKinematic on exit keeps the unit from staying frozen once it is off the
            // stairs.
            unit = null;
            rig.isKinematic = false;
        }
    }
}
