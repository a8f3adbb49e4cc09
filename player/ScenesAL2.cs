using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>What the scenes of group AL2's adaptive-learning games hold beyond the generic wiring.</summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAL2 =
			AddScene(typeof(P48_GameManager_243_AL), Beaker)
			&& AddScene(typeof(P32_GameManager_225_AL), Axes)
			&& AddScene(typeof(P23_GameManager_185_AL), component => { DishButton(component, new Vector3(-650f, -380f, 0f)); SubmitLowerRight(component); })
			&& AddScene(typeof(P24_GameManager_212_AL), component => { PressedKnob(component); SubmitLowerRight(component); })
			&& AddScene(typeof(P37_GameManager_216_AL), component =>
			{
				// The fuel, energy and time buttons, drawn side by side in the screen's lower left, are tapped to pick the knob
				// (OnClickFuelKnobButton), the slider (OnClickEnergySliderButton) and the time meter (OnClickTimeMeterButton).
				// The slider's panel holds the slider across the screen's middle, its thumb dragged along 740 units; the time
				// meter's panel its four digits (minutes' tens and ones, seconds' tens and ones) in a row across the middle,
				// each with its up button above and its down button below, drawn at a button's size and tapped to its handler.
				P37_GameManager_216_AL game = (P37_GameManager_216_AL)component;
				GameObject[] pick = { game.fuelButtonObject, game.energyButtonObject, game.timeButtonObject };
				string[] picked = { nameof(P37_GameManager_216_AL.OnClickFuelKnobButton), nameof(P37_GameManager_216_AL.OnClickEnergySliderButton), nameof(P37_GameManager_216_AL.OnClickTimeMeterButton) };
				for (int i = 0; i < pick.Length; i++)
				{
					pick[i].transform.localPosition = new Vector3(-650f + 230f * i, -380f, 0f);
					N1Need<UI2DSprite>(pick[i]).SetDimensions(200, 200);
					Tapped(pick[i], game, picked[i]);
				}
				SliderAlong(game.sliderObject.GetComponent<UISlider>(), game.sliderObjectsPanel.transform, Vector3.zero, Child("Foreground", game.sliderObject.transform), -370f, 740, game.sliderThumbObject.transform);
				GameObject[] digits = { game.minute10ValueLabelObject, game.minute1ValueLabelObject, game.second10ValueLabelObject, game.second1ValueLabelObject };
				GameObject[] ups = { game.minute10UpButtonObject, game.minute1UpButtonObject, game.second10UpButtonObject, game.second1UpButtonObject };
				GameObject[] downs = { game.minute10DownButtonObject, game.minute1DownButtonObject, game.second10DownButtonObject, game.second1DownButtonObject };
				string[] units = { "Minute10", "Minute1", "Second10", "Second1" };
				for (int i = 0; i < digits.Length; i++)
				{
					float x = i < 2 ? -450f + 150f * i : 150f + 150f * (i - 2);
					digits[i].transform.SetParent(game.timeObjectsPanel.transform, false);
					digits[i].transform.localPosition = new Vector3(x, 0f, 0f);
					ups[i].transform.SetParent(game.timeObjectsPanel.transform, false);
					downs[i].transform.SetParent(game.timeObjectsPanel.transform, false);
					TappedAt(ups[i], new Vector3(x, 150f, 0f), game, "OnClickAdd" + units[i] + "Button");
					TappedAt(downs[i], new Vector3(x, -150f, 0f), game, "OnClickMinus" + units[i] + "Button");
					ups[i].GetComponent<UIWidget>().SetDimensions(120, 120);
					downs[i].GetComponent<UIWidget>().SetDimensions(120, 120);
				}
				PressedKnob(game);
				SubmitLowerRight(game);
			})
			// A six by six grid of 100-unit squares and the correct-answer panel's; the suspects' taps go to the game, each
			// question's suspects (two to five) in their graph's panel, which the code shows, in a column left of the grid, each
			// drawn at a button's size and taking NGUI's click on its collider; submit in the lower right.
			&& AddScene(typeof(P25_GameManager_302_AL), component =>
			{
				Grid(6, 6)(component);
				AnswerGrid(component);
				Suspects(component);
				for (int count = 2; count <= 5; count++)
				{
					P25_ButtonScript_302[] suspects = Get<P25_ButtonScript_302[]>(component, "suspect" + count + "ButtonScriptArray");
					for (int i = 0; i < count; i++)
					{
						suspects[i].transform.SetParent(Get<GameObject>(component, "suspectGraphParent" + count).transform, false);
						suspects[i].transform.localPosition = new Vector3(-700f, 320f - 160f * i, 0f);
						N1Need<UI2DSprite>(suspects[i].gameObject).SetDimensions(240, 120);
						N1Need<BoxCollider2D>(suspects[i].gameObject);
					}
				}
				SubmitLowerRight(component);
			})
			// A six by six grid of 100-unit squares and the correct-answer panel's; submit in the lower right. The suspect's details
			// hold the left and right arrows, drawn side by side left of the grid at a button's size and tapped to show the
			// previous and the next suspect.
			&& AddScene(typeof(P57_GameManager_274_AL), component =>
			{
				Grid(6, 6)(component);
				AnswerGrid(component);
				SubmitLowerRight(component);
				string[] arrows = { nameof(P57_GameManager_274_AL.OnClickLeftSuspectButton), nameof(P57_GameManager_274_AL.OnClickRightSuspectButton) };
				for (int i = 0; i < arrows.Length; i++)
				{
					GameObject arrow = Child(arrows[i].Replace("OnClick", ""), Get<GameObject>(component, "screenDetailParent").transform).gameObject;
					arrow.transform.localPosition = new Vector3(-850f + 200f * i, 100f, 0f);
					N1Need<UI2DSprite>(arrow).SetDimensions(160, 160);
					Tapped(arrow, (MonoBehaviour)component, arrows[i]);
				}
			})
			// A serialized text the scene leaves blank is empty, not null (P237's options and slots keep no unit); each
			// option's sprite is the piece a slot's trigger meets (ToyPiece), and its release goes to the scene's game, as in the normal mode's scene.
			&& AddScene(typeof(P44_OptionScript_231_AL), component =>
			{
				P44_OptionScript_231_AL option = (P44_OptionScript_231_AL)component;
				BlankTexts(option);
				ToyPiece(option.optionSpriteObject);
				option.is231 = option.gameManager231AL != null;
				option.is237 = option.gameManager237AL != null;
			})
			&& AddScene(typeof(P44_QuestionSlotScript_231_AL), slot => { BlankTexts(slot); SlotCollider(slot); })
			// Submit drawn in the lower right and tapped.
			// The shapes stand in two rows, three and two (the places the code deals them to, their rows' heights the claw's),
			// the slots the claw puts them in a row above; each shape is its own main parent (moved to its place, its collider
			// turned on and off), tapped to OnClickOptionObject with itself.
			&& AddScene(typeof(P61_GameManager_297_AL), component =>
			{
				P61_GameManager_297_AL game = (P61_GameManager_297_AL)component;
				for (int i = 0; i < game.optionObjectArray.Length; i++)
				{
					GameObject option = game.optionObjectArray[i];
					option.transform.localPosition = i < 3 ? new Vector3((i - 1) * 300f, 0f, 0f) : new Vector3((i - 3.5f) * 300f, -250f, 0f);
					game.slotObjectArray[i].transform.localPosition = new Vector3((i - 2) * 300f, 300f, 0f);
					InPlace(option.GetComponent<P61_OptionScript_297_AL>(), "mainParent", option);
					Need(option, typeof(BoxCollider2D), typeof(UIButton));
					EventDelegate pick = new EventDelegate(game, nameof(P61_GameManager_297_AL.OnClickOptionObject));
					pick.parameters[0].value = option;
					option.GetComponent<UIButton>().onClick.Add(pick);
				}
				game.optionSecondRowYPoint.transform.localPosition = new Vector3(0f, -250f, 0f);
				game.slotFirstRowYPoint.transform.localPosition = game.slotSecondRowYPoint.transform.localPosition = new Vector3(0f, 300f, 0f);
				SubmitLowerRight(game);
			})
			// The gifts a user picks stand in a row (the places the code deals them to), each tapped to its OnClickedOption.
			// The options in a row across the middle; the two gift boxes above them, each with its button (shown with its box)
			// drawn at a button's size on the collider the code turns on and off, tapped to take its gift back out.
			&& AddScene(typeof(P26_GameManager_194_AL), component =>
			{
				P26_GameManager_194_AL game = (P26_GameManager_194_AL)component;
				OptionsInRow(game.optionObjectArray.Select(option => option.GetComponent<P26_OptionScript_194_AL>()), nameof(P26_OptionScript_194_AL.OnClickedOption));
				for (int i = 0; i < 2; i++)
				{
					game.chosenGiftParentArray[i].transform.localPosition = new Vector3(-200f + 400f * i, 320f, 0f);
					game.chosenGiftButtonArray[i].transform.SetParent(game.chosenGiftParentArray[i].transform, false);
					TappedAt(game.chosenGiftButtonArray[i], Vector3.zero, game, i == 0 ? nameof(P26_GameManager_194_AL.OnClickChosenOption1) : nameof(P26_GameManager_194_AL.OnClickChosenOption2));
				}
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(P44_GameManager_231_AL), ToyFactorySubmit)
			&& AddScene(typeof(P44_GameManager_237_AL), ToyFactorySubmit)
			&& AddScene(typeof(P335_BoxPlotController), plot =>
			{
				// The five pips of the box plot, minimum to maximum: each drawn lit while it can be taken and dimmed while locked, a
				// square as wide as a place of the plot, so its collider spans its own place and no neighbour's; its number shows
				// in its bubble, which it scales to nothing until it is picked up.
				int spacing = ((P335_BoxPlotController)plot).spacing;
				for (int type = 1; type <= 5; type++)
				{
					P335_BoxPlotPip pip = (P335_BoxPlotPip)Create(typeof(P335_BoxPlotPip), "Pip" + type, plot.transform, new List<Component>());
					pip.type = (P335_BoxPlotPip.P335_PipType)type;
					foreach (GameObject look in new[] { pip.onPip, pip.offPip })
					{
						UISprite sprite = look.AddComponent<UISprite>();
						sprite.width = sprite.height = spacing;
					}
					pip.label.transform.SetParent(pip.bubble.transform, false);
					((P335_BoxPlotController)plot).pips.Add(pip);
				}
			})
			// The grid of the question's nine numbers, each on a label of its own (the shuffle puts them in order and back), in a
			// row above the plot, centred, a hundred apart, all on the screen.
			&& AddScene(typeof(P335_Ui), ui =>
			{
				UIGrid grid = Get<UIGrid>(ui, "grid");
				grid.cellWidth = 100f;
				grid.pivot = UIWidget.Pivot.Center;
				grid.transform.localPosition = new Vector3(0f, 300f, 0f);
				foreach (Transform number in Places(grid.transform, "Number", 9))
					number.gameObject.AddComponent<UILabel>();
				// Its shuffle, reset and submit buttons stand in a row under the plot, each drawn as NGUI draws a new widget, none
				// over a pip.
				string[] buttons = { "shuffleButton", "resetButton", "submitButton" };
				for (int i = 0; i < buttons.Length; i++)
				{
					UIButton button = Get<UIButton>(ui, buttons[i]);
					button.transform.localPosition = new Vector3(-200f + 200f * i, -300f, 0f);
					button.gameObject.AddComponent<UISprite>();
				}
			})
			&& AddScene(typeof(GameManager_P335_AL), game =>
			{
				// The correct-answer window's grid holds five rows (minimum to maximum), each with its value label.
				UIGrid grid = (UIGrid)FindField(typeof(GameManager_P335_AL), "grid").GetValue(game);
				FindField(typeof(GameManager_P335_AL), "labels").SetValue(game, Places(grid.transform, "Row", 5).Select(row => Child("Label", row).gameObject.AddComponent<UILabel>()).ToArray());
			})
			&& AddScene(typeof(P331_Ui), ui =>
			{
				// The two number scrollers, the second (for a question with two inequalities) below the first, each ten numbers
				// either side of zero. A scroller's numbers line up in the grid in its scroll view, which centres the chosen one
				// (NGUI's UICenterOnChild stands on the grid whose children it centres); above the row stand its question and the
				// button that turns its arrow, drawn with the arrow on it (its TweenScale turns it left for "<", right for ">").
				// The scroll view's panel clips the row to five numbers about the scroller's centre (the clip stays put as the
				// numbers are dragged, so the number nearest the centre is the one centred on release); the scroller, which
				// holds the drag view and the scroll sounds that take NGUI's press and drag, carries the box over that
				// window, its drag view moving the child scroll view (NGUI's field, as its inspector sets it). Its node
				// template is an asset, out of play.
				P331_NumberScroller[] scrollers = new P331_NumberScroller[2];
				for (int i = 0; i < 2; i++)
				{
					scrollers[i] = (P331_NumberScroller)Create(typeof(P331_NumberScroller), "NumberScroller" + i, ui.transform, new List<Component>());
					FindField(typeof(P331_NumberScroller), "rangeFromZero").SetValue(scrollers[i], 10);
					scrollers[i].transform.localPosition = new Vector3(0f, 180f - 360f * i, 0f);
					GameObject grid = Child("grid", scrollers[i].GetComponentInChildren<UIScrollView>(true).transform).gameObject;
					foreach (System.Type part in new[] { typeof(UICenterOnChild), typeof(UIGrid) })
					{
						Object.DestroyImmediate(scrollers[i].GetComponent(part));
						grid.AddComponent(part);
					}
					UIScrollView scrollView = scrollers[i].GetComponentInChildren<UIScrollView>(true);
					scrollView.panel.clipping = UIDrawCall.Clipping.SoftClip;
					scrollView.panel.baseClipRegion = new Vector4(0f, 0f, 1000f, 100f);
					scrollers[i].GetComponent<UIDragScrollView>().scrollView = scrollView;
					scrollers[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(1000f, 100f, 0f);
					KeptAsPrefab(scrollers[i], Get<P331_NumberNode>(scrollers[i], "nodePrefab").gameObject);
					Get<UILabel>(scrollers[i], "questionLabel").transform.localPosition = new Vector3(-100f, 110f, 0f);
					UIButton arrowToggler = Get<UIButton>(scrollers[i], "arrowToggler");
					arrowToggler.transform.localPosition = new Vector3(100f, 110f, 0f);
					arrowToggler.gameObject.AddComponent<UISprite>();
					TweenScale arrow = Get<TweenScale>(scrollers[i], "arrowToggleTween");
					arrow.transform.SetParent(arrowToggler.transform, false);
					arrow.gameObject.AddComponent<UISprite>();
					(arrow.from, arrow.to) = (new Vector3(-1f, 1f, 1f), Vector3.one);
				}
				FindField(typeof(P331_Ui), "numberScrollers").SetValue(ui, scrollers);
				// The submit button stands below both scrollers, drawn as NGUI draws a new widget.
				UIButton submit = Get<UIButton>(ui, "submitButton");
				submit.transform.localPosition = new Vector3(0f, -400f, 0f);
				submit.gameObject.AddComponent<UISprite>();
			})
			// The stage's intro (for one question or two) lets the scrollers and submit be used at its end.
			&& AddScene(typeof(P331_StageAnimator), stage => stage.GetComponent<Animator>().runtimeAnimatorController = Triggered("P331_Stage",
				new AnimationClip("IntroOne", 1f, At(1f, "ReachIntroEnd")), new AnimationClip("IntroTwo", 1f, At(1f, "ReachIntroEnd"))))
			&& AddScene(typeof(GameManager_P331_AL), game =>
			{
				// The correct-answer window's device for a question with one inequality and its two, one above the other, for a
				// question with two: in the window's panel, hidden and sliding with it; each shows its inequality above its
				// arrow and number.
				P331_CorrectAnswerDisplayDevice[] two = new[] { 0, 1 }
					.Select(i => (P331_CorrectAnswerDisplayDevice)Create(typeof(P331_CorrectAnswerDisplayDevice), "Device" + i, game.transform, new List<Component>())).ToArray();
				FindField(typeof(GameManager_P331_AL), "twoDevices").SetValue(game, two);
				P331_CorrectAnswerDisplayDevice one = Get<P331_CorrectAnswerDisplayDevice>(game, "oneDevice");
				InAnswerWindow(Get<CorrectAnswerDisplay>(game, "correctAnswerUI"), two.Append(one).Select(device => device.gameObject).ToArray());
				for (int i = 0; i < two.Length; i++)
					two[i].transform.localPosition = new Vector3(0f, 150f - 300f * i, 0f);
				foreach (P331_CorrectAnswerDisplayDevice device in two.Append(one))
				{
					device.questionLabel.transform.localPosition = new Vector3(0f, 60f, 0f);
					device.rightArrow.transform.localPosition = device.leftArrow.transform.localPosition = new Vector3(-60f, -60f, 0f);
					device.correctNumberLabel.transform.localPosition = new Vector3(60f, -60f, 0f);
				}
			})
			&& AddScene(typeof(P22_GameManager_343_AL), game =>
			{
				// In P343's scene the cards hand their taps to the adaptive-learning game. Each card is its own main parent,
				// which the code moves to the card's place (the places it reads from the cards, in a row below the screen's
				// middle, 300 apart), and is tapped on its collider to its OnClickOption.
				P22_OptionScript_343[] cards = ((P22_GameManager_343_AL)game).optionObjectArray.Select(option => option.GetComponent<P22_OptionScript_343>()).ToArray();
				foreach (P22_OptionScript_343 card in cards)
				{
					card.isAL = true;
					InPlace(card, "optionMainParent", card.gameObject);
				}
				OptionsInRow(cards, nameof(P22_OptionScript_343.OnClickOption), -150f, card => card.optionColliderObject);
			})
			&& AddScene(typeof(P22_OptionScript_343), option =>
			{
				// The groups of one to ten objects, each object animated.
				for (int count = 1; count <= 10; count++)
				{
					Transform group = Child("Objects" + count, option.transform);
					for (int i = 0; i < count; i++)
						Child("Object" + i, group).gameObject.AddComponent<Animator>();
					((P22_OptionScript_343)option).optionObjectValueList.Add(group.gameObject);
				}
			})
			&& AddScene(typeof(P330_Ui), ui =>
			{
				// The shapes by the index P330_Ui.Awake files them under: three rectangles-minus-triangles share one key.
				System.Type[] kinds = { typeof(P330_RightTriangle), typeof(P330_IsoscelesTriangle), typeof(P330_IrregularTriangle), typeof(P330_Parallelogram),
					typeof(P330_Trapezium), typeof(P330_Kites), typeof(P330_Pentagon), typeof(P330_Hexagon), typeof(P330_TriangleMinusTriangle),
					typeof(P330_TriangleMinusTriangle), typeof(P330_TriangleMinusTriangle), typeof(P330_RectangleMinusTriangle),
					typeof(P330_RectangleMinusRectangle), typeof(P330_RectangleMinusRectangle) };
				P330_Shape[] shapes = new P330_Shape[kinds.Length];
				for (int i = 0; i < kinds.Length; i++)
				{
					shapes[i] = (P330_Shape)Create(kinds[i], kinds[i].Name + i, ui.transform, new List<Component>());
					// Up to four measurement labels a shape shows.
					FindField(typeof(P330_Shape), "labels").SetValue(shapes[i], Places(shapes[i].transform, "Label", 4).Select(label => label.gameObject.AddComponent<UILabel>()).ToArray());
				}
				FindField(typeof(P330_Ui), "shapes").SetValue(ui, shapes);
				// The valve, turned by NGUI's drag round it, stands at the lower left; the submit lever, pulled down by NGUI's drag,
				// at the lower right, drawn 200 by 300 on a collider that size.
				WheelDrawn(Get<P330_Valve>(ui, "valveController").gameObject, new Vector3(-600f, -250f, 0f));
				GameObject lever = Get<P330_SubmitButton>(ui, "submitButton").gameObject;
				lever.transform.localPosition = new Vector3(650f, -250f, 0f);
				lever.GetComponent<UIWidget>().SetDimensions(200, 300);
				lever.AddComponent<BoxCollider>();
			})
			&& AddScene(typeof(P334_GameBlock), block =>
			{
				// A block pooled from its template shows its value on a label over its sprite.
				foreach (string part in new[] { "label", "block", "redHighlight", "tScale" })
				{
					System.Reflection.FieldInfo field = FindField(typeof(P334_GameBlock), part);
					if (IsNull(field.GetValue(block)))
						field.SetValue(block, Child(part, block.transform).gameObject.AddComponent(field.FieldType));
				}
				// Its colors, no two blocks in a row alike (SetData draws until the color differs from the last one's).
				((P334_GameBlock)block).possibleColors = new[] { Color.red, Color.green, Color.blue, Color.yellow };
			})
			// The Intro (as long as PrepareUI waits on it) grows the initial blocks in and at its end starts the falling.
			&& AddScene(typeof(P334_Ui), ui => ui.GetComponent<Animator>().runtimeAnimatorController = Triggered("P334_Stage",
				new AnimationClip("Intro", 3f, At(1f, "ShowInitialBlocks"), At(3f, "StartGame"))))
			// The board's four columns the blocks stack in, side by side in the lanes the falling block moves along in the game
			// area (200 units apart, its rows from 109 to 1117 up), under the pad: the lanes centred, the rows on the screen.
			&& AddScene(typeof(P334_GameBoard), board =>
			{
				Transform area = Get<Transform>(board, "gameArea");
				area.localPosition = new Vector3(-300f, -600f, 0f);
				((P334_GameBoard)board).columns = Places(board.transform, "Column", 4);
				for (int i = 0; i < 4; i++)
					((P334_GameBoard)board).columns[i].localPosition = area.localPosition + new Vector3(200f * i, 0f, 0f);
			})
			// The pad a block is flung on (its code reads the touch itself) takes a press on a box over the board: its four
			// columns (200 units each) wide, the screen high; not on the bare colliders its code's lookups would give it.
			&& LeaveOut(typeof(P334_Controller), typeof(Collider))
			&& LeaveOut(typeof(P334_Controller), typeof(Collider2D))
			&& AddScene(typeof(P334_Controller), controller => controller.gameObject.AddComponent<BoxCollider>().size = new Vector3(800f, 1080f, 0f))
			&& AddScene(typeof(P334_CorrectAnswer), window =>
			{
				// The correct-answer window's four columns, each a grid of up to eight blocks, side by side 200 units apart as
				// the board's columns stand; each stacks the blocks it shows one above another (the board's 112-unit rows), the
				// first on top, the stack standing on a base that keeps a full column on the screen.
				List<UIGrid> grids = Places(window.transform, "Column", 4).Select(column => column.gameObject.AddComponent<UIGrid>()).ToList();
				for (int i = 0; i < 4; i++)
				{
					grids[i].transform.localPosition = new Vector3(-300f + 200f * i, -392f, 0f);
					grids[i].arrangement = UIGrid.Arrangement.Vertical;
					grids[i].cellHeight = 112f;
					grids[i].pivot = UIWidget.Pivot.Bottom;
					grids[i].hideInactive = true;
				}
				FindField(typeof(P334_CorrectAnswer), "columnGrids").SetValue(window, grids);
				FindField(typeof(P334_CorrectAnswer), "columnBlocks").SetValue(window, grids.Select(grid => new p334_CorrectAnswerColumn { blocks = Places(grid.transform, "Block", 8).Select(block => block.gameObject).ToList() }).ToList());
			})
			// The blocks the correct-answer window shows stand in its panel, hidden with it.
			&& AddScene(typeof(GameManager_P334_AL), game => InAnswerWindow(Get<CorrectAnswerDisplay>(game, "correctAnswerUI"), Get<P334_CorrectAnswer>(game, "correctAnswerData").gameObject))
			&& AddScene(typeof(P02_OptionScript_107_AL), component =>
			{
				// A tile of planet 107: the slots of its layouts and the tile (mainParent) tapped to its OnClickOption
				// (PlateTile), and the flag of the game it reports to.
				P02_OptionScript_107_AL option = (P02_OptionScript_107_AL)component;
				PlateTile(option, option.mainParent, nameof(P02_OptionScript_107_AL.OnClickOption), option.initialPosition3, option.initialPosition4,
					option.initialPosition5, option.initialPosition6);
				option.is107 = option.gameManager107AL != null;
			})
			// Submit drawn in the lower right and tapped.
			&& AddScene(typeof(P02_GameManager_107_AL), game => SubmitLowerRight(game))
			// P157's card sizes, as in its normal-mode scene; the places each layout's cards (two to six) fly to stand in a
			// row below the screen's middle, 300 apart, and each card is tapped to its OnClickCard.
			&& AddScene(typeof(P02_GameManager_157_AL), game =>
			{
				N2CardSizes(game);
				P02_GameManager_157_AL rocket = (P02_GameManager_157_AL)game;
				foreach (GameObject[] places in new[] { rocket.card2PositionArray, rocket.card3PositionArray, rocket.card4PositionArray, rocket.card5PositionArray, rocket.card6PositionArray })
					for (int i = 0; i < places.Length; i++)
						places[i].transform.localPosition = new Vector3((i - (places.Length - 1) / 2f) * 300f, -150f, 0f);
				foreach (GameObject card in rocket.cardObjectArray)
					Tapped(card, card.GetComponent<P02_NumberCardScript_AL>(), nameof(P02_NumberCardScript_AL.OnClickCard));
				// The five rockets of each difficulty a question picks from, with their flames and particles.
				foreach (System.Reflection.FieldInfo field in typeof(P02_GameManager_157_AL).GetFields())
					if (System.Text.RegularExpressions.Regex.IsMatch(field.Name, @"^diff\dShip\w*ObjectArray$"))
						foreach (Transform ship in Places(game.transform, field.Name, 5))
						{
							if (field.Name.Contains("Particle"))
								ship.gameObject.AddComponent<ParticleSystem>();
							((List<GameObject>)field.GetValue(game)).Add(ship.gameObject);
						}
				SubmitLowerRight(game);
			})
			// A number card of planet 157 reports its taps to the game.
			&& AddScene(typeof(P02_NumberCardScript_AL), card => ((P02_NumberCardScript_AL)card).is157 = ((P02_NumberCardScript_AL)card).gameManager157AL != null)
			&& AddScene(typeof(P01_GameManager_112_AL), component =>
			{
				// The belt's sushi of each shape (tagged "One", dragged by NGUI's UIDragObject) report to the game when they
				// touch the bowl ("Player"), coming out around the game's sushi point (SushiPoint); the sushi served in the bowl
				// are tagged "Two". The pause panel waits folded away: while it is open the code keeps the sushi's colliders off.
				P01_GameManager_112_AL game = (P01_GameManager_112_AL)component;
				game.pauseMenuPanel.transform.localScale = Vector3.zero;
				Child("Bowl", game.sushiBowlParentObject.transform).gameObject.AddComponent<BoxCollider2D>().gameObject.tag = "Player";
				foreach (System.ValueTuple<GameObject[], GameObject[], P01_SushiScript_112_AL.ShapeType> shape in new[] {
					(game.sushiTriangleObjectArray, game.servedSushiTriangleArray, P01_SushiScript_112_AL.ShapeType.TRIANGLE),
					(game.sushiQuadObjectArray, game.servedSushiQuadArray, P01_SushiScript_112_AL.ShapeType.QUADRILATERAL),
					(game.sushiPentagonObjectArray, game.servedSushiPentagonArray, P01_SushiScript_112_AL.ShapeType.PENTAGON),
					(game.sushiHexagonObjectArray, game.servedSushiHexagonArray, P01_SushiScript_112_AL.ShapeType.HEXAGON) })
				{
					foreach (GameObject sushi in shape.Item1)
					{
						P01_SushiScript_112_AL script = sushi.GetComponent<P01_SushiScript_112_AL>();
						SushiPoint(game, script);
						script.currentShapeType = shape.Item3;
						script.is112AL = true;
						script.gameManager112AL = game;
						sushi.tag = "One";
						sushi.AddComponent<UIDragObject>();
					}
					foreach (GameObject served in shape.Item2)
						served.tag = "Two";
				}
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(GameManager_P7_New_AL), component =>
			{
				// As P7's normal-mode scene: the robot's five stops, the platform's stop on each of its three ways, a gear of each
				// comparison on the machine.
				GameManager_P7_New_AL game = (GameManager_P7_New_AL)component;
				FindField(typeof(P7_Robot), "movePointArray").SetValue(Get<P7_Robot>(game, "mainCharacter"), Places(game.transform, "RobotStop", 5));
				foreach (string way in new[] { "Top", "Middle", "Bottom" })
					FindField(typeof(P7_MovingPlatform), "movePointArrayFor" + way).SetValue(Get<P7_MovingPlatform>(game, "movingPlatform"),
						new[] { new P7_MovingPlatform.MovePointData(Child("PlatformStop" + way, game.transform), 0.5f) });
				P7_Gear_AL.GearType[] types = { P7_Gear_AL.GearType.MORE_THAN, P7_Gear_AL.GearType.EQUAL_TO, P7_Gear_AL.GearType.LESS_THAN };
				P7_Gear_AL[] gears = new P7_Gear_AL[types.Length];
				GameObject[] parts = P7Machine(game, gears.Length);
				for (int i = 0; i < gears.Length; i++)
				{
					gears[i] = parts[i].AddComponent<P7_Gear_AL>();
					FindField(typeof(P7_Gear_AL), "selectedGearType").SetValue(gears[i], types[i]);
					// Its spark, symbol label and press tween.
					Wire(gears[i], 1, new List<Component>());
				}
				FindField(typeof(GameManager_P7_New_AL), "gears").SetValue(game, gears);
			})
			&& AddScene(typeof(P12_GameManager_165_AL), component =>
			{
				P12_GameManager_165_AL game = (P12_GameManager_165_AL)component;
				// A farm cell is its own sprite with its collider, which a shape dragged over it touches.
				GameObject farmCell = game.farmGridPrefab;
				farmCell.AddComponent<UI2DSprite>();
				farmCell.AddComponent<BoxCollider2D>();
				farmCell.GetComponent<P12_GridScript>().gridParent = farmCell;
				// The correct-answer farms hold six by six and eight by eight cells, each a sprite with its collider and plant.
				foreach (System.ValueTuple<GameObject, int> farm in new[] { (game.answer6X6Parent, 36), (game.answer8X8Parent, 64) })
					foreach (Transform cell in Places(farm.Item1.transform, "Cell", farm.Item2))
					{
						cell.gameObject.AddComponent<UI2DSprite>();
						cell.gameObject.AddComponent<BoxCollider2D>();
						P12_GridScript grid = cell.gameObject.AddComponent<P12_GridScript>();
						grid.gridParent = cell.gameObject;
						grid.plantSpriteObject = Child("Plant", cell).gameObject.AddComponent<UI2DSprite>();
					}
				FarmShapes(game);
				FarmChoices(game);
			})
			// A shape button of planet 165 reports its presses to the adaptive-learning game.
			&& AddScene(typeof(P12_OptionButtonScript), button => ((P12_OptionButtonScript)button).isAL = ((P12_OptionButtonScript)button).gameManager165AL != null)
			&& AddScene(typeof(P22_GameManager_195_AL), component =>
			{
				// The board's twelve cells (tagged "Five") and the pieces (tagged "Three"), each piece of the shape its
				// name's letter gives; all report to the adaptive-learning game, on the board as in the normal mode's scene.
				// The pieces wait hidden, as the code leaves them parked (ResetOutOfScreenPositionAndTurnOff), until a round
				// puts its own on the screen. The pause panel waits folded away: while it is open the code keeps the pieces'
				// colliders off.
				P22_GameManager_195_AL game = (P22_GameManager_195_AL)component;
				game.pauseGamePanel.transform.localScale = Vector3.zero;
				foreach (GameObject cell in game.gridArray)
				{
					cell.tag = "Five";
					TetraPuzzleGridScript grid = cell.GetComponent<TetraPuzzleGridScript>();
					grid.isAL = true;
					grid.gameManager195AL = game;
				}
				foreach (System.Reflection.FieldInfo field in typeof(P22_GameManager_195_AL).GetFields())
				{
					System.Text.RegularExpressions.Match shape = System.Text.RegularExpressions.Regex.Match(field.Name, "^puzzle([A-Z])Object\\d*$");
					if (!shape.Success)
						continue;
					GameObject piece = (GameObject)field.GetValue(game);
					piece.tag = "Three";
					piece.SetActive(false);
					TetraPuzzlePiecesScript script = piece.GetComponent<TetraPuzzlePiecesScript>();
					if (script == null)
						Wire(script = piece.AddComponent<TetraPuzzlePiecesScript>(), 1, new List<Component>());
					script.currentPuzzleType = (TetraPuzzlePiecesScript.PuzzleType)System.Enum.Parse(typeof(TetraPuzzlePiecesScript.PuzzleType), shape.Groups[1].Value);
					script.isAL = true;
					script.gameManager195AL = game;
				}
				TetraBoard(game.gridArray, game.GetComponentsInChildren<TetraPuzzlePiecesScript>(true));
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(P337_Ui), ui =>
			{
				// Five rows of ice, one for each step a question takes and the last block, one below another, 100 units apart.
				FindField(typeof(P337_Ui), "iceRows").SetValue(ui, Enumerable.Range(0, 5).Select(i =>
				{
					Component row = Create(typeof(P337_IceBlockRow), "IceRow" + i, ui.transform, new List<Component>());
					row.transform.localPosition = new Vector3(0f, 200f - 100f * i, 0f);
					return (P337_IceBlockRow)row;
				}).ToArray());
			})
			// The row's ice block template (an asset, out of the scene) carries the collider the highlighter touches and a press
			// meets: a square of the highlighter's step (76 units), the row's cell, in which the row centres its blocks.
			&& AddScene(typeof(P337_IceBlockRow), row =>
			{
				GameObject block = Get<P337_IceBlock>(row, "iceBlockPrefab").gameObject;
				block.AddComponent<BoxCollider>().size = new Vector3(76f, 76f, 0f);
				KeptAsPrefab(row, block);
				UIGrid grid = row.GetComponent<UIGrid>();
				grid.cellWidth = 76f;
				grid.pivot = UIWidget.Pivot.Center;
				grid.hideInactive = true;
			})
			&& AddScene(typeof(P337_Highlighter), highlighter =>
			{
				// Hidden until a block is pressed; its own HighlightCollider (the first its code finds) gathers the blocks its box
				// covers. It stands on the pressed block and grows to the right over the blocks dragged across, as its width
				// counts them (76 units for each block after the first): its place is its left edge.
				highlighter.gameObject.SetActive(false);
				highlighter.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
				Child("Collider", highlighter.transform).gameObject.AddComponent<P337_HighlightCollider>();
				((P337_Highlighter)highlighter).lastSelection = new List<P337_IceBlock>();
				// The four solution buttons side by side in a row below the rows of ice, scaled to nothing until the highlighter
				// shows them; each a button the size of its label that answers with the value it shows.
				Transform choices = Get<TweenScale>(highlighter, "solutionChoiceTweenScale").transform;
				choices.SetParent(highlighter.transform.parent, false);
				choices.localPosition = new Vector3(0f, -360f, 0f);
				choices.localScale = Vector3.zero;
				P337_Ui ui = highlighter.transform.parent.GetComponent<P337_Ui>();
				FindField(typeof(P337_Highlighter), "solutionButtons").SetValue(highlighter, Enumerable.Range(0, 4).Select(i =>
				{
					P337_SolutionButton button = (P337_SolutionButton)Create(typeof(P337_SolutionButton), "Solution" + i, choices, new List<Component>());
					button.transform.localPosition = new Vector3(-225f + 150f * i, 0f, 0f);
					EventDelegate pick = new EventDelegate(ui, nameof(P337_Ui.OnPressSolutionAnswer));
					pick.parameters[0].obj = button;
					pick.parameters[0].field = nameof(P337_SolutionButton.character);
					button.gameObject.AddComponent<BoxCollider>().size = Drawn;
					button.gameObject.AddComponent<UIButton>().onClick.Add(pick);
					return button;
				}).ToArray());
			})
			&& AddScene(typeof(GameManager_P337_AL), game =>
			{
				// The correct-answer window's twelve labels under the ice blocks, a row of the blocks' 76-unit cells centred
				// (label k at x -418 + 76k, where PrepareAnswer puts the window's highlighter on the step's first block); its
				// highlighter grows to the right from there over the blocks its width counts after the first: its place is its
				// left edge. The step worked out (its answerEquationLabel) stands below the row, clear of the labels and the
				// highlighter. All stand in the window's panel, hidden with it.
				Transform[] labels = Places(game.transform, "IceBlockLabel", 12);
				for (int k = 0; k < labels.Length; k++)
					labels[k].localPosition = new Vector3(-418f + 76f * k, 0f, 0f);
				FindField(typeof(GameManager_P337_AL), "iceBlockLabels").SetValue(game, labels.Select(label => label.gameObject.AddComponent<UILabel>()).ToArray());
				Transform highlighter = Get<Transform>(game, "highlighter");
				highlighter.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
				Transform answer = Get<UILabel>(game, "answerEquationLabel").transform;
				answer.localPosition = new Vector3(0f, -150f, 0f);
				InAnswerWindow(Get<CorrectAnswerDisplay>(game, "correctAnswerUI"), labels.Select(label => label.gameObject).Append(highlighter.gameObject).Append(answer.gameObject).ToArray());
			})
			// The stage's intro opens the first row at its end; a shot builds the next row at its shooting point; the win
			// explodes the treasure and ends the question right, the game over ends it wrong.
			&& AddScene(typeof(P337_StageAnimator), stage => stage.GetComponent<Animator>().runtimeAnimatorController = Triggered("P337_Stage",
				new AnimationClip("Intro", 1f, At(1f, "ReachIntroEnd")), new AnimationClip("Shoot", 1f, At(0.5f, "ReachShootingPoint")),
				new AnimationClip("Correct", 1f, At(0.5f, "ReachTreasureExplodePoint"), At(1f, "ReachCorrectEnd")), new AnimationClip("GameOver", 1f, At(1f, "ReachGameOverPoint"))))
			// The treasures the ice hides (blank art).
			&& AddScene(typeof(P337_TreasureBlock), treasure => FindField(typeof(P337_TreasureBlock), "treasureSprites").SetValue(treasure, new[] { new Sprite(), new Sprite(), new Sprite() }))
			&& AddScene(typeof(P04_GemScript_250_AL), gem =>
			{
				// Each cut of a gem is a separated gem the cut shows.
				foreach (System.Reflection.FieldInfo field in typeof(P04_GemScript_250_AL).GetFields())
					if (field.Name.EndsWith("CutParent") && field.GetValue(gem) is GameObject cut && cut.GetComponent<P04_SeperatedGemScript_250_AL>() == null)
						Wire(cut.AddComponent<P04_SeperatedGemScript_250_AL>(), 1, new List<Component>());
			})
			// The rocket back at its idle gives the instruction, which lets the wheel turn; the wheel stands below the rocket.
			&& AddScene(typeof(P327_Ui), ui =>
			{
				((Animator)FindField(typeof(P327_Ui), "rocket").GetValue(ui)).runtimeAnimatorController = new RuntimeAnimatorController { name = "P327_Rocket" }
					.State(new AnimationClip("Start", 1f)).State(new AnimationClip("Idle", 1f, At(1f, "OnPlayInstruction"))).Transition(null, "Idle", "Idle");
				WheelDrawn(Get<P327_Knob>(ui, "wheel").gameObject, new Vector3(0f, -300f, 0f));
			})
			// A data disc is NGUI's drag-and-drop item, which moves itself on NGUI's drag.
			&& LeaveOut(typeof(P328_DataDiscDragDrop), typeof(UIDragObject))
			&& AddScene(typeof(P328_Ui), ui =>
			{
				// The table's intro shows the data discs and at its end lets them be dragged.
				Get<Animator>(ui, "anim").runtimeAnimatorController = Triggered("P328_Table", new AnimationClip("Intro", 1f, At(0.5f, "ShowDataDisc"), At(1f, "IntroEnd")));
				// The disc cloned at each of its eight spawns (an asset, out of the scene) takes a press on NGUI's box over it;
				// the spawns stand in a row below the table, the three slots of the rule (y = _ _ _) in a row above it, each
				// drawn with its box a disc is dropped on, all 200 units apart, and holding the disc slotted in it in front of
				// that box (its reparent target, nearer the camera), where a press meets the disc; the table at their left shows
				// five red values and their blue ones, a row each.
				GameObject disc = Get<P328_DataDiscDragDrop>(ui, "dataDiscPrefab").gameObject;
				disc.AddComponent<BoxCollider>();
				KeptAsPrefab(ui, disc);
				Transform[] spawns = Places(ui.transform, "DataDiscSpawn", 8);
				for (int i = 0; i < spawns.Length; i++)
					spawns[i].localPosition = new Vector3(-700f + 200f * i, -350f, 0f);
				Put(ui, "dataDiscSpawns", spawns);
				Put(ui, "dropSlots", Enumerable.Range(0, 3).Select(i =>
				{
					Component slot = Create(typeof(P328_DataDiscDropContainer), "DropSlot" + i, ui.transform, new List<Component>());
					slot.transform.localPosition = new Vector3(-200f + 200f * i, 150f, 0f);
					slot.gameObject.AddComponent<UISprite>();
					slot.gameObject.AddComponent<BoxCollider>();
					Transform slotted = Child("Slotted", slot.transform);
					slotted.localPosition = new Vector3(0f, 0f, -1f);
					((P328_DataDiscDropContainer)slot).reparentTarget = slotted;
					return (P328_DataDiscDropContainer)slot;
				}).ToArray());
				foreach (string values in new[] { "redVars", "blueVars" })
					Put(ui, values, Places(ui.transform, values, 5).Select((value, row) =>
					{
						value.localPosition = new Vector3(values == "redVars" ? -800f : -650f, 300f - 100f * row, 0f);
						return value.gameObject.AddComponent<UILabel>();
					}).ToArray());
			})
			// The stage's intro opens the valve at its end; the result (as long as ShowResult waits) drains the valve, then
			// fills the shape once it is drained (1.1 s).
			&& AddScene(typeof(P330_StageAnimator), stage => stage.GetComponent<Animator>().runtimeAnimatorController = Triggered("P330_Stage",
				new AnimationClip("Intro", 1f, At(1f, "ReachIntroEnd")), new AnimationClip("Submit", 4.5f, At(0f, "StartPlaySubmit"), At(1.1f, "ReachShapeFill"))))
			// The stage's intro unlocks the box plot and its buttons at its end.
			&& AddScene(typeof(P335_StageAnimator), stage => stage.GetComponent<Animator>().runtimeAnimatorController = Triggered("P335_Stage", new AnimationClip("Intro", 1f, At(1f, "IntroFinished"))))
			&& AddScene(typeof(P327_ChargeBar), bar =>
			{
				// Seven charge lights, each a light and a border sprite.
				P327_ChargeLight[] lights = new P327_ChargeLight[7];
				for (int i = 0; i < lights.Length; i++)
				{
					lights[i] = new P327_ChargeLight();
					foreach (string sprite in new[] { "lightSprite", "borderSprite" })
						FindField(typeof(P327_ChargeLight), sprite).SetValue(lights[i], Child(sprite + i, bar.transform).gameObject.AddComponent<UI2DSprite>());
				}
				FindField(typeof(P327_ChargeBar), "lights").SetValue(bar, lights);
			})
			&& AddScene(typeof(P34_GameManager_239_AL), game =>
			{
				// The belt's sixteen gears turn with it.
				P34_GameManager_239_AL belt = (P34_GameManager_239_AL)game;
				belt.gearObjectArray = new GameObject[16];
				for (int i = 0; i < 16; i++)
					belt.gearObjectArray[i] = Child("Gear" + i, game.transform).gameObject.AddComponent<TweenRotation>().gameObject;
				AnswerSlot(belt.answerSlotObject, typeof(P34_OptionScript_239_AL));
				StartRow(belt, "optionPositionObjectArray", "optionSpriteObject", belt.answerSlotObject);
			})
			// Each option's sprite is the piece the slot's trigger meets (not the slot's own), as in the normal mode's scene.
			&& AddScene(typeof(P34_OptionScript_239_AL), component =>
			{
				P34_OptionScript_239_AL option = (P34_OptionScript_239_AL)component;
				if (option.gameManager239AL != null)
					Carries(option.optionSpriteObject, "One");
			})
			// The Venn diagram's two circles, whose tags a shape's trigger compares (over both, it sits in the middle): 250
			// units round, 300 apart, so they overlap only in their middle part. The three points a shape is put at in each
			// part stand in that part, one above another; the shapes start in a row below the diagram, and the answer window's
			// copies of them in its panel.
			&& AddScene(typeof(P55_GameManager_271_AL), component =>
			{
				P55_GameManager_271_AL game = (P55_GameManager_271_AL)component;
				foreach (string side in new[] { "Left", "Right" })
				{
					GameObject circle = Carries(Child(side, game.vennDiagramWidgetParent.transform).gameObject, side, typeof(CircleCollider2D));
					circle.GetComponent<CircleCollider2D>().radius = 250f;
					circle.transform.localPosition = new Vector3(side == "Left" ? -150f : 150f, 100f, 0f);
				}
				for (int i = 0; i < 3; i++)
				{
					game.leftSidePointArray[i].transform.localPosition = new Vector3(-280f, 100f * i, 0f);
					game.centerPointArray[i].transform.localPosition = new Vector3(0f, 100f * i, 0f);
					game.rightSidePointArray[i].transform.localPosition = new Vector3(280f, 100f * i, 0f);
					game.initialPositionObjectArray[i].transform.localPosition = game.optionObjectArray[i].transform.localPosition = new Vector3(-300f + 300f * i, -400f, 0f);
				}
				InAnswerWindow(game.answerDisplayScript, game.answerOptionScriptArray.Select(shape => shape.gameObject).ToArray());
				SubmitLowerRight(game);
			})
			// The three places a battery is plugged in meet its trigger by their tag: the places of the equation's three
			// batteries (an option let go there sits at the place, in the empty battery's stead), in a row, 400 units apart;
			// the four option batteries start in a row below them, and the answer window's battery in its panel. Each equation
			// battery's buttons that show its fraction in higher and lower terms stand above and below it, tapped to its handlers.
			&& AddScene(typeof(P14_GameManager_142_AL), component =>
			{
				P14_GameManager_142_AL game = (P14_GameManager_142_AL)component;
				GameObject[] points = { game.leftBatteryColliderPoint, game.middleBatteryColliderPoint, game.rightBatteryColliderPoint };
				GameObject[] batteries = { game.leftBatteryObject, game.middleBatteryObject, game.rightBatteryObject };
				for (int i = 0; i < 3; i++)
				{
					Carries(points[i], "Player").transform.localPosition = new Vector3(-400f + 400f * i, 150f, 0f);
					batteries[i].transform.localPosition = points[i].transform.localPosition;
					P14_BatteryScript_142_AL battery = batteries[i].GetComponent<P14_BatteryScript_142_AL>();
					TappedAt(battery.addValueButtonObject, new Vector3(0f, 200f, 0f), battery, nameof(P14_BatteryScript_142_AL.OnClickAddValue));
					TappedAt(battery.minusValueButtonObject, new Vector3(0f, -200f, 0f), battery, nameof(P14_BatteryScript_142_AL.OnClickMinusValue));
				}
				GameObject[] options = { game.option1BatteryObject, game.option2BatteryObject, game.option3BatteryObject, game.option4BatteryObject };
				for (int i = 0; i < options.Length; i++)
				{
					Transform start = options[i].GetComponent<P14_BatteryScript_142_AL>().initialPointObject.transform;
					start.SetParent(options[i].transform.parent, false);
					start.localPosition = options[i].transform.localPosition = new Vector3(-300f + 200f * i, -300f, 0f);
				}
				InAnswerWindow(game.answerDisplayScript, game.answerOptionScript.gameObject);
			})
			// The correct-answer window's dial, on its own key points. The numerator's label stands above the dial, the arrows
			// left and right of it drawn at a button's size and tapped to OnClickNumeratorLeftButton and
			// OnClickNumeratorRightButton with the label.
			&& AddScene(typeof(P33_GameManager_316_AL), component =>
			{
				P33_GameManager_316_AL game = (P33_GameManager_316_AL)component;
				P33_DraggedDialScript_316 dial = game.answerDraggedObjectScript;
				InAnswerWindow(game.answerDisplayScript, dial.keyPointObjectArray.Append(dial.mainParent).ToArray());
				game.userNumeratorLabelClass.transform.localPosition = new Vector3(0f, 350f, 0f);
				GameObject[] arrows = { game.numeratorLeftButton, game.numeratorRightButton };
				string[] handlers = { nameof(P33_GameManager_316_AL.OnClickNumeratorLeftButton), nameof(P33_GameManager_316_AL.OnClickNumeratorRightButton) };
				for (int i = 0; i < arrows.Length; i++)
				{
					Tapped(arrows[i], game, handlers[i]);
					arrows[i].GetComponent<UIButton>().onClick[0].parameters[0].value = game.userNumeratorLabelClass.gameObject;
					arrows[i].transform.localPosition = new Vector3(i == 0 ? -250f : 250f, 350f, 0f);
					N1Need<UI2DSprite>(arrows[i]).SetDimensions(160, 160);
				}
				SubmitLowerRight(component);
			})
			&& AddScene(typeof(P04_GameManager_250_AL), LinePoints)
			&& AddScene(typeof(P37_GameManager_269_AL), component => { LinePoints(component); SubmitLowerRight(component); })
			// The bridge's answer slot meets the plank's trigger by its tag, as in the normal mode's scene.
			&& AddScene(typeof(P09_GameManager_249_AL), game => StartRow(game, "initialPositionObjectArray", "optionContainer", Carries(((P09_GameManager_249_AL)game).answerSlotObject, "One")))
			&& AddScene(typeof(P20_GameManager_125_AL), game =>
			{
				// The coin and bill templates are sprites.
				P20_GameManager_125_AL money = (P20_GameManager_125_AL)game;
				foreach (GameObject template in new[] { money.bill1Prefab, money.bill5Prefab, money.coin1Prefab, money.coin10Prefab, money.coin5Prefab, money.coin50Prefab })
					template.AddComponent<UI2DSprite>();
				// Each money button bounces with its own tweens when tapped (a hop of 20 up from its place); they stand in a row
				// below the screen's middle, 310 apart, each drawn at a button's size on the collider its code turns on and off
				// and tapped to its handler.
				GameObject[] buttons = { money.bill1ButtonObject, money.bill5ButtonObject, money.coin1ButtonObject, money.coin10ButtonObject, money.coin5ButtonObject, money.coin50ButtonObject };
				string[] handlers = { nameof(money.OnClickBill1Button), nameof(money.OnClickBill5Button), nameof(money.OnClickCoin1Button), nameof(money.OnClickCoin10Button), nameof(money.OnClickCoin5Button), nameof(money.OnClickCoin50Button) };
				for (int i = 0; i < buttons.Length; i++)
				{
					TappedAt(buttons[i], new Vector3((i - 2.5f) * 310f, -200f, 0f), money, handlers[i]);
					TweenPosition hop = buttons[i].AddComponent<TweenPosition>();
					hop.from = buttons[i].transform.localPosition;
					hop.to = hop.from + new Vector3(0f, 20f, 0f);
					hop.enabled = false;
					buttons[i].AddComponent<TweenRotation>();
					buttons[i].AddComponent<TweenAlpha>();
				}
				SubmitLowerRight(money);
			})
			// The two scrollers and submit, as in P128's normal-mode scene.
			&& AddScene(typeof(P13_GameManager_128_AL), game => NumberScrollers((P13_GameManager_128_AL)game, ((P13_GameManager_128_AL)game).submitButtonObject, ((P13_GameManager_128_AL)game).scrollerValue10Object, ((P13_GameManager_128_AL)game).scrollerValue1Object))
			&& AddScene(typeof(P08_GameManager_119_AL), component =>
			{
				// The pointer, the round's time, a tick and a note for each of the seven pieces, which lie on the board as the code
				// links them and report to their game; the submit button (no field of the code names it) drawn at the lower right
				// and tapped to OnClickSubmitButton.
				P08_GameManager_119_AL game = (P08_GameManager_119_AL)component;
				Pointer(game);
				SubmitLowerRight(game, Child("SubmitButton", game.transform).gameObject);
				game.timerPerLvl = 180f;
				game.hexagonPiecesMusicalAudio = new AudioClip[7];
				game.hexagonPiecesTickAudio = new AudioClip[7];
				Honeycomb(game.hexagonPiecesArray);
				foreach (GameObject piece in game.hexagonPiecesArray)
				{
					piece.GetComponent<P08_PiecesScript_119_AL>().is_119AL = true;
					piece.GetComponent<P08_PiecesScript_119_AL>().gameManager119AL = game;
				}
			})
			&& AddScene(typeof(P08_GameManager_133_AL), component =>
			{
				P08_GameManager_133_AL game = (P08_GameManager_133_AL)component;
				Pointer(game);
				SubmitLowerRight(game, Child("SubmitButton", game.transform).gameObject);
				game.timerPerLvl = 180f;
				game.hexagonPiecesMusicalAudio = new AudioClip[7];
				game.hexagonPiecesTickAudio = new AudioClip[7];
				Honeycomb(game.hexagonPiecesArray);
				foreach (GameObject piece in game.hexagonPiecesArray)
				{
					piece.GetComponent<P08_PiecesScript_119_AL>().is_133AL = true;
					piece.GetComponent<P08_PiecesScript_119_AL>().gameManager133AL = game;
				}
			})
			&& AddScene(typeof(P31_GameManager_207_AL), component =>
			{
				// Each fruit's button carries its topping; the six wait in a row below the screen. The places a round's one, two
				// or three buttons go to stand in a row below the box a topping is let go in (OnReleaseIngredientButton), 200
				// units apart; they come in from its left. The buttons are pressed and let go, and submit tapped, as P31_207_ver2's.
				P31_GameManager_207_AL game = (P31_GameManager_207_AL)component;
				GameObject[] buttons = { game.orangeButtonObject, game.cherryButtonObject, game.kiwiButtonObject, game.peachButtonObject, game.blueBerryButtonObject, game.mangoButtonObject };
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i].AddComponent<P31_CakeScript_207_AL>().buttonToppyingType = (P31_GameManager_207_AL.ToppingType)(i + 1);
					buttons[i].transform.localPosition = new Vector3(-500f + 200f * i, -700f, 0f);
				}
				ToppingButtons(game, buttons, game.submitButtonObject);
				game.initialButtonPosition.transform.localPosition = new Vector3(-900f, -500f, 0f);
				foreach (GameObject[] row in new[] { new[] { game.oneButtonPosition }, game.twoButtonPositionArray, game.threeButtonPositionArray })
					for (int i = 0; i < row.Length; i++)
						row[i].transform.localPosition = new Vector3(200f * i - 100f * (row.Length - 1), -500f, 0f);
				// The dragged topping starts over no cake piece.
				P31_CakeScript_207_AL topping = game.draggedToppingSpriteObject.GetComponent<P31_CakeScript_207_AL>();
				Object.DestroyImmediate(topping.collidedCakePieces);
				topping.collidedCakePieces = null;
				// Each speech bubble holds its label and, found by tag, its topping icon ("One"), wrong ("Left") and correct ("Right") marks.
				foreach (GameObject speech in game.questionSpeechObjectArray)
				{
					Child("Label", speech.transform).gameObject.AddComponent<UILabel>();
					Child("Topping", speech.transform).gameObject.AddComponent<UI2DSprite>().gameObject.tag = "One";
					Child("Wrong", speech.transform).gameObject.tag = "Left";
					Child("Correct", speech.transform).gameObject.tag = "Right";
				}
				// Each cake (its number of slices in its name) holds its slices ("Respawn"), each with its collider ("Ten") and topping parent ("Three"),
				// round its middle, 120 units out; the answer's cakes (whose slices the game gathers at its start, so shown) stand
				// above the box a topping is let go in.
				foreach (System.Reflection.FieldInfo field in typeof(P31_GameManager_207_AL).GetFields())
				{
					System.Text.RegularExpressions.Match slices = System.Text.RegularExpressions.Regex.Match(field.Name, "\\d+");
					if (!field.Name.EndsWith("Parent") || !slices.Success || !(field.GetValue(game) is GameObject cake) || IsNull(cake))
						continue;
					if (field.Name.StartsWith("answer"))
						cake.transform.localPosition = new Vector3(0f, 700f, 0f);
					for (int i = 0, count = int.Parse(slices.Value); i < count; i++)
					{
						Transform slice = Child("Slice" + i, cake.transform);
						float angle = Mathf.PI * (0.5f - 2f * (i + 0.5f) / count);
						slice.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * 120f;
						slice.gameObject.tag = "Respawn";
						slice.gameObject.AddComponent<P31_CakeScript_207_AL>();
						Child("Collider", slice).gameObject.AddComponent<BoxCollider2D>().gameObject.tag = "Ten";
						Transform toppings = Child("Toppings", slice);
						toppings.gameObject.tag = "Three";
						Child("Topping", toppings).gameObject.AddComponent<UI2DSprite>();
					}
				}
			})
			// Its UI is no piece a user drags: its press and release pairs are its rotate buttons' (OnPressRotateLeft...).
			&& LeaveOut(typeof(P326_Ui), typeof(UIDragObject))
			&& AddScene(typeof(P326_Ui), ui =>
			{
				// The turret at the bottom, its muzzle 100 units up its barrel, where the laser (a bolt, hidden until shot) flies
				// from along the barrel; the places of the asteroids for three and for four choices on an arc 350 units before
				// the muzzle, within the turret's turn (50 degrees either side), far enough apart that a shot meets one; each
				// asteroid (cloned from its prefab, out of the scene) a rock the laser's trigger meets on its collider.
				Transform gun = Get<Transform>(ui, "gun"), muzzle = Get<Transform>(ui, "muzzlePoint");
				gun.localPosition = new Vector3(0f, -400f, 0f);
				muzzle.SetParent(gun, false);
				muzzle.localPosition = new Vector3(0f, 100f, 0f);
				GameObject laser = Get<P326_Bullet>(ui, "bullet").gameObject;
				laser.transform.SetParent(muzzle, false);
				laser.AddComponent<UI2DSprite>().SetDimensions(40, 120);
				laser.SetActive(false);
				foreach (System.ValueTuple<string, float[]> arc in new[] { ("asteroidPositions3", new[] { 40f, 0f, -40f }), ("asteroidPositions4", new[] { 45f, 15f, -15f, -45f }) })
				{
					Transform[] places = Places(ui.transform, arc.Item1, arc.Item2.Length);
					for (int i = 0; i < places.Length; i++)
						places[i].localPosition = new Vector3(0f, -300f, 0f) + Quaternion.Euler(0f, 0f, arc.Item2[i]) * Vector3.up * 350f;
					Put(ui, arc.Item1, places);
				}
				P326_Asteroid asteroid = Get<P326_Asteroid>(ui, "asteroidPrefab");
				asteroid.rock.gameObject.AddComponent<SphereCollider>();
				KeptAsPrefab(ui, asteroid.gameObject);
				// Its shoot button and its two rotate buttons (whose press and release turn the turret) in a row below it, each
				// drawn, on the collider the code turns on and off.
				GameObject shoot = Get<UIEventTrigger>(ui, "shootButton").gameObject;
				Object.DestroyImmediate(Get<Collider>(ui, "shootButtonCollider").gameObject);
				shoot.transform.localPosition = new Vector3(0f, -480f, 0f);
				shoot.AddComponent<UISprite>();
				Put(ui, "shootButtonCollider", shoot.AddComponent<BoxCollider>());
				foreach (System.ValueTuple<string, float> side in new[] { ("Left", -300f), ("Right", 300f) })
				{
					GameObject button = Get<Collider>(ui, "rotate" + side.Item1 + "ButtonCollider").gameObject;
					Object.DestroyImmediate(button.GetComponent<Collider>());
					button.transform.localPosition = new Vector3(side.Item2, -480f, 0f);
					UIEventTrigger trigger = button.AddComponent<UIEventTrigger>();
					trigger.onPress.Add(new EventDelegate((MonoBehaviour)ui, "OnPressRotate" + side.Item1));
					trigger.onRelease.Add(new EventDelegate((MonoBehaviour)ui, "OnReleaseRotate" + side.Item1));
					button.AddComponent<UISprite>();
					Put(ui, "rotate" + side.Item1 + "ButtonCollider", button.AddComponent<BoxCollider>());
				}
			})
			&& AddScene(typeof(P326_StageAnimator), stage =>
			{
				// Its animator is on its own object, whose scripts the intro's events call: the fake move, the asteroids
				// coming in, and at its end their HUD and the turret's input.
				System.Reflection.FieldInfo anim = FindField(typeof(P326_StageAnimator), "anim");
				Object.DestroyImmediate(((Animator)anim.GetValue(stage)).gameObject);
				Animator own = stage.gameObject.AddComponent<Animator>();
				own.runtimeAnimatorController = Triggered("P326_Stage", new AnimationClip("Intro", 1f,
					At(0f, "ShowFakeMove"), At(0.5f, "ShowAsteroid"), At(1f, "HideFakeMove"), At(1f, "EndIntro")));
				anim.SetValue(stage, own);
			})
			&& AddScene(typeof(P35_GameManager_210_AL), component =>
			{
				// The fossils on the grid, in the list and in the correct-answer window are sprites; the window's area labels are labels;
				// as in the fossil dig, the sand's seven columns and rows a cell (100 pixels) apart (the cell cloned from its prefab,
				// out of the scene), the pointer that digs the cells it passes (while the pause panel is folded away); the area's slider
				// below the sand on the panel the code shows once the fossils are dug, its foreground running the 890 units between
				// the thumb's ends (-445 and 445, where the code keeps it).
				P35_GameManager_210_AL game = (P35_GameManager_210_AL)component;
				for (int i = 0; i < 7; i++)
					game.gridPositionIndicatorArray[i].transform.localPosition = new Vector3(100f * (i - 3), 100f * (3 - i), 0f);
				KeptAsPrefab(game, game.sandGridPrefab);
				Pointer(game);
				game.pauseMenuPanel.transform.localScale = Vector3.zero;
				foreach (GameObject fossil in game.fossilObjectArray.Concat(game.displayFossilObjectArray).Concat(game.answerDisplay21ObjectArray).Concat(game.answerDisplay32ObjectArray).Append(game.answerDisplay42Object))
					fossil.AddComponent<UI2DSprite>();
				foreach (GameObject label in game.answerDisplay21LabelArray.Concat(game.answerDisplay32LabelArray).Append(game.answerDisplay42Label))
					label.AddComponent<UILabel>();
				SubmitLowerRight(game);
				UISlider slider = game.sliderControllerObject.GetComponent<UISlider>();
				SliderAlong(slider, game.fossilAreaInputPanel.transform, new Vector3(0f, -450f, 0f), Child("Foreground", slider.transform), -445f, 890, game.sliderThumbObject.transform);
			})
			&& AddScene(typeof(P22_QuestionScript_315_AL), component =>
			{
				// A layout holds as many slots as its difficulty (in its name) asks shapes: each a slot's collider
				// (tagged "One", found by the dragged shape), the shape shown in it and its place, the slots apart (ShapeSlots).
				P22_QuestionScript_315_AL layout = (P22_QuestionScript_315_AL)component;
				System.Text.RegularExpressions.Match slots = System.Text.RegularExpressions.Regex.Match(layout.name, "[dD]iff(\\d)");
				for (int i = 0; slots.Success && i < int.Parse(slots.Groups[1].Value); i++)
				{
					GameObject slot = Create(typeof(P22_SlotColliderScript_315_AL), "Slot" + i, layout.transform, new List<Component>()).gameObject;
					slot.tag = "One";
					slot.AddComponent<BoxCollider2D>();
					layout.colliderObjectList.Add(slot);
					layout.displayObjectList.Add(Create(typeof(P22_DisplayObjectScript_315_AL), "Display" + i, layout.transform, new List<Component>()).gameObject);
					layout.positionObjectList.Add(Child("Position" + i, layout.transform).gameObject);
				}
				ShapeSlots(layout, layout.positionObjectList);
			})
			&& AddScene(typeof(P22_GameManager_315_AL), component =>
			{
				// Each shape button carries the shape it drags, pressed and let go where drawn (ShapeFigure); the figure the
				// correct answer shows (the answer… layouts) stands in the correct-answer window, not over the one played.
				P22_GameManager_315_AL game = (P22_GameManager_315_AL)component;
				GameObject[] buttons = { game.cubeButtonObject, game.cuboidButtonObject, game.cylinderButtonObject, game.coneButtonObject };
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].AddComponent<P22_SlotColliderScript_315_AL>().answerShapeType = (P22_GameManager_315_AL.ShapeType)i;
				ShapeFigure(game);
				InAnswerWindow(game.answerDisplayScript, typeof(P22_GameManager_315_AL).GetFields().Where(field => field.Name.StartsWith("answerDiff"))
					.Select(field => (GameObject)field.GetValue(game)).ToArray());
			})
			&& AddScene(typeof(P48_GameManager_246_AL), component => { Loads(component); SubmitLowerRight(component); })
			// The area model's four cells, two by two (a row for each part of the first number, a column for each part of the
			// second), 200 units apart; the four parts' buttons a chip is pressed out of in a row below, each drawn 160 by 120
			// with its part's label on it: pressed, its event trigger calls the game's OnPressOptionButton with the label (the
			// chip then follows the finger). No chip is held yet,
			// and the chip that is copied (a prefab, out of the scene) is over no cell. A cell's two holders, whose places the
			// code tweens a placed chip to in the chips' parent, stand there on their cell, side by side.
			&& AddScene(typeof(P53_GameManager_259_AL), component =>
			{
				P53_GameManager_259_AL game = (P53_GameManager_259_AL)component;
				for (int i = 0; i < 4; i++)
				{
					Transform cell = game.slotColliderObjectArray[i].transform;
					cell.localPosition = new Vector3(-100f + 200f * (i % 2), 100f - 200f * (i / 2), 0f);
					GameObject button = game.optionButtonObjectArray[i];
					button.transform.localPosition = new Vector3(-300f + 200f * i, -400f, 0f);
					Need(button, typeof(UI2DSprite), typeof(BoxCollider));
					button.GetComponent<UI2DSprite>().SetDimensions(160, 120);
					game.optionButtonLabelClassArray[i].transform.SetParent(button.transform, false);
					game.optionButtonLabelClassArray[i].transform.localPosition = Vector3.zero;
					EventDelegate press = new EventDelegate(game, nameof(P53_GameManager_259_AL.OnPressOptionButton));
					press.parameters[0].value = game.optionButtonLabelClassArray[i].gameObject;
					button.AddComponent<UIEventTrigger>().onPress.Add(press);
					List<GameObject> holders = cell.GetComponent<P53_SlotScript_259_AL>().slotObjectList;
					for (int j = 0; j < holders.Count; j++)
					{
						holders[j].transform.SetParent(game.optionParent.transform, false);
						holders[j].transform.localPosition = cell.localPosition + new Vector3(-25f + 50f * j, 0f, 0f);
					}
				}
				// The product's four digits in a row above the area model (the thousands at the left), each raised by the button
				// drawn above it and lowered by the one below it, tapped to OnClickIncreaseNumberButton and
				// OnClickMinusNumberButton with its label; submit apart, lower right.
				string[] places = { "1", "10", "100", "1000" };
				for (int k = 0; k < 4; k++)
				{
					UILabel digit = game.userAnswerLabelClassArray[k];
					digit.transform.localPosition = new Vector3(300f - 200f * k, 250f, 0f);
					foreach (bool raises in new[] { true, false })
					{
						GameObject button = Get<GameObject>(game, "value" + places[k] + (raises ? "Up" : "Down") + "ButtonObject");
						button.transform.localPosition = digit.transform.localPosition + new Vector3(0f, raises ? 130f : -130f, 0f);
						Need(button, typeof(UI2DSprite), typeof(BoxCollider), typeof(UIButton));
						button.GetComponent<UI2DSprite>().SetDimensions(120, 80);
						EventDelegate step = new EventDelegate(game, raises ? nameof(P53_GameManager_259_AL.OnClickIncreaseNumberButton) : nameof(P53_GameManager_259_AL.OnClickMinusNumberButton));
						step.parameters[0].value = digit.gameObject;
						button.GetComponent<UIButton>().onClick.Add(step);
					}
				}
				Submit(game, new Vector3(650f, -400f, 0f));
				P53_ChipScript_259_AL chip = game.optionPrefab.GetComponent<P53_ChipScript_259_AL>();
				Object.DestroyImmediate(chip.collidedObject);
				Object.DestroyImmediate(game.selectedShapeObject);
				chip.collidedObject = game.selectedShapeObject = null;
				KeptAsPrefab(game, game.optionPrefab);
			})
			&& AddScene(typeof(P53_SlotScript_259_AL), slot =>
			{
				// A slot of the area model holds two chips, one for each factor's part; a chip's trigger meets it by its tag.
				for (int i = 0; i < 2; i++)
					((P53_SlotScript_259_AL)slot).slotObjectList.Add(Child("Holder" + i, slot.transform).gameObject);
				Carries(slot.gameObject, "One");
			})
			&& AddScene(typeof(P53_GameManager_303_AL), component =>
			{
				// Each grid's dots and arrows, the detector and submit, as the normal mode's.
				P53_GameManager_303_AL game = (P53_GameManager_303_AL)component;
				Fingertip(game.draggedItemSpriteObject);
				Submit(game, new Vector3(700f, -420f, 0f));
				Dots(game, typeof(P53_TriggerScript_303_AL), game.dotStyle3x3, 3);
				Dots(game, typeof(P53_TriggerScript_303_AL), game.dotStyle4x4, 4);
				Arrows(game, typeof(P53_TriggerScript_303_AL), game.dotStyle3x3, game.dotStyle3x3ArrowParent, 3);
				Arrows(game, typeof(P53_TriggerScript_303_AL), game.dotStyle4x4, game.dotStyle4x4ArrowParent, 4);
			})
			// The four scrollers (the tens and ones of the count, and of the equation's) and submit.
			&& AddScene(typeof(P62_GameManager_309_AL), component =>
			{
				P62_GameManager_309_AL game = (P62_GameManager_309_AL)component;
				NumberScrollers(game, game.submitButtonObject, game.nullNumScrollValue10Object, game.nullNumScrollValue1Object, game.equationNumScrollValue10Object, game.equationNumScrollValue1Object);
				// The correct-answer window shows up to ten of each food, icons tagged "Eight".
				foreach (GameObject foods in new[] { game.answerNullFoodObjectParent, game.answerEquationFood1ObjectParent, game.answerEquationFood2ObjectParent })
					foreach (Transform food in Places(foods.transform, "Food", 10))
						food.gameObject.AddComponent<UI2DSprite>().gameObject.tag = "Eight";
			})
			&& AddScene(typeof(P62_TableScript_309), component =>
			{
				// A table seats up to ten diners, each served a food.
				P62_TableScript_309 table = (P62_TableScript_309)component;
				for (int i = 0; i < 10; i++)
				{
					table.characterObjectList.Add(Create(typeof(P62_CharacterScript_309), "Character" + i, table.transform, new List<Component>()).gameObject);
					table.foodObjectList.Add(Child("Food" + i, table.transform).gameObject.AddComponent<UI2DSprite>().gameObject);
				}
			})
			// Each shape the screen shows for the suspect in the middle is a sprite; the line-up's arrows and submit are tapped.
			&& AddScene(typeof(P51_GameManager_257_AL), LineUp)
			&& AddScene(typeof(P51_GameManager_304_AL), LineUp);

		/// <summary>The toy factory's places, and its submit button drawn and tapped as in the lower right but right of the table,
		/// above the options' row, whose big sprites reach under the screen's lower right (planets 231 and 237, AL).</summary>
		static void ToyFactorySubmit(Component game)
		{
			ToyFactoryPlaces(game);
			SubmitLowerRight(game, height: 100f);
		}

		/// <summary>The suspects' line-up (planets 257 and 304, AL): the suspects stand in the line-up the code slides (optionParent)
		/// at its three places, left, middle and right, 600 apart as its slides take them, and each meets the detector's trigger
		/// in the middle, as in the normal mode's scene; the arrows that slide it stand at the screen's left and right edges
		/// beside it, each drawn at a button's size and tapped to OnClickLeftButton or OnClickRightButton (on the collider the
		/// code turns off with the arrow); submit stands in the lower right.</summary>
		static void LineUp(Component game)
		{
			DisplayShapeSprites(game);
			GameObject[] places = Get<GameObject[]>(game, "initialPositionObjectArray");
			for (int i = 0; i < places.Length; i++)
				places[i].transform.localPosition = new Vector3(-600f + 600f * i, 0f, 0f);
			foreach (System.Reflection.FieldInfo field in game.GetType().GetFields())
				if (field.GetValue(game) is GameObject suspect && suspect.GetComponent<P51_CriminalScript_257>() != null)
				{
					suspect.transform.SetParent(Get<GameObject>(game, "optionParent").transform, false);
					Need(suspect, typeof(BoxCollider2D));
				}
			foreach ((string side, float x) in new[] { ("Left", -800f), ("Right", 800f) })
			{
				GameObject arrow = Get<GameObject>(game, side.ToLower() + "ButtonObject");
				arrow.transform.localPosition = new Vector3(x, 0f, 0f);
				arrow.GetComponent<UI2DSprite>().SetDimensions(160, 160);
				Tapped(arrow, (MonoBehaviour)game, "OnClick" + side + "Button");
			}
			SubmitLowerRight(game);
		}

		/// <summary>The options a user picks, in a row across the screen's middle 300 apart (the places the code reads from them,
		/// at the y given), each tapped on its own collider (or on the part given) to its script's handler of that name.</summary>
		static void OptionsInRow<T>(IEnumerable<T> options, string handler, float y = 0f, System.Func<T, GameObject> tappedOn = null) where T : MonoBehaviour
		{
			T[] row = options.ToArray();
			for (int i = 0; i < row.Length; i++)
			{
				row[i].transform.localPosition = new Vector3((i - (row.Length - 1) / 2f) * 300f, y, 0f);
				Tapped(tappedOn?.Invoke(row[i]) ?? row[i].gameObject, row[i], handler);
			}
		}

		static void DisplayShapeSprites(Component game)
		{
			foreach (System.Reflection.FieldInfo field in game.GetType().GetFields())
				if (field.Name.EndsWith("DisplayShapeObject") && field.GetValue(game) is GameObject shape)
					Need(shape, typeof(UI2DSprite));
		}

		static void BlankTexts(Component owner)
		{
			foreach (System.Reflection.FieldInfo field in owner.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
				if (field.FieldType == typeof(string) && field.GetValue(owner) == null)
					field.SetValue(owner, string.Empty);
		}

		/// <summary>The copies of a game's pieces that its correct-answer window shows stand in the window's panel, hidden with it
		/// until the game shows the answer, not on the pieces a user drags.</summary>
		static void InAnswerWindow(CorrectAnswerDisplay display, params GameObject[] parts)
		{
			foreach (GameObject part in parts)
				part.transform.SetParent(display.panel.transform, false);
		}

		static Transform[] Places(Transform parent, string name, int count)
		{
			Transform[] places = new Transform[count];
			for (int i = 0; i < count; i++)
				places[i] = Child(name + i, parent);
			return places;
		}

		/// <summary>A wheel NGUI's drag turns round its middle (WheelRotateBase: planets 327 and 330) at its place, drawn 300 units
		/// across on a collider that size, which takes the press and the drag.</summary>
		static void WheelDrawn(GameObject wheel, Vector3 place)
		{
			wheel.transform.localPosition = place;
			N1Need<UI2DSprite>(wheel).SetDimensions(300, 300);
			wheel.AddComponent<BoxCollider>();
		}
	}
}
