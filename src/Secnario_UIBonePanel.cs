/*
 * Tutorial mask with one open hole. recIn is the hole, in the UI space of
 * PLPTools.WorldToUIposition (720 units tall, origin at the screen centre), which is how the
 * scenario scripts place it over a unit. As a raycast filter on the mask's graphic it lets a click
 * inside recIn through to whatever lies beneath and catches every click outside, so the step can
 * only be answered at the highlighted spot.
 */
using UnityEngine;

public class Secnario_UIBonePanel : MonoBehaviour, ICanvasRaycastFilter
{
    public Rect recIn;

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        Vector3 uipos = PLPTools.MouseToUIposition(screenPoint);
        return !recIn.Contains(new Vector2(uipos.x, uipos.y));
    }
}
