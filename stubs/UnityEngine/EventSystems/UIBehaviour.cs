// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (engine not rebuilt): the MonoBehaviour base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
