// Stand-in for TextMesh Pro's TMPro namespace (package not rebuilt): the project only imports it, so only the base text component is here.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
    }
}
