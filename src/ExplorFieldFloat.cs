/*
 * Moves a platform through a list of local positions and carries the player's unit standing on it.
 * FieldMov steps moveSpeed per frame toward movePos[posIndex], snaps into place on arrival, and
 * waits that index's waitTime. Update adds the platform's movement since the last frame to the
 * unit found by the trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplorFieldFloat : MonoBehaviour {

    private ExplorUnitController unit;
    private Vector3 temppos;
    
    public float moveSpeed = 0.1f;
    public int posIndex = 1;
    public List<Vector3> movePos = new List<Vector3>();
    public List<float> waitTime = new List<float>();

    // Use this for initialization
    void Start () {
		// Needs at least two points and one wait per point; otherwise the component disables
		// itself and the platform stays still.
		if(movePos.Count < 2 || movePos.Count != waitTime.Count)
        {
            enabled = false;
            return;
        }

        StartCoroutine(FieldMov());
    }
	
	// Update is called once per frame
	void Update () {
		if(movePos.Count < 2)
        {
            return;
        }

        if (unit == null)
        {
            return;
        }
        
        // temppos is reset on entering, so the first carried step is zero.
        unit.transform.position += (transform.position - temppos);

        // Unless the unit is jumping, its height is set to the platform's so it follows vertical
        // moves too.
        if (!unit.plpUnitMove.jumping)
        {
            unit.transform.position = new Vector3(unit.transform.position.x, transform.position.y, unit.transform.position.z);
        }

        temppos = transform.position;
    }

    IEnumerator FieldMov()
    {
        // Starts heading to index 1 from wherever the platform is; after the last point the index
        // wraps back to 0.
        posIndex = 1;
        while(true)
        {
            Vector3 distemp = (movePos[posIndex] - transform.localPosition);
            // The step is per frame, not per second: at 0.1, a one-unit leg takes about ten
            // frames.
            if(distemp.magnitude < moveSpeed)
            {
                transform.localPosition = movePos[posIndex];
                yield return new WaitForSeconds(waitTime[posIndex]);
                posIndex = (posIndex + 1) % movePos.Count;
            }else
            {
                transform.localPosition += distemp.normalized * moveSpeed;
            }
            yield return null;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.name == "CF")
        {
            unit = other.gameObject.GetComponentInParent<ExplorUnitController>();
            temppos = transform.position;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "CF" && other.gameObject.GetComponentInParent<ExplorUnitController>() == unit)
        {
            unit = null;
        }
    }
}
