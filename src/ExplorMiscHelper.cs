/*
 * Editor helper that moves its object onto the "Terrain" layer. It also draws a ray in
 * teleportColor along the forward axis of each child whose name starts with "Point_Telep".
 */
using UnityEngine;
using System;

/// <summary>
/// 探索1-1迷宫杂项组件，用于显示范围等等等。
/// </summary>
[ExecuteInEditMode]
public class ExplorMiscHelper : MonoBehaviour {
    public Color teleportColor;
    public Color enemyColor;
    void Start() {
        PLPTools.SetObjLayer(gameObject, "Terrain");
        // After the layer is set, the component removes itself in play mode or outside the Windows
        // editor.
        if (Application.isPlaying || Application.platform != RuntimePlatform.WindowsEditor) {
            Destroy(this);
        }
    }

    void Update() {
        
    }

    void OnDrawGizmos() {
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            if (child.name.StartsWith("Point_Telep", StringComparison.Ordinal)) {
                Gizmos.color = teleportColor;
                Gizmos.DrawRay(child.position, child.forward );
            }
        }
    }
}
