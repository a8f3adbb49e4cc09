using System;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// The scenes of group L1's frame games written for the first commit's parts. Each plays the code of the game it
	/// is made from (P204's feeder is P204_AL's, the Zapple Pie prototype P286's, Sushimetry 503 its prototype's,
	/// Shape Sage Magic Mix's), so its scene holds what that game's scene holds.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesL1b =
			AddScene(typeof(GameManager_P204), SceneOf(typeof(GameManager_P204_AL)))
			&& AddScene(typeof(GameManager_P286_Proto), SceneOf(typeof(GameManager_P286)))
			&& AddScene(typeof(P01_Sushimetry_K_503_ScriptManager), SceneOf(typeof(P01_Sushimetry_K_503_ScriptManager_Proto)))
			&& AddScene(typeof(P17_GameManager_ShapeSage), component =>
			{
				// Shape Sage's planet, as the result page names it.
				SceneOf(typeof(P17_GameManager_MagicMix))(component);
				((P17_GameManager_ShapeSage)component).planetID = "116";
			});

		/// <summary>Whether the player opens the game in adaptive-learning mode: a class named _AL, and P298's battery game,
		/// whose every question reads the adaptive-learning manager's difficulty (its code is P298_AL's, which plays no
		/// other mode).</summary>
		public static bool AdaptiveLearning(Type gameType)
		{
			return gameType.Name.Contains("_AL") || gameType == typeof(GameManager_P298);
		}

		/// <summary>The scene of the game whose code this one plays, looked up when the scene is built.</summary>
		static Action<Component> SceneOf(Type game)
		{
			return component => scenes[game](component);
		}
	}
}
