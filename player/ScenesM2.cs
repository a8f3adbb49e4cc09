using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group M2's games (each on its own manager) hold beyond the generic wiring: the pieces
	/// their lists hold (with what the code gets from each), the components they get from objects handed around,
	/// the objects they find by name, and the values the scene sets (planet ids, counts).
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly Dictionary<Type, Action<Component, OwnScene>> OwnScenes = new Dictionary<Type, Action<Component, OwnScene>>
		{
			{ typeof(P15_DigitalGameManager), Of<P15_DigitalGameManager>((game, scene) =>
				{
					game.planetID = "146";
					PromptButtons(game, game.panel_TutorialConfirm, nameof(P15_DigitalGameManager.Panel_ToTutorial), nameof(P15_DigitalGameManager.Panel_ToGame));
					// Its story card and tutorial panel wait hidden until the code shows one.
					HiddenUntilShown(game, "panelStory", "panelTutorial");
					scene.Clocks(game, typeof(P15_DigitalClockManager), typeof(P15_DigitalClockScript));
					foreach (GameObject clock in game.clockList.GetComponent<P15_DigitalClockManager>().clocksArr)
						Child("Time", clock.transform).gameObject.AddComponent<UILabel>();
				}) },
			{ typeof(P15_TOGameManager), Of<P15_TOGameManager>((game, scene) =>
				{
					game.planetID = "151";
					PromptButtons(game, game.panel_TutorialConfirm, nameof(P15_TOGameManager.Panel_ToTutorial), nameof(P15_TOGameManager.Panel_ToGame));
					// Its story card and tutorial panel wait hidden until the code shows one.
					HiddenUntilShown(game, "panelStory", "panelTutorial");
					scene.Clocks(game, typeof(P15_TOClockManager), typeof(P15_TOClockScript));
				}) },
			{ typeof(P15_TTGameManager), Of<P15_TTGameManager>((game, scene) =>
				{
					game.planetID = "149";
					PromptButtons(game, game.panel_TutorialConfirm, nameof(P15_TTGameManager.Panel_ToTutorial), nameof(P15_TTGameManager.Panel_ToGame));
					// Its story card and tutorial panel wait hidden until the code shows one.
					HiddenUntilShown(game, "panelStory", "panelTutorial");
					P15_TTClockManager clocks = scene.Clocks(game, typeof(P15_TTClockManager), typeof(P15_TTClockScript)).GetComponent<P15_TTClockManager>();
					clocks.harderArr = new List<GameObject>(scene.Pieces("HarderClock", 4, typeof(P15_TTClockScript)));
					scene.ClocksTapped(clocks.harderArr, typeof(P15_TTClockScript));
					foreach (GameObject clock in clocks.clocksArr.Concat(clocks.harderArr))
						scene.Add(Child("Face", clock.transform).gameObject, typeof(UI2DSprite)).GetComponent<UI2DSprite>().sprite2D = new Sprite();
				}) },
			{ typeof(timemachineGameManager), Of<timemachineGameManager>((game, scene) =>
				{
					game.planetID = "198";
					game.questions = new List<int>(new int[5]);
					game.answer = new List<int>(new int[5]);
					game.MathlingBodyParts = scene.Pieces("BodyPart", 3, typeof(UI2DSprite)).Select(part => part.GetComponent<UI2DSprite>()).ToList();
					scene.Pieces("TimeMachineSoundManager", 1, typeof(AudioSource), typeof(TimeMachineSoundManager));
					// Submit is drawn at the lower right and tapped; the tutorial's panel, which any key closes (loading the question
					// again), waits hidden until the tutorial shows it.
					SubmitLowerRight(game, game.Submitbutton, nameof(timemachineGameManager.SubmitAnswer));
					game.TutorialPanel.SetActive(false);
					PromptButtons(game, game.ConfirmTutorial, nameof(timemachineGameManager.AcceptTutorial), nameof(timemachineGameManager.DenyTutorial));
					// The dial's five digits (ten thousands to ones) stand in a row across the screen's middle, 200 units apart, each
					// with its up button above it and its down button below it, drawn 120 by 80 and tapped to its handler.
					(UILabel label, string unit)[] digits = { (game.TenThousands, "TenThousand"), (game.Thousands, "Thousand"), (game.Hundreds, "Hundreds"),
						(game.Tens, "Tens"), (game.Ones, "Ones") };
					for (int i = 0; i < digits.Length; i++)
					{
						float x = 200f * i - 400f;
						digits[i].label.transform.localPosition = new Vector3(x, 0f, 0f);
						foreach ((string step, float y) in new[] { ("Increase", 120f), ("Decrease", -120f) })
							HandlerButton(game, game.transform, step + digits[i].unit, new Vector3(x, y, 0f), 120, 80);
					}
				}) },
			{ typeof(P32_ScriptManager), Of<P32_ScriptManager>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P32_ScriptManager.OnClickYesTutorialButton), nameof(P32_ScriptManager.OnClickNoTutorialButton));
					Axes(game);
					game.lightObjectArray = scene.Pieces("Light", 6, typeof(UI2DSprite));
					game.cloudsObjectArray = scene.Pieces("Cloud", 5);
					game.pFeedbackAlienArray = scene.Pieces("Alien", 5);
				}) },
			{ typeof(P34_ScriptManager_209), Of<P34_ScriptManager_209>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P34_ScriptManager_209.OnClickYesTutorialButton), nameof(P34_ScriptManager_209.OnClickNoTutorialButton));
					foreach (GameObject slide in game.optionObjectArray.Append(game.questionObject))
					{
						P34_SlideObjectScript script = scene.Add(slide, typeof(P34_SlideObjectScript)).GetComponent<P34_SlideObjectScript>();
						foreach (GameObject label in new[] { script.denomenatorLabelObject, script.numenaratorLabelObject, script.wholeNumberLabelObject })
							scene.Add(label, typeof(UILabel));
						script.twoSlidePiecesArray = scene.Pieces("Piece", 2, script.twoSlideParent.transform, typeof(UI2DSprite));
						script.threeSlidePiecesArray = scene.Pieces("Piece", 3, script.threeSlideParent.transform, typeof(UI2DSprite));
						script.fourSlidePiecesArray = scene.Pieces("Piece", 4, script.fourSlideParent.transform, typeof(UI2DSprite));
						script.sixSlidePiecesArray = scene.Pieces("Piece", 6, script.sixSlideParent.transform, typeof(UI2DSprite));
						script.eightSlidePiecesArray = scene.Pieces("Piece", 8, script.eightSlideParent.transform, typeof(UI2DSprite));
					}
					// The cards share one answer spot, the scale's pan above their places, which their triggers meet (tagged
					// "Player").
					GameObject pan = Carries(game.optionObjectArray[0].GetComponent<P34_SlideObjectScript>().answerPositionObject, "Player");
					pan.transform.localPosition = new Vector3(0f, 300f, 0f);
					foreach (GameObject option in game.optionObjectArray)
						option.GetComponent<P34_SlideObjectScript>().answerPositionObject = pan;
					StartRow(game, "optionPositionArray", "optionColliderObject");
				}) },
			{ typeof(P37_GameManager_216), Of<P37_GameManager_216>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P37_GameManager_216.OnClickYesTutorialButton), nameof(P37_GameManager_216.OnClickNoTutorialButton));
					// The energy, time and fuel buttons stand in a row in the screen's lower left, each drawn 200 units square and
					// tapped to its handler (the code turns their colliders on and off); the time meter's four digits (minutes' tens
					// and ones, seconds' tens and ones) stand in a row on its panel, each with its add button above and its minus
					// button below it, drawn 120 by 80 and tapped to its handler; submit at the lower right.
					(GameObject button, string handler)[] answers = { (game.energyButtonObject, nameof(P37_GameManager_216.OnClickEnergySliderButton)),
						(game.timeButtonObject, nameof(P37_GameManager_216.OnClickTimeMeterButton)), (game.fuelButtonObject, nameof(P37_GameManager_216.OnClickFuelKnobButton)) };
					for (int i = 0; i < answers.Length; i++)
					{
						answers[i].button.transform.localPosition = new Vector3(-800f + 250f * i, -380f, 0f);
						N1Need<UI2DSprite>(answers[i].button).SetDimensions(200, 200);
						Tapped(answers[i].button, game, answers[i].handler);
					}
					(GameObject label, string unit)[] digits = { (game.minute10ValueLabelObject, "Minute10"), (game.minute1ValueLabelObject, "Minute1"),
						(game.second10ValueLabelObject, "Second10"), (game.second1ValueLabelObject, "Second1") };
					for (int i = 0; i < digits.Length; i++)
					{
						float x = 200f * i - 300f;
						digits[i].label.transform.localPosition = new Vector3(x, 0f, 0f);
						foreach ((string step, float y) in new[] { ("Add", 120f), ("Minus", -120f) })
							HandlerButton(game, game.timeObjectsPanel.transform, "OnClick" + step + digits[i].unit + "Button", new Vector3(x, y, 0f), 120, 80);
					}
					// The fuel knob stands at the middle of its panel, on a round collider its size, held and turned (PressedKnob).
					game.knobObject.transform.SetParent(game.knobObjectsPanel.transform, false);
					N1Need<CircleCollider2D>(game.knobObject).radius = 150f;
					PressedKnob(game);
					SubmitLowerRight(game);
					game.lightBulbObjectArray = scene.Pieces("LightBulb", 3, typeof(UI2DSprite));
					game.normalSpeedParticleArray = scene.Pieces("NormalSpeed", 4, typeof(ParticleSystem));
					game.highSpeedParticleArray = scene.Pieces("HighSpeed", 4, typeof(ParticleSystem));
				}) },
			{ typeof(P34_GameManager_239), Of<P34_GameManager_239>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P34_GameManager_239.OnClickYesTutorialButton), nameof(P34_GameManager_239.OnClickNoTutorialButton));
					AnswerSlot(game.answerSlotObject, typeof(P34_OptionScript));
					StartRow(game, "optionPositionObjectArray", "optionSpriteObject", game.answerSlotObject);
					game.beltObjectArray = scene.Pieces("Belt", 3, typeof(UI2DSpriteAnimation));
					game.smokeParticleArray = scene.Pieces("Smoke", 5, typeof(ParticleSystem));
					game.lightIndicatorObjectArray = scene.Pieces("LightIndicator", 9, typeof(UI2DSprite));
				}) },
			{ typeof(P02_SpaceTaxiNoTimer_ScriptManager), Of<P02_SpaceTaxiNoTimer_ScriptManager>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P02_SpaceTaxiNoTimer_ScriptManager.OnClickYesTutorialButton), nameof(P02_SpaceTaxiNoTimer_ScriptManager.OnClickNoTutorialButton));
					game.cardSpriteArray = new Sprite[10];
					game.passangerSpriteArray = new Sprite[10];
					game.cardObjectArray = scene.Pieces("Card", 6, typeof(P02_NumberCardScript));
					// The cards come up from below the screen to their layout's places, a row across the screen's middle 250 units
					// apart, each drawn at its layout's card size (200 by 260) and tapped to its OnClickCard (as every number card is).
					foreach (GameObject card in game.cardObjectArray)
					{
						P02_NumberCardScript script = card.GetComponent<P02_NumberCardScript>();
						script.is103Testing = true;
						script.initialPosition.transform.localPosition = new Vector3(0f, -800f, 0f);
					}
					game.card2PositionArray = scene.Pieces("Card2Position", 2);
					game.card3PositionArray = scene.Pieces("Card3Position", 3);
					game.card4PositionArray = scene.Pieces("Card4Position", 4);
					game.card5PositionArray = scene.Pieces("Card5Position", 5);
					game.card6PositionArray = scene.Pieces("Card6Position", 6);
					foreach (GameObject[] layout in new[] { game.card2PositionArray, game.card3PositionArray, game.card4PositionArray, game.card5PositionArray, game.card6PositionArray })
						for (int i = 0; i < layout.Length; i++)
							layout[i].transform.localPosition = new Vector3(250f * (i - (layout.Length - 1) / 2f), -150f, 0f);
					foreach (GameObject size in new[] { game.card2SizeObject, game.card3SizeObject, game.card4SizeObject, game.card5SizeObject, game.card6SizeObject, game.submitButtonObject, game.resetButtonObject })
						scene.Add(size, typeof(UI2DSprite));
					foreach (GameObject size in new[] { game.card2SizeObject, game.card3SizeObject, game.card4SizeObject, game.card5SizeObject, game.card6SizeObject })
						size.GetComponent<UI2DSprite>().SetDimensions(200, 260);
					game.passangerObjectArray = scene.Pieces("Passenger", 6, typeof(UI2DSprite));
					game.spaceShipObjectArray = scene.Pieces("SpaceShip", 6);
					game.shipFlameObjectArray = scene.Pieces("ShipFlame", 6);
					SubmitLowerRight(game);
				}) },
			{ typeof(P20_125_GameManager), Of<P20_125_GameManager>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P20_125_GameManager.OnClickYesTutorialButton), nameof(P20_125_GameManager.OnClickNoTutorialButton));
					// Each of the three money panels (bills and coins, bills only, coins only) holds its money's buttons in a row in the
					// screen's lower left, 180 units apart, each drawn 160 units square and tapped to its handler; submit at the lower
					// right; the tutorial's panel to go on to the game holds its button, tapped to OnClickContinueGameButton.
					foreach ((GameObject panel, string[] money) in new[] { (game.billAndCoinButtonsParent, new[] { "Bill1", "Bill5", "Coin1", "Coin5", "Coin10", "Coin50" }),
						(game.billOnlyButtonsParent, new[] { "Bill1", "Bill5" }), (game.coinOnlyButtonsParent, new[] { "Coin1", "Coin5", "Coin10", "Coin50" }) })
						for (int i = 0; i < money.Length; i++)
							HandlerButton(game, panel.transform, "OnClick" + money[i] + "Button", new Vector3(180f * i - 850f, -380f, 0f), 160, 160);
					SubmitLowerRight(game);
					PromptButtons(game, game.tutorialObjectsScript.continueGamePanel, nameof(P20_125_GameManager.OnClickContinueGameButton));
					foreach (GameObject piece in new[] { game.bill1Prefab, game.bill5Prefab, game.coin1Prefab, game.coin5Prefab, game.coin10Prefab, game.coin50Prefab,
						game.submitButtonObject, game.resetButtonObject })
						scene.Add(piece, typeof(UI2DSprite));
				}) },
			{ typeof(P14_PowerUpDownScriptManager), Of<P14_PowerUpDownScriptManager>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P14_PowerUpDownScriptManager.OnClickYesTutorialButton), nameof(P14_PowerUpDownScriptManager.OnClickNoTutorialButton));
					game.is_PBNT_171 = true;
					foreach (GameObject battery in new[] { game.option1BatteryObject, game.option2BatteryObject, game.option3BatteryObject, game.option4BatteryObject })
						battery.GetComponent<P14_BatteryScript>().isOld171 = true;
					game.topLightObjectArray = scene.Pieces("TopLight", 3, typeof(UI2DSprite));
					BatteryPlaces(game);
				}) },
			{ typeof(P14_BatteryGameManager), Of<P14_BatteryGameManager>((game, scene) =>
				{
					game.planetID = "135";
					PromptButtons(game, game.panel_TutorialConfirm, nameof(P14_BatteryGameManager.Panel_ToTutorial), nameof(P14_BatteryGameManager.Panel_ToGame));
					// Its story card waits hidden until the code shows it.
					HiddenUntilShown(game, "panelStoryCard");
					game.optionArr = new[] { game.optionA, game.optionB, game.optionC, game.optionD };
					foreach (GameObject option in game.optionArr)
					{
						scene.Add(option, typeof(UI2DSprite), typeof(Animator), typeof(BoxCollider2D), typeof(P14_BatteryButton));
						scene.Pieces("Label", 2, option.transform, typeof(UILabel));
						GameObject level = scene.Add(Child("Level", option.transform).gameObject, typeof(UI2DSprite), typeof(TweenHeight));
						scene.Pieces("Part", 2, level.transform, typeof(UI2DSprite));
						scene.Pieces("Blank", 1, option.transform, typeof(UILabel));
					}
					// The four options stand in a row above the batteries, 300 units apart, where RestartPos puts one let go off the
					// zone (local y -625 in panelGame, which stands 1005 above the screen's centre). Each one's Animator shows it there
					// (its default state, In, brings it up from below the screen) and its Reverse takes it back down; NGUI's
					// UIDragDropItem drags it, and one let go on the answer zone is dropped into answerSlot.
					game.panelGame.transform.localPosition = new Vector3(0f, 1005f, 0f);
					for (int i = 0; i < game.optionArr.Length; i++)
					{
						AnimationClip shown = new AnimationClip("In", 0.25f), hidden = new AnimationClip("Reverse", 0.25f);
						foreach ((AnimationClip clip, float from, float to) in new[] { (shown, -1600f, -625f), (hidden, -625f, -1600f) })
						{
							clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Constant(0f, 0.25f, 300f * i - 450f));
							clip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, from, 0.25f, to));
						}
						scene.Add(game.optionArr[i], typeof(UIDragDropItem)).GetComponent<Animator>().runtimeAnimatorController
							= new RuntimeAnimatorController { name = "P14_Option" }.State(shown).State(hidden).Transition(null, "Reverse", "Reverse");
					}
					foreach (GameObject battery in new[] { game.batteryA, game.batteryB, game.batteryC })
					{
						foreach (GameObject part in scene.Pieces("Part", 2, battery.transform))
							scene.Pieces("Label", 1, part.transform, typeof(UILabel));
						GameObject level = scene.Add(Child("Level", battery.transform).gameObject, typeof(UI2DSprite), typeof(TweenHeight));
						scene.Pieces("Mark", 12, scene.Pieces("Marks", 3, level.transform)[2].transform);
						scene.Pieces("Ruler", 2, battery.transform);
					}
					// The batteries stand in a row: the left (batteryA) and middle (batteryB) ones the scale buttons act on, the right
					// one (batteryC) that shows the answer. Each of the two scaled batteries has its two buttons, each drawn, below it:
					// the small one on its left, the high one on its right, as the code reads the side of its battery a button stands
					// on (its place's x) for a step down or up; a click steps that battery's fraction (its base, multiplier and counter).
					GameObject[] batteries = { game.batteryA, game.batteryB, game.batteryC };
					for (int i = 0; i < batteries.Length; i++)
						batteries[i].transform.localPosition = new Vector3(500f * (i - 1), -100f, 0f);
					foreach ((GameObject button, GameObject battery, float side) in new[] { (game.leftScaleSmallButtonObject, game.batteryA, -1f),
						(game.leftScaleHighButtonObject, game.batteryA, 1f), (game.middleScaleSmallButtonObject, game.batteryB, -1f), (game.middleScaleHighButtonObject, game.batteryB, 1f) })
					{
						scene.Add(button, typeof(UI2DSprite));
						button.transform.SetParent(battery.transform, false);
						button.transform.localPosition = new Vector3(100f * side, -300f, 0f);
						bool left = battery == game.batteryA;
						button.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => game.AddMinusMultiplier(battery, left ? game.nomA : game.nomB,
							left ? game.denomA : game.denomB, left ? game.Ax : game.Bx, left ? game.counterA : game.counterB, button)));
					}
					game.batteryLight = scene.Pieces("BatteryLight", 3, typeof(UI2DSprite));
					game.numArr = scene.Pieces("Number", 2);
					game.tint.AddComponent<TweenColor>();
					Transform answerZone = scene.Add(Child("AnswerZone", game.transform).gameObject, typeof(BoxCollider2D), typeof(UIDragDropContainer)).transform;
					answerZone.GetComponent<UIDragDropContainer>().reparentTarget = game.answerSlot.transform;
					game.answerSlot.transform.SetParent(answerZone, false);
				}) },
			{ typeof(P11_GameManagerScript), Of<P11_GameManagerScript>((game, scene) =>
				{
					game.planetID = "153";
					PromptButtons(game, game.panel_TutorialConfirm, nameof(P11_GameManagerScript.Panel_ToTutorial), nameof(P11_GameManagerScript.Panel_ToGame));
					// Its story card and tutorial panel wait hidden until the code shows one.
					HiddenUntilShown(game, "panelStory", "panelTutorial");
					game.shuffleNumbers = new int[Enum.GetValues(typeof(FoodType)).Length];
					scene.Burger(game.panelGame.GetComponent<P11_PanelGameScript>(), game.minion, game.spawnPoint, game.gIndicator, game.pIndicator, game.cIndicator);
				}) },
			{ typeof(P11_Event_GameManagerScript), Of<P11_Event_GameManagerScript>((game, scene) =>
				{
					game.planetID = "183";
					game.shuffleNumbers = new int[Enum.GetValues(typeof(EFoodType)).Length];
					scene.Burger(game.panelGame.GetComponent<P11_Event_PanelGameScript>(), game.minion, game.spawnPoint, game.gIndicator, game.pIndicator, game.cIndicator);
					// The event's result page is its high-score board, shown at the end.
					scene.Add(game.panelResultPage, typeof(P11_HighscoreScript)).SetActive(false);
				}) },
			{ typeof(P17_GameManager_MagicMix), Of<P17_GameManager_MagicMix>((game, scene) =>
				{
					game.planetID = "110";
					PromptButtons(game, game.panel_TutorialConfirm, nameof(P17_GameManager_MagicMix.Panel_ToTutorial), nameof(P17_GameManager_MagicMix.Panel_ToGame));
					Type[] ball = { typeof(P17_IndividualBallController_MagicMix) };
					game.Question_BallObj = scene.Pieces("QuestionBall", 6, ball);
					// The fake balls are found by name (only while active), Fake_Ball1 to Fake_Ball5; the code puts those its
					// difficulty plays in the pool, whose grid lays its balls out in a row centred on its place: the three every
					// difficulty plays stand in that row until then, the fourth (left out above difficulty 2) waits below the
					// screen, the fifth, which the code never plays, is hidden.
					GameObject[] fakeBalls = Enumerable.Range(1, 5).Select(i => scene.Add(Child("Fake_Ball" + i, game.transform).gameObject, ball)).ToArray();
					for (int i = 0; i < 4; i++)
						fakeBalls[i].transform.localPosition = game.AnswerPool.transform.localPosition + new Vector3(200f * i - 300f, i < 3 ? 0f : -2000f, 0f);
					fakeBalls[4].SetActive(false);
					game.AnswerPool.GetComponent<UIGrid>().pivot = UIWidget.Pivot.Center;
					GameObject[] balls = game.Question_BallObj.Concat(fakeBalls).ToArray();
					foreach (GameObject piece in balls)
					{
						GameObject[] parts = scene.Pieces("Part", 5, piece.transform);
						parts[0].AddComponent<UILabel>();
						parts[4].SetActive(false);
					}
					foreach (GameObject fakeBall in fakeBalls)
						fakeBall.GetComponent<P17_IndividualBallController_MagicMix>().isFakeBall = true;
					game.Question_BallObjDefaultPOS = scene.Pieces("QuestionBallPosition", 6);
					game.AnswerSlot = scene.Pieces("AnswerSlot", 2, typeof(P17_CustomDropSurface_MagicMix), typeof(UI2DSprite), typeof(BoxCollider2D));
					foreach (P17_CustomDropSurface_MagicMix slot in game.AnswerSlot.Select(slot => slot.GetComponent<P17_CustomDropSurface_MagicMix>()))
					{
						slot.isAnswerSlot = true;
						slot.MaxSlotCount = 1;
					}
					// The question's six balls stand in a row above the pool (from the start, where the code's
					// Reposition_AnswerBall puts them); the two slots take two of their places, and NGUI drops a ball let go
					// over a slot on the slot's collider.
					for (int i = 0; i < 6; i++)
						game.Question_BallObj[i].transform.localPosition = game.Question_BallObjDefaultPOS[i].transform.localPosition = new Vector3(200f * i - 500f, 300f, 0f);
					// Submit, shown by its scale once both slots hold a ball, is drawn at the lower right and tapped to SubmitAnsCheck.
					SubmitLowerRight(game, game.SubmitButton, nameof(P17_GameManager_MagicMix.SubmitAnsCheck));
					// The hint button, which the god's hint brings in by its scale (after its idle wait), drawn at the upper right at
					// a button's size and tapped to TriggerHint, which shows the hint card of the difficulty (five cards).
					TappedAt(game.HintButton, new Vector3(700f, 400f, 0f), game, nameof(P17_GameManager_MagicMix.TriggerHint));
					game.HintButton.transform.localScale = Vector3.zero;
					game.HintCard_Img = Enumerable.Range(0, 5).Select(card => new Sprite()).ToArray();
					game.AnswerSequence = new GameObject[6];
					game.Question_ColorCode = new string[6];
					game.Q_BallValue = new int[6];
					game.Number = new string[6];
					game.BallColor = new string[6];
					// The balls' six colours, in the order of their colour codes (R, B, Y, G, P, O), drawn opaque.
					game.ColorList = new[] { Color.red, Color.blue, Color.yellow, Color.green, new Color(0.5f, 0f, 0.5f), new Color(1f, 0.5f, 0f) };
					// The holiday skin, which reads the saved flag at its start: each ball's overlay (its child 4, hidden), a
					// child of the god for each of its Santa sprites, and the holiday decorations, hidden.
					P17_ChristmasSkinMod skin = Child("ChristmasSkin", game.transform).gameObject.AddComponent<P17_ChristmasSkinMod>();
					skin.Balls = balls;
					skin.God = game.GodManager.gameObject;
					skin.Santa = new[] { new Sprite(), new Sprite() };
					for (int i = 0; i < skin.Santa.Length; i++)
					{
						Transform santa = Child("Santa" + i, skin.God.transform);
						santa.SetSiblingIndex(i);
						santa.gameObject.AddComponent<UI2DSprite>();
					}
					skin.ChristmasObjects = scene.Pieces("ChristmasObject", 2);
					foreach (GameObject decoration in skin.ChristmasObjects)
						decoration.SetActive(false);
				}) },
			{ typeof(P09_ScriptManager), Of<P09_ScriptManager>((game, scene) =>
				{
					game.customersObjectArray = scene.Pieces("Customer", 4, typeof(UI2DSprite));
					game.customersNumberPad = scene.Pieces("NumberPad", 4, typeof(UI2DSprite), typeof(BoxCollider2D));
					foreach (GameObject pad in game.customersNumberPad)
						scene.Pieces("Number", 1, pad.transform, typeof(UILabel));
					// The four customers stand in a row across the screen, 400 units apart (the code brings each up from below to its
					// own x), each with its number pad above it, drawn 200 by 150 and tapped to its OnClickCustomer1Button to 4Button.
					for (int i = 0; i < 4; i++)
					{
						game.customersObjectArray[i].transform.localPosition = new Vector3(400f * i - 600f, -1200f, 0f);
						game.customersNumberPad[i].transform.localPosition = new Vector3(400f * i - 600f, -250f, 0f);
						game.customersNumberPad[i].GetComponent<UI2DSprite>().SetDimensions(200, 150);
						Tapped(game.customersNumberPad[i], game, "OnClickCustomer" + (i + 1) + "Button");
					}
					game.tutorial12MeatObject = scene.Pieces("TutorialMeat", 3, typeof(UI2DSprite), typeof(TweenAlpha));
					game.customerSpriteArray = new Sprite[8];
					game.feedbackAnimationSpriteArray = new Sprite[4];
					foreach (GameObject food in new[] { game.food12Prefab, game.food13Prefab, game.food14Prefab, game.food15Prefab, game.food21Prefab, game.food31Prefab, game.food41Prefab, game.food51Prefab })
						scene.Add(food, typeof(UI2DSprite));
					// The story card's play button, and the tutorial's skip button on its panel, each drawn and tapped to its handler.
					PromptButtons(game, game.storyCardPanel, nameof(P09_ScriptManager.OnClickStoryPlayGameButton));
					PromptButtons(game, game.tutorialPanel, nameof(P09_ScriptManager.OnClickSkipTutorialButton));
				}) },
			{ typeof(P44_GameManager_231), Of<P44_GameManager_231>((game, scene) =>
				{
					ToyFactoryPlaces(game);
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P44_GameManager_231.OnClickYesTutorialButton), nameof(P44_GameManager_231.OnClickNoTutorialButton));
					SubmitLowerRight(game, height: -150f);
				}) },
			{ typeof(P44_GameManager_237), Of<P44_GameManager_237>((game, scene) =>
				{
					ToyFactoryPlaces(game);
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P44_GameManager_237.OnClickYesTutorialButton), nameof(P44_GameManager_237.OnClickNoTutorialButton));
					SubmitLowerRight(game, height: -150f);
				}) },
			{ typeof(P26_GameManager_210), Of<P26_GameManager_210>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P26_GameManager_210.OnClickYesTutorialButton), nameof(P26_GameManager_210.OnClickNoTutorialButton));
					// The sand's seven columns and rows a cell (100 pixels) apart, whose 49 cells the code clones from their prefab
					// (out of the scene) at its start, the pointer that digs the cells it passes (while the pause panel is folded away).
					for (int i = 0; i < 7; i++)
						game.gridPositionIndicatorArray[i].transform.localPosition = new Vector3(100f * (i - 3), 100f * (3 - i), 0f);
					foreach (GameObject wired in game.sandGridObjectArray)
						UnityEngine.Object.DestroyImmediate(wired);
					KeptAsPrefab(game, game.sandGridPrefab);
					Pointer(game);
					game.pauseGamePanel.transform.localScale = Vector3.zero;
					foreach (GameObject fossil in game.fossilObjectArray.Concat(game.displayFossilObjectArray))
						scene.Add(fossil, typeof(UI2DSprite));
					SubmitLowerRight(game);
					// The area's slider stands below the sand on the panel the code shows once the fossils are dug, its foreground
					// running the 470 units between the thumb's ends (-420 and 50, where the code keeps it).
					UISlider slider = game.sliderObject.GetComponent<UISlider>();
					SliderAlong(slider, game.fossilAreaInputPanel.transform, new Vector3(0f, -450f, 0f), Child("Foreground", slider.transform), -420f, 470, game.sliderThumbObject.transform);
				}) },
			{ typeof(P08_ScriptManager), Of<P08_ScriptManager>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P08_ScriptManager.OnClickYesTutorialButton), nameof(P08_ScriptManager.OnClickNoTutorialButton));
					game.isHexcavationBasic_119 = true;
					game.timerPerLvl = 90f;
					scene.Hexcavation(game, game.musicManagerScriptObject, true);
					// The demo's ready panels (shown in demo mode only): each ready button (the first one and the one the code shows
					// in its stead after five seconds, hidden till then; the business panel's) stands below its panel's middle, at a
					// button's size, tapped to OnClickReadyGameButton or OnClickReadyGameBusinessButton.
					foreach ((GameObject button, GameObject panel, string handler) in new[] { (game.readyButtonObject, game.readyGamePanel, nameof(P08_ScriptManager.OnClickReadyGameButton)),
						(game.readyButtonObjectToShow, game.readyGamePanel, nameof(P08_ScriptManager.OnClickReadyGameButton)),
						(game.readyButtonObjectBusiness, game.readyGamePanelBusiness, nameof(P08_ScriptManager.OnClickReadyGameBusinessButton)) })
					{
						button.transform.SetParent(panel.transform, false);
						TappedAt(button, new Vector3(0f, -300f, 0f), game, handler);
					}
					game.readyButtonObjectToShow.SetActive(false);
				}) },
			{ typeof(P999_ScriptManager), Of<P999_ScriptManager>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P999_ScriptManager.OnClickYesTutorialButton), nameof(P999_ScriptManager.OnClickNoTutorialButton));
					game.isHexcavationBasic_119 = true;
					game.timerPerLvl = 90f;
					scene.Hexcavation(game, game.musicManagerScriptObject, false);
				}) },
			{ typeof(P31_GameManager_207), Of<P31_GameManager_207>((game, scene) =>
				{
					PromptButtons(game, game.tutorialConfirmationPanel, nameof(P31_GameManager_207.OnClickYesTutorialButton), nameof(P31_GameManager_207.OnClickNoTutorialButton));
					SubmitLowerRight(game);
					// The fruit buttons, each drawn 160 units square, come in from the left of the row below the cake to their
					// places there (one, two or three a round, 200 units apart), each pressed and let go (IngredientButtons).
					GameObject[] fruits = { game.orangeButtonObject, game.cherryButtonObject, game.kiwiButtonObject, game.peachButtonObject, game.blueBerryButtonObject, game.mangoButtonObject };
					foreach (GameObject fruit in fruits)
						N1Need<UI2DSprite>(fruit).SetDimensions(160, 160);
					IngredientButtons(game, fruits);
					game.initialButtonPosition.transform.localPosition = new Vector3(-900f, -480f, 0f);
					foreach (GameObject[] row in new[] { new[] { game.oneButtonPosition }, game.twoButtonPositionArray, game.threeButtonPositionArray })
						for (int i = 0; i < row.Length; i++)
							row[i].transform.localPosition = new Vector3(200f * i - 100f * (row.Length - 1), -480f, 0f);
				}) },
		};

		static readonly bool ScenesM2CakeDeluxe = AddScene(typeof(P26_ScriptManager_CakeDeluxe), component =>
		{
			// Each piece (an option to drag, a shadow) is its own widget, shown, dragged and hit by its collider, placed on
			// the cells a cell's width (150 pixels, as the icing is sized) apart, and waits out of the screen at its own
			// initial place. The cake's 25 cells lie in five rows of five by their ids (a two-cell shape spreads right or
			// down from its lowest), each holding its drop triggers: the whole cell's and its halves'. The feedback waits hidden.
			P26_ScriptManager_CakeDeluxe cake = (P26_ScriptManager_CakeDeluxe)component;
			PromptButtons(cake, cake.tutorialConfirmationPanel, nameof(P26_ScriptManager_CakeDeluxe.OnClickYesTutorialButton), nameof(P26_ScriptManager_CakeDeluxe.OnClickNoTutorialButton));
			SubmitLowerRight(cake);
			GameObject[] pieces = cake.optionShapeArray.Concat(cake.questionShapeArray).ToArray();
			for (int i = 0; i < pieces.Length; i++)
			{
				P26_CakeDecoShapeScript shape = pieces[i].GetComponent<P26_CakeDecoShapeScript>();
				shape.optionWidget = pieces[i];
				shape.gridWidth = 150;
				pieces[i].transform.localPosition = shape.initialPosition.transform.localPosition = new Vector3(200f * (i % 10) - 900f, -1500f - 200f * (i / 10), 0f);
				pieces[i].AddComponent<UIWidget>();
				pieces[i].AddComponent<BoxCollider2D>();
			}
			for (int i = 0; i < cake.gridObjectArray.Length; i++)
			{
				P26_CakeGridScript cell = cake.gridObjectArray[i].GetComponent<P26_CakeGridScript>();
				cell.transform.localPosition = new Vector3(150f * (i % 5) - 300f, 450f - 150f * (i / 5), 0f);
				foreach ((GameObject trigger, Vector2 centre, Vector2 size) in new[] { (cell.wholeGridCollider, Vector2.zero, new Vector2(150f, 150f)),
					(cell.halfGridTopCollider, new Vector2(0f, 37.5f), new Vector2(150f, 75f)), (cell.halfGridBottomCollider, new Vector2(0f, -37.5f), new Vector2(150f, 75f)),
					(cell.halfGridLeftCollider, new Vector2(-37.5f, 0f), new Vector2(75f, 150f)), (cell.halfGridRightCollider, new Vector2(37.5f, 0f), new Vector2(75f, 150f)) })
				{
					trigger.transform.localPosition = centre;
					trigger.AddComponent<BoxCollider2D>().size = size;
				}
			}
			cake.pFeedbackObject.SetActive(false);
			cake.nFeedbackObject.SetActive(false);
		});

		static Action<Component, OwnScene> Of<T>(Action<T, OwnScene> fill) where T : Component
		{
			return (controller, scene) => fill((T)controller, scene);
		}

		static readonly bool OwnScenesAdded = AddOwnScenes();

		/// <summary>A panel's buttons (a tutorial prompt's: the tutorial's, then the game's), drawn 300 by 120 side by side under it, 500 apart, each tapped to its handler.</summary>
		static void PromptButtons(MonoBehaviour game, GameObject prompt, params string[] handlers)
		{
			for (int i = 0; i < handlers.Length; i++)
				TappedAt(Child(handlers[i], prompt.transform).gameObject, new Vector3(-250f + 500f * i, -200f, 0f), game, handlers[i]);
		}

		/// <summary>A button under the parent, named for the game's handler it is tapped to, drawn at the place at its size.</summary>
		static void HandlerButton(MonoBehaviour game, Transform parent, string handler, Vector3 place, int width, int height)
		{
			TappedButton(parent.gameObject, handler, place, game, handler).GetComponent<UIWidget>().SetDimensions(width, height);
		}

		/// <summary>A slider standing at its place under the parent: its foreground (the part given) runs the length given right
		/// from the thumb's left end, and its thumb, drawn 80 units square, is dragged along it by NGUI's slider, the value the
		/// share of the way.</summary>
		static void SliderAlong(UISlider slider, Transform parent, Vector3 place, Transform foreground, float left, int length, Transform thumb)
		{
			slider.transform.SetParent(parent, false);
			slider.transform.localPosition = place;
			UI2DSprite track = foreground.gameObject.AddComponent<UI2DSprite>();
			track.pivot = UIWidget.Pivot.Left;
			track.transform.localPosition = new Vector3(left, 0f, 0f);
			track.SetDimensions(length, 40);
			slider.foregroundWidget = track;
			slider.thumb = thumb;
			thumb.SetParent(slider.transform, false);
			thumb.gameObject.AddComponent<UI2DSprite>().SetDimensions(80, 80);
		}

		/// <summary>P14_BatteryGameManager's options are dragged by NGUI's UIDragDropItem, which drops one into the slot under it.</summary>
		static readonly bool P14OptionsDropped = LeaveOut(typeof(P14_BatteryButton), typeof(UIDragObject));

		static bool AddOwnScenes()
		{
			foreach (KeyValuePair<Type, Action<Component, OwnScene>> own in OwnScenes)
				AddScene(own.Key, controller =>
				{
					OwnScene scene = new OwnScene(controller);
					own.Value(controller, scene);
					// The feedback cards wait hidden until an answer shows one.
					scene.HideFeedbackCards(controller);
					foreach (P11_PanelFeedbackScript feedback in controller.GetComponentsInChildren<P11_PanelFeedbackScript>(true))
						feedback.setDisable();
				});
			return true;
		}

		sealed class OwnScene
		{
			readonly Component controller;
			readonly List<Component> built;

			public OwnScene(Component controller)
			{
				this.controller = controller;
				built = new List<Component> { controller };
			}

			/// <summary>Gives an object the components its game gets from it, each wired as the scene wires it.</summary>
			public GameObject Add(GameObject target, params Type[] components)
			{
				foreach (Type type in components)
				{
					Component component = target.GetComponent(type) ?? target.AddComponent(type);
					if (type.Assembly == typeof(GameSetup).Assembly)
					{
						built.Add(component);
						Wire(component, 1, built);
					}
				}
				return target;
			}

			/// <summary>A row of objects named name0, name1... under the parent (the controller by default).</summary>
			public GameObject[] Pieces(string name, int count, Transform parent, params Type[] components)
			{
				GameObject[] pieces = new GameObject[count];
				for (int i = 0; i < count; i++)
					pieces[i] = Add(Child(name + i, parent ?? controller.transform).gameObject, components);
				return pieces;
			}

			public GameObject[] Pieces(string name, int count, params Type[] components)
			{
				return Pieces(name, count, null, components);
			}

			/// <summary>
			/// The scene of the clock games: the clock pool on the clock list (four clocks with the game's clock
			/// script and what it gets, each tapped where drawn: ClocksTapped), the spawn points (each set's in a row
			/// across the screen below its middle, 400 units apart, where the code puts a round's clocks), the
			/// background stripes, the camera, the white flash and the six labels of the question's time.
			/// </summary>
			public GameObject Clocks(Component game, Type manager, Type clock)
			{
				// The tapped clock is set when a clock is tapped: the scene leaves it empty.
				InPlace(game, "selectedClock", null);
				GameObject list = Get(game, "clockList");
				Add(list, manager);
				GameObject[] clocks = Pieces("Clock", 4, clock);
				Put(list.GetComponent(manager), "clocksArr", new List<GameObject>(clocks));
				ClocksTapped(clocks, clock);
				foreach (int count in new[] { 2, 3, 4 })
					if (Get(game, "spawnPoints0" + count) != null)
						foreach (GameObject point in Pieces("Point", count, Get(game, "spawnPoints0" + count).transform))
							point.transform.localPosition = new Vector3(400f * (point.transform.GetSiblingIndex() - (count - 1) / 2f), -150f, 0f);
				Put(game, "bgStripes", Pieces("Stripe", 2, typeof(UI2DSprite)));
				Put(game, "questionObj", Pieces("Digit", 6, typeof(UILabel)));
				return list;
			}

			/// <summary>The clocks (of the clock script given), each drawn 280 units round, its round collider that size, a
			/// tap on it (NGUI's click) calling its script's SetAnswer, which picks it and turns that collider off.</summary>
			public void ClocksTapped(IEnumerable<GameObject> clocks, Type clock)
			{
				foreach (GameObject face in clocks)
				{
					N1Need<UI2DSprite>(face).SetDimensions(280, 280);
					N1Need<CircleCollider2D>(face).radius = 140f;
					Tapped(face, (MonoBehaviour)face.GetComponent(clock), "SetAnswer");
				}
			}

			/// <summary>
			/// The scene of the burger games: the food buttons and the submit button, question icons and number
			/// indicators of the game panel, one art per food, the minion's food in hand, and the three arrows that
			/// follow the stack from the spawn point.
			/// </summary>
			public void Burger(Component panel, GameObject minion, GameObject spawnPoint, params P11_ArrowIndicatorScript[] arrows)
			{
				int foods = Enum.GetValues(typeof(FoodType)).Length;
				GameObject[] buttons = Pieces("Button", 4, panel.transform, typeof(UI2DSprite), typeof(UIButton), typeof(BoxCollider2D));
				// The three food buttons stand side by side at the screen's bottom left, each adding its food (button i shows the
				// game's i-th food); with two foods the first two stand at greensPos and pattyPos, in the three's place. The last
				// button, apart at the bottom right, submits: it is the game's submitObj, whose click the code sends at the time's
				// end, and which stays pressable while the food buttons lock in the last second, and is locked with them once submitted.
				string[] handlers = { nameof(P11_GameManagerScript.AddGreens), nameof(P11_GameManagerScript.AddPatty), nameof(P11_GameManagerScript.AddCheese),
					nameof(P11_GameManagerScript.SubmitAnswer) };
				for (int i = 0; i < buttons.Length; i++)
				{
					UIWidget drawn = buttons[i].GetComponent<UIWidget>();
					drawn.width = i < 3 ? 160 : 240;
					drawn.height = 160;
					buttons[i].transform.localPosition = new Vector3(i < 3 ? 200f * i - 640f : 640f, -380f, 0f);
					Tapped(buttons[i], (MonoBehaviour)controller, handlers[i]);
				}
				Get(panel, "greensPos").transform.localPosition = new Vector3(-540f, -380f, 0f);
				Get(panel, "pattyPos").transform.localPosition = new Vector3(-340f, -380f, 0f);
				InPlace(controller, "submitObj", buttons[3]);
				GameObject[] numberIndicators = Pieces("NumberIndicator", 3, panel.transform, typeof(UI2DSprite));
				foreach (GameObject piece in buttons.Concat(numberIndicators))
					Pieces("Part", 2, piece.transform, typeof(UI2DSprite));
				foreach (KeyValuePair<string, object> value in new Dictionary<string, object> { { "buttons", buttons }, { "numberIndicators", numberIndicators },
					{ "questionIcons", Pieces("QuestionIcon", 3, panel.transform, typeof(UI2DSprite)) }, { "numberColor", new Color32[foods] },
					{ "foodLandSprites", new Sprite[foods] }, { "buttonColour", new Sprite[foods] }, { "foodIcon", new Sprite[foods] } })
					Put(panel, value.Key, value.Value);
				Pieces("Food", 2, minion.transform, typeof(UI2DSprite));
				foreach (P11_ArrowIndicatorScript arrow in arrows)
				{
					Add(arrow.gameObject, typeof(TweenPosition));
					Pieces("Count", 1, arrow.transform, typeof(UILabel));
					arrow.spawnPoint = spawnPoint;
				}
			}

			/// <summary>
			/// The scene of the hexcavation games: the seven hexagon pieces (each with its label; in the basic game's
			/// scene they call its manager) on the board as its code links them, in place of the bare ones wired, the
			/// rocks, fossils, ores, ambers and light rays of the digging, and the music manager's sources and piece sounds.
			/// </summary>
			public void Hexcavation(Component game, P08_MusicManager music, bool isEmber)
			{
				Pointer(game);
				foreach (GameObject wired in (GameObject[])game.GetType().GetField("hexagonPiecesArray").GetValue(game))
					UnityEngine.Object.DestroyImmediate(wired);
				GameObject[] hexagons = Pieces("Hexagon", 7, typeof(P08_HexagonPieces), typeof(UI2DSprite), typeof(BoxCollider2D));
				Honeycomb(hexagons);
				foreach (P08_HexagonPieces piece in hexagons.Select(hexagon => hexagon.GetComponent<P08_HexagonPieces>()))
				{
					piece.is_Ember_119 = isEmber;
					Pieces("Value", 1, piece.transform, typeof(UILabel));
				}
				foreach (KeyValuePair<string, GameObject[]> pieces in new Dictionary<string, GameObject[]> { { "hexagonPiecesArray", hexagons },
					{ "stonePieces", Pieces("Stone", 8, typeof(UI2DSprite)) }, { "fossilePieces", Pieces("Fossil", 6, typeof(UI2DSprite)) },
					{ "amberOrePieces", Pieces("AmberOre", 3, typeof(UI2DSprite)) }, { "smallStonePieces", Pieces("SmallStone", 3, typeof(UI2DSprite)) },
					{ "amberPieces", Pieces("Amber", 6, typeof(UI2DSprite)) }, { "lightRayPieces", Pieces("LightRay", 5, typeof(UI2DSprite)) } })
					Put(game, pieces.Key, pieces.Value);
				music.timeTickAudioSource = Pieces("TimeTick", 1, music.transform, typeof(AudioSource))[0].GetComponent<AudioSource>();
				music.hexagonPiecesMusicalAudio = new AudioClip[7];
				music.hexagonPiecesTickAudio = new AudioClip[7];
			}

			static GameObject Get(Component owner, string field)
			{
				System.Reflection.FieldInfo info = owner.GetType().GetField(field);
				return info == null ? null : info.GetValue(owner) as GameObject;
			}

			/// <summary>The manager's right and wrong cards wait hidden.</summary>
			public void HideFeedbackCards(Component game)
			{
				foreach (System.Reflection.FieldInfo field in game.GetType().GetFields())
					if (System.Text.RegularExpressions.Regex.IsMatch(field.Name, "^[pPnN][A-Za-z]*Feedback") && field.GetValue(game) is GameObject card)
						card.SetActive(false);
			}
		}
	}
}
