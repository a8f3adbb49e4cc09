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
			AddScene(typeof(GameManager_DatabarFactory), FactoryFloor)
			&& AddScene(typeof(GameManager_DatalienFactory), FactoryFloor)
			&& AddScene(typeof(GameManager_DatalienSpy), component =>
			{
				// Three guards of heights 0 to 2 with their highlights and shapes.
				Furnish(component);
				GameManager_DatalienSpy game = (GameManager_DatalienSpy)component;
				N1FillArrays(game, 3);
				for (int i = 0; i < 3; i++)
					game.listObjectHeights[i].objectHeight = i;
			});

		/// <summary>The factory's parts, which fall down the screen away from a point above them.</summary>
		static void FactoryFloor(Component game)
		{
			Furnish(game);
			N1FactoryFloor(game);
			foreach (ObjectPart_DatalienFactory part in (ObjectPart_DatalienFactory[])FindField(game.GetType(), "objectPartsPrefab").GetValue(game))
				part.moveAwayFromThisPoint = new Vector3(0f, 5000f, 0f);
		}
	}
}
