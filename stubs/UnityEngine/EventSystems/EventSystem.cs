// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine not rebuilt): present in a scene as a component; no input module runs, so it sends no events of its own.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }
}
