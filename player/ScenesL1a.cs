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

		/// <summary>The sushi multiplier (no group's): the slots of its questions, which its start reads.</summary>
		static readonly bool ScenesL1aSushiplier = AddScene(typeof(SushiplierManager), game =>
		{
			Furnish(game);
			Slots(game);
		});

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

		/// <summary>The driller's tutorial panel, its closing label and the result cards, hidden until shown; its submit button
		/// (no field of the code names it) drawn at the lower right and tapped to Submit; the input box's arrows (no field names
		/// them either) below it, as the box stands at the screen's top: up nearer it, tapped to IncreaseInput, down below that,
		/// tapped to DecreaseInput; the tutorial prompt's two buttons, to play it or skip it.</summary>
		static void Drill(Component game)
		{
			HiddenUntilShown(game, "paneltutorial", "endtutoriallabel", "panelfeedback", "wincard", "wrongcard");
			SubmitLowerRight(game, Child("SubmitButton", game.transform).gameObject, nameof(DrillerManager.Submit));
			DrillerManager driller = (DrillerManager)game;
			TappedWith(driller.InputBox.transform, new Vector3(0f, -200f, 0f), driller, nameof(DrillerManager.IncreaseInput));
			TappedWith(driller.InputBox.transform, new Vector3(0f, -340f, 0f), driller, nameof(DrillerManager.DecreaseInput));
			PromptButtons(driller, driller.paneltutorialconfirm, nameof(DrillerManager.AcceptTutorial), nameof(DrillerManager.Denytutorial));
		}

		/// <summary>
		/// A Franken lab: the tutorial question its loaded questions show is the one its choice hides (one panel), hidden
		/// until then with the tutorial panel, its closing label and the result cards; the prompt's two buttons, to play the
		/// tutorial or skip it; submit (Submitbutton) at the lower right (FrankenWifeManager's in a holder of its own 880 above
		/// it, where the code's places for it, (0,-880) and (0,-975.2) once pressed, show); the digits' dials in a row across
		/// the screen, highest place first, each with its arrows above and below it, tapped to turn it up and down (Increase
		/// and Decrease with its place's name, Thousand for Thousands).
		/// </summary>
		static void FrankenLab(Component game)
		{
			FindField(game.GetType(), "ConfirmTutorial").SetValue(game, FindField(game.GetType(), "panel_TutorialConfirm").GetValue(game));
			((UILabel)FindField(game.GetType(), "FinishTutorial").GetValue(game)).gameObject.SetActive(false);
			HiddenUntilShown(game, "panel_TutorialConfirm", "TutorialPanel", "PanelFeedback", "wincard", "wrongcard");
			MonoBehaviour lab = (MonoBehaviour)game;
			PromptButtons(lab, Get<GameObject>(game, "ConfirmTutorial"), "AcceptTutorial", "DenyTutorial");
			SubmitLowerRight(game, Get<GameObject>(game, "Submitbutton"), "SubmitAnswer");
			if (game is FrankenWifeManager)
			{
				Transform holder = Child("SubmitHolder", game.transform);
				holder.localPosition = new Vector3(650f, 500f, 0f);
				Get<GameObject>(game, "Submitbutton").transform.SetParent(holder, true);
			}
			string[] dials = game is FrankenLabManager ? new[] { "TenThousands", "Thousands", "Hundreds", "Tens", "Ones" }
				: new[] { "Hundreds", "Tens", "Ones", "Tenth", "Hundredth", "Thousandth", "TenThousandth" };
			for (int i = 0; i < dials.Length; i++)
			{
				Transform dial = Get<UILabel>(game, dials[i]).transform;
				dial.localPosition = new Vector3(200f * (i - (dials.Length - 1) / 2f), 100f, 0f);
				string place = game.GetType().GetMethod("Increase" + dials[i]) != null ? dials[i] : dials[i].TrimEnd('s');
				HandlerButton(lab, dial, "Increase" + place, new Vector3(0f, 130f, 0f), 160, 100);
				HandlerButton(lab, dial, "Decrease" + place, new Vector3(0f, -130f, 0f), 160, 100);
			}
		}

		/// <summary>
		/// A jetpack run: the fly button (Comparison Jones's script, on the other runs' button object too), drawn at the lower
		/// left on the collider the code turns off and on (flycollider), lifts the game's own mathling (its body and animator)
		/// while held, its pressed look hidden until a press shows it; two background layers
		/// scroll under it (their parallax script follows the game, wrapping from 2000 to -2000, 5 a frame, 20 boosted),
		/// the tutorial panel and the result cards hidden until shown; the prompt's two buttons, to play the tutorial or skip
		/// it; submit (the object of submitcollider, which the code turns off and on) at the lower right.
		/// </summary>
		static void JetpackRun(Component game, Type parallax)
		{
			ComparisonFlyButton fly = (game as ComparisonManager)?.flybutton ?? ((GameObject)FindField(game.GetType(), "flybutton").GetValue(game)).AddComponent<ComparisonFlyButton>();
			fly.character = (Rigidbody2D)FindField(game.GetType(), "character").GetValue(game);
			fly.characteranim = (Animator)FindField(game.GetType(), "characteranim").GetValue(game);
			Wire(fly, 1, new List<Component>());
			fly.pressed.SetActive(false);
			FieldInfo flyCollider = FindField(game.GetType(), "flycollider");
			UnityEngine.Object.DestroyImmediate(((Component)flyCollider.GetValue(game)).gameObject);
			flyCollider.SetValue(game, N1Need<BoxCollider2D>(fly.gameObject));
			fly.transform.localPosition = new Vector3(-650f, -380f, 0f);
			N1Need<UI2DSprite>(fly.gameObject).SetDimensions(240, 240);
			if (game is ComparisonManager jones)
				jones.flybutto = fly.gameObject;
			foreach (string layer in new[] { "BG1", "BG2" })
			{
				GameObject background = FindField(game.GetType(), layer)?.GetValue(game) as GameObject ?? Child(layer, game.transform).gameObject;
				Component scroll = background.AddComponent(parallax);
				Set(scroll, "manager", game);
				foreach ((string field, float value) in new[] { ("minimumXpos", -2000f), ("maximimXpos", 2000f), ("speed", 5f), ("boostspeed", 20f) })
					FindField(parallax, field).SetValue(scroll, value);
			}
			HiddenUntilShown(game, "paneltutorial", "wincard", "losecard");
			PromptButtons((MonoBehaviour)game, Get<GameObject>(game, "paneltutorialconfirm"), "AcceptTutorial", "DenyTutorial");
			SubmitLowerRight(game, Get<BoxCollider2D>(game, "submitcollider").gameObject, "Submit");
		}

		/// <summary>
		/// The recomposer: four robots (OnesTensChild 8 to 11), each breaking its box's number when tapped (its collider takes the touch) into its tens and
		/// ones parts (0 to 7 in pairs, hidden until then), which are dragged into the tens or the ones portal (apart, their
		/// sums on the adding labels), then the tens and the ones are counted up and submitted with their buttons; in the second
		/// stage the two sums are dragged into the final portal and the final answer dialled and submitted; the tutorial,
		/// robot and result panels hidden until shown.
		/// </summary>
		static void Recomposer(Component component)
		{
			RecompManager game = (RecompManager)component;
			// Its parts play the third sound when they drop into a portal.
			while (game.sfxs.Count < 3)
				game.sfxs.Add(new AudioClip());
			game.TensPortal.transform.position = new Vector3(-1f, 0f, 0f);
			game.OnesPortal.transform.position = new Vector3(1f, 0f, 0f);
			game.FinalPortal.transform.position = new Vector3(0f, -1f, 0f);
			UILabel Part(GameObject holder, UILabel label, bool ones)
			{
				recompDrag part = N1Need<recompDrag>(holder);
				part.manager = game;
				part.Mylabel = label;
				part.ones = ones;
				part.OnesInput = game.OnesPortal.gameObject;
				part.TensInput = game.TensPortal.gameObject;
				part.OnesInputlabel = game.AddOnes;
				part.TensInputlabel = game.AddTens;
				part.LastInputdrag = game.FinalPortal.gameObject;
				part.Lastlabel = game.lastlabel;
				return label;
			}
			UILabel[] boxes = { game.FirstBox, game.SecondBox, game.ThirdBox, game.FourthBox };
			for (int robot = 0; robot < 4; robot++)
			{
				GameObject tens = game.OnesTensChild[2 * robot], ones = game.OnesTensChild[2 * robot + 1];
				object[] broken = { game.OnesTensChild[8 + robot], tens, ones, boxes[robot], Part(tens, N1Need<UILabel>(tens), false), Part(ones, N1Need<UILabel>(ones), true) };
				EventDelegate tap = new EventDelegate(game, nameof(RecompManager.Breakdown));
				for (int i = 0; i < broken.Length; i++)
					tap.parameters[i].value = broken[i];
				Need(game.OnesTensChild[8 + robot], typeof(BoxCollider2D), typeof(UIEventTrigger));
				game.OnesTensChild[8 + robot].GetComponent<UIEventTrigger>().onClick.Add(tap);
				tens.SetActive(false);
				ones.SetActive(false);
			}
			Part(game.secondstagetens.gameObject, game.SecondStageTens, false);
			Part(game.secondstageones.gameObject, game.SecondStageOnes, true);
			// The second stage's two sums at their places above the final portal, where its code brings them.
			game.secondstagetens.transform.localPosition = new Vector3(-223f, 175f, 0f);
			game.secondstageones.transform.localPosition = new Vector3(254f, 175f, 0f);
			// The first stage's inputs slide away with its objects: the tens on the left, the ones on the right (the submit
			// buttons at the code's x, -316 and 206, centred on the screen), each value between its - and + buttons, its submit
			// under them (the code's y -961, sliding to -1056 as the portals open) near the screen's bottom, under the robots.
			Transform inputs = Child("Inputs", game.Stage1Objects.transform);
			inputs.localPosition = new Vector3(55f, 429f, 0f);
			// The final answer's three digits in a row on the final input (brought in to y -650), each between its up and down
			// buttons, the submit to their right, over the final portal.
			Transform final = game.FinalInput.transform;
			foreach ((UILabel digit, Transform on, float x, float y) in new[] { (game.Tens, inputs, -316f, -836f), (game.Ones, inputs, 206f, -836f),
				(game.LastHundred, final, -200f, 400f), (game.LastTens, final, 0f, 400f), (game.LastOnes, final, 200f, 400f) })
			{
				digit.transform.SetParent(on, false);
				digit.transform.localPosition = new Vector3(x, y, 0f);
			}
			// Each button drawn, taking presses on the collider its code turns on and off (not NGUI's box) and calling its handler.
			foreach ((UIButton button, string handler, Transform on, float x, float y, int width) in new[] {
				(game.tensminus, nameof(RecompManager.DecreaseTens), inputs, -436f, -836f, 100), (game.tensplus, nameof(RecompManager.IncreaseTens), inputs, -196f, -836f, 100),
				(game.tenssubmit, nameof(RecompManager.SubmitTens), inputs, -316f, -961f, 200),
				(game.Onesminus, nameof(RecompManager.DecreaseOnes), inputs, 86f, -836f, 100), (game.Onesplus, nameof(RecompManager.IncreaseOnes), inputs, 326f, -836f, 100),
				(game.Onessubmit, nameof(RecompManager.SubmitOnes), inputs, 206f, -961f, 200),
				(game.FinalHundredPlus, nameof(RecompManager.IncreaseLastHundred), final, -200f, 520f, 100), (game.FinalHundredMinus, nameof(RecompManager.DecreaseLastHundred), final, -200f, 280f, 100),
				(game.Finaltensplus, nameof(RecompManager.IncreaseLastTens), final, 0f, 520f, 100), (game.Finaltensminus, nameof(RecompManager.DecreaseLastTens), final, 0f, 280f, 100),
				(game.FinalOnesplus, nameof(RecompManager.IncreaseLastOnes), final, 200f, 520f, 100), (game.FinalOnesminus, nameof(RecompManager.DecreaseLastOnes), final, 200f, 280f, 100),
				(game.finalsubmit, nameof(RecompManager.FinalSubmit), final, 420f, 400f, 200) })
			{
				button.transform.SetParent(on, false);
				button.transform.localPosition = new Vector3(x, y, 0f);
				UnityEngine.Object.DestroyImmediate(button.GetComponent<BoxCollider>());
				N1Need<UISprite>(button.gameObject).SetDimensions(width, 100);
				Tapped(button.gameObject, game, handler);
			}
			// The tutorial prompt's two buttons: play the tutorial, or skip it.
			PromptButtons(game, game.tutorialconfirm, nameof(RecompManager.Confirmtutorial), nameof(RecompManager.Denytutorial));
			HiddenUntilShown(game, "tutorialconfirm", "paneltutorial", "robotpanel", "panelfeedback", "wincard", "losecard");
		}
	}
}
