// Stand-in for the Facebook SDK's example namespace Facebook.Unity.Example (not rebuilt): NewParentPortalManager imports it but calls nothing from it, so only the namespace has to exist.
namespace Facebook.Unity.Example
{
	internal static class NamespaceMarker
	{
	}
}
