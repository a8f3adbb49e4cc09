// Stand-in for the SimpleFirebaseUnity plug-in's SimpleFirebaseUnity.MiniJSON namespace (not rebuilt): P48_GameManager_243 imports it but calls nothing from it, so only the namespace has to exist.
namespace SimpleFirebaseUnity.MiniJSON
{
	internal static class NamespaceMarker
	{
	}
}
