// Stand-in for Unity's UnityEngine.EventSystems.EventSystem with its standalone input module (engine not rebuilt): the current one (the first enabled) reads the pointer on each frame, Input's mouse button 0 (which the first touch also drives); a press goes to what the canvases' GraphicRaycasters meet on top there (overlay canvases first), its pointer-down to the nearest object up from it that takes one (a Selectable selects itself), the release sends the pointer-up there and, met again by the same, the click.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        GameObject m_Selected;
        GameObject m_Pressed;

        public GameObject currentSelectedGameObject
        {
            get { return m_Selected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_Selected = selected;
        }

        void OnEnable()
        {
            if (current == null)
                current = this;
        }

        void OnDisable()
        {
            if (current == this)
                current = null;
        }

        void Update()
        {
            if (current != this)
                return;
            if (Input.GetMouseButtonDown(0))
            {
                PointerEventData pointer = new PointerEventData(this);
                GameObject met = Raycast(Input.mousePosition);
                m_Selected = null;
                m_Pressed = Execute<IPointerDownHandler>(met, handler => handler.OnPointerDown(pointer)) ?? Handler<IPointerClickHandler>(met);
            }
            else if (Input.GetMouseButtonUp(0) && m_Pressed != null)
            {
                PointerEventData pointer = new PointerEventData(this);
                GameObject pressed = m_Pressed;
                m_Pressed = null;
                Execute<IPointerUpHandler>(pressed, handler => handler.OnPointerUp(pointer));
                if (Handler<IPointerClickHandler>(Raycast(Input.mousePosition)) == pressed)
                    Execute<IPointerClickHandler>(pressed, handler => handler.OnPointerClick(pointer));
            }
        }

        // The graphic drawn on top at the screen point, of all canvases.
        static GameObject Raycast(Vector2 screenPoint)
        {
            List<GameObject> hits = new List<GameObject>();
            foreach (bool overlay in new[] { true, false })
                foreach (GraphicRaycaster raycaster in GraphicRaycaster.s_Enabled.ToArray())
                    if (raycaster.overlay == overlay)
                        raycaster.Raycast(screenPoint, hits);
            return hits.Count > 0 ? hits[0] : null;
        }

        // The nearest object from the one met up to its root with a component (enabled, if a behaviour) that takes the event.
        static GameObject Handler<T>(GameObject met) where T : class, IEventSystemHandler
        {
            for (Transform at = met != null ? met.transform : null; at != null; at = at.parent)
                if (Handlers<T>(at.gameObject).Count > 0)
                    return at.gameObject;
            return null;
        }

        static List<T> Handlers<T>(GameObject holder) where T : class, IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            foreach (T handler in holder.GetComponents<T>())
                if (!(handler is Behaviour behaviour) || behaviour.isActiveAndEnabled)
                    handlers.Add(handler);
            return handlers;
        }

        // Sends the event to each of the handler object's components that takes it; gives that object (null when none).
        static GameObject Execute<T>(GameObject met, System.Action<T> send) where T : class, IEventSystemHandler
        {
            GameObject holder = Handler<T>(met);
            if (holder != null)
                foreach (T handler in Handlers<T>(holder))
                    send(handler);
            return holder;
        }
    }
}
