using System.Collections.Generic;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of the quest maps (the prototype map and the Question Solver's), their system menu, lesson and
	/// result page, and the holiday share flow hold beyond the generic wiring and what their code looks up: the stops
	/// of a map's path, the buttons that reach their handlers, and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAppQuestMaps =
			// The prototype map ("Prototype_Navigation", where the counting snake's back button goes): five game stops, the
			// last three in zone 2 behind its cover, between plain path points, each a station a press sends the
			// character to, its title right of it (drawn at a button's size) tapped to OpenUpPanel.
			AddScene(typeof(Navigator), component =>
			{
				Navigator map = (Navigator)component;
				foreach (Component point in QuestMap(map, "P30_CountingSnake_300_AL", "P22_CountingStars_275_AL", "P33_CountingWild_P300_AL", "P10_TapOnes_501_AL", "P07_SpaceHighway_288_AL"))
				{
					PathNode station = (PathNode)Create(typeof(PathNode), "Station", point.transform, new List<Component> { map });
					station.isStation = true;
					station.index = point.transform.GetSiblingIndex();
					TappedAt(station.titleText, new Vector3(300f, 0f, 0f), station, nameof(PathNode.OpenUpPanel));
				}
			})
			&& AddScene(typeof(PathNode_YN), typeof(Navigator))
			&& AddScene(typeof(PathNode), typeof(Navigator))
			// The quest panel, opened by its button at the screen's middle (OnOffQuestPanel with true, as a click event passes
			// it), where its ringing alarm grows in front of it: a tap on the alarm opens the quest board, in front too, whose
			// accept button below its middle starts the quest's game. The exit at the lower right ends the quest, the back
			// button at the upper left goes back to the planet menu; each drawn at a button's size.
			&& AddScene(typeof(Quest_Prototype_YN), component =>
			{
				Quest_Prototype_YN quest = (Quest_Prototype_YN)component;
				quest.planetMenuSceneName = GameSetting.SCENE_OF_PLANET_SELECTION_MENU;
				quest.questGameSceneName = "P30_CountingSnake_300_AL";
				quest.endSceneName = "Prototype_End";
				quest.alarmAudioSource.clip = AudioClip.Create("Ring", 88200, 1, 44100, false);
				Parameters(TappedButton(quest.gameObject, "QuestButton", Vector3.zero, quest, nameof(Quest_Prototype_YN.OnOffQuestPanel)), true);
				TappedAt(quest.alarmParent, new Vector3(0f, 0f, -1f), quest, nameof(Quest_Prototype_YN.OnClickQuestAlarmButton));
				quest.questBoardParent.transform.localPosition = new Vector3(0f, 0f, -1f);
				TappedButton(quest.questBoardParent, "AcceptButton", new Vector3(0f, -300f, 0f), quest, nameof(Quest_Prototype_YN.OnClickAcceptQuestButton));
				TappedAt(quest.exitTriggerButtonObject, new Vector3(750f, -420f, 0f), quest, nameof(Quest_Prototype_YN.OnClickEndSceneButton));
				TappedButton(quest.gameObject, "BackSpaceButton", new Vector3(-750f, 420f, 0f), quest, nameof(Quest_Prototype_YN.OnClickBackSpaceButton));
			})
			&& AddScene(typeof(TryAgainScript), component =>
			{
				TryAgainScript tryAgain = (TryAgainScript)component;
				tryAgain.restartCurrentLevelString = "P30_CountingSnake_300_AL";
				tryAgain.finishGameString = "Prototype_End";
				Tapped(tryAgain.yesButton, tryAgain, nameof(TryAgainScript.resetLevel));
				Tapped(tryAgain.noButton, tryAgain, nameof(TryAgainScript.loadEnd));
			})
			// The quest's result page: the ring fills in 2 s; the chest (on the collider its code turns on once delivered)
			// opens on a tap, OK goes back to the map, yes and no of the try-again card restart the quest or end it. The chest
			// stands in the treasure panel, whose delivery clip brings it in from where the code parks it, off the screen's
			// left at nothing's size, to the middle at its own (its opening clip blank); OK stands below it, yes and no apart
			// above OK; each drawn at a button's size.
			&& AddScene(typeof(ResultPage_Prototype_YN), component =>
			{
				ResultPage_Prototype_YN page = (ResultPage_Prototype_YN)component;
				page.TotalExpAnimTime = 2f;
				page.gameMenuSceneName = "Prototype_Navigation";
				page.restartQuestGameSceneName = "P30_CountingSnake_300_AL";
				page.finishGameSceneName = "Prototype_End";
				Transform chest = page.chestParent.transform;
				chest.SetParent(page.treasurePanel.transform, false);
				AnimationClip delivery = new AnimationClip("TreasureGiftDelivery", 1f);
				delivery.SetCurve(chest.name, typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, -1500f, 1f, 0f));
				foreach (string axis in new[] { "x", "y", "z" })
					delivery.SetCurve(chest.name, typeof(Transform), "localScale." + axis, AnimationCurve.Linear(0f, 0f, 1f, 1f));
				page.treasurePanel.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Treasure" }.State(delivery).State(new AnimationClip("SpaceShip LootBoxOpenUp", 2.5f));
				TappedAt(page.chestParent, Vector3.zero, page, nameof(ResultPage_Prototype_YN.OnClickTreasureChest));
				TappedAt(page.okButton, new Vector3(0f, -380f, 0f), page, nameof(ResultPage_Prototype_YN.OnClickBackGameMenu));
				TappedAt(page.yesButton, new Vector3(-250f, -200f, 0f), page, nameof(ResultPage_Prototype_YN.OnClickYesButton));
				TappedAt(page.noButton, new Vector3(250f, -200f, 0f), page, nameof(ResultPage_Prototype_YN.OnClickNoButton));
			})
			// The Question Solver's system menu: the ship, held, flies up to the planet above it; the planet's message enters
			// its level, the Question Solver's map. The camera that follows the ship is the UI camera, which the press is cast
			// through; the ship is drawn 200 by 200 on its collider, the message at a button's size where the camera comes to
			// rest above the planet.
			&& AddScene(typeof(SystemMenu_QuestionSolver), component =>
			{
				SystemMenu_QuestionSolver menu = (SystemMenu_QuestionSolver)component;
				menu.playerShipMovementSpeed = 20f;
				menu.playerShipLandingSpeed = 3f;
				menu.distanceBetweenPlanetAndShipToStop = 200f;
				menu.delayBeforeSceneLoad = 1f;
				menu.planet.transform.localPosition = new Vector3(0f, 300f, 0f);
				menu.planet.planetInfoHeader = "Planet Balance";
				menu.planet.planetInfoBody = "Solve for the missing weight.";
				menu.planet.planetSceneName = "QuestionSolver_Navigation";
				UnityEngine.Object.DestroyImmediate(menu.ui_Camera);
				menu.ui_Camera = UICamera.mainCamera.gameObject;
				UIWidget drawn = menu.playerShip.GetComponent<UIWidget>() ?? menu.playerShip.AddComponent<UISprite>();
				drawn.SetDimensions(200, 200);
				drawn.autoResizeBoxCollider = true;
				drawn.ResizeCollider();
				UIEventTrigger ship = menu.playerShip.AddComponent<UIEventTrigger>();
				ship.onPress.Add(new EventDelegate(menu, nameof(SystemMenu_QuestionSolver.movingShip)));
				ship.onRelease.Add(new EventDelegate(menu, nameof(SystemMenu_QuestionSolver.stopShip)));
				TappedAt(menu.planetMessage, new Vector3(0f, 522f, 0f), menu, nameof(SystemMenu_QuestionSolver.EnterSelectedPlanet));
			})
			// The Question Solver's map: its lesson, its game and the lesson after, then a stop still to come.
			&& AddScene(typeof(Navigator_QuestionSolver), map => QuestMap((MonoBehaviour)map, "QuestionSolver_Lesson1", "P209_QuestionSolver", "QuestionSolver_Lesson2", ""))
			&& AddScene(typeof(PathNode_QuestionSolver), typeof(Navigator_QuestionSolver))
			// The lesson: a 2 s clip played at the speed its AnimationSpeed sets; its buttons, in a row along the screen's
			// foot, each drawn at a button's size, pause (the one shown while it plays, where play shows while it holds), play,
			// rewind (shown: the scene turns rewind on), fast-forward and restart it; the end panel's buttons, apart below its
			// middle, finish it or watch it again.
			&& AddScene(typeof(Animation_QuestionSolver), component =>
			{
				Animation_QuestionSolver lesson = (Animation_QuestionSolver)component;
				lesson.loopClip = new AnimationClip("Lesson", 2f);
				lesson.learningAnimation.runtimeAnimatorController = new RuntimeAnimatorController { name = "Lesson" }.State(lesson.loopClip, "AnimationSpeed");
				lesson.playingSpeed = 1f;
				lesson.forwardSpeed = lesson.rewindSpeed = 2f;
				lesson.enableRewind = true;
				lesson.nextSceneName = "QuestionSolver_Navigation";
				TappedAt(lesson.resumeButton, new Vector3(0f, -400f, 0f), lesson, nameof(Animation_QuestionSolver.pauseAnimation));
				TappedAt(lesson.playButton, new Vector3(0f, -400f, 0f), lesson, nameof(Animation_QuestionSolver.resumeNormalAnimation));
				TappedAt(lesson.rewindButton, new Vector3(-400f, -400f, 0f), lesson, nameof(Animation_QuestionSolver.rewindingAnimation));
				TappedAt(lesson.forwardButton, new Vector3(400f, -400f, 0f), lesson, nameof(Animation_QuestionSolver.forwardingAnimation));
				TappedAt(lesson.resetButton, new Vector3(780f, -400f, 0f), lesson, nameof(Animation_QuestionSolver.resetAnimation));
				TappedAt(Child("FinishButton", lesson.endPanel.transform).gameObject, new Vector3(-250f, -150f, 0f), lesson, nameof(Animation_QuestionSolver.FinishLesson));
				TappedAt(Child("LearnAgainButton", lesson.endPanel.transform).gameObject, new Vector3(250f, -150f, 0f), lesson, nameof(Animation_QuestionSolver.LearnAgain));
			})
			// A hint dims the scene's music while it speaks; its hint button at the screen's upper right is tapped to openHint.
			&& AddScene(typeof(Hint_QuestionSolver), hint =>
			{
				if (Object.FindObjectOfType<SoundManager_ZapZapMath>() == null)
					Create(typeof(SoundManager_ZapZapMath));
				TappedButton(hint.gameObject, "HintButton", new Vector3(750f, 420f, 0f), (MonoBehaviour)hint, nameof(Hint_QuestionSolver.openHint));
			})
			// The holiday share flow: the closed gift box above the middle opens the parental gate (the gate's own panel, its
			// answer sent by its button, a right one opening the share card); the share card's buttons share or cancel, the gift
			// opens on a tap and the continue card's button keeps the theme, each button in its card below its middle (clear of
			// the gate's answer field there), each drawn at a button's size. With the theme on, snow falls (four
			// groups of flakes under the generator, each given its size, place and life from its ranges) and Santa flies.
			&& AddScene(typeof(ChristmasSetting), component =>
			{
				ChristmasSetting christmas = (ChristmasSetting)component;
				ParentalGateManager gate = christmas.parentalGateScript;
				Object.DestroyImmediate(christmas.parentalVerifyPanel);
				christmas.parentalVerifyPanel = gate.verifyPanel;
				TappedAt(christmas.christmasBoxClosedObject, new Vector3(0f, 250f, 0f), christmas, nameof(ChristmasSetting.OnClickShareIconButton));
				christmas.shareButtonObject.transform.SetParent(christmas.shareCardPanel.transform, false);
				christmas.afterShareGiftButtonObject.transform.SetParent(christmas.afterSharePanel.transform, false);
				christmas.continueButtonObject.transform.SetParent(christmas.continueCardPanel.transform, false);
				TappedAt(christmas.shareButtonObject, new Vector3(-250f, -250f, 0f), christmas, nameof(ChristmasSetting.OnClickCommonShareButton));
				TappedButton(christmas.shareCardPanel, "CancelButton", new Vector3(250f, -250f, 0f), christmas, nameof(ChristmasSetting.OnClickCancelShareCardButton));
				TappedAt(christmas.afterShareGiftButtonObject, new Vector3(0f, -150f, 0f), christmas, nameof(ChristmasSetting.OnClickChristmasGift));
				TappedAt(christmas.continueButtonObject, new Vector3(0f, -250f, 0f), christmas, nameof(ChristmasSetting.OnClickContinueButton));
				SnowGenerator snow = christmas.snowGeneratorObject.GetComponent<SnowGenerator>();
				snow.minGenerateSnowPosX = -600f;
				snow.maxGenerateSnowPosX = 600f;
				snow.minGenerateSnowPosY = 300f;
				snow.maxGenerateSnowPosY = 400f;
				snow.minSnowWidth = 20;
				snow.maxSnowWidth = 60;
				snow.minSnowTimelife = 4f;
				snow.maxSnowTimelife = 8f;
				for (int group = 1; group <= 4; group++)
				{
					GameObject[] flakes = new GameObject[3];
					for (int i = 0; i < flakes.Length; i++)
					{
						flakes[i] = Child("Snowflake" + group + i, snow.transform).gameObject;
						flakes[i].AddComponent<UI2DSprite>();
						flakes[i].AddComponent<SnowMovement>();
					}
					FindField(typeof(SnowGenerator), "snowflakeObjectArray" + group).SetValue(snow, flakes);
				}
				// Santa's step a physics tick is in world units, which the UI root makes 540 pixels: a crossing in a few seconds.
				christmas.santanClauseScriptObject.minMovingSpeed = 0.01f;
				christmas.santanClauseScriptObject.maxMovingSpeed = 0.02f;
			});

		/// <summary>
		/// A quest map's path: a plain start, then each game stop (a scene's name; "" a stop still to come) after a plain
		/// path point, as children of the path object in the order the map walks them (its Start lists them), zigzagging up
		/// the map. The first two game stops are zone 1, the rest zone 2, under the zone's cover (drawn over them, the width
		/// of the path, taking their taps). A game stop's tile, drawn at a button's size in front of the map, takes taps on the
		/// collider its zone lock turns off, its play button beside it loads its scene. The map's back button and dialogue
		/// reach its handlers; the map (drawn 1920 by 3100 on its collider, behind the stops) carries the path and the
		/// character, the path's start near the screen's foot when the map is at its top and its end near the top when at its
		/// bottom; dragged up or down, it moves and tells its handlers it is held; its opening clip lasts 2 s, and the stops'
		/// description audio plays on the map's own AudioSource. Returns the plain points.
		/// </summary>
		static List<Component> QuestMap(MonoBehaviour map, params string[] games)
		{
			FindField(map.GetType(), "audioSource").SetValue(map, map.gameObject.AddComponent<AudioSource>());
			FindField(map.GetType(), "openningClip").SetValue(map, AudioClip.Create("Opening", 88200, 1, 44100, false));
			FindField(map.GetType(), "speed").SetValue(map, 600f);
			Tapped((GameObject)FindField(map.GetType(), "backRocketButtonObject").GetValue(map), map, "OnClickBackRocketButton");
			Tapped((GameObject)FindField(map.GetType(), "dialogueObject").GetValue(map), map, "OnClickOffDialogue");
			GameObject dragged = (GameObject)FindField(map.GetType(), "draggedMapObject").GetValue(map);
			dragged.AddComponent<BoxCollider2D>();
			DrawnAt(dragged, 1920, 3100, 0);
			dragged.AddComponent<UIDragObject>().dragMovement = Vector3.up;
			UIEventTrigger drag = dragged.AddComponent<UIEventTrigger>();
			drag.onPress.Add(new EventDelegate(map, "OnPressDragMap"));
			drag.onRelease.Add(new EventDelegate(map, "OnReleaseDragMap"));
			System.Type nodeType = FindField(map.GetType(), "pathNodeScriptList").FieldType.GetGenericArguments()[0];
			Transform path = ((GameObject)FindField(map.GetType(), "pathObject").GetValue(map)).transform;
			path.SetParent(dragged.transform, false);
			path.localPosition = new Vector3(0f, -1440f, 0f);
			((GameObject)FindField(map.GetType(), "characterObjectParent").GetValue(map)).transform.SetParent(path, false);
			GameObject cover = (GameObject)FindField(map.GetType(), "zoneCoverPanel").GetValue(map);
			cover.transform.SetParent(path, false);
			cover.transform.localPosition = new Vector3(0f, 1500f, 0f);
			cover.AddComponent<BoxCollider2D>();
			DrawnAt(cover, 600, 1200, 1);
			List<Component> points = new List<Component>();
			for (int i = 0; i <= 2 * games.Length; i++)
			{
				MonoBehaviour node = (MonoBehaviour)Create(nodeType, "Node" + i, path, new List<Component> { map });
				node.transform.localPosition = new Vector3(i % 2 == 0 ? -150f : 150f, 200f * i, 0f);
				if (i % 2 == 0)
				{
					points.Add(node);
					continue;
				}
				string scene = games[i / 2];
				Set(node, scene == "" && FindField(nodeType, "isPlaceHolder") != null ? "isPlaceHolder" : "isGame", true);
				Set(node, "zoneIndex", i < 4 ? 1 : 2);
				Set(node, "linkedGameSceneName", scene);
				GameObject tile = (GameObject)FindField(nodeType, "containerObject").GetValue(node);
				TappedAt(tile, Vector3.zero, node, "OnClickGameButton");
				tile.GetComponent<UIWidget>().depth = 2;
				TappedAt((GameObject)FindField(nodeType, "playButtonObject").GetValue(node), new Vector3(330f, 0f, 0f), node, "OnClickPlayButton");
			}
			return points;
		}

		/// <summary>A part drawn at the size and depth given on its collider (DrawnTappable): the topmost of those that overlap
		/// takes a press.</summary>
		static void DrawnAt(GameObject part, int width, int height, int depth)
		{
			DrawnTappable(part, width, height);
			part.GetComponent<UIWidget>().depth = depth;
		}
	}
}
