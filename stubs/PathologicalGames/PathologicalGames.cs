// Stand-in for Pathological Games' PoolManager namespace PathologicalGames (not rebuilt): Hub_Shop imports it but spawns nothing through it, so only the namespace has to exist.
namespace PathologicalGames
{
	internal static class NamespaceMarker
	{
	}
}
