using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>Opens a game of group M1 (its own manager) in its scene, as the player does, and reads what it shows.</summary>
	public static class M1Games
	{
		public static T Open<T>() where T : Component
		{
			Scene.Fresh();
			T game = SceneBuilder.Create<T>();
			EngineLoop.Run(0.1f);
			return game;
		}

		public static string Text(GameObject labelObject)
		{
			return labelObject.GetComponent<UILabel>().text;
		}
	}
}
