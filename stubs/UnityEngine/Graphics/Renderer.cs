// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer and LineRenderer (engine not rebuilt): nothing is drawn; renderers keep what is set on them, and bounds follow the transform (and sprite) for real.
namespace UnityEngine
{
    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2
    }

    public class Renderer : Component
    {
        Material m_Material;
        bool m_MaterialIsInstance;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                m_MaterialIsInstance = false;
            }
        }

        // The first access gives the renderer its own copy of the shared material, as in the engine.
        public Material material
        {
            get
            {
                if (!m_MaterialIsInstance)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material(Shader.Find("Standard"));
                    m_MaterialIsInstance = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_MaterialIsInstance = true;
            }
        }

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // The world-space box around the renderer's local bounds.
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 min = local.min;
                Vector3 max = local.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }

        internal virtual Bounds LocalBounds
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        Vector2 m_Size;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }

        // The drawn size for sliced and tiled modes; the sprite's own size in simple mode.
        public Vector2 size
        {
            get
            {
                if (drawMode == SpriteDrawMode.Simple && sprite != null)
                {
                    Vector3 s = sprite.bounds.size;
                    return new Vector2(s.x, s.y);
                }
                return m_Size;
            }
            set { m_Size = value; }
        }

        internal override Bounds LocalBounds
        {
            get
            {
                if (sprite == null)
                    return base.LocalBounds;
                Bounds b = sprite.bounds;
                Vector3 center = b.center;
                if (flipX)
                    center.x = -center.x;
                if (flipY)
                    center.y = -center.y;
                Vector3 extent = b.size;
                if (drawMode != SpriteDrawMode.Simple)
                    extent = new Vector3(m_Size.x, m_Size.y, extent.z);
                return new Bounds(center, extent);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, Mathf.Max(value, 0)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }
}
