// Stand-in for the UIExtensions namespace of a UI extensions plug-in (not rebuilt): GachaManager imports it but calls nothing from it, so only the namespace has to exist.
namespace UIExtensions
{
	internal static class NamespaceMarker
	{
	}
}
