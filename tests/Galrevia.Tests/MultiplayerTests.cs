using Com.PelneLia.MyGam;
using Galrevia.GameServer;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class MultiplayerTests
	{
		[Fact]
		public void WithoutPhotonThePlayerSearchStaysOpenAndSimulatedConnectedItFindsNoPlayerAndStartsABotMatch()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1");
				HubScene.Regular(student);
				student.MultiplayerScore = 450;
				// Ten players on the leaderboard, as many as its label rows.
				for (int i = 1; i <= 9; i++)
					server.Store.Students.Add(new Student { Id = "9" + i, GameCode = "p" + i, FirstName = "Player" + i, MultiplayerScore = i * 100 });
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				Hub_Multiplayer lobby = LobbyScene.Open();
				Assert.True(lobby.lobbymathling.gameObject.activeSelf);
				Assert.True(lobby.backbutton.enabled);
				Assert.Equal("Player9", lobby.leaderboardname[0].text);
				Assert.Equal("Ana", lobby.leaderboardname[5].text);
				Assert.Equal("450", lobby.leaderboardscore[5].text);
				Assert.Equal("6", lobby.leaderboardrank[5].text);

				// Not connected: the search panel stays, no room is joined and no match is loaded.
				lobby.Connect();
				EngineLoop.Run(35f);
				Assert.False(PhotonNetwork.connected);
				Assert.True(lobby.findplayerloading.activeSelf);
				Assert.False(lobby.searchingroom);
				Assert.Null(loaded);

				// The connection the lobby asked for is made: it joins a two-player room, no player comes in 30 seconds,
				// so a one-player bot room starts the match.
				PhotonNetwork.SimulateConnected();
				EngineLoop.Run(1f);
				Assert.True(lobby.searchingroom);
				Assert.Equal(2, PhotonNetwork.room.MaxPlayers);
				EngineLoop.Run(35f);
				Assert.Equal(1, PhotonNetwork.room.MaxPlayers);
				Assert.Equal(4, PlayerPrefs.GetString("botsprite").Split(' ').Length);
				Assert.Equal("WhackAMole_Demo", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
