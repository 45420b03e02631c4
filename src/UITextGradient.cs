using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI mesh effect whose ModifyMesh leaves the vertices as they are.
/// </summary>
public class UITextGradient : BaseMeshEffect
{
    public override void ModifyMesh(VertexHelper vh)
    {
    }
}
