// Stand-in of the Unity engine: UnityEngine.UI (uGUI) components and Canvas, as value holders.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white };

        public virtual bool IsInteractable() { return interactable; }
        /// <summary>
        /// Empty; in Unity, Select makes this the EventSystem's selected object.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // As in Unity: a click on an active, interactable button invokes onClick.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored here, so any pointer button clicks, unlike Unity's Button,
            // which reacts only to the left one.
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    // As in Unity: a new value, from a tap or a caller, invokes onValueChanged with it.
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        bool m_IsOn;
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    // As in Unity: a new text invokes onValueChanged; the end of an edit invokes onEndEdit.
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        string m_Text = "";
        public string text
        {
            get { return m_Text; }
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }

        /// <summary>
        /// Both are empty, unlike Unity, where ActivateInputField starts editing and MoveTextEnd
        /// moves the caret.
        /// </summary>
        public void ActivateInputField() { }
        public void MoveTextEnd(bool shift) { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
