using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Galrevia.Player
{
	/// <summary>
	/// The engine player's part at launch: opens the login scene with its controllers (or the controllers named
	/// on the command line), runs the frame loop for a span of simulated time and stops at a scene load.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// What the login scene holds: its controllers and the objects they look up in it (the event system, the
		/// offline indicator and checker that the controllers reach through their Instance).
		/// </summary>
		public static readonly string[] LoginScene = { "EventSystem", "GameSetup", "OfflineWarningIndicator", "OfflineChecker", "LoginManagerGeneral" };

		/// <summary>Creates the named controllers (a game by its class) as the scene holding them would; a scene's name
		/// (SceneBuilder.NamedScenes) opens the controllers that scene holds, in the active scene of that name, a game on the
		/// planet and in the mode it names.</summary>
		public static void Open(IEnumerable<string> controllers, string scene = null)
		{
			foreach (string name in controllers)
			{
				if (SceneBuilder.NamedScenes.TryGetValue(name, out string[] held))
				{
					SceneBuilder.Stand(name);
					Open(held, name);
					continue;
				}
				Type type = SceneBuilder.FindType(name);
				if (type == null)
					throw new ArgumentException("No controller class named " + name);
				if (SceneBuilder.IsGame(type))
					SceneBuilder.OpenGame(type, SceneBuilder.AdaptiveLearning(type, scene), sceneName: scene);
				else
					SceneBuilder.OpenScreen(type);
				Console.WriteLine("Started: " + type.FullName);
			}
		}

		public static int Main(string[] args)
		{
			float seconds = 10f;
			string domain = null;
			List<string> controllers = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--seconds" && i + 1 < args.Length)
					seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
				else if (args[i] == "--domain" && i + 1 < args.Length)
					domain = args[++i];
				else
					controllers.Add(args[i]);
			}
			if (controllers.Count == 0)
				controllers.AddRange(LoginScene);
			// A screen started alone comes after the app's launch: the login scene's GameSetup wakes first. The login scene, named, holds its own.
			else if (!controllers.Contains(GameSetting.SCENE_OF_PLAYER_LOGIN))
				controllers.Insert(0, "GameSetup");

			// The game's own setting for its server: nothing leaves this machine. Without --domain, the server
			// stand-in answers in this process on its default domain.
			if (domain == null)
				domain = GameServer.Server.Start(GameServer.Server.DefaultPort).Url;
			GameSetting.ChangeDomainName(domain);

			SceneManager.LoadScene(GameSetting.SCENE_OF_PLAYER_LOGIN);
			EngineLoop.Step();
			Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);

			try
			{
				Open(controllers);
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				return 2;
			}

			string loaded = null;
			SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			EngineLoop.RunUntil(() => loaded != null, seconds);
			if (loaded != null)
				Console.WriteLine("Scene load: " + loaded + " (no scene is written: the player stops here; the name, given to it, opens that scene)");
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Ran {0:0.##} s of simulated time, {1} exception(s) logged.", Time.time, EngineLoop.ExceptionCount));
			return EngineLoop.ExceptionCount == 0 ? 0 : 1;
		}
	}
}
