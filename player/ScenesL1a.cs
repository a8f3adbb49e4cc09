using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group L1's games on their own managers hold beyond what their code looks up (CodeLookups):
	/// their planet, the slots of the numbers and texts their code writes a question into, the panels hidden until
	/// shown, the parts one of their objects shares with another.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <summary>
		/// The planets of the games on their own managers (the player opens them as games): the planet their code asks
		/// questions of and scores its result for (Comparison Jones and the meteor run name theirs only when they score,
		/// 229 and 236), with what each scene holds besides.
		/// </summary>
		static readonly bool OwnManagerPlanets = new Dictionary<Type, (string planet, Action<Component> scene)>
		{
			{ typeof(FrankenWifeManager), ("222", FrankenLab) }, { typeof(FrankenWifeManager1), ("222", FrankenLab) },
			{ typeof(FrankenLabManager), ("205", FrankenLab) }, { typeof(DrillerManager), ("224", Drill) },
			{ typeof(RecompManager), ("201", Recomposer) }, { typeof(ComparisonManager), ("229", game => JetpackRun(game, typeof(Parallax1))) },
			{ typeof(ComparisonManager2), ("214", game => JetpackRun(game, typeof(Parallax2))) },
			{ typeof(ComparisonManager3), ("236", game => JetpackRun(game, typeof(Parallax3))) },
		}.All(own => AddScene(own.Key, game =>
		{
			FindField(game.GetType(), "planetID").SetValue(game, own.Value.planet);
			Furnish(game);
			Slots(game);
			own.Value.scene(game);
		}));

		/// <summary>
		/// Each list of numbers or texts the scene holds that the game's code reads or writes at a fixed index (Q1[3],
		/// questions[4]) holds that many, 0 or empty until a question fills them.
		/// </summary>
		static void Slots(Component game)
		{
			foreach (MethodInfo method in game.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				FieldInfo list = null;
				foreach (CodeLookups.Instruction instruction in CodeLookups.Read(method))
				{
					if (list != null && instruction.Constant is int index)
						for (IList slots = (IList)list.GetValue(game); slots.Count <= index; )
							slots.Add(list.FieldType == typeof(List<int>) ? 0 : (object)"");
					list = instruction.Member is FieldInfo field && IsSerialized(field)
						&& (field.FieldType == typeof(List<int>) || field.FieldType == typeof(List<string>)) ? field : null;
				}
			}
		}

		/// <summary>The driller's tutorial panel, its closing label and the result cards, hidden until shown.</summary>
		static void Drill(Component game)
		{
			HiddenUntilShown(game, "paneltutorial", "endtutoriallabel", "panelfeedback", "wincard", "wrongcard");
		}

		/// <summary>
		/// A Franken lab: the tutorial question its loaded questions show is the one its choice hides (one panel), hidden
		/// until then with the tutorial panel, its closing label and the result cards.
		/// </summary>
		static void FrankenLab(Component game)
		{
			FindField(game.GetType(), "ConfirmTutorial").SetValue(game, FindField(game.GetType(), "panel_TutorialConfirm").GetValue(game));
			((UILabel)FindField(game.GetType(), "FinishTutorial").GetValue(game)).gameObject.SetActive(false);
			HiddenUntilShown(game, "panel_TutorialConfirm", "TutorialPanel", "PanelFeedback", "wincard", "wrongcard");
		}

		/// <summary>
		/// A jetpack run: the fly button lifts the game's own mathling (its body and animator), two background layers
		/// scroll under it (their parallax script follows the game, wrapping from 2000 to -2000, 5 a frame, 20 boosted),
		/// the tutorial panel and the result cards hidden until shown.
		/// </summary>
		static void JetpackRun(Component game, Type parallax)
		{
			if (game is ComparisonManager jones)
			{
				jones.flybutton.character = jones.character;
				jones.flybutton.characteranim = jones.characteranim;
				jones.flybutto = jones.flybutton.gameObject;
			}
			foreach (string layer in new[] { "BG1", "BG2" })
			{
				GameObject background = FindField(game.GetType(), layer)?.GetValue(game) as GameObject ?? Child(layer, game.transform).gameObject;
				Component scroll = background.AddComponent(parallax);
				Set(scroll, "manager", game);
				foreach ((string field, float value) in new[] { ("minimumXpos", -2000f), ("maximimXpos", 2000f), ("speed", 5f), ("boostspeed", 20f) })
					FindField(parallax, field).SetValue(scroll, value);
			}
			HiddenUntilShown(game, "paneltutorial", "wincard", "losecard");
		}

		/// <summary>The recomposer (planet 201).</summary>
		static void Recomposer(Component game)
		{
		}
	}
}
