/*
 * Ground sensor on a unit's child "CF". It keeps the Terrain-layer objects it touches, by trigger
 * or by collision, and isFly is true while it touches none. Whenever the object underfoot changes
 * (a newly touched terrain object, or the one left underfoot after stepping off another),
 * changelandObj receives it; PLPUnitController uses that to update fragNow.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerStaus : MonoBehaviour
{
    /// <summary>
    /// Starts true: until the first physics contact the unit is treated as airborne.
    /// </summary>
    public bool isFly = true;

    public PLPDelegate_VoidObjFunction changelandObj;

    /// <summary>
    /// The terrain object last reported to changelandObj. It is kept while airborne, so landing
    /// back on the same object reports nothing.
    /// </summary>
    public GameObject landObj;

    /// <summary>
    /// Terrain objects being touched, oldest first; the last one counts as the ground.
    /// </summary>
    private List<GameObject> touchObjs = new List<GameObject>();

    void OnTriggerEnter(Collider other)
    {
        AddLand(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        RemoveLand(other.gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        AddLand(collision.gameObject);
    }

    void OnCollisionExit(Collision collision)
    {
        RemoveLand(collision.gameObject);
    }

    void FixedUpdate()
    {
        // A destroyed or deactivated terrain object sends no exit message, so it is dropped here;
        // floors and water tiles are destroyed while the unit may stand on them.
        bool changed = false;
        for (int i = touchObjs.Count - 1; i >= 0; i--)
        {
            if (touchObjs[i] == null || !touchObjs[i].activeInHierarchy)
            {
                touchObjs.RemoveAt(i);
                changed = true;
            }
        }
        if (changed)
        {
            UpdateLand();
        }
    }

    private void AddLand(GameObject o)
    {
        if (o.layer != LayerMask.NameToLayer("Terrain"))
        {
            return;
        }
        // Entering again moves the object to the end, so it becomes the ground.
        touchObjs.Remove(o);
        touchObjs.Add(o);
        UpdateLand();
    }

    private void RemoveLand(GameObject o)
    {
        if (touchObjs.Remove(o))
        {
            UpdateLand();
        }
    }

    private void UpdateLand()
    {
        isFly = touchObjs.Count == 0;
        if (isFly)
        {
            return;
        }
        GameObject ground = touchObjs[touchObjs.Count - 1];
        if (ground != landObj)
        {
            landObj = ground;
            if (changelandObj != null)
            {
                changelandObj(ground);
            }
        }
    }
}
