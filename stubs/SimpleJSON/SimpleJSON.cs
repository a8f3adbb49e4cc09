// Stand-in for the SimpleJSON parser's namespace (not rebuilt): GameManagerPlanetMenu, GameManager_P209 and P04_GameManager_250_AL import it but parse with Newtonsoft.Json and call nothing from it, so only the namespace has to exist.
namespace SimpleJSON
{
	internal static class NamespaceMarker
	{
	}
}
