using System.Collections.Generic;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class AchievementTests
	{
		/// <summary>The achievement system in its scene, and the test panel whose buttons call it.</summary>
		static AchievementTest Open()
		{
			SceneBuilder.OpenScreen(typeof(AchievementSystem));
			return (AchievementTest)SceneBuilder.OpenScreen(typeof(AchievementTest));
		}

		[Fact]
		public void TheScenesAchievementIsAccomplishedKeptShownAndResetAndAnUnknownCodeIsNot()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1");
				List<string> log = new List<string>();
				Application.LogCallback keep = (text, stack, type) => log.Add(text);
				Application.logMessageReceived += keep;
				try
				{
					AchievementTest panel = Open();
					panel.AchievementAccomplish("PLAY11");
					Assert.Contains("No achievement has the code PLAY11", log);
					Assert.False(AchievementSystem.instance.AchievementCheck("PLAY11"));

					// The scene's achievement, as the editor's menu makes it.
					panel.AchievementAccomplish("CODE");
					panel.AchievementCheck("CODE");
					Assert.Contains("CODE: True", log);

					// The next session still has it; a reset takes every listed one back.
					EngineLoop.Reset();
					panel = Open();
					panel.AchievementCheck("CODE");
					panel.AchievementDetails("CODE");
					Assert.Equal(2, log.FindAll(line => line == "CODE: True").Count);
					Assert.Contains("CODE | Name (0) | Description", log);
					panel.ResetAchievements();
					panel.AchievementCheck("CODE");
					Assert.Contains("CODE: False", log);
				}
				finally
				{
					Application.logMessageReceived -= keep;
				}
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
