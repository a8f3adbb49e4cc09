// Stand-in for Unity's UnityEngine.RectTransform (engine not rebuilt): a Transform with a rectangle; anchors, pivot, sizeDelta, anchoredPosition, offsets and rect are computed for real against the parent's rectangle (no layout system runs).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public RectTransform()
        {
        }

        // A clone's rectangle is its original's, as Instantiate copies it.
        internal void CopyRect(RectTransform from)
        {
            m_AnchorMin = from.m_AnchorMin;
            m_AnchorMax = from.m_AnchorMax;
            m_Pivot = from.m_Pivot;
            m_SizeDelta = from.m_SizeDelta;
        }

        // The parent's rectangle in the parent's local space (empty when the parent has none).
        Rect ParentRect
        {
            get
            {
                RectTransform parentRect = parent as RectTransform;
                return parentRect != null ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);
            }
        }

        // Where the anchors put the pivot, in the parent's local space, before anchoredPosition.
        Vector2 AnchorReferencePoint
        {
            get
            {
                Rect p = ParentRect;
                return new Vector2(
                    p.x + p.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                    p.y + p.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                return new Vector2(local.x, local.y) - AnchorReferencePoint;
            }
            set
            {
                Vector2 position = AnchorReferencePoint + value;
                localPosition = new Vector3(position.x, position.y, localPosition.z);
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        // Changing the anchors or the pivot keeps anchoredPosition and sizeDelta, as in the engine.
        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set
            {
                Vector2 keep = anchoredPosition;
                m_AnchorMin = value;
                anchoredPosition = keep;
            }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set
            {
                Vector2 keep = anchoredPosition;
                m_AnchorMax = value;
                anchoredPosition = keep;
            }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set
            {
                Vector2 keep = anchoredPosition;
                m_Pivot = value;
                anchoredPosition = keep;
            }
        }

        Vector2 Size
        {
            get
            {
                Rect p = ParentRect;
                return new Vector2(
                    p.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                    p.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
            }
        }

        // In local space, around the pivot.
        public Rect rect
        {
            get
            {
                Vector2 size = Size;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // Lower-left corner relative to the lower-left anchor.
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        // Upper-right corner relative to the upper-right anchor.
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Rect p = ParentRect;
            float parentSize = i == 0 ? p.width : p.height;
            Vector2 delta = m_SizeDelta;
            delta[i] = size - parentSize * (m_AnchorMax[i] - m_AnchorMin[i]);
            m_SizeDelta = delta;
        }
    }
}
