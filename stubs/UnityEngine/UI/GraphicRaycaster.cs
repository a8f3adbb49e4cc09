// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster and RectTransformUtility (engine not rebuilt): each enabled raycaster finds, for a screen point, the graphics of its Canvas that take rays (raycastTarget, shown and enabled) whose rectangle is drawn there, through the canvas's camera (an overlay canvas's units are the screen's pixels), the one drawn last (on top) first.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        internal static readonly List<GraphicRaycaster> s_Enabled = new List<GraphicRaycaster>();

        void OnEnable()
        {
            s_Enabled.Add(this);
        }

        void OnDisable()
        {
            s_Enabled.Remove(this);
        }

        // The overlay canvases' graphics are drawn over the others.
        internal bool overlay
        {
            get { return GetComponent<Canvas>().renderMode == RenderMode.ScreenSpaceOverlay; }
        }

        internal void Raycast(Vector2 screenPoint, List<GameObject> hits)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (!canvas.isActiveAndEnabled)
                return;
            Camera camera = overlay ? null : canvas.worldCamera;
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
                if (graphics[i].raycastTarget && graphics[i].isActiveAndEnabled
                    && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)graphics[i].transform, screenPoint, camera))
                    hits.Add(graphics[i].gameObject);
        }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // A null camera is an overlay canvas's: the ray goes straight into the screen from its pixel.
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            return cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Ray ray = ScreenPointToRay(cam, screenPoint);
            float distance;
            if (!new Plane(rect.forward, rect.position).Raycast(ray, out distance))
                return false;
            Vector3 local = rect.InverseTransformPoint(ray.GetPoint(distance));
            return rect.rect.Contains(new Vector2(local.x, local.y));
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y);
        }
    }
}
