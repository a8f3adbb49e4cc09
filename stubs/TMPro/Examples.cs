// Stand-in for TextMesh Pro's TMPro.Examples namespace (package samples not rebuilt): the project only imports it.
using UnityEngine;

namespace TMPro.Examples
{
    public class VertexJitter : MonoBehaviour
    {
    }
}
