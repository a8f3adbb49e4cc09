// Stand-in for the NG Tools plug-in's NGTools namespace (not rebuilt): GameSetting.cs imports it and calls nothing from it, so it only has to exist.
namespace NGTools
{
	internal static class NGToolsNamespace
	{
	}
}
