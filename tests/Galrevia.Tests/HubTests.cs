using System.Collections.Generic;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class HubTests
	{
		[Fact]
		public void DailyLoginRewardAndAPassedGamesCoinsAreAddedOnTheServerAndShownInTheHub()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 900);
				HubScene.Regular(student);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				SceneBuilder.Create<SappLogin>().http_ProfileCheckIn();
				EngineLoop.Run(1f);
				Assert.Equal("Hub_Intro", loaded);
				Assert.Equal(950, student.Coins);
				Assert.Equal(50, PlayerPrefs.GetInt("ana123loginreward"));

				// A failed game earns nothing; a passed one its coins.
				HubScene.PostResult("110", false);
				Assert.Equal(950, student.Coins);
				HubScene.PostResult("110", true);
				Assert.Equal(1000, student.Coins);

				EngineLoop.Reset();
				List<Component> hub = HubScene.Open();
				Assert.Equal("1000", HubScene.Part<Hub_SceneManager>(hub).list_CoinLabels[0].text);
				DailyLoginRewardSystem daily = HubScene.Part<DailyLoginRewardSystem>(hub);
				Assert.Equal("50", daily.todaycoinlabel.text);
				Assert.Equal("950", daily.fakecoinlabel.text);
				Assert.True(daily.todaycoin.activeSelf);
				daily.openchest(new GameObject("TapAnywhere"));
				EngineLoop.Run(3.5f);
				Assert.Equal("1000", daily.fakecoinlabel.text);
				Assert.Equal(0, PlayerPrefs.GetInt("ana123loginreward"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void DailyMissionsOfTheUserMapAreCompletedByPassedGamesAndBothTogetherAdd500Coins()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 900);
				HubScene.Regular(student);
				HubScene.PostResult("110", false);
				DailyMission missions = HubScene.Part<DailyMission>(HubScene.Open());
				Assert.Equal(new[] { "Planet 110", "Planet 120" }, new[] { missions.planetgamename1.text, missions.planetgamename2.text });
				Assert.True(missions.planet1glow.activeSelf);
				Assert.False(missions.planet3glow.activeSelf);

				HubScene.PostResult("110", true);
				HubScene.PostResult("120", true);
				Assert.Equal(1000, student.Coins);
				EngineLoop.Reset();
				missions = HubScene.Part<DailyMission>(HubScene.Open());
				Assert.True(missions.planet3glow.activeSelf);
				Assert.Equal(1500, student.Coins);
				Assert.Equal("1", PlayerPrefs.GetString("ana123mission2_id&completed"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
