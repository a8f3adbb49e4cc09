// Stand-in for Unity's UnityEngine.CanvasGroup (engine not rebuilt): a plain component.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
    }
}
