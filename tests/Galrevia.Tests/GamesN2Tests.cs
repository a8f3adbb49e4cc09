using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// Group N2: games on the frame played in normal mode through their own input handlers, one right answer and one
	/// wrong, then to the end and the result page.
	/// </summary>
	[Collection("engine")]
	public class GamesN2Tests
	{
		public GamesN2Tests()
		{
			Scene.Fresh();
		}

		[Fact]
		public void P107_CardsLoadedOnThePlateMakeTheAmount()
		{
			LoadPlate<P02_GameManager_107>("107");
		}

		[Fact]
		public void P108_CardsLoadedOnThePlateMakeTheAmount()
		{
			LoadPlate<P02_GameManager_108>("108");
		}

		[Fact]
		public void P130_CardsLoadedOnThePlateMakeTheAmount()
		{
			LoadPlate<P02_GameManager_130>("130");
		}

		[Fact]
		public void P156_CardsLoadedOnThePlateMakeTheAmount()
		{
			LoadPlate<P02_GameManager_156>("156");
		}

		[Fact]
		public void P157_PassengerCardsMakeTheNumber()
		{
			using (GamesN1.ServeFiveTimes("157", "id", "1", "question", "7", "answer_option_1", "1", "answer_option_2", "6", "answer_option_3", "2",
				"answer_option_4", "", "answer_option_5", "", "answer_option_6", ""))
			{
				P02_GameManager_157 game = GamesN1.Start<P02_GameManager_157>(true);
				GamesN1.Answer(game, true, () => Fly(game.cardObjectArray, game.submitButtonObject, 1, 6));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Fly(game.cardObjectArray, game.submitButtonObject, 2));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Fly(game.cardObjectArray, game.submitButtonObject));
			}
		}

		[Fact]
		public void P02Proto_PassengerCardsMakeTheNumber()
		{
			using (GamesN1.ServeFiveTimes("2", "id", "1", "question", "7", "answer_option_1", "1", "answer_option_2", "6", "answer_option_3", "2",
				"answer_option_4", "", "answer_option_5", "", "answer_option_6", ""))
			{
				P02_GameManager_Proto game = GamesN1.Start<P02_GameManager_Proto>(true);
				GamesN1.Answer(game, true, () => Fly(game.cardObjectArray, game.submitButtonObject, 1, 6));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Fly(game.cardObjectArray, game.submitButtonObject, 2));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Fly(game.cardObjectArray, game.submitButtonObject));
			}
		}

		/// <summary>A passenger game's round: once its Fly button shows with the cards, the cards of these values tapped, then Fly
		/// tapped where drawn.</summary>
		static void Fly(GameObject[] cards, GameObject submit, params int[] values)
		{
			Assert.True(EngineLoop.RunUntil(() => submit.activeInHierarchy, 10f), "Fly was not shown");
			foreach (int value in values)
				TapCard(cards, value);
			GameScene.Tap(submit, 0f, GameScene.OffCentre);
		}

		[Fact]
		public void SpaceShuttle504_EveryCardOfTheNumberBoarded()
		{
			BoardShuttle<P02_SpaceShuttle_K_504_ScriptManager>("504", game => game.cardObjectArray, game => game.submitButtonObject);
		}

		[Fact]
		public void SpaceShuttle504_TutorialSampleCardBoardedGoesOnToItsLastStep()
		{
			// The tutorial's sample question (4, of the cards 4 and 3) comes on screen: its 4 tapped, then Fly, passes it.
			using (GamesN1.ServeFiveTimes("504", "id", "1", "difficulty", "1", "question", "4", "answer_option_1", "4", "answer_option_2", "3", "answer_option_3", "",
				"answer_option_4", "", "answer_option_5", "", "answer_option_6", ""))
			{
				P02_SpaceShuttle_K_504_ScriptManager game = GameScene.Open<P02_SpaceShuttle_K_504_ScriptManager>(false, true);
				GameScene.PlayTutorial();
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[0].activeSelf, 5f), "the tutorial's prompt was not shown");
				TapCard(game.cardObjectArray, 4);
				GameScene.Tap(game.submitButtonObject, 0f, GameScene.OffCentre);
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[2].activeSelf, 5f), "the tutorial's answer was not passed");
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void SpaceShuttle504Proto_EveryCardOfTheNumberBoarded()
		{
			BoardShuttle<P02_SpaceShuttle_K_504_Proto>("504", game => game.cardObjectArray, game => game.submitButtonObject);
		}

		[Fact]
		public void SpaceShuttle505Proto_EveryCardOfTheNumberBoarded()
		{
			BoardShuttle<P02_SpaceShuttle_K_505_Proto>("505", game => game.cardObjectArray, game => game.submitButtonObject);
		}

		/// <summary>The space shuttles: each card tapped must show the number asked, 4 (of the cards 4 and 3), then submit tapped
		/// where drawn, at a user's aim off its centre (the tap meets it).</summary>
		internal static void BoardShuttle<T>(string planetID, System.Func<T, GameObject[]> cards, System.Func<T, GameObject> submit) where T : GameManager_ZapZapMath
		{
			using (GamesN1.ServeFiveTimes(planetID, "id", "1", "difficulty", "1", "question", "4", "answer_option_1", "4", "answer_option_2", "3", "answer_option_3", "",
				"answer_option_4", "", "answer_option_5", "", "answer_option_6", ""))
			{
				T game = GamesN1.Start<T>(true);
				void Board(int value)
				{
					TapCard(cards(game), value);
					GameScene.Tap(submit(game), 0f, GameScene.OffCentre);
					Assert.Same(submit(game), UICamera.hoveredObject);
				}
				GamesN1.Answer(game, true, () => Board(4));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Board(3));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				// The rest while cards come (the game may end first, its last submit judged).
				GamesN1.Finish(game, () =>
				{
					if (EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED
						|| System.Array.Exists(cards(game), c => c.activeSelf && c.GetComponent<Collider2D>().enabled), 10f) && GameScene.Status(game) != GameManager_ZapZapMath.GameStatus.GAME_ENDED)
						Board(3);
				});
			}
		}

		/// <summary>Taps the number card of this value where it is drawn, once the cards are on screen and take taps (their
		/// colliders on), at a user's aim off its centre: the tap meets the card.</summary>
		static void TapCard(GameObject[] cards, int value)
		{
			MonoBehaviour Script(GameObject card) => System.Array.Find(card.GetComponents<MonoBehaviour>(), m => m.GetType().Name.StartsWith("P02_NumberCardScript"));
			GameObject found = null;
			EngineLoop.RunUntil(() => (found = System.Array.Find(cards, c => c.activeSelf && Scene.Get<bool>(Script(c), "isActive") && c.GetComponent<Collider2D>().enabled
				&& Scene.Get<int>(Script(c), "cardIntValue") == value)) != null, 5f);
			GameScene.Tap(found, 0f, GameScene.OffCentre);
			Assert.Same(found, UICamera.hoveredObject);
		}

		[Fact]
		public void P511_SwipedToTheSideShowingTheFraction()
		{
			using (GamesN1.ServeFiveTimes("511", "id", "1", "question", "1/2", "question_1", "3,2,4,1,5", "answer", "2/4", "answer_option_1", "1/3"))
			{
				GameManager_P511 game = GamesN1.Start<GameManager_P511>(true);
				MazeEscapeSwipe swipe = Object.FindObjectOfType<MazeEscapeSwipe>();
				void Swipe(bool right)
				{
					bool[] correct = { game.upcorrect, game.rightcorrect, game.downcorrect, game.leftcoorect };
					Vector2[] swipes = { new Vector2(0f, 250f), new Vector2(200f, 0f), new Vector2(0f, -250f), new Vector2(-200f, 0f) };
					GameScene.DragBy(swipe.gameObject, swipes[System.Array.IndexOf(correct, right)]);
				}
				GamesN1.Answer(game, true, () => Swipe(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Swipe(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Swipe(false));
			}
		}

		[Fact]
		public void P511_TutorialSwipedToTheRightSideEndsIntoTheGame()
		{
			using (GamesN1.ServeFiveTimes("511", "id", "1", "question", "1/2", "question_1", "3,2,4,1,5", "answer", "2/4", "answer_option_1", "1/3"))
			{
				GameManager_P511 game = GameScene.Open<GameManager_P511>(false, true);
				Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f));
				GameScene.PlayTutorial();
				EngineLoop.Run(1f);
				Assert.Equal(GameManager_ZapZapMath.GameStatus.TUTORIAL, GameScene.Status(game));
				// The tutorial's question (no bars of its own) is drawn with its answer on one side; the handle swiped that way.
				bool[] correct = { game.upcorrect, game.rightcorrect, game.downcorrect, game.leftcoorect };
				Vector2[] swipes = { new Vector2(0f, 250f), new Vector2(200f, 0f), new Vector2(0f, -250f), new Vector2(-200f, 0f) };
				GameScene.DragBy(Object.FindObjectOfType<MazeEscapeSwipe>().gameObject, swipes[System.Array.IndexOf(correct, true)]);
				Assert.True(GameScene.RunUntilStarted(game, 10f), "the tutorial did not end into the game");
				Assert.True(game.tutorialsuccess.activeSelf);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TickTockV2_ClockShowingTheTimeDraggedIntoTheSlot()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "9:30", "option_hour", "9", "option_minute", "30", "answer", ""))
			{
				GameManager_TickTockV2 game = GamesN1.Start<GameManager_TickTockV2>(true);
				GamesN1.Answer(game, true, () => DragClock(game, true, 9, 30, true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				// The tutorial's result cards show only on a tutorial answer.
				Assert.DoesNotContain(game.objectTutorialResult, card => card.activeSelf);
				GamesN1.Answer(game, false, () => DragClock(game, false, 9, 30));
				GamesN1.Finish(game, () => DragClock(game, false, 9, 30));
			}
		}

		[Fact]
		public void TellingTimeV2_ClockShowingTheTimeDraggedIntoTheSlot()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "8 a.m.", "option_hour", "8", "option_minute", "0", "answer", ""))
			{
				GameManager_TellingTimeV2 game = GamesN1.Start<GameManager_TellingTimeV2>(true);
				GamesN1.Answer(game, true, () => DragClock(game, true, 8, 0, true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => DragClock(game, false, 8, 0));
				GamesN1.Finish(game, () => DragClock(game, false, 8, 0));
			}
		}

		[Fact]
		public void TimeOutV2_ClockShowingTheTimeDraggedIntoTheSlot()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "3:30 p.m.", "option_hour", "3", "option_minute", "30", "answer", ""))
			{
				GameManager_TimeOutV2 game = GamesN1.Start<GameManager_TimeOutV2>(true);
				GamesN1.Answer(game, true, () => DragClock(game, true, 3, 30, true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => DragClock(game, false, 3, 30));
				GamesN1.Finish(game, () => DragClock(game, false, 3, 30));
			}
		}

		[Fact]
		public void TimesUpV2_ClockShowingTheTimeLaterDraggedIntoTheSlot()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "3:15", "question_object_1", "1:30", "question_object_2", "pm", "answer", "4:45"))
			{
				GameManager_TimesUpV2 game = GamesN1.Start<GameManager_TimesUpV2>(true);
				void Drag(bool right)
				{
					EngineLoop.Run(1.5f);
					int pick = System.Array.FindIndex(game.listObjectClock, c => c.labelDigitalDisplay.text.StartsWith("04:45") == right);
					GameScene.Place(game.listDragClock[pick], game.positionClockSubmit);
				}
				GamesN1.Answer(game, true, () =>
				{
					EngineLoop.Run(1.5f);
					// A clock pressed where drawn grows while held, and shrinks back once let go.
					Transform clock = game.listDragClock[2].transform;
					GameScene.Tap(clock.gameObject, 1f);
					Assert.Same(clock.gameObject, UICamera.hoveredObject);
					Assert.True(clock.localScale.x > 1.1f, "the pressed clock did not grow");
					EngineLoop.Run(1f);
					Assert.Equal(Vector3.one, clock.localScale);
					GamesN1.ClockLetGoHalfway(game.listDragClock[1], game.positionClockSubmit, game.listObjectClock[1]);
					Drag(true);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Drag(false));
				GamesN1.Finish(game, () => Drag(false));
			}
		}

		/// <summary>Drags the clock showing the time, or another, from where it is drawn into the slot above the tray, where asked
		/// let go halfway first (not taken); the slot's clock shows it there.</summary>
		static void DragClock(dynamic game, bool right, int hour, int minute, bool halfwayFirst = false)
		{
			EngineLoop.Run(1.5f);
			ObjectClock_TellingTime[] clocks = game.listObjectClock;
			UIDragObject[] drags = game.listDragClock;
			Quaternion hourHand = Quaternion.Euler(0f, 0f, hour * -30f - minute / 2f);
			int pick = System.Array.FindIndex(clocks, c => (Quaternion.Angle(c.spriteAnalogHandHour.transform.localRotation, hourHand) < 1f) == right);
			if (halfwayFirst)
				GamesN1.ClockLetGoHalfway(drags[pick], game.positionClockSubmit, clocks[pick]);
			GameScene.Place(drags[pick], game.positionClockSubmit);
			// The time let go in the slot shows on the slot's clock, drawn there.
			Component shown = game.objectClockSubmit;
			Vector2 at = UICamera.mainCamera.WorldToScreenPoint(game.positionClockSubmit.position);
			Assert.True(EngineLoop.RunUntil(() => shown.gameObject.activeInHierarchy, 2f), "the slot's clock did not show");
			Assert.True(Vector2.Distance(at, UICamera.mainCamera.WorldToScreenPoint(shown.transform.position)) < 1f, "the slot's clock is drawn off the slot");
		}

		[Fact]
		public void SpaceHighway_SignBetweenTheTwoFleetsPicked()
		{
			GameManager_SpaceHighway game = GamesN1.Start<GameManager_SpaceHighway>();
			void Pick(bool right)
			{
				EngineLoop.Run(2f);
				// Where asked, the patrol character tapped where drawn lines the ships up.
				if (right)
				{
					Assert.False(Scene.Get<bool>(game, "hasOrganizedShips"));
					M1Games.TapButton(game.gameObject, nameof(GameManager_SpaceHighway.TapCharacterOrganizeShips));
					Assert.True(Scene.Get<bool>(game, "hasOrganizedShips"));
					EngineLoop.Run(2f);
				}
				// The ships in play are the round's copies: the ship of each side they are copied from stands nowhere.
				var ships = Scene.Get<System.Collections.Generic.List<GameObject>>(game, "listObjectVehicleLeft").Concat(Scene.Get<System.Collections.Generic.List<GameObject>>(game, "listObjectVehicleRight"));
				Assert.All(Object.FindObjectsOfType<Rigidbody2D>(), body => Assert.Contains(body.gameObject, ships));
				var question = Scene.Get<System.Collections.Generic.List<GameManager_SpaceHighway.ResponseQuestion_P288>>(game, "dummyQuestionList")[Scene.Get<int>(game, "currentQuestionIndex")];
				int sign = System.Array.IndexOf(new[] { ">", "=", "<" }, question.answers.answer);
				M1Games.TapButton(game.gameObject, "TapButtonAnswer" + ((right ? sign : (sign + 1) % 3) + 1));
				GameScene.Tap(game.transform.Find("ButtonSubmit").gameObject, 0f, GameScene.OffCentre);
			}
			GamesN1.Answer(game, true, () => Pick(true));
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			// The sign picked is recorded as the answer.
			Assert.Equal(Scene.Get<System.Collections.Generic.List<GameManager_SpaceHighway.ResponseQuestion_P288>>(game, "dummyQuestionList")[0].answers.answer, Scene.Get<System.Collections.Generic.List<GameManager_ZapZapMath.JsonAnswer>>(game, "userAnswerList")[0].answer);
			GamesN1.Answer(game, false, () => Pick(false));
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => Pick(false));
		}

		[Fact]
		public void SpaceHighway_TutorialSubmitCountsOnlyOnceTheShipsAreOrganized()
		{
			// Submit tapped while the tutorial still asks for the ships to be organized leaves the round on that step.
			GameManager_SpaceHighway game = GameScene.Open<GameManager_SpaceHighway>();
			Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
			GameScene.PlayTutorial();
			Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[0].activeSelf, 10f), "the tutorial's first step was not shown");
			GameScene.Tap(game.transform.Find("ButtonSubmit").gameObject, 0f, GameScene.OffCentre);
			EngineLoop.Run(3f);
			Assert.True(game.tutorialStepObjectList[0].activeSelf, "an early submit ended the tutorial round");
			M1Games.TapButton(game.gameObject, nameof(GameManager_SpaceHighway.TapCharacterOrganizeShips));
			Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[1].activeSelf, 5f), "the ships were not organized");
			GameScene.Tap(game.transform.Find("ButtonSubmit").gameObject, 0f, GameScene.OffCentre);
			Assert.True(EngineLoop.RunUntil(() => game.objectTutorialResult.Any(result => result.activeSelf), 10f), "the tutorial answer was not judged");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void VolumeCube_VolumeCountedUpOnTheButtons()
		{
			GameManager_VolumeCube game = GamesN1.Start<GameManager_VolumeCube>();
			void Enter(int offset, int back = 0)
			{
				EngineLoop.Run(2f);
				// The value-up button pressed where it is drawn and let go a moment later, once a count; where asked, then the
				// value-down button so, once a count back.
				GameObject up = game.transform.Find("ButtonValueUp").gameObject, down = game.transform.Find("ButtonValueDown").gameObject;
				for (int i = int.Parse(GamesN2.DummyAnswer(game)) + offset + back; i > -back; i--)
				{
					GameObject button = i > 0 ? up : down;
					GameScene.Tap(button, 0.05f, GameScene.OffCentre);
					Assert.Same(button, UICamera.hoveredObject);
				}
				GameScene.Tap(game.transform.Find("ButtonSubmit").gameObject, 0f, GameScene.OffCentre);
			}
			GamesN1.Answer(game, true, () => Enter(0, 2));
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			GamesN1.Answer(game, false, () => Enter(1));
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => Enter(1));
		}

		[Fact]
		public void TileConstructions_AreaDialledIn()
		{
			DialledIn<GameManager_TileConstructions>("question_width_a", "3", "question_length_a", "4", "question_area_a", "0");
		}

		[Fact]
		public void ZapConstructions_AreaCountedOnTheArrows()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "difficulty", "1", "question", "What is the area?", "question_length_a", "3", "question_width_a", "4", "question_area_a", "?", "answer", "12"))
			{
				GameManager_ZapConstructions game = GamesN1.Start<GameManager_ZapConstructions>(true);
				// Up by fives past the answer, then down by ones to it, each arrow tapped where drawn; the dials (set, they
				// stand for the answer) take the wrong one.
				void Arrows(int value)
				{
					GameObject submit = Laptop(game, "TapButtonSubmit");
					foreach (string arrow in new[] { "TapButtonLeft5", "TapButtonLeft", "TapButtonRight", "TapButtonRight5" })
						GameScene.AssertPressable(Laptop(game, arrow));
					for (int i = 0; i < (value + 4) / 5; i++)
						GameScene.Tap(Laptop(game, "TapButtonRight5"));
					for (int i = 0; i < 4 - (value + 4) % 5; i++)
						GameScene.Tap(Laptop(game, "TapButtonLeft"));
					EngineLoop.RunFrames(1);
					Assert.Equal(value.ToString(), game.labelUserAnswer.text);
					GameScene.Tap(submit);
				}
				GamesN1.Answer(game, true, () => Arrows(12));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Dial(game, 19));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Arrows(13));
			}
		}

		[Fact]
		public void UnitSquareConstructions_SquaresCountedOnTheDials()
		{
			DialledIn<GameManager_UnitSquareConstructions>("question_object_1", "0", "question_object_2", "3,4");
		}

		/// <summary>A construction game asked five times for an area of 12 (the question's shape in the fields given): 12 dialled
		/// in is right, 19 wrong, then 1 to the end.</summary>
		static void DialledIn<T>(params string[] shape) where T : GameManager_ZapZapMath
		{
			using (GamesN1.ServeFiveTimes("0", new[] { "id", "1", "difficulty", "1", "question", "What is the area?", "answer", "12" }.Concat(shape).ToArray()))
			{
				T game = GamesN1.Start<T>(true);
				GamesN1.Answer(game, true, () => Dial(game, 12));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Dial(game, 19));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Dial(game, 1));
			}
		}

		/// <summary>The button in a construction game's laptop tapped to the game's handler of that name, once the laptop has
		/// risen with the question.</summary>
		static GameObject Laptop(Component game, string handler)
		{
			Transform laptop = Scene.Get<GameObject>(game, "panelLaptop").transform;
			Assert.True(EngineLoop.RunUntil(() => laptop.localPosition.y == 0f, 10f), "the laptop did not rise");
			return laptop.GetComponentsInChildren<UIButton>().Single(button => button.onClick.Any(call => call.methodName == handler)).gameObject;
		}

		/// <summary>
		/// The tens dial, then the ones dial, turned to the value's digit the shorter way, a notch a drag: pressed where it is
		/// drawn (where its number shows) and dragged 60 pixels as NGUI sends it (down rolls the number above into the window, up
		/// the one below), held a frame, let go and left to settle; the digit shows in the window; then submit tapped where drawn.
		/// </summary>
		static void Dial(Component game, int value)
		{
			UIPanel[] dials = Scene.Get<UIPanel[]>(game, "panelAnswerUnit");
			UILabel[] shown = Scene.Get<UILabel[]>(game, "labelAnswerUnitCurrent");
			GameObject submit = Laptop(game, "TapButtonSubmit");
			for (int i = 0; i < 2; i++)
			{
				int digit = i == 0 ? value / 10 : value % 10;
				GameObject dial = dials[i].gameObject;
				for (int notch = 0; notch < Mathf.Min(digit, 10 - digit); notch++)
				{
					GameScene.AssertPressable(dial, shown[i].gameObject);
					UICamera.currentTouch = new UICamera.MouseOrTouch { pos = Input.mousePosition, pressed = dial, delta = new Vector2(0f, digit > 5 ? 60f : -60f) };
					UICamera.Notify(dial, "OnPress", true);
					UICamera.Notify(dial, "OnDrag", UICamera.currentTouch.delta);
					EngineLoop.RunFrames(2);
					UICamera.Notify(dial, "OnPress", false);
					UICamera.currentTouch = null;
					EngineLoop.Run(0.5f);
				}
				GameScene.AssertPressable(dial, shown[i].gameObject);
				Assert.Equal(digit.ToString(), shown[i].text);
			}
			GameScene.Tap(submit);
		}

		[Fact]
		public void P112_SushiOfTheAskedShapesServedInTheBowl()
		{
			string question = "{\"id\":\"1\",\"difficulty\":\"1\",\"question\":\"3 Triangles and 1 Quadrilateral\","
				+ "\"questions\":{\"angle3\":\"4\",\"angle4\":\"4\",\"angle5\":\"4\",\"angle6\":\"0\"},\"answers\":{\"angle3\":\"3\",\"angle4\":\"1\",\"angle5\":\"0\",\"angle6\":\"0\"}}";
			using (GamesN1.Serve("112", GamesN1.FiveOf(question)))
			{
				P01_GameManager_112 game = GamesN1.Start<P01_GameManager_112>(true);
				void Serve(int triangles, int quadrilaterals)
				{
					EngineLoop.Run(2f);
					ToBowl(game.sushiBowlParentObject, game.sushiTriangleObjectArray, triangles);
					ToBowl(game.sushiBowlParentObject, game.sushiQuadObjectArray, quadrilaterals);
					GameScene.Tap(game.submitButtonObject, 0f, GameScene.OffCentre);
				}
				GamesN1.Answer(game, true, () =>
				{
					// Let go halfway to the bowl, a sushi stays out where it was let go; then the order is served.
					EngineLoop.Run(2f);
					GameObject sushi = GameScene.Reachable(game.sushiTriangleObjectArray.Where(piece => piece.activeSelf));
					GameObject bowl = game.sushiBowlParentObject.transform.Find("Bowl").gameObject;
					Vector3 halfway = Vector3.Lerp(sushi.transform.position, bowl.transform.position, 0.5f);
					Assert.False(GameScene.DragThrough(sushi, bowl, 0.5f, Vector2.zero, bowl));
					Assert.True(sushi.activeSelf && Vector3.Distance(sushi.transform.position, halfway) < 0.001f);
					Serve(3, 1);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Serve(2, 1));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Serve(1, 0));
			}
		}

		/// <summary>
		/// Drags sushi on the belt into the bowl, each one a user can touch (the code lets them fall at random, one over
		/// another), let go 20 px off it: its own live collider meets the bowl's on the way.
		/// </summary>
		static void ToBowl(GameObject bowl, GameObject[] belt, int count)
		{
			GameObject place = bowl.transform.Find("Bowl").gameObject;
			for (int i = 0; i < count; i++)
				Assert.True(GameScene.DragThrough(GameScene.Reachable(belt.Where(sushi => sushi.activeSelf)), place, 1f, GameScene.OffCentre, place));
		}

		[Fact]
		public void Sushimetry503Proto_AllSushiOfTheAskedShapeServed()
		{
			ServeAskedShape<P01_Sushimetry_K_503_ScriptManager_Proto>();
		}

		/// <summary>
		/// Sushimetry 503 (and its prototype): circles, triangles, squares, rectangles and circles asked; all five of the
		/// shape taken to the bowl, then four, then one, each showing in the bowl.
		/// </summary>
		internal static void ServeAskedShape<T>() where T : P01_Sushimetry_K_503_ScriptManager_Proto
		{
			string Asking(string shape) => GamesN1.Question("id", "1", "difficulty", "1", "question", shape, "answer", "");
			using (GamesN1.Serve("503", "[" + string.Join(",", Asking("Circles"), Asking("Triangles"), Asking("Squares"), Asking("Rectangles"), Asking("Circles")) + "]"))
			{
				T game = GamesN1.Start<T>(true);
				// The intro's audio button, tapped where drawn on the first question, plays the intro (once).
				Assert.True(Scene.Get<bool>(game, "isIntro"));
				M1Games.TapButton(UICamera.mainCamera.gameObject, "OnClickIntroAudio");
				Assert.False(Scene.Get<bool>(game, "isIntro"));
				// Once the intro is over and the question's sushi are out, the question's audio button, tapped where drawn, reads it.
				Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "isPlayingQuestionAudio") && Scene.Get<bool>(game, "isAbleQuestionAudio"), 10f));
				M1Games.TapButton(UICamera.mainCamera.gameObject, "OnClickQuestionAudio");
				Assert.True(Scene.Get<bool>(game, "isPlayingQuestionAudio"));
				System.Collections.Generic.HashSet<string> asked = new System.Collections.Generic.HashSet<string>();
				GameObject[][] belts = { game.sushiCircleObjectArray, game.sushiTriangleObjectArray, game.sushiSquareObjectArray, game.sushiRectangleObjectArray };
				GameObject[][] bowl = { game.servedSushiCircleArray, game.servedSushiTriangleArray, game.servedSushiSquareArray, game.servedSushiRectangleArray };
				void Serve(int count)
				{
					// The question's ten sushi are on the belt: five of the asked shape, five of another.
					Assert.True(EngineLoop.RunUntil(() => belts.Sum(belt => belt.Count(sushi => sushi.activeSelf)) == 10, 10f));
					EngineLoop.Run(1f);
					asked.Add(game.questionSushiID);
					int shape = System.Array.IndexOf(new[] { "Circles", "Triangles", "Squares", "Rectangles" }, game.questionSushiID);
					ToBowl(game.sushiBowlParentObject, belts[shape], count);
					Assert.All(bowl[shape].Take(count), slot => Assert.True(slot.activeSelf && slot.transform.parent == game.activatedServedSushiParent.transform));
					GameScene.Tap(game.submitButtonObject, 0f, GameScene.OffCentre);
				}
				GamesN1.Answer(game, true, () => Serve(5));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Serve(4));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Serve(1));
				Assert.Equal(4, asked.Count);
			}
		}

		/// <summary>The plate games: the cards tapped where drawn add up to the amount asked, 350; then submit is tapped where drawn.</summary>
		static void LoadPlate<T>(string planetID) where T : GameManager_ZapZapMath
		{
			using (GamesN1.ServeFiveTimes(planetID, "id", "1", "question", "350", "answer_option_1", "260", "answer_option_2", "90", "answer_option_3", "10",
				"answer_option_4", "", "answer_option_5", "", "answer_option_6", ""))
			{
				T game = GamesN1.Start<T>(true);
				void Load(params int[] values)
				{
					foreach (int value in values)
					{
						GameObject card = Scene.Get<P02_OptionScript_107[]>(game, "optionScriptArray").First(option => option.optionIntValue == value).mainParent;
						Assert.True(EngineLoop.RunUntil(() => card.transform.localScale == Vector3.one, 10f), "the card was not shown");
						GameScene.AssertPressable(card);
						GameScene.Tap(card);
					}
					M1Games.TapButton(game.gameObject, "OnClickSubmitButton");
				}
				GamesN1.Answer(game, true, () => Load(90, 260));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Load(10));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Load());
			}
		}

		[Fact]
		public void P300_FactorPairsDroppedInTheBoxesThenTheGreatestCommonFactor()
		{
			GameManager_P300 game = GamesN1.Start<GameManager_P300>();
			GamesN1.Answer(game, true, () => Serve(game, GamesN2.DummyAnswer(game), down: true));
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			// 2 and 4: a coin that is no factor pair of its box's number gets its slot's red X until pushed out.
			EngineLoop.Run(1f);
			GamesN2.PushOutOfEachBox(game, "3 x 3", "1 x 5");
			GamesN1.Answer(game, false, () => Serve(game, "3", true));
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => Serve(game, GamesN2.DummyAnswer(game)));
		}

		[Fact]
		public void P300_ResetEmptiesTheBoxesSoTheRightPairsThenAnswer()
		{
			GameManager_P300 game = GamesN1.Start<GameManager_P300>();
			// 3 and 9 asked: a coin of no factor pair of 3 dropped into the left box gets its red X; reset, tapped where
			// drawn, takes every coin back to the row and leaves no slot filled or marked.
			System.Collections.Generic.List<FactorSlot> slots = Scene.Get<System.Collections.Generic.List<FactorSlot>>(game, "leftFactorSlotList")
				.Concat(Scene.Get<System.Collections.Generic.List<FactorSlot>>(game, "rightFactorSlotList")).ToList();
			EngineLoop.Run(1f);
			GamesN2.DropCoin(game, "3 x 4", "LeftInsertPoint");
			Assert.Contains(slots, slot => slot.IsShowingWarning());
			M1Games.TapButton(game.gameObject, nameof(GameManager_P300.ClickToResetAll));
			EngineLoop.Run(1f);
			Assert.DoesNotContain(slots, slot => slot.GetSlotLabel() != string.Empty || slot.IsShowingWarning());
			// The factor pairs dropped in then fill the boxes and the question is answered.
			GamesN1.Answer(game, true, () => Serve(game, GamesN2.DummyAnswer(game), down: true));
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
		}

		[Fact]
		public void P300_TutorialsFirstStepGoesOnByItsButton()
		{
			GameManager_P300 game = GameScene.Open<GameManager_P300>();
			GameScene.PlayTutorial();
			Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[0].activeInHierarchy, 5f));
			M1Games.TapButton(game.tutorialStepObjectList[0], nameof(GameManager_P300.GoToTutorialStepOne));
			Assert.False(game.tutorialStepObjectList[0].activeSelf);
			Assert.True(game.tutorialStepObjectList[1].activeSelf);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>
		/// Drags each factor pair of the two numbers onto its box's insert point; once the boxes are full the panel of
		/// pairs goes and the counter comes, its arrow up shown on the screen: taps it where drawn until it shows the number
		/// (then, to reset, reset where drawn), then submit where drawn.
		/// </summary>
		static void Serve(GameManager_P300 game, string number, bool reset = false, bool down = false)
		{
			EngineLoop.Run(1f);
			dynamic question = Scene.Get<System.Collections.IList>(game, "dummyQuestionList")[Scene.Get<int>(game, "currentQuestionIndex")];
			foreach (string pair in (string[])question.answer_number1)
				GamesN2.DropCoin(game, pair, "LeftInsertPoint");
			foreach (string pair in (string[])question.answer_number2)
				GamesN2.DropCoin(game, pair, "RightInsertPoint");
			GameObject up = game.panelTwoButtonRight;
			Assert.True(EngineLoop.RunUntil(() => up.activeInHierarchy && Mathf.Abs(UICamera.mainCamera.WorldToScreenPoint(up.transform.position).x - Screen.width / 2f) < Screen.width / 2f, 5f),
				"the factor step was not reached");
			// Where asked, the number is reached by the arrow down (from 1 it wraps to 10), tapped where drawn.
			GameObject arrow = down ? game.panelTwoButtonLeft : up;
			for (int i = 0; i < 10 && game.answerNumberLabel.text != number; i++)
			{
				GameScene.Tap(arrow);
				Assert.Same(arrow, UICamera.hoveredObject);
			}
			Assert.Equal(number, game.answerNumberLabel.text);
			if (reset)
				GamesN2.Reset(game);
			GameScene.Tap(game.submitButtonObject, 0f, GameScene.OffCentre);
		}

		[Fact]
		public void P7New_GearOfTheComparisonDroppedInTheSlot()
		{
			string question = "{\"id\":\"1\",\"questions\":{\"left_question_1\":\"7\",\"left_question_2\":\"\",\"left_question_3\":\"\","
				+ "\"right_question_1\":\"3\",\"right_question_2\":\"\",\"right_question_3\":\"\"},\"answers\":{\"answer\":\">\"}}";
			using (GamesN1.Serve(Galrevia.Player.SceneBuilder.PlanetID(typeof(GameManager_P7_New)), GamesN1.FiveOf(question)))
			{
				GameManager_P7_New game = GamesN1.Start<GameManager_P7_New>(true);
				// Each side of the comparison shows its own number, either side of the slot.
				System.Func<string, string> side = name => Scene.Get<UILabel>(Scene.Get<P7_Question>(game, name), "questionLabel").text;
				Assert.True(EngineLoop.RunUntil(() => side("rightQuestion") == "3", 5f));
				Assert.Equal("7", side("leftQuestion"));
				// The robot tapped where drawn plays its tapped look.
				P7_Robot robot = Scene.Get<P7_Robot>(game, "mainCharacter");
				M1Games.TapButton(robot.gameObject, nameof(P7_Robot.PlayTapped));
				Assert.True(robot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("RobotCharacter Tapped"));
				GamesN1.Answer(game, true, () => DropGear(game, P7_Gear.GearType.MORE_THAN));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => DropGear(game, P7_Gear.GearType.LESS_THAN));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => DropGear(game, P7_Gear.GearType.MORE_THAN));
			}
		}

		/// <summary>Once the gears are enabled, drags the gear of this comparison from where it is drawn onto the answer slot and
		/// lets it go there, as NGUI sends a user's drag.</summary>
		static void DropGear(GameManager_P7_New game, P7_Gear.GearType type)
		{
			P7_Gear gear = System.Array.Find(Scene.Get<P7_Gear[]>(game, "gears"), g => g.GetSelectedGearType() == type);
			EngineLoop.RunUntil(() => gear.GetComponent<UIDragDropItem>().interactable, 5f);
			GameScene.DragThrough(gear.gameObject, Scene.Get<Transform>(game, "answerSlotTransform").gameObject, 1f, GameScene.OffCentre);
		}

		[Fact]
		public void Template_QuestionsLoadedButItsHooksStartNoRound()
		{
			// The blank template's hooks are empty: skipping the tutorial (ProceedToPlayingGame) starts no round.
			using (GamesN1.Serve(Galrevia.Player.SceneBuilder.PlanetID(typeof(GameManager_Template)), GamesN1.Questions("1+1", "2", "2+2", "4")))
			{
				GameManager_Template game = GameScene.Open<GameManager_Template>(false, true);
				Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
				GameScene.SkipTutorial();
				EngineLoop.Run(3f);
				Assert.Equal(GameManager_ZapZapMath.GameStatus.READY, GameScene.Status(game));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void Template2_EverySubmissionJudgedWrongToTheResultPage()
		{
			// The template's submission sets no answer check: every answer submitted counts wrong.
			using (GamesN1.Serve(Galrevia.Player.SceneBuilder.PlanetID(typeof(GameManager_Template2)), GamesN1.Questions("1", "1", "2", "2", "3", "3", "4", "4", "5", "5")))
			{
				GameManager_Template2 game = GamesN1.Start<GameManager_Template2>(true);
				void Submit() => M1Games.TapButton(game.gameObject, nameof(GameManager_Template2.SubmitAnswer));
				GamesN1.Answer(game, false, Submit);
				GamesN1.Answer(game, false, Submit);
				Assert.Equal(0, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, Submit);
			}
		}

		[Fact]
		public void MusicalCells_AnswerDigitsSwappedIntoPlace()
		{
			using (GamesN1.ServeFiveTimes(Galrevia.Player.SceneBuilder.PlanetID(typeof(MusicalCells.Manager.GameManager_MusicalCells)),
				"id", "1", "difficulty", "1", "question", "12+34", "questionparameter", "", "answer", "46"))
			{
				MusicalCells.Manager.GameManager_MusicalCells game = GamesN1.Start<MusicalCells.Manager.GameManager_MusicalCells>(true);
				void Swap(bool right)
				{
					System.Collections.Generic.List<Cell_MusicalCells> cells = game.plusMinusType.answerRow;
					Assert.True(EngineLoop.RunUntil(() => cells[0].boxCollider.enabled, 15f), "the question was not set up");
					if ((game.plusMinusType.GetUserInputAnswer() == "46") != right)
					{
						TapCell(cells[0]);
						TapCell(cells[1]);
					}
					M1Games.TapButton(game.gameObject, nameof(game.CheckUserAnswer));
				}
				GamesN1.Answer(game, true, () => Swap(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Swap(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Swap(false));
			}
		}

		[Fact]
		public void MusicalCells_LongDivisionWorkedIntoPlace()
		{
			// 156 / 12 = 13 at difficulty 4: the quotient's and the five working rows' digits are shuffled among their cells.
			string question = GamesN1.Question("id", "1", "difficulty", "4", "question", "156/12", "questionparameter", "12/3/36/36/0", "answer", "13");
			using (GamesN1.Serve(Galrevia.Player.SceneBuilder.PlanetID(typeof(MusicalCells.Manager.GameManager_MusicalCells)), GamesN1.FiveOf(question), "4"))
			{
				MusicalCells.Manager.GameManager_MusicalCells game = GamesN1.Start<MusicalCells.Manager.GameManager_MusicalCells>(true);
				Division_MusicalCells sheet = game.divisionType;
				void Work(bool right)
				{
					Assert.True(EngineLoop.RunUntil(() => sheet.answerList[1].boxCollider.enabled, 15f), "the question was not set up");
					System.Collections.Generic.List<Cell_MusicalCells> cells = new[] { sheet.answerList, sheet.option1List, sheet.option2List, sheet.option3List, sheet.option4List, sheet.option5List }
						.SelectMany(row => row.Where(cell => cell.gameObject.activeSelf)).ToList();
					SwapInto(cells, right ? "1312336360" : "3112336360");
					M1Games.TapButton(game.gameObject, nameof(game.CheckUserAnswer));
				}
				GamesN1.Answer(game, true, () => Work(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Work(false));
				Assert.Equal("13", game.correctDivisionType.GetUserInputAnswer());
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Work(false));
			}
		}

		/// <summary>Swaps the cells' digits (two taps a swap, each where the cell is drawn) until they read these, cell by cell.</summary>
		static void SwapInto(System.Collections.Generic.List<Cell_MusicalCells> cells, string digits)
		{
			for (int i = 0; i < cells.Count; i++)
				if (cells[i].currentValue != digits[i].ToString())
				{
					Cell_MusicalCells other = cells.Skip(i + 1).First(cell => cell.currentValue == digits[i].ToString());
					TapCell(cells[i]);
					TapCell(other);
				}
			Assert.Equal(digits, string.Concat(cells.Select(cell => cell.currentValue)));
		}

		/// <summary>Taps the worksheet's cell where it is drawn, at a user's aim off its centre: the tap meets the cell.</summary>
		static void TapCell(Cell_MusicalCells cell)
		{
			GameScene.Tap(cell.gameObject, 0f, GameScene.OffCentre);
			Assert.Same(cell.gameObject, UICamera.hoveredObject);
		}

		[Fact]
		public void P321_ProductDigitsSwappedIntoPlace()
		{
			using (GamesN1.ServeFiveTimes("321", "id", "1", "difficulty", "1", "question", "12 x 34", "answer", "48/36"))
			{
				GameManager_P321 game = GamesN1.Start<GameManager_P321>(true);
				System.Action submit = () => GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre);
				GamesN1.Answer(game, true, () => { ArrangeProduct(game, true); submit(); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { ArrangeProduct(game, false); submit(); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { ArrangeProduct(game, false); submit(); });
			}
		}

		[Fact]
		public void P321_ProductJudgedAtDifficultyFour()
		{
			using (GamesN1.Serve("321", GamesN1.FiveOf(GamesN1.Question("id", "1", "difficulty", "4", "question", "12 x 34", "answer", "48/36")), "4"))
			{
				GameManager_P321 game = GamesN1.Start<GameManager_P321>(true);
				GamesN1.Answer(game, true, () => { ArrangeProduct(game, true); GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre); });
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void P321_ZeroFirstPartialJudgedRightAfterAnotherQuestion()
		{
			// 12 x 30's first partial product is 0; set out right after 12 x 34, it is judged right.
			using (GamesN1.Serve("321", GamesN1.Questions("12 x 34", "48/36", "12 x 30", "0/36", "12 x 30", "0/36", "12 x 30", "0/36", "12 x 30", "0/36")))
			{
				GameManager_P321 game = GamesN1.Start<GameManager_P321>(true);
				System.Action submit = () => GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre);
				GamesN1.Answer(game, true, () => { ArrangeProduct(game, true); submit(); });
				GamesN1.Answer(game, true, () => { ArrangeProduct(game, true); submit(); });
			}
		}

		[Fact]
		public void P321_TwoDigitFactorLaidOutAfterALongerOne()
		{
			// 12 x 34 set out right after 105 x 32, and after 12 x 345, each submitted as dealt: its working's product is 408,
			// no digit of the longer factor kept.
			using (GamesN1.Serve("321", GamesN1.Questions("105 x 32", "210/315", "12 x 34", "48/36", "12 x 345", "60/48", "12 x 34", "48/36", "12 x 34", "48/36")))
			{
				GameManager_P321 game = GamesN1.Start<GameManager_P321>(true);
				void SubmitAsDealt()
				{
					int index = Scene.Get<int>(game, "currentQuestionIndex");
					EngineLoop.Run(1f);
					GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre);
					Assert.True(EngineLoop.RunUntil(() => Scene.Get<int>(game, "currentQuestionIndex") > index, 30f));
				}
				string Product() => game.crow5_6.text + game.crow5_5.text + game.crow5_4.text + game.crow5_3.text + game.crow5_2.text + game.crow5_1.text;
				SubmitAsDealt();
				Assert.Equal("408", Product());
				SubmitAsDealt();
				SubmitAsDealt();
				Assert.Equal("408", Product());
			}
		}

		[Fact]
		public void P321_DummyQuestionsPlayedToTheEnd()
		{
			// On its own dummy questions, each submitted as dealt, every next one is laid out until the result page.
			GameManager_P321 game = GamesN1.Start<GameManager_P321>();
			GamesN1.Finish(game, () => GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre));
		}

		/// <summary>
		/// Swaps (two taps a swap, each on a digit where it is drawn) the shuffled digits of 12 x 34's working into the places
		/// the correct-answer display shows, then, for a wrong answer, an 8 of the first row with the product's 0.
		/// </summary>
		static void ArrangeProduct(GameManager_P321 game, bool right)
		{
			EngineLoop.Run(1f);
			UILabel[] board = { game.row3_1, game.row3_2, game.row4_1, game.row4_2, game.row5_1, game.row5_2, game.row5_3 };
			UILabel[] places = { game.crow3_1, game.crow3_2, game.crow4_1, game.crow4_2, game.crow5_1, game.crow5_2, game.crow5_3 };
			void Tap(UILabel digit)
			{
				GameScene.Tap(digit.gameObject, 0f, GameScene.OffCentre);
				Assert.Same(digit.gameObject, UICamera.hoveredObject);
			}
			for (int i = 0; i < board.Length; i++)
				if (board[i].text != places[i].text)
				{
					Tap(board[i]);
					Tap(System.Array.Find(board, l => System.Array.IndexOf(board, l) > i && l.text == places[i].text));
				}
			if (!right)
			{
				Tap(game.row3_1);
				Tap(game.row5_2);
			}
		}

		[Fact]
		public void P320_TutorialStartedAgainByItsButton()
		{
			// The tutorial's first point dragged onto its corner takes it to its next step, whose button, tapped where drawn,
			// starts it again at the first, that point to be dragged again.
			GameManager_P320 game = GameScene.Open<GameManager_P320>();
			GameScene.PlayTutorial();
			Assert.True(EngineLoop.RunUntil(() => game.tutorialStep[0].activeInHierarchy && game.draggablePointList[0].GetComponent<BoxCollider2D>().enabled, 10f));
			GameScene.DragOnto(game.draggablePointList[0].gameObject, game.coordinatePointList.First(point => point.coordinate == game.currentQuestionVector[0]).transform.position, () => EngineLoop.RunFrames(1));
			EngineLoop.RunFrames(2);
			Assert.True(game.tutorialStep[1].activeSelf);
			M1Games.TapButton(game.tutorialStep[1], nameof(GameManager_P320.ResetTutorial));
			Assert.True(game.tutorialStep[0].activeSelf);
			Assert.False(game.tutorialStep[1].activeSelf);
			Assert.True(game.draggablePointList[0].GetComponent<BoxCollider2D>().enabled);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void P320_PointsDraggedOntoTheSquaresCorners()
		{
			// Level 3: the square's width and height are shown, and one of its corners.
			using (GamesN1.ServeFiveTimes("320", "id", "1", "difficulty", "3", "question", "(-1,1);(1,1);(-1,-1);(1,-1)", "question_modifier", "Square", "answer", ""))
			{
				GameManager_P320 game = GamesN1.Start<GameManager_P320>(true);
				Vector2[] corners = { new Vector2(-1, 1), new Vector2(1, 1), new Vector2(-1, -1), new Vector2(1, -1) };
				void Drag(bool right)
				{
					EngineLoop.RunUntil(() => game.draggableParent.gameObject.activeSelf && game.unlockButton.GetComponent<BoxCollider2D>().enabled, 10f);
					for (int i = 0; i < corners.Length; i++)
					{
						Vector2 corner = right || i > 0 ? corners[i] : new Vector2(3, 3);
						GameScene.DragOnto(game.draggablePointList[i].gameObject, game.coordinatePointList.First(point => point.coordinate == corner).transform.position, () => EngineLoop.RunFrames(1));
						EngineLoop.RunFrames(1);
					}
					M1Games.TapButton(game.unlockButton, nameof(GameManager_P320.checkAnswer));
				}
				GamesN1.Answer(game, true, () => Drag(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Drag(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Drag(false));
			}
		}

		[Fact]
		public void P279_FishOfTheComparisonReeledIn()
		{
			using (GamesN3.Serve(GamesN1.FiveOf(GamesN1.Question("id", "1", "question", "6", "answer", ">")), out GameManager_P279 game))
			{
				EngineLoop.RunUntil(() => game.input, 10f);
				Watch(new[] { game.label1, game.label2, game.label3 }, new[] { game.fish1, game.fish2, game.fish3 }, game.correctanswerlabel);
				GamesN1.Answer(game, true, () => ReelIn(game, true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				// Wrong: the popup shows the answer.
				GamesN1.Answer(game, false, () => { ReelIn(game, false); Assert.True(EngineLoop.RunUntil(() => game.correctanswerlabel.transform.lossyScale.x > 0f, 10f), "the answer is not shown"); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				Transform accuracy = GamesN1.Finish(game, () => ReelIn(game, false)).lblAccuracy.transform;
				Assert.True(accuracy.lossyScale == Scene.Get<ProgressBar>(UiManager_ZapZapMath.Instance, "progressBarPanel").transform.lossyScale,
					"the result page's accuracy drawn at a scale of " + accuracy.lossyScale.y);
			}
		}

		/// <summary>The fish showing the number that makes the comparison true (or another) caught as a user aims (Fish): the
		/// hook let down from the surface, meeting fish on its way down and up.</summary>
		static void ReelIn(GameManager_P279 game, bool right)
		{
			EngineLoop.RunUntil(() => game.input, 10f);
			UILabel[] labels = { game.label1, game.label2, game.label3 };
			UI2DSprite[] fish = { game.fish1, game.fish2, game.fish3 };
			Fish(game.GameHook, fish, fish[System.Array.FindIndex(labels, l => (l.text == game.correctanswerlabel.text) == right)], -10f, () => game.GameHook.GetComponent<fishinghook>().hooked,
				game.questionnumlabel, game.tutorialStepObjectList[0]);
		}

		/// <summary>As a question starts, each fish's number is drawn on the fish (its collider meets the label's place) and the
		/// answer nowhere (its label drawn at no size); then each fish, watched swimming, turns at the edges to face its way back.</summary>
		static void Watch(UILabel[] labels, Component[] fish, UILabel answer)
		{
			for (int i = 0; i < fish.Length; i++)
				Assert.True(fish[i].GetComponent<Collider2D>().OverlapPoint(labels[i].transform.position), labels[i].text + " is drawn off " + fish[i].name);
			Assert.True(answer.transform.lossyScale.x == 0f, "the answer " + answer.text + " is shown");
			bool[] right = new bool[fish.Length], left = new bool[fish.Length];
			Assert.True(EngineLoop.RunUntil(() =>
			{
				for (int i = 0; i < fish.Length; i++)
					(fish[i].transform.right.x > 0f ? right : left)[i] = true;
				return right.All(seen => seen) && left.All(seen => seen);
			}, 16f), "a fish never turns at the edges");
		}

		/// <summary>
		/// Fishing as a user aims, watching the fish swim their rows: the screen held lets the hook down (the step given a frame,
		/// down) from the surface at a moment its way meets the fish aimed at before any other, and let go at the floor; or (the
		/// step up: a hook that meets fish only rising) held down to the floor and let go at such a moment. The user foresees
		/// each fish going on at the pace it is seen at, turning at the edges (±1280), and the hook at its pace. On the way the
		/// engine's contacts between the hook's collider and the fish's are made (Contacts), until one is caught: that fish and
		/// the hook drawn on the screen where they met, and the frame's progress bar where the frame draws it (the screen's
		/// centre) however far the view has gone; the question's label drawn on the screen at the sea's scale, the tutorial's
		/// step at the frame's.
		/// </summary>
		static void Fish(GameObject hook, Component[] fish, Component aimed, float step, System.Func<bool> caught, Component question, GameObject tutorial)
		{
			Transform space = hook.transform.parent;
			Collider2D line = hook.GetComponent<Collider2D>();
			Transform bar = Scene.Get<ProgressBar>(UiManager_ZapZapMath.Instance, "progressBarPanel").transform;
			GameScene.Contacts contacts = new GameScene.Contacts(new[] { line }, fish.Select(f => f.gameObject).ToArray());
			Rect Box(Collider2D c) { Vector3 min = space.InverseTransformPoint(c.bounds.min), max = space.InverseTransformPoint(c.bounds.max); return Rect.MinMaxRect(min.x, min.y, max.x, max.y); }
			float Across(float x) { float folded = Mathf.Repeat(x + 1280f, 5120f); return (folded > 2560f ? 5120f - folded : folded) - 1280f; }
			float[] seen = fish.Select(f => space.InverseTransformPoint(f.transform.position).x).ToArray();
			float hookY = float.NaN;
			bool held = false;
			Vector2[] drawn = null;
			// Whether the hook, going its way from where it stands, meets the aimed fish (20 px into it) before any other comes
			// within 40 px of it.
			bool Foresee(float[] pace)
			{
				Rect from = Box(line);
				float aimedRow = Box(aimed.GetComponent<Collider2D>()).center.y;
				for (int frame = 1; frame < 400 && Mathf.Abs(from.center.y + step * frame - aimedRow) < Mathf.Abs(from.center.y - aimedRow) + 300f; frame++)
				{
					Rect way = new Rect(from.x, from.y + step * frame, from.width, from.height);
					for (int i = 0; i < fish.Length; i++)
					{
						Rect box = Box(fish[i].GetComponent<Collider2D>());
						box.x += Across(seen[i] + pace[i] * frame) - seen[i];
						float margin = fish[i] == aimed ? -20f : 40f;
						if (new Rect(box.x - margin, box.y - margin, box.width + 2f * margin, box.height + 2f * margin).Overlaps(way))
							return fish[i] == aimed;
					}
				}
				return false;
			}
			for (int frame = 0; frame < 5000 && !caught(); frame++)
			{
				float[] now = fish.Select(f => space.InverseTransformPoint(f.transform.position).x).ToArray();
				float[] pace = now.Select((x, i) => x - seen[i]).ToArray();
				seen = now;
				float y = space.InverseTransformPoint(hook.transform.position).y;
				bool still = y == hookY;
				hookY = y;
				// Standing still: at the surface (let go) or at the floor (held).
				if (still && held == step < 0f)
					held = !held;
				else if (still && Foresee(pace))
					held = !held;
				Input.SetMouseButton(0, held);
				EngineLoop.RunFrames(1);
				drawn = fish.Select(f => f.transform.position).Append(hook.transform.position).Append(bar.position).Select(p => (Vector2)UICamera.mainCamera.WorldToScreenPoint(p)).ToArray();
				contacts.Step();
			}
			Input.SetMouseButton(0, false);
			Assert.True(caught(), "no fish was caught");
			int met = System.Array.FindIndex(fish, f => f.transform.IsChildOf(hook.transform));
			Rect screen = new Rect(0f, 0f, Screen.width, Screen.height);
			Assert.True(screen.Contains(drawn[met]) && screen.Contains(drawn[fish.Length]), fish[met].name + " met the hook drawn at " + drawn[met] + ", the hook at " + drawn[fish.Length]);
			Assert.True((drawn[fish.Length + 1] - screen.center).magnitude < 1f, "the progress bar drawn at " + drawn[fish.Length + 1] + " with the view at " + UICamera.mainCamera.transform.position.y);
			Assert.True(screen.Contains(UICamera.mainCamera.WorldToScreenPoint(question.transform.position)) && question.transform.lossyScale == hook.transform.lossyScale
				&& tutorial.transform.lossyScale == bar.lossyScale, "the question drawn at a scale of " + question.transform.lossyScale.y + ", the tutorial at " + tutorial.transform.lossyScale.y);
		}
		[Fact]
		public void MazeEscape_SwipedTowardTheWayOfTheAnswer()
		{
			using (GamesN1.ServeFiveTimes(Galrevia.Player.SceneBuilder.PlanetID(typeof(MazeEscape.Manager.GameManager_MazeEscape)),
				"id", "1", "difficulty", "1", "question_1", "3,5,2", "answer", "5", "answer_option_1", "3", "answer_option_2", "2"))
			{
				MazeEscape.Manager.GameManager_MazeEscape game = GamesN1.Start<MazeEscape.Manager.GameManager_MazeEscape>(true);
				void Swipe(bool right)
				{
					Assert.True(EngineLoop.RunUntil(() => Scene.Get<bool>(game, "isSwipeable"), 10f), "the question was not set up");
					int way = System.Array.FindIndex(game.map.Labels, l => l.gameObject.activeSelf && (l.text == "5") == right);
					Vector3[] ends = { new Vector3(500f, 700f), new Vector3(500f, 300f), new Vector3(300f, 500f), new Vector3(700f, 500f) };
					Input.SetMousePosition(new Vector3(500f, 500f));
					Input.SetMouseButton(0, true);
					EngineLoop.RunFrames(1);
					Input.SetMousePosition(ends[way]);
					Input.SetMouseButton(0, false);
					EngineLoop.RunFrames(1);
				}
				GamesN1.Answer(game, true, () => Swipe(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Swipe(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Swipe(false));
			}
		}

		[Fact]
		public void P273_2_UnitFractionsCountedUpToTheProduct()
		{
			// 3 x 1/4: three of the 1/4 option make it; one is wrong; the rest run out of time and submit themselves.
			using (GamesN1.ServeFiveTimes("273", "id", "1", "difficulty", "1", "question", "3 x 1/4", "question_param_1", "1/2", "question_param_2", "1/3",
				"question_param_3", "1/4", "question_param_4", "1/5", "question_param_5", "1/6", "answer", "3/4 - 0,0,3,0,0"))
			{
				GameManager_P273_2 game = GamesN1.Start<GameManager_P273_2>(true);
				// The quarters counted, each tap on the plus button where drawn; where asked, some counted first and cleared by
				// reset (tapped where drawn); then submit tapped.
				void Count(int quarters, int cleared = 0)
				{
					EngineLoop.Run(1f);
					for (int i = 0; i < cleared + quarters; i++)
					{
						if (i == cleared && cleared > 0)
							M1Games.TapButton(game.resetcollider.gameObject, nameof(GameManager_P273_2.resetcount));
						GameScene.Tap(game.count3plus.gameObject, 0f, GameScene.OffCentre);
						Assert.Same(game.count3plus.gameObject, UICamera.hoveredObject);
					}
					GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre);
				}
				// Each tap on submit is judged then, well before the time runs out.
				GamesN1.Answer(game, true, () => Count(3, 2), 10f);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => Count(1), 10f);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { });
			}
		}

		[Fact]
		public void P273_2_DummyQuestionShowsItsFractionAndIsJudged()
		{
			// Its own dummy questions, written without spaces ("3x2/3") and answered by a whole number ("2"): four halves make it.
			GameManager_P273_2 game = GamesN1.Start<GameManager_P273_2>();
			Assert.Equal("3 2 3", game.q0basiclabel.text + " " + game.q0toplabel.text + " " + game.q0botlabel.text);
			GamesN1.Answer(game, true, () =>
			{
				EngineLoop.Run(1f);
				for (int i = 0; i < 4; i++)
					GameScene.Tap(game.count1plus.gameObject, 0f, GameScene.OffCentre);
				GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre);
			}, 10f);
			Assert.Equal(1, GamesN1.CorrectCount(game));
		}

		[Fact]
		public void P286_ZapplesAddedThenCountedInTheContainer()
		{
			BakeZapplePie<GameManager_P286>();
		}

		/// <summary>Zapple Pie (P286 and its prototype): one zapple to start with, add 2: the three in the container are counted.</summary>
		internal static void BakeZapplePie<T>() where T : GameManager_P286
		{
			using (GamesN1.ServeFiveTimes("286", "id", "1", "difficulty", "1", "question_param_1", "1", "question_param_2", "Add 2", "answer", "3"))
			{
				T game = GamesN1.Start<T>(true);
				Collider2D container = game.container.GetComponent<Collider2D>(), killbox = GameObject.Find("Killbox").GetComponent<Collider2D>();
				void Bake(bool right)
				{
					// The starting zapple falls into the container, then (for the right answer) each dispensed one is
					// dragged in from the dispenser, side by side (the first, let go on the rim, bounces out and falls past
					// into the killbox: gone, and another comes) and the three are tapped where they lie to count them; the
					// wrong answer is submitted before adding any.
					EngineLoop.RunUntil(() => game.zappleSpawn.transform.childCount > 0, 10f);
					foreach (ZapplePie_Zapple fallen in game.zappleSpawn.GetComponentsInChildren<ZapplePie_Zapple>())
						fallen.SendMessage("OnTriggerEnter2D", container);
					for (int i = 0; i < 3 && right; i++)
					{
						Assert.True(EngineLoop.RunUntil(() => game.dispenser.transform.childCount > 1, 10f), "no zapple was dispensed");
						EngineLoop.RunFrames(2);
						GameObject dragged = game.dispenser.transform.GetChild(1).gameObject;
						Assert.True(GameScene.DragThrough(dragged, game.container, 1f, new Vector2(i == 2 ? 120f : -120f, 0f), game.container));
						if (i > 0)
							continue;
						dragged.SendMessage("OnTriggerExit2D", container);
						dragged.SendMessage("OnTriggerEnter2D", killbox);
						Assert.Equal(1, game.dispenser.transform.childCount);
					}
					Assert.True(EngineLoop.RunUntil(() => !game.bool_Submitting && (game.isPart2 || !right), 15f), "the counting part did not start");
					if (right)
						foreach (ZapplePie_Zapple counted in game.container.GetComponentsInChildren<ZapplePie_Zapple>())
							GameScene.Tap(counted.gameObject);
					M1Games.TapButton(game.gameObject, nameof(GameManager_P286.Button_Submit));
				}
				GamesN1.Answer(game, true, () => Bake(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Bake(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Bake(false));
			}
		}

		[Fact]
		public void P318_NetOfTheBuildingDroppedOnIt()
		{
			using (GamesN1.ServeFiveTimes("318", "id", "1", "difficulty", "1", "question", "Cube0", "answer", ""))
			{
				GameManager_P318 game = GamesN1.Start<GameManager_P318>(true);
				void Drop(bool right)
				{
					Assert.True(EngineLoop.RunUntil(() => !game.bool_Submitting, 30f), "the nets were not offered");
					Transform building = game.questions_Parent.GetChild(0);
					ShapeManager_P318 net = System.Array.Find(game.answers_Parent.GetComponentsInChildren<ShapeManager_P318>(), n => (n.name == building.name) == right);
					Assert.True(GameScene.DragThrough(net.gameObject, building.gameObject, 1f, Vector2.zero, building.gameObject));
				}
				GamesN1.Answer(game, true, () => Drop(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Drop(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Drop(false));
			}
		}

		[Fact]
		public void P301_BatteryOfTheFractionPluggedIntoTheMachine()
		{
			using (GamesN1.ServeFiveTimes("301", "id", "1", "difficulty", "1", "question_param_1", "30/100", "question_param_2", "", "answer", ""))
			{
				GameManager_P301 game = GamesN1.Start<GameManager_P301>(true);
				void Plug(bool right)
				{
					Assert.True(EngineLoop.RunUntil(() => !game.bool_Submitting, 30f), "the batteries were not offered");
					BatteryFactor_Battery battery = System.Array.Find(game.battery_Parent.GetComponentsInChildren<BatteryFactor_Battery>(),
						b => (b.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text + "/" + b.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text == "30/100") == right);
					// The three batteries are pressed where they are drawn; one is dragged onto the first machine and let go there.
					Assert.Equal(3, GameScene.PressedWhereDrawn());
					Assert.True(GameScene.DragThrough(battery.gameObject, game.machine1, 1f, GameScene.OffCentre, game.machine1));
				}
				// The submit button pressed where drawn shows itself held down (its sprite hidden, its answer raised) until
				// let go.
				Assert.True(EngineLoop.RunUntil(() => !game.bool_Submitting, 30f));
				GameObject sprite = game.button_Submit.transform.GetChild(0).gameObject;
				Transform answer = game.button_Submit.transform.GetChild(2);
				GameScene.PointAt(game.button_Submit, GameScene.OffCentre);
				Assert.Same(game.button_Submit, UICamera.hoveredObject);
				UICamera.Notify(game.button_Submit, "OnPress", true);
				Assert.False(sprite.activeSelf);
				Assert.Equal(15f, answer.localPosition.y);
				UICamera.Notify(game.button_Submit, "OnPress", false);
				Assert.True(sprite.activeSelf);
				Assert.Equal(0f, answer.localPosition.y);
				GamesN1.Answer(game, true, () => Plug(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Plug(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Plug(false));
			}
		}

		[Fact]
		public void P275Proto_StarsTappedToCountThem()
		{
			using (GamesN1.ServeFiveTimes("275", "id", "1", "difficulty", "1", "question", "7", "answer", "7"))
			{
				GameManager_P275_Proto game = GamesN1.Start<GameManager_P275_Proto>(true);
				void Count(int stars, int back = 0)
				{
					// Once the stars take taps; the game's time may run out first.
					EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting") || GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED, 30f);
					if (GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED)
						return;
					// Where asked, the first stars tapped again once they have taken their taps, counting past the answer.
					for (int i = 0; i < stars + back; i++)
					{
						if (i == stars)
							EngineLoop.Run(1.5f);
						GameObject star = game.star_Parent.transform.GetChild(i % stars).gameObject;
						GameScene.Tap(star, 0f, GameScene.OffCentre);
						Assert.Same(star, UICamera.hoveredObject);
					}
					Assert.Equal((stars + back).ToString(), game.a_Label.text);
					// The count taken back by the minus button, tapped where drawn.
					for (int i = 0; i < back; i++)
						M1Games.TapButton(game.gameObject, nameof(game.Button_DecreaseAnswer));
					Assert.Equal(stars.ToString(), game.a_Label.text);
					M1Games.TapButton(game.gameObject, nameof(game.Button_Submit));
				}
				GamesN1.Answer(game, true, () => Count(7, 1));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => Count(6));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Count(6));
			}
		}

		[Fact]
		public void P279Proto_FishOfTheComparisonReeledIn()
		{
			using (GamesN3.Serve(GamesN1.FiveOf(GamesN1.Question("id", "1", "question", "6", "answer", ">")), out GameManager_P279_Proto game))
			{
				void ReelIn(bool right)
				{
					// The fish with the number that makes the comparison true (or another) caught as a user aims (Fish): the
					// hook let down to the floor, meeting fish only on its way up.
					EngineLoop.RunUntil(() => game.input, 10f);
					UILabel[] labels = { game.label1, game.label2, game.label3 };
					Animator[] fish = { game.fish1anim, game.fish2anim, game.fish3anim };
					Fish(game.GameHook, fish, fish[System.Array.FindIndex(labels, l => (l.text == game.correctfishlabel.text) == right)], 13f, () => game.GameHook.GetComponent<fishinghook_proto>().hooked,
						game.questionnumlabel[1], game.tutorialStepObjectList[0]);
				}
				EngineLoop.RunUntil(() => game.input, 10f);
				Watch(new[] { game.label1, game.label2, game.label3 }, new[] { game.fish1anim, game.fish2anim, game.fish3anim }, game.correctfishlabel);
				GamesN1.Answer(game, true, () => ReelIn(true));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => ReelIn(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => ReelIn(false));
			}
		}

		[Fact]
		public void P279_FiveFishOfAGreaterThanNineAtLevelFiveSwimIn()
		{
			// At level 5, "9 is greater than": fewer numbers from 9 up than fish; each fishing game still lays out its five
			// fish, each with its own number, one of them less than 9, and lets the hook down.
			foreach (System.Type type in new[] { typeof(GameManager_P279_Proto), typeof(GameManager_P279) })
			{
				using (GamesN1.Serve(Galrevia.Player.SceneBuilder.PlanetID(type), GamesN1.FiveOf(GamesN1.Question("id", "1", "question", "9", "answer", ">")), "5"))
				{
					GameManager_ZapZapMath game = type == typeof(GameManager_P279) ? GamesN1.Start<GameManager_P279>(true) : GamesN1.Start<GameManager_P279_Proto>(true);
					Assert.True(EngineLoop.RunUntil(() => Scene.Get<bool>(game, "input"), 10f), type.Name + " lets no hook down");
					int[] numbers = Enumerable.Range(1, 5).Select(i => int.Parse(Scene.Get<UILabel>(game, "label" + i).text)).ToArray();
					Assert.Equal(5, numbers.Distinct().Count());
					Assert.Contains(numbers, number => number < 9);
					Assert.Equal(0, EngineLoop.ExceptionCount);
				}
			}
		}

		[Fact]
		public void P299Proto_CreaturesOfTheAskedKindTapped()
		{
			// Three of the asked kind among two and four of two others.
			using (GamesN1.ServeFiveTimes("299", "id", "1", "difficulty", "1", "question", "3", "question_param_1", "2", "question_param_2", "4", "answer", "3"))
			{
				GameManager_P299_Proto game = GamesN1.Start<GameManager_P299_Proto>(true);
				void Tap(int count)
				{
					EngineLoop.RunUntil(() => game.animals.Count == 3, 10f);
					EngineLoop.Run(2f);
					foreach (TapAnimal_Proto animal in game.animals.GetRange(0, count))
					{
						GameScene.Tap(animal.gameObject, 0f, GameScene.OffCentre);
						Assert.Same(animal.gameObject, UICamera.hoveredObject);
					}
					GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre);
				}
				GamesN1.Answer(game, true, () => Tap(3));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => Tap(2));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Tap(2));
			}
		}

		[Fact]
		public void P299Proto_ElevenOfTheAskedKindCountedShortShowTheAnswerAndGoOn()
		{
			// Eleven of the asked kind among one of another: ten tapped is wrong, the answer is shown and the game goes on.
			using (GamesN1.ServeFiveTimes("299", "id", "1", "difficulty", "1", "question", "11", "question_param_1", "1", "question_param_2", "0", "answer", "11"))
			{
				GameManager_P299_Proto game = GamesN1.Start<GameManager_P299_Proto>(true);
				void Tap(int count)
				{
					EngineLoop.RunUntil(() => game.animals.Count == 11, 10f);
					EngineLoop.Run(2f);
					foreach (TapAnimal_Proto animal in game.animals.GetRange(0, count))
					{
						GameScene.Tap(animal.gameObject, 0f, GameScene.OffCentre);
						Assert.Same(animal.gameObject, UICamera.hoveredObject);
					}
					GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre);
				}
				GamesN1.Answer(game, false, () => Tap(10));
				Assert.Equal(0, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Tap(10));
			}
		}

		[Fact]
		public void P299Proto_TutorialFieldFilledWithCreatures()
		{
			// The tutorial's built-in question (three of the asked kind among two and four of two others) fills the twelve spots.
			GameManager_P299_Proto game = GameScene.Open<GameManager_P299_Proto>();
			GameScene.PlayTutorial();
			Assert.True(EngineLoop.RunUntil(() => game.animals.Count == 12, 10f), "no creatures spawned");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void P112_TutorialOrderServedAndJudgedRight()
		{
			// The tutorial's order (its first dummy question) comes on the belt; three triangles and a quadrilateral served are right.
			string question = "{\"id\":\"1\",\"difficulty\":\"1\",\"question\":\"2 Triangles and 2 Pentagons\","
				+ "\"questions\":{\"angle3\":\"4\",\"angle4\":\"0\",\"angle5\":\"4\",\"angle6\":\"4\"},\"answers\":{\"angle3\":\"2\",\"angle4\":\"0\",\"angle5\":\"2\",\"angle6\":\"0\"}}";
			using (GamesN1.Serve("112", GamesN1.FiveOf(question)))
			{
				P01_GameManager_112 game = GameScene.Open<P01_GameManager_112>(false, true);
				Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
				GameScene.PlayTutorial();
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[0].activeSelf, 5f), "the tutorial question was not shown");
				Assert.Equal("3 Triangles and 1 Quadrilateral", game.questionLabelObject.GetComponent<UILabel>().text);
				EngineLoop.Run(1f);
				ToBowl(game.sushiBowlParentObject, game.sushiTriangleObjectArray, 3);
				ToBowl(game.sushiBowlParentObject, game.sushiQuadObjectArray, 1);
				GameScene.Tap(game.submitButtonObject, 0f, GameScene.OffCentre);
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[2].activeSelf, 5f), "the right tutorial order was not judged right");
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void P112_OrderSubmittedJustBeforeTheTimeRunsOutIsJudgedOnce()
		{
			string question = "{\"id\":\"1\",\"difficulty\":\"1\",\"question\":\"3 Triangles and 1 Quadrilateral\","
				+ "\"questions\":{\"angle3\":\"4\",\"angle4\":\"4\",\"angle5\":\"4\",\"angle6\":\"0\"},\"answers\":{\"angle3\":\"3\",\"angle4\":\"1\",\"angle5\":\"0\",\"angle6\":\"0\"}}";
			using (GamesN1.Serve("112", GamesN1.FiveOf(question)))
			{
				// The timed scene: 10 s an order. The order is served and submit tapped with a fifth of a second left.
				P01_GameManager_112 game = GameScene.Open<P01_GameManager_112>(false, true);
				game.isGotTimer = true;
				game.timerPerQuestion = 10f;
				Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
				GameScene.SkipTutorial();
				GameScene.RunUntilStarted(game, 2f);
				EngineLoop.Run(2f);
				ToBowl(game.sushiBowlParentObject, game.sushiTriangleObjectArray, 3);
				ToBowl(game.sushiBowlParentObject, game.sushiQuadObjectArray, 1);
				Assert.True(EngineLoop.RunUntil(() => game.currentTimerCountdown < 0.2f, 10f));
				GameScene.Tap(game.submitButtonObject, 0f, GameScene.OffCentre);
				EngineLoop.Run(3f);
				Assert.Single(Scene.Get<System.Collections.Generic.List<GameManager_ZapZapMath.JsonAnswer>>(game, "userAnswerList"));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			}
		}

		[Fact]
		public void MusicalCells_WrongAnswerRecordedAsEntered()
		{
			// 12+34 answered with its digits the wrong way round: the answer recorded is the one entered, not 46.
			using (GamesN1.ServeFiveTimes(Galrevia.Player.SceneBuilder.PlanetID(typeof(MusicalCells.Manager.GameManager_MusicalCells)),
				"id", "1", "difficulty", "1", "question", "12+34", "questionparameter", "", "answer", "46"))
			{
				MusicalCells.Manager.GameManager_MusicalCells game = GamesN1.Start<MusicalCells.Manager.GameManager_MusicalCells>(true);
				System.Collections.Generic.List<Cell_MusicalCells> cells = game.plusMinusType.answerRow;
				GamesN1.Answer(game, false, () =>
				{
					Assert.True(EngineLoop.RunUntil(() => cells[0].boxCollider.enabled, 15f), "the question was not set up");
					if (game.plusMinusType.GetUserInputAnswer() == "46")
					{
						TapCell(cells[0]);
						TapCell(cells[1]);
					}
					Assert.Equal("64", game.plusMinusType.GetUserInputAnswer());
					M1Games.TapButton(game.gameObject, nameof(game.CheckUserAnswer));
				});
				Assert.Equal("64", Scene.Get<System.Collections.Generic.List<GameManager_ZapZapMath.JsonAnswer>>(game, "userAnswerList")[0].answer);
			}
		}

		[Fact]
		public void SpaceShuttle505Proto_TutorialAtDifficultyTwoShowsItsThreeCards()
		{
			// A player at difficulty 2 plays the tutorial: its sample question gives the three cards of that difficulty.
			using (GamesN1.Serve("505", GamesN1.FiveOf(GamesN1.Question("id", "1", "difficulty", "2", "question", "4", "answer_option_1", "4", "answer_option_2", "3",
				"answer_option_3", "2", "answer_option_4", "", "answer_option_5", "", "answer_option_6", "")), "2"))
			{
				P02_SpaceShuttle_K_505_Proto game = GameScene.Open<P02_SpaceShuttle_K_505_Proto>(false, true);
				Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
				GameScene.PlayTutorial();
				EngineLoop.Run(3f);
				Assert.Equal(3, game.cardObjectArray.Count(card => card.activeSelf));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void P108_SubmitTappedTwiceQuicklyJudgesTheAnswerOnce()
		{
			using (GamesN1.ServeFiveTimes("108", "id", "1", "question", "350", "answer_option_1", "260", "answer_option_2", "90", "answer_option_3", "10",
				"answer_option_4", "", "answer_option_5", "", "answer_option_6", ""))
			{
				P02_GameManager_108 game = GamesN1.Start<P02_GameManager_108>(true);
				// The cards of 350 tapped where drawn, then submit tapped twice while it scales out.
				GamesN1.Answer(game, true, () =>
				{
					foreach (int value in new[] { 90, 260 })
					{
						GameObject card = Scene.Get<P02_OptionScript_107[]>(game, "optionScriptArray").First(option => option.optionIntValue == value).mainParent;
						Assert.True(EngineLoop.RunUntil(() => card.transform.localScale == Vector3.one, 10f), "the card was not shown");
						GameScene.Tap(card);
					}
					M1Games.TapButton(game.gameObject, "OnClickSubmitButton");
					M1Games.TapButton(game.gameObject, "OnClickSubmitButton");
				});
				Assert.Equal(1, Scene.Get<int>(game, "currentQuestionIndex"));
				Assert.Equal(1, GamesN1.CorrectCount(game));
			}
		}

		[Fact]
		public void P286_AStartingZappleThatFallsPastTheContainerIsReplacedAtTheSpawn()
		{
			using (GamesN1.ServeFiveTimes("286", "id", "1", "difficulty", "1", "question_param_1", "1", "question_param_2", "Add 2", "answer", "3"))
			{
				GameManager_P286 game = GamesN1.Start<GameManager_P286>(true);
				Assert.True(EngineLoop.RunUntil(() => game.zappleSpawn.transform.childCount > 0, 10f));
				EngineLoop.Run(1f);
				// The starting zapple falls past the container into the killbox: gone, and another comes at the spawn.
				ZapplePie_Zapple fallen = game.zappleSpawn.GetComponentInChildren<ZapplePie_Zapple>();
				fallen.SendMessage("OnTriggerEnter2D", GameObject.Find("Killbox").GetComponent<Collider2D>());
				Assert.NotSame(game.zappleSpawn.transform, fallen.transform.parent);
				Assert.Equal(1, game.zappleSpawn.transform.childCount);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
