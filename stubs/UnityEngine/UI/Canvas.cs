// Stand-in for Unity's UnityEngine.Canvas and RenderMode (engine not rebuilt): nothing is drawn; a Screen Space Overlay canvas at the top of its tree spans the screen, its units the screen's pixels, as the engine drives its RectTransform; one with a camera stands where its scene puts it, seen through that camera.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public Camera worldCamera { get; set; }

        void OnEnable()
        {
            if (renderMode != RenderMode.ScreenSpaceOverlay || transform.parent != null)
                return;
            RectTransform rect = (RectTransform)transform;
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            rect.localScale = Vector3.one;
            rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }
    }
}
