// Stand-in for the SimpleFirebaseUnity REST plug-in's namespace (not rebuilt): P48_GameManager_243 imports it but calls nothing from it, so only the namespace has to exist.
namespace SimpleFirebaseUnity
{
	internal static class NamespaceMarker
	{
	}
}
