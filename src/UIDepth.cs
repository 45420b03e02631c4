/*
 * Sets draw order from the public order value. In UI mode, Start gives this object an
 * override-sorting Canvas, adding one if needed. Otherwise, Start and Update set every child
 * Renderer's sorting order.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDepth : MonoBehaviour
{
    public int order;
    public bool isUI = true;

    // Use this for initialization
    void Start()
    {
        if (isUI)
        {
            Canvas c = GetComponent<Canvas>();
            if (c == null)
            {
                c = this.gameObject.AddComponent<Canvas>();
            }

            c.overrideSorting = true;
            c.sortingOrder = order;
        }
        else
        {
            Renderer[] renders = GetComponentsInChildren<Renderer>();
            foreach (var item in renders)
            {
                item.sortingOrder = order;
            }
        }
    }
 
    /// <summary>
    /// Runs in both modes and every frame, so child renderers added later still get order.
    /// </summary>
    void Update()
    {
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        foreach (var item in renders)
        {
            item.sortingOrder = order;
        }
    }
}
