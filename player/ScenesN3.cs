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
			AddScene(typeof(P08_GameManager_119), component =>
			{
				// The round's time, a tick and a note for each of the seven pieces, which report to their game.
				((P08_GameManager_119)component).timerPerLvl = 180f;
				((P08_GameManager_119)component).hexagonPiecesMusicalAudio = new AudioClip[7];
				((P08_GameManager_119)component).hexagonPiecesTickAudio = new AudioClip[7];
				foreach (GameObject piece in ((P08_GameManager_119)component).hexagonPiecesArray)
				{
					piece.GetComponent<P08_HexagonPieces>().is_119 = true;
					piece.GetComponent<P08_HexagonPieces>().gameManager119 = (P08_GameManager_119)component;
				}
			})
			&& AddScene(typeof(P08_GameManager_133), component =>
			{
				((P08_GameManager_133)component).timerPerLvl = 180f;
				((P08_GameManager_133)component).hexagonPiecesMusicalAudio = new AudioClip[7];
				((P08_GameManager_133)component).hexagonPiecesTickAudio = new AudioClip[7];
				foreach (GameObject piece in ((P08_GameManager_133)component).hexagonPiecesArray)
				{
					piece.GetComponent<P08_HexagonPieces>().is_133 = true;
					piece.GetComponent<P08_HexagonPieces>().gameManager133 = (P08_GameManager_133)component;
				}
			})
			&& AddScene(typeof(P13_GameManager_128), component =>
				NumberLabels(((P13_GameManager_128)component).scrollerValue1Object, ((P13_GameManager_128)component).scrollerValue10Object))
			&& AddScene(typeof(P31_GameManager_207_ver2), component =>
			{
				// Each fruit's button carries its topping.
				P31_GameManager_207_ver2 game = (P31_GameManager_207_ver2)component;
				GameObject[] buttons = { game.orangeButtonObject, game.cherryButtonObject, game.kiwiButtonObject, game.peachButtonObject, game.blueBerryButtonObject, game.mangoButtonObject };
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].AddComponent<PartitionCakeScript>().buttonToppyingType = (P31_GameManager_207_ver2.ToppingType)(i + 1);
			})
			&& AddScene(typeof(P20_GameManager_125), component =>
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

		/// <summary>Each scroller's labels 0 to 9, one under another, 100 units apart.</summary>
		static void NumberLabels(params GameObject[] scrollers)
		{
			foreach (GameObject scroller in scrollers)
			{
				P62_NumberScroller_309 numbers = scroller.GetComponent<P62_NumberScroller_309>();
				for (int i = 0; i < 10; i++)
				{
					GameObject label = new GameObject("Number" + i);
					label.transform.parent = numbers.numberLabelsParent.transform;
					label.transform.localPosition = new Vector3(0f, -100f * i, 0f);
					label.AddComponent<UILabel>().text = i.ToString();
					numbers.numberLabelObjectList.Add(label);
				}
			}
		}
	}
}
