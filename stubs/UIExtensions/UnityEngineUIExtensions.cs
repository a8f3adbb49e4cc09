// Stand-in for the Unity UI Extensions package's UnityEngine.UI.Extensions namespace (not rebuilt): IntroManager.cs imports it but calls nothing from it, so only the namespace has to exist.
namespace UnityEngine.UI.Extensions
{
	internal static class NamespaceMarker
	{
	}
}
