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
		static SystemMenuV4_PlanetInfo Planet(string header, string sceneName, bool locked)
		{
			SystemMenuV4_PlanetInfo planet = new GameObject(header).AddComponent<SystemMenuV4_PlanetInfo>();
			planet.gameObject.AddComponent<UI2DSprite>().sprite2D = new Sprite();
			planet.planetInfoHeader = header;
			planet.planetSceneName = sceneName;
			planet.isLocked = locked;
			return planet;
		}

		/// <summary>The system menu with the ships the scene holds (one).</summary>
		static SystemMenuV4 OpenSystemMenu()
		{
			SystemMenuV4 system = SceneBuilder.Create<SystemMenuV4>();
			SceneTweens.Give(system);
			system.objectPlayerShipType = new[] { new GameObject("Ship") };
			system.objectMapIconPlayerShipType = new[] { new GameObject("ShipIcon") };
			system.spritePlayerShipList = new[] { new Sprite() };
			system.objectPlayerShipUseButton = new[] { new GameObject("Locked"), new GameObject("Use") };
			system.objectPanelPlayerRecordsShipType = new[] { new GameObject("Prev").AddComponent<UI2DSprite>(), new GameObject("Current").AddComponent<UI2DSprite>(), new GameObject("Next").AddComponent<UI2DSprite>() };
			EngineLoop.Run(1f);
			return system;
		}

		[Fact]
		public void PlanetMenuShowsTheUserMapsStarsAndTheSystemMenuEntersOnlyAnUnlockedPlanetsScene()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1", 300);
				HubScene.PostResult("110", true, 3);
				HubScene.PostResult("120", false, 2);
				PlanetSelectionMenuV4 menu = SceneBuilder.Create<PlanetSelectionMenuV4>();
				SceneTweens.Give(menu);
				SceneTweens.On(Scene.Get<GameObject>(menu, "panelIntroduction"));
				EngineLoop.Run(2f);
				Assert.Equal(new[] { "3", "350" }, new[] { Scene.Get<UILabel>(menu, "totalBestStarLabel").text, Scene.Get<UILabel>(menu, "userCoinLabel").text });
				// Each planet of the map starts at the difficulty of its stars.
				Assert.Equal(new[] { "3", "1" }, new[] { GameSetting.GetPlanetDiff("110"), GameSetting.GetPlanetDiff("120") });

				EngineLoop.Reset();
				GameSystemDataManagement.Load();
				GameSystemDataManagement_Data.data.playerGender = 1;
				GameSystemDataManagement.Save();
				SystemMenuV4_PlanetInfo open = Planet("Number Bridge", "P110_NumberBridge", false);
				SystemMenuV4_PlanetInfo locked = Planet("Shape Lab", "P120_ShapeLab", true);
				SystemMenuV4 system = OpenSystemMenu();
				// Both planets lie within reach of the ship.
				open.transform.localPosition = system.objectPlayerShip.transform.localPosition + new Vector3(30f, 0f, 0f);
				locked.transform.localPosition = system.objectPlayerShip.transform.localPosition - new Vector3(30f, 0f, 0f);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				system.PlanetTouch(locked);
				EngineLoop.Run(2f);
				Assert.False(system.objectButtonEnterPlanet.activeSelf);
				Assert.Null(loaded);

				system.PlanetTouch(open);
				EngineLoop.Run(2f);
				Assert.True(system.objectButtonEnterPlanet.activeSelf);
				Assert.Equal("Number Bridge", system.labelPlanetInfoHeader.text);
				system.EnterSelectedPlanet();
				EngineLoop.RunUntil(() => loaded != null, 20f);
				Assert.Equal("P110_NumberBridge", loaded);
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
				PlanetListing grade1 = ScriptableObject.CreateInstance<PlanetListing>();
				grade1.listPlanetData = new System.Collections.Generic.List<PlanetData> { new PlanetData { planetID = 110, planetSceneName = "P110_NumberBridge" } };
				UserInformationWindow window = UserInformationWindowTests.Open(new[] { grade1 });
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
