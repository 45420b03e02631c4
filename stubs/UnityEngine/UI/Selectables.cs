// Stand-in for the Unity engine: the interactive UI controls (Selectable, Button, Toggle,
// ToggleGroup, Slider, InputField, ScrollRect) and layout groups. They hold their values and
// answer pointer events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour,
        IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        bool interactableValue = true;
        Graphic targetGraphicValue;
        protected bool isPointerInside, isPointerDown, hasSelection;

        public Graphic targetGraphic { get { return targetGraphicValue; } set { targetGraphicValue = value; } }
        public bool interactable
        {
            get { return interactableValue; }
            set
            {
                if (interactableValue == value) return;
                interactableValue = value;
                EventSystem es = EventSystem.FirstLive();
                if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
            }
        }
        /// <summary>
        /// Returns the stored flag alone, whereas Unity's Selectable also returns false when a
        /// parent CanvasGroup disallows interaction.
        /// </summary>
        public virtual bool IsInteractable() { return interactableValue; }

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            // With no current EventSystem this throws, where Unity's Select returns without
            // selecting anything.
            if (!es.alreadySelecting) es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            // Unity also skips selecting when the navigation mode is None or no EventSystem is
            // current; this stub checks neither.
            if (IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false;
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }
        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent onClickValue = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return onClickValue; } set { onClickValue = value; } }

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            onClickValue.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool isOnValue = true;
        ToggleGroup groupValue;
        ToggleEvent onValueChangedValue = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return onValueChangedValue; } set { onValueChangedValue = value; } }

        public ToggleGroup group
        {
            get { return groupValue; }
            set
            {
                if (groupValue != null) groupValue.UnregisterToggle(this);
                groupValue = value;
                if (groupValue != null && IsActive())
                {
                    groupValue.RegisterToggle(this);
                    if (isOnValue) groupValue.NotifyToggleOn(this);
                }
            }
        }

        /// <summary>Setting a new value fires onValueChanged; turning on a toggle of a group turns
        /// the group's others off, and the group's last one on can't be turned off unless the
        /// group allows it.</summary>
        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue == value) return;
                if (!value && groupValue != null && IsActive() && !groupValue.allowSwitchOff && !groupValue.AnyOtherTogglesOn(this)) return;
                isOnValue = value;
                if (value && groupValue != null && IsActive()) groupValue.NotifyToggleOn(this);
                onValueChangedValue.Invoke(isOnValue);
            }
        }

        protected virtual void OnEnable() { if (groupValue != null) groupValue.RegisterToggle(this); }
        protected virtual void OnDisable() { if (groupValue != null) groupValue.UnregisterToggle(this); }

        void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }
        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> toggles = new List<Toggle>();

        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        /// <summary>
        /// Unity throws an ArgumentException when the toggle is not registered in the group; this
        /// stub turns the others off regardless.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != toggle && t != null) t.isOn = false;
        }
        internal bool AnyOtherTogglesOn(Toggle except)
        {
            foreach (Toggle t in toggles) if (t != except && t != null && t.isOn) return true;
            return false;
        }
        public bool AnyTogglesOn() { return toggles.Exists(t => t != null && t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.FindAll(t => t != null && t.isOn); }
        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in toggles.ToArray()) if (t != null) t.isOn = false;
            allowSwitchOff = old;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float minValueField, maxValueField = 1f, valueField;
        bool wholeNumbersField;
        SliderEvent onValueChangedValue = new SliderEvent();
        public SliderEvent onValueChanged { get { return onValueChangedValue; } set { onValueChangedValue = value; } }

        /// <summary>
        /// Set is called with false, so a value pulled into a new range fires no onValueChanged;
        /// Unity's Slider sends the callback when a new bound moves the value.
        /// </summary>
        public float minValue { get { return minValueField; } set { minValueField = value; Set(valueField, false); } }
        public float maxValue { get { return maxValueField; } set { maxValueField = value; Set(valueField, false); } }
        public bool wholeNumbers { get { return wholeNumbersField; } set { wholeNumbersField = value; Set(valueField, false); } }

        /// <summary>Kept between minValue and maxValue (rounded when wholeNumbers); a change fires
        /// onValueChanged.</summary>
        public float value { get { return valueField; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(minValueField, maxValueField) ? 0f : Mathf.InverseLerp(minValueField, maxValueField, valueField); }
            set { this.value = Mathf.Lerp(minValueField, maxValueField, value); }
        }

        void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Mathf.Min(minValueField, maxValueField), Mathf.Max(minValueField, maxValueField));
            if (wholeNumbersField) v = Mathf.Round(v);
            if (valueField == v) return;
            valueField = v;
            if (sendCallback) onValueChangedValue.Invoke(v);
        }
    }

    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        string textValue = "";
        int characterLimitValue;
        bool focused;
        Text textComponentValue;
        OnChangeEvent onValueChangedValue = new OnChangeEvent();
        SubmitEvent onEndEditValue = new SubmitEvent();

        public OnChangeEvent onValueChanged { get { return onValueChangedValue; } set { onValueChangedValue = value; } }
        public SubmitEvent onEndEdit { get { return onEndEditValue; } set { onEndEditValue = value; } }
        public Text textComponent { get { return textComponentValue; } set { textComponentValue = value; UpdateLabel(); } }
        public bool isFocused { get { return focused; } }

        /// <summary>0 means no limit; a longer text is cut to the limit.</summary>
        public int characterLimit
        {
            get { return characterLimitValue; }
            set { characterLimitValue = Mathf.Max(0, value); text = textValue; }
        }

        /// <summary>Cut to characterLimit; a change fires onValueChanged and shows in textComponent.</summary>
        public string text
        {
            get { return textValue; }
            set
            {
                string v = value ?? "";
                if (characterLimitValue > 0 && v.Length > characterLimitValue) v = v.Substring(0, characterLimitValue);
                if (v == textValue) return;
                textValue = v;
                UpdateLabel();
                onValueChangedValue.Invoke(textValue);
            }
        }

        void UpdateLabel() { if (textComponentValue != null) textComponentValue.text = textValue; }

        /// <summary>
        /// Focus is set at once here; Unity requires a textComponent with a font and defers
        /// activation to its next LateUpdate.
        /// </summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable()) focused = true; }
        public void DeactivateInputField()
        {
            if (!focused) return;
            focused = false;
            onEndEditValue.Invoke(textValue);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField();
        }
        /// <summary>
        /// A submit ends editing here, whereas in Unity a submit on an unfocused field activates it
        /// instead.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) { DeactivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        RectTransform contentValue;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity;
        Vector2 pointerStart, contentStart;
        bool dragging;

        /// <summary>The scrolled content; when none was wired, the first child (as a prefab's
        /// scroll view has its content under it).</summary>
        public RectTransform content
        {
            get
            {
                // Unity's ScrollRect returns only the assigned content, and null when none was
                // set.
                if (contentValue == null && transform.childCount > 0) return transform.GetChild(0) as RectTransform;
                return contentValue;
            }
            set { contentValue = value; }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            pointerStart = eventData.position;
            contentStart = content.anchoredPosition;
            dragging = true;
        }

        /// <summary>Moves the content with the pointer along the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            // Adds the raw screen delta, whereas Unity maps pointer positions into the viewport's
            // local space, applies the movement type's elasticity or clamping and keeps velocity
            // for inertia.
            Vector2 pos = contentStart + (eventData.position - pointerStart);
            Vector2 now = content.anchoredPosition;
            if (!horizontal) pos.x = now.x;
            if (!vertical) pos.y = now.y;
            content.anchoredPosition = pos;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) dragging = false;
        }
    }

    /// <summary>
    /// Holds settings only; unlike Unity's layout groups, nothing here positions or sizes the
    /// children.
    /// </summary>
    public class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        public Constraint constraint = Constraint.Flexible;
        public int constraintCount = 2;
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
