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
		public static int Main(string[] args)
		{
			float seconds = 10f;
			string domain = "http://localhost:5080/developers/api/";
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
				controllers.AddRange(new[] { "GameSetup", "LoginManagerGeneral" });

			// The game's own setting for its server: nothing leaves this machine.
			GameSetting.ChangeDomainName(domain);

			SceneManager.LoadScene(GameSetting.SCENE_OF_PLAYER_LOGIN);
			EngineLoop.Step();
			Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);

			foreach (string name in controllers)
			{
				Type type = SceneBuilder.FindType(name);
				if (type == null)
				{
					Console.Error.WriteLine("No controller class named " + name);
					return 2;
				}
				SceneBuilder.Create(type);
			}

			string loaded = null;
			SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			EngineLoop.RunUntil(() => loaded != null, seconds);
			if (loaded != null)
				Console.WriteLine("Scene load: " + loaded + " (no scene is written: the player stops here)");
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Ran {0:0.##} s of simulated time, {1} exception(s) logged.", Time.time, EngineLoop.ExceptionCount));
			return EngineLoop.ExceptionCount == 0 ? 0 : 1;
		}
	}
}
