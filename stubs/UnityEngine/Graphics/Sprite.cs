// Stand-in for Unity's UnityEngine.Sprite (engine not rebuilt): keeps its texture, rectangle, pivot and pixels per unit and computes its bounds from them; a blank placeholder when made with the parameterless constructor.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite()
        {
            rect = new Rect(0f, 0f, 0f, 0f);
            pixelsPerUnit = 100f;
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Rect textureRect
        {
            get { return rect; }
        }

        // In pixels from the rectangle's bottom-left corner.
        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get
            {
                Rect r = rect;
                Vector3 size = new Vector3(r.width / pixelsPerUnit, r.height / pixelsPerUnit, 0.2f);
                Vector3 center = new Vector3((r.width * 0.5f - pivot.x) / pixelsPerUnit, (r.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        // pivot is normalized (0..1 over the rectangle).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }
}
