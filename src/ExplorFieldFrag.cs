/*
 * Marks one map tile with flags for what it allows and draws those flags as coloured editor cubes.
 * Init sets the tile's grid coordinates to its rounded world position and adds ExplorFieldStair to
 * stair tiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplorFieldFrag : PLPFieldFrag
{

    public bool canMove;
    public bool canEnmey;
    public bool canBoss;
    public bool canTrap;
    public bool canRecover;
    public bool canPick;
    public bool canTeleport;
    public bool isStair;
    public bool isWater;

    public GameObject obj;

    public List<ExplorFieldFrag> canMovFields = new List<ExplorFieldFrag>();

    public void Init()
    {
        // Rounding keeps grid coordinates whole: a tile at 2.6 gets 3.
        x = Mathf.RoundToInt(transform.position.x);
        y = Mathf.RoundToInt(transform.position.y);
        z = Mathf.RoundToInt(transform.position.z);

        // The stair component is only added when none is present, so a second Init adds no
        // duplicate.
        if (isStair)
        {
            ExplorFieldStair efs = GetComponent<ExplorFieldStair>();
            if (efs == null)
            {
                gameObject.AddComponent<ExplorFieldStair>();
            }
        }
    }



    /// <summary>
    /// Each flag draws a cube in its own colour at its own offset within the tile, so several flags
    /// show at once; isStair and isWater draw nothing.
    /// </summary>
    void OnDrawGizmos()
    {
        int index = 0;
        if (canMove)
        {
            Gizmos.color = new Color(0.5f, 1, 0.5f, 0.7f);
            // Walkable tiles get a wide, flat, pale-green slab covering most of the tile.
            Gizmos.DrawCube(transform.position + new Vector3(0, 0.05f, 0), new Vector3(0.6f, 0.1f, 0.6f));

            index++;
        }

        if (canEnmey)
        {
            Gizmos.color = new Color(1, 0, 0, 0.6f);
            Gizmos.DrawCube(transform.position + new Vector3(-0.3f, 0.05f, -0.3f), new Vector3(0.2f, 0.1f, 0.2f));
            index++;
        }

        if (canBoss)
        {
            Gizmos.color = new Color(1, 0.5f, 0.5f, 0.9f);
            Gizmos.DrawCube(transform.position + new Vector3(-0.2f, 0.15f, 0.2f), new Vector3(0.5f, 0.3f, 0.5f));
            index++;
        }
        
        if (canTrap)
        {
            Gizmos.color = new Color(0, 0, 1, 0.9f);
            Gizmos.DrawCube(transform.position + new Vector3(0.3f, 0.05f, 0.3f), new Vector3(0.2f, 0.5f, 0.2f));
            index++;
        }


        if (canRecover)
        {
            Gizmos.color = new Color(0, 1, 0, 0.9f);
            Gizmos.DrawCube(transform.position + new Vector3(0.2f, 0.05f, 0.1f), new Vector3(0.1f, 0.5f, 0.1f));
            index++;
        }

        if (canPick)
        {
            Gizmos.color = new Color(0, 1, 1, 0.9f);
            Gizmos.DrawCube(transform.position + new Vector3(0.2f, 0.05f, -0.3f), new Vector3(0.1f, 0.5f, 0.1f));
            index++;
        }
        if (canTeleport)
        {
            Gizmos.color = new Color(1, 0, 1, 0.9f);
            // Teleport tiles get a tall magenta post at the tile's centre.
            Gizmos.DrawCube(transform.position + new Vector3(0.0f, 0.05f, 0.0f), new Vector3(0.2f, 1f, 0.2f));
            index++;
        }
    }
}
