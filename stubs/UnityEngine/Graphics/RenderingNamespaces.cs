// Stand-in for Unity's UnityEngine.Rendering and UnityEngine.U2D namespaces (engine not rebuilt): the project only imports them; plain components/assets that keep what is set on them.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }
}
