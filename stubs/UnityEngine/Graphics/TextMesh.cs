// Stand-in for Unity's UnityEngine.TextMesh (engine not rebuilt): keeps its text; nothing is drawn.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }
}
