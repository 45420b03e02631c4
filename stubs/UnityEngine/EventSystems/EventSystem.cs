// Stand-in for the Unity engine: the EventSystem (current, selection, pointer-over checks, UI
// raycasts) and the simulated pointer the headless player drives for its `click PATH` command.
// There is no layout: what lies under the pointer is the object the player names.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        GameObject selectedValue;
        GameObject firstSelectedValue;
        bool selecting;
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 5;

        /// <summary>The first enabled EventSystem; when there is none, one is made on a new
        /// "EventSystem" object that survives scene loads.</summary>
        public static EventSystem current
        {
            get
            {
                EventSystem es = FirstLive();
                if (es != null) return es;
                var go = new GameObject("EventSystem");
                es = go.AddComponent<EventSystem>();
                if (!systems.Contains(es)) systems.Add(es);
                DontDestroyOnLoad(go);
                return es;
            }
            set
            {
                if (value == null) return;
                systems.Remove(value);
                systems.Insert(0, value);
            }
        }

        // The current one without making one.
        internal static EventSystem FirstLive()
        {
            systems.RemoveAll(s => s == null);
            foreach (EventSystem s in systems) if (s.isActiveAndEnabled) return s;
            return null;
        }

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }

        // Each frame the selected object gets OnUpdateSelected, as the input module does.
        protected virtual void Update()
        {
            if (FirstLive() != this || selectedValue == null) return;
            ExecuteEvents.Execute(selectedValue, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
        }

        public GameObject currentSelectedGameObject { get { return selectedValue == null ? null : selectedValue; } }
        public GameObject firstSelectedGameObject { get { return firstSelectedValue; } set { firstSelectedValue = value; } }
        public bool alreadySelecting { get { return selecting; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            selecting = true;
            try
            {
                if (selected == selectedValue) return;
                ExecuteEvents.Execute(selectedValue, pointer, ExecuteEvents.deselectHandler);
                selectedValue = selected;
                ExecuteEvents.Execute(selectedValue, pointer, ExecuteEvents.selectHandler);
            }
            finally { selecting = false; }
        }

        public bool IsPointerOverGameObject() { return ObjectsUnderPointer().Count > 0; }
        // Headless there is one pointer; touches and the mouse share it.
        public bool IsPointerOverGameObject(int pointerId) { return IsPointerOverGameObject(); }

        /// <summary>Fills raycastResults (cleared first) with the UI objects under the pointer,
        /// topmost first: the pointer's target, then its parents that carry a Graphic.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject go in ObjectsUnderPointer())
                raycastResults.Add(new RaycastResult
                {
                    gameObject = go,
                    module = go.GetComponentInParent<BaseRaycaster>(),
                    index = raycastResults.Count,
                    screenPosition = eventData == null ? Vector2.zero : eventData.position
                });
        }

        // ================= simulated pointer =================

        static GameObject target;
        static PointerEventData pointerData;

        /// <summary>The object under the simulated pointer. It is set by SimulatePointerDown and
        /// stays after the release (the pointer still hovers there) until SimulatePointerExit,
        /// another press elsewhere, or the object is destroyed or deactivated. Setting it moves
        /// the pointer there, sending exit and enter events.</summary>
        public static GameObject pointerTarget
        {
            get { return target == null ? null : target; }
            set { MovePointerTo(value, PointerData()); }
        }

        /// <summary>Pointer press on target: enter (when the pointer was elsewhere), then down
        /// to the first object from target upwards that handles it.</summary>
        public static void SimulatePointerDown(GameObject target)
        {
            if (target == null) return;
            PointerEventData data = PointerData();
            MovePointerTo(target, data);
            EventSystem es = current;

            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;

            // A press elsewhere drops the selection, as the input module does.
            GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(target);
            if (selectHandler != es.currentSelectedGameObject && !es.alreadySelecting)
                es.SetSelectedGameObject(null, data);

            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);

            float now = Time.realtimeSinceStartup;
            if (pressed != null && pressed == lastPressed && now - data.clickTime < 0.3f) data.clickCount++;
            else data.clickCount = 1;
            data.clickTime = now;
            lastPressed = pressed;

            data.pointerPress = pressed;
            data.rawPointerPress = target;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (data.pointerDrag != null)
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
        }
        static GameObject lastPressed;

        /// <summary>Pointer release over target: up to the object that took the press, then click
        /// to it when it is also the click handler from target upwards.</summary>
        public static void SimulatePointerUp(GameObject target)
        {
            PointerEventData data = PointerData();
            if (target != null) MovePointerTo(target, data);
            GameObject over = pointerTarget;

            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            else if (data.pointerDrag != null && data.dragging)
                ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);

            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            if (data.pointerDrag != null && data.dragging)
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;
        }

        /// <summary>A full click on target: down, up, click, in that order.</summary>
        public static void SimulateClick(GameObject target)
        {
            if (target == null) return;
            SimulatePointerDown(target);
            SimulatePointerUp(target);
        }

        /// <summary>The pointer leaves: exit events, and nothing is under the pointer.</summary>
        public static void SimulatePointerExit() { MovePointerTo(null, PointerData()); }

        static PointerEventData PointerData()
        {
            EventSystem es = FirstLive() ?? current;
            if (pointerData == null || !ReferenceEquals(pointerDataOwner, es))
            {
                pointerData = new PointerEventData(es);
                pointerDataOwner = es;
            }
            Vector3 m = Input.mousePosition;
            Vector2 pos = new Vector2(m.x, m.y);
            pointerData.delta = pos - pointerData.position;
            pointerData.position = pos;
            pointerData.button = PointerEventData.InputButton.Left;
            pointerData.pointerId = -1;
            List<GameObject> under = ObjectsUnderPointer();
            pointerData.pointerCurrentRaycast = under.Count == 0 ? new RaycastResult()
                : new RaycastResult { gameObject = under[0], module = under[0].GetComponentInParent<BaseRaycaster>(), screenPosition = pos };
            return pointerData;
        }
        static EventSystem pointerDataOwner;

        // Exit goes to the old object and its parents up to the one shared with the new object;
        // enter goes to the new object and its parents up to that shared one.
        static void MovePointerTo(GameObject newTarget, PointerEventData data)
        {
            GameObject old = pointerTarget;
            if (newTarget == null) newTarget = null;
            if (old == newTarget) { target = newTarget; return; }

            Transform common = null;
            if (old != null && newTarget != null)
                for (Transform t = old.transform; t != null && common == null; t = t.parent)
                    if (newTarget.transform.IsChildOf(t)) common = t;

            target = newTarget;
            data.pointerEnter = newTarget;
            if (old != null)
                for (Transform t = old.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                    data.hovered.Remove(t.gameObject);
                }
            if (newTarget != null)
                for (Transform t = newTarget.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                    if (!data.hovered.Contains(t.gameObject)) data.hovered.Add(t.gameObject);
                }
            data.hovered.RemoveAll(g => g == null);
        }

        /// <summary>The UI objects under the simulated pointer, topmost first: the target (when it
        /// is a live, active UI object: a RectTransform, or a Graphic or Canvas on it or above
        /// it), then its parents that carry a Graphic hit by raycasts.</summary>
        internal static List<GameObject> ObjectsUnderPointer()
        {
            var list = new List<GameObject>();
            GameObject go = pointerTarget;
            if (go == null || !go.activeInHierarchy || !IsUI(go)) return list;
            list.Add(go);
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                foreach (UI.Graphic g in t.gameObject.GetComponents<UI.Graphic>())
                    if (g.isActiveAndEnabled && g.raycastTarget) { list.Add(t.gameObject); break; }
            return list;
        }

        static bool IsUI(GameObject go)
        {
            if (go.transform is RectTransform) return true;
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<UI.Graphic>().Length > 0 || t.gameObject.GetComponents<Canvas>().Length > 0) return true;
            return false;
        }
    }
}
