using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class PlanetMenuTests
	{
		[Fact]
		public void PlanetMenuShowsTheUserMapsStarsAndTheSystemMenuEntersOnlyAnUnlockedPlanetsScene()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1", 300);
				// The pass earns its coins and its daily mission's (110 is one).
				HubScene.PostResult("110", true, 3);
				HubScene.PostResult("120", false, 2);
				PlanetSelectionMenuV4 menu = (PlanetSelectionMenuV4)SceneBuilder.OpenScreen(typeof(PlanetSelectionMenuV4));
				EngineLoop.Run(2f);
				Assert.Equal(new[] { "3", "450" }, new[] { Scene.Get<UILabel>(menu, "totalBestStarLabel").text, Scene.Get<UILabel>(menu, "userCoinLabel").text });
				// Each planet of the map starts at the difficulty of its stars.
				Assert.Equal(new[] { "3", "1" }, new[] { GameSetting.GetPlanetDiff("110"), GameSetting.GetPlanetDiff("120") });

				// A new save opens the system menu with its intro, which, skipped, gives the save its gender and marks it seen.
				EngineLoop.Reset();
				SystemMenuV4 system = (SystemMenuV4)SceneBuilder.OpenScreen(typeof(SystemMenuV4));
				EngineLoop.Run(1f);
				Assert.True(system.objectPanelIntroCutscene.activeSelf);
				system.SkipCutscene();
				EngineLoop.Run(5f);
				GameSystemDataManagement.Load();
				Assert.Equal(new object[] { true, 1 }, new object[] { GameSystemDataManagement_Data.data.seenIntro, GameSystemDataManagement_Data.data.playerGender });
				// The ship starts within reach of an open planet and a locked one.
				SystemMenuV4_PlanetInfo[] planets = Object.FindObjectsOfType<SystemMenuV4_PlanetInfo>();
				SystemMenuV4_PlanetInfo open = System.Array.Find(planets, planet => !planet.isLocked), locked = System.Array.Find(planets, planet => planet.isLocked);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				system.PlanetTouch(locked);
				EngineLoop.Run(2f);
				Assert.False(system.objectButtonEnterPlanet.activeSelf);
				Assert.Null(loaded);

				system.PlanetTouch(open);
				EngineLoop.Run(2f);
				Assert.True(system.objectButtonEnterPlanet.activeSelf);
				Assert.Equal(open.planetInfoHeader, system.labelPlanetInfoHeader.text);
				system.EnterSelectedPlanet();
				EngineLoop.RunUntil(() => loaded != null, 20f);
				Assert.Equal(open.planetSceneName, loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void PlanetOfTheUserMapShowsItsStarsKeepsHigherDifficultiesLockedAndPlayLoadsItsGamesScene()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1", 300);
				HubScene.PostResult("110", true, 2);
				UserInformationWindow window = UserInformationWindowTests.Open();
				window.SubsystemSelected(0, 0);
				EngineLoop.Run(3f);
				PlanetDisplayAndSelect planets = window.planetManager;
				Assert.Equal(110, Assert.Single(planets.objectPlanetList).planetID);
				Assert.Equal(new[] { "2", "3" }, new[] { planets.selectedPlanetStar, planets.currentStar.ToString() });
				// Difficulty 4 stays locked with two stars; difficulty 1 is chosen and played.
				planets.difficultyChange4();
				Assert.Equal(3, planets.currentStar);
				planets.difficultyChange1();
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				window.SceneTransferButtonPlay();
				EngineLoop.RunUntil(() => loaded != null, 10f);
				Assert.Equal("P110_NumberBridge", loaded);
				Assert.Equal("1", PlayerPrefs.GetString("playerSelectedDiff"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
