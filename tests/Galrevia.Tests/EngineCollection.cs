using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>The stand-in engine is one static world, as the engine is: its tests run one at a time.</summary>
	[CollectionDefinition("engine", DisableParallelization = true)]
	public class EngineCollection
	{
		/// <summary>Each test run keeps the files the game saves (preferences, pending data) in a folder of its own,
		/// and starts with the game pointed at this machine.</summary>
		[ModuleInitializer]
		internal static void OwnDataFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "GalreviaTests-" + Environment.ProcessId);
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("TMPDIR", folder);
			// The game's server is this machine, where nothing answers until a test starts a stand-in: a test run
			// alone never waits on the name lookup of the game's own host.
			GameSetting.ChangeDomainName("http://127.0.0.1:1/developers/api/");
		}
	}
}
