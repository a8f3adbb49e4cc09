using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group N3's games hold beyond the generic wiring: the components their prefabs and objects
	/// carry, and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesN3 =
			AddScene(typeof(P20_GameManager_125), component =>
			{
				// The money pieces are sprites.
				P20_GameManager_125 game = (P20_GameManager_125)component;
				foreach (GameObject piece in new[] { game.bill1Prefab, game.bill5Prefab, game.coin1Prefab, game.coin5Prefab, game.coin10Prefab, game.coin50Prefab })
					piece.AddComponent<UI2DSprite>();
			})
			&& AddScene(typeof(P48_GameManager_243), game =>
			{
				// The beaker's full height and the taps' pace.
				((P48_GameManager_243)game).maxFillHeight = 750;
				((P48_GameManager_243)game).cooldownDuration = 0.5f;
			})
			&& AddScene(typeof(P25_GameManager_302), component =>
			{
				// A six by six grid of 100-unit squares.
				P25_GameManager_302 game = (P25_GameManager_302)component;
				game.totalGridX = 6;
				game.totalGridY = 6;
				game.gridSize = 100;
			})
			&& AddScene(typeof(P57_GameManager_274), component =>
			{
				// A seven by six grid of 100-unit squares.
				P57_GameManager_274 game = (P57_GameManager_274)component;
				game.totalGridX = 7;
				game.totalGridY = 6;
				game.gridSize = 100;
			})
			&& AddScene(typeof(P32_GameManager_225), component =>
			{
				// The grid's axes run from -500 to 500.
				P32_GameManager_225 game = (P32_GameManager_225)component;
				game.leftXObject.transform.localPosition = new Vector3(-500f, 0f, 0f);
				game.rightXObject.transform.localPosition = new Vector3(500f, 0f, 0f);
				game.bottomYObject.transform.localPosition = new Vector3(0f, -500f, 0f);
				game.topYObject.transform.localPosition = new Vector3(0f, 500f, 0f);
			})
			&& AddScene(typeof(P04_GemScript), component =>
			{
				// Each cut of a gem is a separated gem of two pieces.
				foreach (string angle in new[] { "angle1", "angle2" })
					foreach (string cut in new[] { "AE", "BF", "CG", "DH" })
					{
						FieldInfo field = FindField(component.GetType(), angle + cut + "CutParent");
						field.SetValue(component, Create(typeof(P04_SeparatedGemScript), field.Name, component.transform, new List<Component>()).gameObject);
					}
			});
	}
}
