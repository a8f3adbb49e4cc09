// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer and LineRenderer (engine not rebuilt): nothing is drawn; renderers keep what is set on them.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;

        // The renderer's own material, made on first use as in the engine.
        public Material material
        {
            get
            {
                if (m_Material == null)
                    m_Material = new Material((Shader)null);
                return m_Material;
            }
            set { m_Material = value; }
        }

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }
    }
}
