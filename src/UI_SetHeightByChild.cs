/*
 * Fits the height of a UI content rect to what it holds. Refresh finds the lowest edge of every
 * active RectTransform below this one, in this rect's own space, and sets the height so the rect
 * reaches from its top down to that edge. It suits scroll content anchored and pivoted at the top,
 * whose rows are added at run time; nested grids count through their rows.
 */
using UnityEngine;

public class UI_SetHeightByChild : MonoBehaviour
{
    private RectTransform rectTransform;

    private Vector3[] corners = new Vector3[4];

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void Refresh()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        if (rectTransform == null)
        {
            return;
        }

        float top = rectTransform.rect.yMax;
        float bottom = top;
        // Inactive children are not returned, so hidden rows take no room.
        RectTransform[] children = GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i] == rectTransform)
            {
                continue;
            }
            // The child's rect corners, taken from its own space into this rect's space.
            Rect r = children[i].rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0);
            corners[1] = new Vector3(r.xMin, r.yMax, 0);
            corners[2] = new Vector3(r.xMax, r.yMax, 0);
            corners[3] = new Vector3(r.xMax, r.yMin, 0);
            for (int k = 0; k < corners.Length; k++)
            {
                float y = rectTransform.InverseTransformPoint(children[i].TransformPoint(corners[k])).y;
                if (y < bottom)
                {
                    bottom = y;
                }
            }
        }

        // With equal vertical anchors, sizeDelta.y is the height itself.
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, top - bottom);
    }
}
