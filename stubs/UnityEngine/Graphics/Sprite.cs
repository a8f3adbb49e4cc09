// Stand-in for Unity's UnityEngine.Sprite (engine not rebuilt): keeps its texture, rectangle, pivot and pixels per unit and computes its bounds from them; a blank placeholder when made with the parameterless constructor.
namespace UnityEngine
{
    public class Sprite : Object
    {
        // In pixels from the rectangle's bottom-left corner.
        Vector2 m_Pivot;
        float m_PixelsPerUnit = 100f;

        public Sprite()
        {
            rect = new Rect(0f, 0f, 0f, 0f);
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Rect textureRect
        {
            get { return rect; }
        }

        public Bounds bounds
        {
            get
            {
                Rect r = rect;
                Vector3 size = new Vector3(r.width / m_PixelsPerUnit, r.height / m_PixelsPerUnit, 0.2f);
                Vector3 center = new Vector3((r.width * 0.5f - m_Pivot.x) / m_PixelsPerUnit, (r.height * 0.5f - m_Pivot.y) / m_PixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        // pivot is normalized (0..1 over the rectangle); 100 pixels per unit.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            return sprite;
        }
    }
}
