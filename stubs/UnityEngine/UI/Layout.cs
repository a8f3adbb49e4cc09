// Stand-in for Unity's UnityEngine.UI.CanvasScaler and ContentSizeFitter (engine not rebuilt): no layout pass runs; they keep their settings.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        public FitMode verticalFit { get; set; }
    }
}
