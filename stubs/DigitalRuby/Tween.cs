// Stand-in for DigitalRuby's Tween plug-in namespace DigitalRuby.Tween (not rebuilt): recomposerscroll_AL imports it but calls nothing from it, so only the namespace has to exist.
namespace DigitalRuby.Tween
{
	internal static class NamespaceMarker
	{
	}
}
