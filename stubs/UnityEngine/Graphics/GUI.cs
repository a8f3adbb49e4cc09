// Stand-in for Unity's immediate-mode UnityEngine.GUI (engine not rebuilt): OnGUI draws nothing and no button is ever clicked.
namespace UnityEngine
{
    public class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void Label(Rect position, string text)
        {
        }
    }
}
