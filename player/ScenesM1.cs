using System;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group M1's games hold beyond what their code looks up (CodeLookups): the values the
	/// scene sets (directions).
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesM1Values =
			AddScene(typeof(GameManager_DatabarFactory), component =>
			{
				// The parts fall down the screen, away from a point above them.
				Furnish(component);
				N1FactoryFloor(component);
				GameManager_DatabarFactory game = (GameManager_DatabarFactory)component;
				foreach (ObjectPart_DatalienFactory part in game.objectPartsPrefab)
					part.moveAwayFromThisPoint = new Vector3(0f, 5000f, 0f);
			});
	}
}
