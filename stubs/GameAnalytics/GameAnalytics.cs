// Stand-in for the GameAnalytics SDK's GameAnalyticsSDK namespace (not rebuilt): UserInformationWindow.TableOfContentsAndUserFeatures.cs imports it but calls nothing from it, so only the namespace has to exist.
namespace GameAnalyticsSDK
{
	internal static class NamespaceMarker
	{
	}
}
