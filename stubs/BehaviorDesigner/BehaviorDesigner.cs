// Stand-in for Behavior Designer's BehaviorDesigner.Runtime and BehaviorDesigner.Runtime.Tasks namespaces (not rebuilt): VisualNovelScript imports them but calls nothing from them, so only the namespaces have to exist.
namespace BehaviorDesigner.Runtime
{
	internal static class NamespaceMarker
	{
	}
}

namespace BehaviorDesigner.Runtime.Tasks
{
	internal static class NamespaceMarker
	{
	}
}
