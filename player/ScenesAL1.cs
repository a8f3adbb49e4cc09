using System.Collections.Generic;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group AL1's adaptive-learning games hold beyond the generic wiring: the entries of the
	/// lists and arrays their code indexes, objects of their own where several fields of one class would share one,
	/// and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAL1 =
			AddScene(typeof(GameManager_P18_New_AL), component =>
			{
				GameManager_P18_New_AL game = (GameManager_P18_New_AL)component;
				// One ruler (ruler_type 1), creature and piece of trash; the UFO measures on the ruler's local units.
				foreach (string array in new[] { "rulerArray", "creatureArray", "trashArray" })
					Put(game, array, new[] { Child(array, game.transform).gameObject });
				game.showcorrectruler.Add(Child("showcorrectruler", game.transform).gameObject);
				P18_UFO_AL ufo = Get<P18_UFO_AL>(game, "ufo");
				Put(ufo, "useLocalPosition", true);
				Get<Transform>(ufo, "endPoint").localPosition = new Vector3(10f, 0f, 0f);
			})
			&& AddScene(typeof(GameManager_P201_AL), component =>
			{
				// Three dials of their own.
				GameManager_P201_AL game = (GameManager_P201_AL)component;
				game.scrolltens = Child("scrolltens", game.transform).gameObject.AddComponent<recomposerscroll_AL>();
				game.scrollones = Child("scrollones", game.transform).gameObject.AddComponent<recomposerscroll_AL>();
				game.scrolltens.manager = game.scrollones.manager = game;
			})
			&& AddScene(typeof(GameManager_P203_AL), component =>
			{
				// Four planks of their own, each carrying its answer label; the correct-answer window's eight plank labels.
				GameManager_P203_AL game = (GameManager_P203_AL)component;
				UILabel[] labels = { game.ans1label, game.ans2label, game.ans3label, game.ans4label };
				NewBridgeDrag_AL[] planks = new NewBridgeDrag_AL[4];
				for (int i = 0; i < 4; i++)
				{
					planks[i] = Child("answerchoice" + (i + 1), game.transform).gameObject.AddComponent<NewBridgeDrag_AL>();
					planks[i].manager = game;
					planks[i].childlabel = labels[i];
					labels[i].transform.SetParent(planks[i].transform, false);
				}
				game.answerchoice1 = planks[0];
				game.answerchoice2 = planks[1];
				game.answerchoice3 = planks[2];
				game.answerchoice4 = planks[3];
				for (int i = 0; i < 8; i++)
					game.showcorrectplanklabel.Add(Child("showcorrectplanklabel" + i, game.transform).gameObject.AddComponent<UILabel>());
			})
			&& AddScene(typeof(GameManager_P223_AL), component =>
			{
				// Four answer tablets, the two rows of five equation tablets (each a label that fades), the
				// animated figures and the correct-answer label.
				GameManager_P223_AL game = (GameManager_P223_AL)component;
				foreach (GameObject row in new[] { game.tablet_Parent, game.tablet_Parent1, game.tablet_Parent2 })
					for (int i = 0; i < (row == game.tablet_Parent ? 4 : 5); i++)
					{
						Transform tablet = Child("tablet" + i, row.transform);
						Transform label = Child("label", tablet);
						label.gameObject.AddComponent<UILabel>();
						label.gameObject.AddComponent<TweenAlpha>();
						label.gameObject.AddComponent<TweenScale>();
						if (row == game.tablet_Parent)
						{
							tablet.gameObject.AddComponent<UnderwaterDoor_Tablet_AL>();
							tablet.gameObject.AddComponent<Animator>();
							tablet.gameObject.AddComponent<BoxCollider2D>();
						}
					}
				Child("animator", game.mainChar.transform).gameObject.AddComponent<UnderwaterDoor_CharAnimEvents_AL>().gameObject.AddComponent<Animator>();
				Child("animator", game.monster.transform).gameObject.AddComponent<UnderwaterDoor_MonsterAnimEvents_AL>().gameObject.AddComponent<Animator>();
				Child("animator", game.treasure.transform).gameObject.AddComponent<Animator>();
				Child("animator", game.gate.transform).gameObject.AddComponent<Animator>();
				Child("label", Child("answer", game.correctAnsDisplay.animStuff_Parent)).gameObject.AddComponent<UILabel>();
			})
			&& AddScene(typeof(GameManager_P245_AL), component =>
			{
				// The answer node the arm deals (a tappable back, its label), the submission plate's and the correct
				// answer window's labels, the control panel's part.
				GameManager_P245_AL game = (GameManager_P245_AL)component;
				game.answer_Node.AddComponent<UIWidget>();
				Child("back", game.answer_Node.transform);
				Transform label = Child("label", game.answer_Node.transform);
				label.gameObject.AddComponent<Animator>();
				label.gameObject.AddComponent<UILabel>();
				game.answer_Node.AddComponent<AnswerNode_P245_AL>().gameManager = game;
				Child("label", game.submission_Object.transform).gameObject.AddComponent<UILabel>();
				Child("label", Child("answer", game.correctAnsDisplay.animStuff_Parent)).gameObject.AddComponent<UILabel>();
				Child("part", game.controlPanel_Part1.transform);
			})
			&& AddScene(typeof(GameManager_P256_AL), component => ((GameManager_P256_AL)component).AmmoCount = 5)
			&& AddScene(typeof(GameManager_P265_AL), component =>
			{
				// The pause menu waits shrunk away and the hint window hidden while the round plays.
				GameManager_P265_AL game = (GameManager_P265_AL)component;
				game.pausemenu.transform.localScale = Vector3.zero;
				game.hintwindow.SetActive(false);
			})
			&& AddScene(typeof(GameManager_P273_AL), component =>
			{
				// The four warning glows, and the counters' tap flash.
				GameManager_P273_AL game = (GameManager_P273_AL)component;
				for (int i = 0; i < 4; i++)
				{
					GameObject glow = Child("explodeglow" + i, game.transform).gameObject;
					glow.AddComponent<UI2DSprite>();
					game.explodeglow.Add(glow.AddComponent<TweenAlpha>());
				}
				foreach (UILabel counter in new[] { game.q1countlabel, game.q2countlabel, game.q3countlabel, game.q4countlabel, game.q5countlabel })
					counter.gameObject.AddComponent<TweenAlpha>();
			})
			&& AddScene(typeof(GameManager_P324_AL), component =>
			{
				// The correct-answer window's row of six letter tiles.
				GameManager_P324_AL game = (GameManager_P324_AL)component;
				List<P324_TileDragDrop> tiles = Get<List<P324_TileDragDrop>>(game, "tileSlots");
				for (int i = 0; i < 6; i++)
				{
					P324_TileDragDrop tile = Child("tileSlot" + i, game.transform).gameObject.AddComponent<P324_TileDragDrop>();
					Put(tile, "charLabel", tile.gameObject.AddComponent<UILabel>());
					tiles.Add(tile);
				}
			})
			&& AddScene(typeof(P324_Ui), component => Get<UIGrid>(component, "grid").hideInactive = true)
			&& AddScene(typeof(P325_Ui), component =>
			{
				// Six slots for the data set's values.
				List<P325_DataSlot> slots = Get<List<P325_DataSlot>>(component, "dataSlots");
				for (int i = 0; i < 6; i++)
				{
					P325_DataSlot slot = Child("dataSlot" + i, component.transform).gameObject.AddComponent<P325_DataSlot>();
					slot.gameObject.AddComponent<TweenAlpha>();
					Put(slot, "label", slot.gameObject.AddComponent<UILabel>());
					slots.Add(slot);
				}
			});

		static T Get<T>(Component owner, string name)
		{
			return (T)FindField(owner.GetType(), name).GetValue(owner);
		}

		static void Put(Component owner, string name, object value)
		{
			FindField(owner.GetType(), name).SetValue(owner, value);
		}
	}
}
