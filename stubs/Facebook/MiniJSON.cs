// Stand-in for the Facebook SDK's Facebook.MiniJSON namespace (not rebuilt): GameManagerP03_i and SushiplierManager import it but call nothing from it (they parse with Newtonsoft.Json), so only the namespace has to exist.
namespace Facebook.MiniJSON
{
	internal static class NamespaceMarker
	{
	}
}
