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
		static AchievementItem Item(string code, string name, int value)
		{
			AchievementItem item = ScriptableObject.CreateInstance<AchievementItem>();
			item.achievementCode = code;
			item.achievementName = name;
			item.achievementValue = value;
			item.achievementDescription = "Play " + value + " games";
			return item;
		}

		/// <summary>The achievement system with its listed items, and the test panel whose buttons call it.</summary>
		static AchievementTest Open()
		{
			AchievementSystem system = (AchievementSystem)SceneBuilder.OpenScreen(typeof(AchievementSystem));
			system.achievementItems = new[] { Item("PLAY10", "Explorer", 10), Item("STAR5", "Star Catcher", 5) };
			return (AchievementTest)SceneBuilder.OpenScreen(typeof(AchievementTest));
		}

		[Fact]
		public void AnAchievementOfAListedCodeIsAccomplishedKeptAndShownAndAnUnknownCodeIsNot()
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

					panel.AchievementAccomplish("STAR5");
					panel.AchievementCheck("STAR5");
					panel.AchievementCheck("PLAY10");
					Assert.Contains("STAR5: True", log);
					Assert.Contains("PLAY10: False", log);

					// The next session still has it; a reset takes every listed one back.
					EngineLoop.Reset();
					panel = Open();
					panel.AchievementCheck("STAR5");
					panel.AchievementDetails("STAR5");
					Assert.Equal(2, log.FindAll(line => line == "STAR5: True").Count);
					Assert.Contains("STAR5 | Star Catcher (5) | Play 5 games", log);
					panel.ResetAchievements();
					Assert.False(AchievementSystem.instance.AchievementCheck("STAR5"));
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
