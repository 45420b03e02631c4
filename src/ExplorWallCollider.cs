/*
 * Hides the renderer of a wall zone during play and draws its BoxCollider bounds as a 70% opaque
 * red cube in the editor.
 */
using UnityEngine;

/// <summary>
/// 有墙体区域颜色块
/// </summary>
public class ExplorWallCollider : MonoBehaviour {
    public BoxCollider box;
    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().enabled = false;
    }

    void OnDrawGizmos()
    {
        // If no box is assigned, the first BoxCollider among the children is used and kept for
        // later draws.
        if (box == null)
            box = GetComponentInChildren<BoxCollider>();
        if (box == null)
            return;
        Gizmos.color = new Color(1, 0, 0, 0.7f);
        Gizmos.DrawCube(box.bounds.center, box.bounds.size);
    }
}
