// Stand-in for Unity's UnityEngine.Rendering.SortingGroup and UnityEngine.U2D.SpriteAtlas (engine not rebuilt): plain, they keep what is set; no atlas files exist here.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public bool isVariant { get { return false; } }
        public string tag { get { return name; } }
        public int spriteCount { get { return 0; } }

        public bool CanBindTo(Sprite sprite) { return false; }

        public Sprite GetSprite(string name) { return null; }

        public int GetSprites(Sprite[] sprites) { return 0; }
    }
}
