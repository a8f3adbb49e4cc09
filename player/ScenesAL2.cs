using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>What the scenes of group AL2's adaptive-learning games hold beyond the generic wiring.</summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAL2 =
			AddScene(typeof(P48_GameManager_243_AL), game =>
			{
				// The beaker's full height and the taps' pace.
				((P48_GameManager_243_AL)game).maxFillHeight = 750;
				((P48_GameManager_243_AL)game).cooldownDuration = 0.5f;
			})
			&& AddScene(typeof(P32_GameManager_225_AL), scene =>
			{
				// The grid's axes run from -500 to 500.
				P32_GameManager_225_AL game = (P32_GameManager_225_AL)scene;
				game.leftXObject.transform.localPosition = new Vector3(-500f, 0f, 0f);
				game.rightXObject.transform.localPosition = new Vector3(500f, 0f, 0f);
				game.bottomYObject.transform.localPosition = new Vector3(0f, -500f, 0f);
				game.topYObject.transform.localPosition = new Vector3(0f, 500f, 0f);
			})
			&& AddScene(typeof(P25_GameManager_302_AL), scene =>
			{
				// A six by six grid of 100-unit squares.
				P25_GameManager_302_AL game = (P25_GameManager_302_AL)scene;
				game.totalGridX = 6;
				game.totalGridY = 6;
				game.gridSize = 100;
			})
			&& AddScene(typeof(P326_Ui), ui =>
			{
				// The places of the asteroids for three and for four choices.
				FindField(typeof(P326_Ui), "asteroidPositions3").SetValue(ui, Places(ui.transform, "Asteroid3_", 3));
				FindField(typeof(P326_Ui), "asteroidPositions4").SetValue(ui, Places(ui.transform, "Asteroid4_", 4));
			});

		static Transform[] Places(Transform parent, string name, int count)
		{
			Transform[] places = new Transform[count];
			for (int i = 0; i < count; i++)
				places[i] = Child(name + i, parent);
			return places;
		}
	}
}
