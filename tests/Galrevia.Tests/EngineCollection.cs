using Xunit;

namespace Galrevia.Tests
{
	/// <summary>The stand-in engine is one static world, as the engine is: its tests run one at a time.</summary>
	[CollectionDefinition("engine", DisableParallelization = true)]
	public class EngineCollection
	{
	}
}
