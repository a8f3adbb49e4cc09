// Stand-in for Unity's UnityEngine.UI.Selectable, Button, Toggle and InputField (engine not rebuilt): they keep their state; a press the EventSystem sends selects an interactable one (an InputField so takes the typing), and its click, while it is shown, enabled and interactable, invokes a button's onClick and flips a toggle.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (interactable && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // Shown, enabled and interactable.
        protected bool IsInteractable()
        {
            return isActiveAndEnabled && interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
                m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn { get; set; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
                isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
