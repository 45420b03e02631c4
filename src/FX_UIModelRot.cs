/*
 * Spins modelroot about its y axis while the user drags horizontally on this UI element, then lets
 * the spin coast to a stop. Start finds a Canvas and its GraphicRaycaster, and disables the
 * component if either of them or modelroot is missing. On mouse-down, Update raycasts the UI and
 * starts the drag only when the first hit is this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FX_UIModelRot : MonoBehaviour {
    public Transform modelroot;
    public float rotSpeed = 0.1f;
    PointerEventData eventDataCurrentPosition;
    Canvas canvas;
    GraphicRaycaster uiRaycaster;
	// Use this for initialization
	void Start () {
        // FindObjectOfType returns one Canvas. This element is only detected if that canvas's
        // raycaster reaches it.
        canvas = FindObjectOfType<Canvas>();
        if (canvas != null)
        {
            uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        }
        if (canvas == null || uiRaycaster == null || modelroot==null)
        {
            enabled = false;
        }
        // One event object is reused for every press, with only its position updated.
        eventDataCurrentPosition = new PointerEventData(EventSystem.current);
	}
	
	// Update is called once per frame
	void Update () {

        if (modelroot == null)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            List<RaycastResult> results = new List<RaycastResult>();
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            uiRaycaster.Raycast(eventDataCurrentPosition, results);
            if (results.Count > 0)
            {
                if (results[0].gameObject == gameObject)
                {
                    // A new press cancels any coasting spin before starting a fresh drag.
                    StopAllCoroutines();
                    StartCoroutine(DragRot());
                }
            }
        }
	}
    IEnumerator DragRot()
    {
        Vector3 mousepos=Input.mousePosition;
        float tempspeed = 0;
        while (Input.GetMouseButton(0))
        {
            Vector3 dragspeed = Input.mousePosition-mousepos;
            // Degrees per frame follow the horizontal move as a share of screen width. With
            // rotSpeed 360, moving a quarter of the width turns the model 90 degrees.
            tempspeed = rotSpeed * dragspeed.x / Screen.width;
            modelroot.Rotate(0f, tempspeed, 0f);
            mousepos = Input.mousePosition;
            yield return null;
        }
        // After release, the last step repeats 20 times, shrinking 10% each time. That adds about
        // 7.9 times the last step.
        for (int i = 0; i < 20; i++)
        {
            tempspeed *= 0.9f;
            modelroot.Rotate(0f, tempspeed, 0f);
            yield return null;
        }
    }
}
