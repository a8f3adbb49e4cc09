using System.Collections.Generic;
using Com.PelneLia.MyGam;
using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// The multiplayer lobby's scene: Hub_Multiplayer with its sound child, PhotonView, lobby buttons (collider and slide),
	/// the two portrait slots (each a fading portrait two levels down), the leaderboard panel and its ten label rows.
	/// </summary>
	public static class LobbyScene
	{
		public static Hub_Multiplayer Open()
		{
			// Its Start runs on the first frame: the scene's parts are added before it.
			Hub_Multiplayer lobby = (Hub_Multiplayer)SceneBuilder.Create(typeof(Hub_Multiplayer), null, null, new List<Component>(), "partsList", HubScene.PartsList());
			Transform sound = new GameObject("Sound").transform;
			sound.gameObject.AddComponent<AudioSource>();
			sound.SetParent(lobby.transform, false);
			sound.SetAsFirstSibling();
			lobby.gameObject.AddComponent<PhotonView>();
			lobby.mathling_Parent.AddComponent<UIWidget>();
			lobby.list_Mathling.Add(new GameObject("Mathling"));
			for (int i = 0; i < 3; i++)
			{
				GameObject button = new GameObject("Button" + i);
				button.AddComponent<BoxCollider2D>();
				button.AddComponent<TweenPosition>();
				button.transform.SetParent(lobby.button_Parent, false);
			}
			for (int i = 0; i < 2; i++)
			{
				Transform slot = new GameObject("Slot" + i).transform;
				slot.SetParent(lobby.slot_Parent, false);
				Transform frame = new GameObject("Frame").transform;
				frame.SetParent(slot, false);
				GameObject portrait = new GameObject("Portrait");
				portrait.AddComponent<TweenAlpha>();
				portrait.transform.SetParent(frame, false);
			}
			new GameObject("Dim").transform.SetParent(lobby.leaderboard_TweenAlpha.transform, false);
			GameObject panel = new GameObject("Panel");
			panel.AddComponent<TweenScale>();
			panel.transform.SetParent(lobby.leaderboard_TweenAlpha.transform, false);
			for (int i = 0; i < 10; i++)
			{
				lobby.leaderboardname.Add(new GameObject("Name" + i).AddComponent<UILabel>());
				lobby.leaderboardscore.Add(new GameObject("Score" + i).AddComponent<UILabel>());
				lobby.leaderboardrank.Add(new GameObject("Rank" + i).AddComponent<UILabel>());
			}
			EngineLoop.Step();
			EngineLoop.Run(4f);
			return lobby;
		}

		/// <summary>
		/// The match scene the lobby loads (WhackAMole_Demo): its network manager spawning the players' flags (prefabs
		/// Player1 and Player2), the match manager with the parts list, its nine moles and their antenna points (the flags
		/// it takes from the spawned ones), running until the player status is answered.
		/// </summary>
		public static WhackAMoleGameManager Match()
		{
			List<Component> scene = new List<Component>();
			SceneBuilder.Create(typeof(Com.PelneLia.MyGame.networkmanager), null, null, scene,
				"playerPrefab", Resources.Load<GameObject>("Player1"), "playerprefab2", Resources.Load<GameObject>("Player2"));
			WhackAMoleGameManager match = (WhackAMoleGameManager)SceneBuilder.Create(typeof(WhackAMoleGameManager), null, null, scene,
				"partsList", HubScene.PartsList(), "flagPlayerObject", SceneBuilder.None, "flag3Object", SceneBuilder.None);
			for (int i = 0; i < 9; i++)
			{
				match.optionObjectList.Add(SceneBuilder.Create(typeof(OptionScript_Multiplayer), "Mole" + i, null, scene).gameObject);
				match.leftAntennaPointList.Add(new GameObject("LeftAntenna" + i));
				match.rightAntennaPointList.Add(new GameObject("RightAntenna" + i));
			}
			EngineLoop.Step();
			EngineLoop.Run(1f);
			return match;
		}
	}
}
