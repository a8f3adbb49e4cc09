using System.Collections.Generic;
using Com.PelneLia.MyGam;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class MultiplayerTests
	{
		[Fact]
		public void WithFewerThanTenPlayersTheLobbyOpensWithoutALeaderboardAndItsButtonsWork()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				HubScene.Regular(SignedIn.Student(server, "Ana", "1"));
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				Hub_Multiplayer lobby = (Hub_Multiplayer)SceneBuilder.OpenScreen(typeof(Hub_Multiplayer));
				EngineLoop.Run(4f);
				Assert.True(lobby.lobbymathling.gameObject.activeSelf);
				Assert.True(lobby.backbutton.enabled && lobby.leaderboardbutton.enabled && lobby.wardrobebutton.enabled);
				// No board until ten students fill its rows: the leaderboard button tells so; the back button leaves.
				GameScene.Tap(lobby.leaderboardbutton.gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(1f);
				Assert.True(lobby.noleaderboard.activeSelf);
				GameScene.Tap(lobby.noleaderboard.transform.Find("CloseButton").gameObject, off: GameScene.OffCentre);
				Assert.False(lobby.noleaderboard.activeSelf);
				GameScene.Tap(lobby.backbutton.gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				Assert.Equal("Hub", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TenPlayersFillTheLobbysLeaderboardWhichItsCloseButtonPutsAway()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				for (int i = 0; i < 9; i++)
					SignedIn.Student(server, "Bo" + i, "1").MultiplayerScore = 100 * i;
				HubScene.Regular(SignedIn.Student(server, "Ana", "1"));
				Hub_Multiplayer lobby = (Hub_Multiplayer)SceneBuilder.OpenScreen(typeof(Hub_Multiplayer));
				EngineLoop.Run(4f);
				GameScene.Tap(lobby.leaderboardbutton.gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(3f);
				Assert.Equal("bo8123", lobby.leaderboardname[0].text);
				Transform panel = lobby.leaderboard_TweenAlpha.transform.Find("Panel");
				Assert.Equal(Vector3.one, panel.localScale);
				AppScreen.Tap(panel.gameObject, nameof(Hub_Multiplayer.Button_LeaderboardClose));
				EngineLoop.Run(3f);
				Assert.Equal(Vector3.zero, panel.localScale);
				Assert.True(lobby.leaderboardbutton.GetComponent<BoxCollider2D>().enabled);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void WithoutPhotonThePlayerSearchStaysOpenAndSimulatedConnectedABotMatchIsPlayedToItsPostedResult()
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
				// The planet menu the player came through keeps the user map: its grade sets the match's questions.
				SceneBuilder.OpenScreen(typeof(PlanetSelectionMenuV4));
				EngineLoop.Run(2f);
				EngineLoop.Reset();
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				Hub_Multiplayer lobby = (Hub_Multiplayer)SceneBuilder.OpenScreen(typeof(Hub_Multiplayer));
				EngineLoop.Run(4f);
				Assert.True(lobby.lobbymathling.gameObject.activeSelf);
				Assert.True(lobby.backbutton.enabled);
				Assert.False(lobby.failgetapipanel.activeSelf);
				Assert.Equal("p9", lobby.leaderboardname[0].text);
				Assert.Equal("ana123", lobby.leaderboardname[5].text);
				Assert.Equal("450", lobby.leaderboardscore[5].text);
				Assert.Equal("6", lobby.leaderboardrank[5].text);
				// The highlight marks the signed-in student's row alone (row i at y 345 - 90 i).
				Assert.Equal(new Vector3(0, 345 - 5 * 90, 0), lobby.leaderboardhighlight.transform.localPosition);

				// Not connected: the search panel stays, no room is joined and no match is loaded.
				GameScene.Tap(lobby.button_Parent.Find("PlayButton").gameObject, off: GameScene.OffCentre);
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

				// The match against the bot: ready, a three-second countdown, nine moles of which the first holds the sum.
				WhackAMoleGameManager match = (WhackAMoleGameManager)SceneBuilder.OpenScreen(typeof(WhackAMoleGameManager));
				EngineLoop.Run(1f);
				GameScene.Tap(match.readyPanel.transform.Find("ReadyButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(4f);
				Assert.True(match.isSinglePlayerMode);
				Assert.Equal(match.value1 + "+" + match.value2 + "=?", match.question1LineLabelClass.text);
				List<OptionScript_Multiplayer> moles = match.optionObjectList.ConvertAll(mole => mole.GetComponent<OptionScript_Multiplayer>());
				OptionAndFlagScript player = match.flagPlayerObject.GetComponent<OptionAndFlagScript>();
				GameScene.Tap(moles[0].gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(5f);
				Assert.Equal(new[] { 10, 1 }, new[] { player.totalScore, match.currentUserCorrectCount });
				GameScene.Tap(moles.Find(mole => mole.optionValue != match.answerValue.ToString()).gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(6.5f);
				Assert.Equal(new[] { 10, 1 }, new[] { player.totalScore, match.currentUserCorrectCount });
				Assert.False(match.resultPanel.activeSelf);

				// Nine more right answers in a row (combo 10 to 90) win before the bot's ten: the result is posted, and earns the
				// coins its page shows.
				int coins = student.Coins;
				for (int i = 0; i < 9; i++)
				{
					GameScene.Tap(moles[0].gameObject, off: GameScene.OffCentre);
					EngineLoop.Run(5f);
				}
				Assert.True(match.resultPanel.activeSelf);
				Assert.Equal(new[] { "ana123", "WON", player.totalScore.ToString(), (player.totalScore / 27).ToString() },
					new[] { match.resultPlayerNameLabel.text, match.resultPlayerStatusLabel.text, match.resultPlayerScoreLabel.text, match.resultPlayerCoinLabel.text });
				Assert.True(player.totalScore > 460);
				Assert.Equal(450 + player.totalScore, student.MultiplayerScore);
				Assert.Equal(coins + int.Parse(match.resultPlayerCoinLabel.text), student.Coins);
				Assert.Equal("LOST", match.resultOpponentStatusLabel.text);
				// Its back button leaves the room for the multiplayer menu.
				loaded = null;
				GameScene.Tap(match.resultPanel.transform.Find("BackButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				Assert.False(PhotonNetwork.connected);
				Assert.Equal("ZapZapMulti_MainMenu", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
