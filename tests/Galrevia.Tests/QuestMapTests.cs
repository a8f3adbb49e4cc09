using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class QuestMapTests
	{
		/// <summary>Opens the screen in its scene and records the scene it loads.</summary>
		static T Open<T>(out System.Func<string> loaded) where T : Component
		{
			T screen = (T)SceneBuilder.OpenScreen(typeof(T));
			string name = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => name = scene.name;
			loaded = () => name;
			return screen;
		}

		static void Tap(GameObject part)
		{
			GameScene.Tap(part);
		}

		/// <summary>A stroke on the map beside its path, down (or up) the screen by the pixels given, centred on the screen's
		/// middle: NGUI's drag, pressed where the map is drawn.</summary>
		static void Stroke(Navigator map, float dy)
		{
			GameScene.DragFrom(map.draggedMapObject, new Vector2(1700f, 540f - dy / 2f), new Vector2(0f, dy));
			EngineLoop.RunFrames(2);
		}

		[Fact]
		public void APressOnAGameStopWalksTheCharacterThereAndItsPlayButtonLoadsItsGameWhileAStopOfTheCoveredZoneTakesNoTap()
		{
			Scene.Fresh();
			// The quest's progress a new launch of the app starts with.
			Quest_Prototype_YN.ResetNavigator();
			Navigator map = Open<Navigator>(out System.Func<string> loaded);
			EngineLoop.Run(5f);
			Assert.True(map.isAbleGaming);
			// Its lists hold each stop and game stop of its path once, in the order walked.
			Assert.Equal(map.pathObject.GetComponentsInChildren<PathNode_YN>(), map.pathNodeScriptList);
			Assert.Equal(map.pathNodeScriptList.FindAll(node => node.isGame), map.gameNodeScriptList);

			// Dragged down past its range in strokes down the screen beside the path, the map stops at its bottom (y -200),
			// dragged up, at its top (1000); then down to show the second game stop and the covered one above it.
			Stroke(map, -800f);
			Stroke(map, -800f);
			Assert.Equal(-200f, map.draggedMapObject.transform.localPosition.y);
			Stroke(map, 800f);
			Stroke(map, 800f);
			Assert.Equal(1000f, map.draggedMapObject.transform.localPosition.y);
			Stroke(map, -400f);

			PathNode_YN covered = map.gameNodeScriptList[2];
			Assert.InRange(UICamera.mainCamera.WorldToScreenPoint(covered.containerObject.transform.position).y, 0f, Screen.height);
			Tap(covered.containerObject);
			Assert.Same(map.zoneCoverPanel, UICamera.hoveredObject);
			EngineLoop.Run(2f);
			Assert.True(covered.isLocked && map.zoneCoverPanel.activeSelf);
			Assert.False(map.isMoving);
			Assert.Equal(map.pathNodeScriptList[0].transform.localPosition, map.characterObjectParent.transform.localPosition);

			// The second game stop: the character runs past the first one and stops there, where its play button shows.
			PathNode_YN stop = map.gameNodeScriptList[1];
			AppScreen.Tap(stop.containerObject.GetComponent<UIButton>());
			EngineLoop.Run(3f);
			Assert.Equal(stop.transform.localPosition, map.characterObjectParent.transform.localPosition);
			Assert.Equal(stop.pathIndex, Quest_Prototype_YN.currentCharLocationIndex);
			Assert.Equal(Vector3.one, stop.playButtonObject.transform.localScale);
			// The station below it: its title opens the station's panel in its place.
			PathNode station = System.Array.Find(map.pathObject.GetComponentsInChildren<PathNode>(), node => node.transform.parent.localPosition.y == stop.transform.localPosition.y - 200f);
			AppScreen.Tap(station.titleText);
			Assert.True(station.enterGamePanel.activeSelf);
			Assert.False(station.titleText.activeSelf);
			AppScreen.Tap(stop.playButtonObject.GetComponent<UIButton>());
			EngineLoop.Run(0.5f);
			Assert.Equal("P22_CountingStars_275_AL", loaded());
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheQuestsResultPageOpensItsChestOnceDeliveredRaisesTheLevelAndTheMapThenUnlocksTheNextZone()
		{
			Scene.Fresh();
			Quest_Prototype_YN.ResetNavigator();
			ResultPage_Prototype_YN page = Open<ResultPage_Prototype_YN>(out System.Func<string> loaded);
			EngineLoop.RunFrames(1);
			// As the counting snake's prototype run ends on it.
			page.OnResultPage(false, true);
			EngineLoop.Run(1f);
			// A tap on the chest before it is delivered does nothing (else the level would go up twice).
			Tap(page.chestParent);
			EngineLoop.Run(5f);
			Assert.Equal("2", page.levelText.text);
			Tap(page.chestParent);
			EngineLoop.Run(9f);
			Assert.Equal(new[] { 2, 1 }, new[] { Quest_Prototype_YN.currentUserLevel, Quest_Prototype_YN.currentGamePlayed });
			Assert.True(Quest_Prototype_YN.currentIsUnlockNewZone);
			Assert.Equal(Vector3.one, page.okButton.transform.localScale);
			Tap(page.okButton);
			EngineLoop.Run(0.5f);
			Assert.Equal("Prototype_Navigation", loaded());

			// Back on the map its zone's cover goes and the third game stop opens.
			Navigator map = (Navigator)SceneBuilder.OpenScreen(typeof(Navigator));
			EngineLoop.Run(7f);
			Assert.False(map.zoneCoverPanel.activeSelf);
			Assert.False(map.gameNodeScriptList[2].isLocked);
			Assert.True(map.gameNodeScriptList[3].isLocked);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheQuestPanelOpensByItsButtonItsRingingAlarmShowsTheBoardWhoseAcceptLoadsTheGameAndTheExitAndBackLeave()
		{
			Scene.Fresh();
			Quest_Prototype_YN quest = Open<Quest_Prototype_YN>(out System.Func<string> loaded);
			EngineLoop.Run(1f);
			AppScreen.Tap(quest.gameObject, nameof(Quest_Prototype_YN.OnOffQuestPanel));
			EngineLoop.Run(1f);
			Assert.Equal(new[] { Vector3.one, Vector3.one }, new[] { quest.questPanel.transform.localScale, quest.alarmParent.transform.localScale });
			Assert.True(quest.alarmAudioSource.isPlaying);
			AppScreen.Tap(quest.alarmParent);
			EngineLoop.Run(1f);
			Assert.False(quest.alarmAudioSource.isPlaying);
			Assert.Equal(Vector3.one, quest.questBoardParent.transform.localScale);
			AppScreen.Tap(quest.questBoardParent, nameof(Quest_Prototype_YN.OnClickAcceptQuestButton));
			EngineLoop.Run(0.5f);
			Assert.Equal("P30_CountingSnake_300_AL", loaded());
			// Opened again, its exit ends the quest and its back button goes back to the planet menu.
			foreach ((string button, string scene) in new[] { (nameof(Quest_Prototype_YN.OnClickEndSceneButton), "Prototype_End"),
				(nameof(Quest_Prototype_YN.OnClickBackSpaceButton), GameSetting.SCENE_OF_PLANET_SELECTION_MENU) })
			{
				EngineLoop.Reset();
				quest = Open<Quest_Prototype_YN>(out loaded);
				EngineLoop.Run(1f);
				AppScreen.Tap(quest.gameObject, button);
				EngineLoop.Run(0.5f);
				Assert.Equal(scene, loaded());
			}
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheQuestionSolversShipHeldFliesUpToThePlanetWhoseMessageEntersItsLevel()
		{
			Scene.Fresh();
			SystemMenu_QuestionSolver menu = Open<SystemMenu_QuestionSolver>(out System.Func<string> loaded);
			// The camera comes down to the ship, which it then follows; the ship is held where it is drawn.
			EngineLoop.Run(2f);
			// Let go too soon, the ship stops short of the planet.
			GameScene.Tap(menu.playerShip, 0.5f, GameScene.OffCentre);
			float stopped = menu.playerShip.transform.localPosition.y;
			Assert.True(stopped > -1700f);
			EngineLoop.Run(1f);
			Assert.Equal(stopped, menu.playerShip.transform.localPosition.y);
			Assert.False(menu.planetMessage.activeSelf);

			GameScene.Tap(menu.playerShip, 3f, GameScene.OffCentre);
			Assert.True(menu.planetMessage.activeSelf);
			Assert.Equal(menu.planet.planetInfoHeader, menu.planetLabelHeader.text);
			Tap(menu.planetMessage);
			EngineLoop.Run(8f);
			Assert.Equal(menu.planet.planetSceneName, loaded());
			Assert.Equal(0, DataStorage_QuestionSolver.currentUserLevel);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheHintButtonOpensTheHint()
		{
			Scene.Fresh();
			Hint_QuestionSolver hint = (Hint_QuestionSolver)SceneBuilder.OpenScreen(typeof(Hint_QuestionSolver));
			EngineLoop.Run(0.5f);
			AppScreen.Tap(hint.gameObject, nameof(Hint_QuestionSolver.openHint));
			EngineLoop.RunFrames(2);
			Assert.True(hint.hintObjectAnimator.GetCurrentAnimatorStateInfo(0).IsName("OpenHintObject"));
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheLessonHoldsWhilePausedAndAtItsEndGoesOnToTheMapWhichUnlocksTheStopAfterIt()
		{
			Scene.Fresh();
			// The progress a new launch starts with.
			DataStorage_QuestionSolver.currentGamePlayed = DataStorage_QuestionSolver.currentUserLevel = 0;
			Animation_QuestionSolver lesson = Open<Animation_QuestionSolver>(out System.Func<string> loaded);
			EngineLoop.Run(1f);
			// Rewound, the lesson runs back to its start and holds there until played.
			Tap(lesson.rewindButton);
			EngineLoop.Run(1f);
			Assert.True(lesson.playButton.activeSelf);
			Assert.Equal(0f, lesson.learningAnimation.speed);
			Tap(lesson.playButton);
			EngineLoop.Run(1f);
			Tap(lesson.resumeButton);
			EngineLoop.Run(5f);
			Assert.False(lesson.endPanel.activeSelf);
			Assert.True(lesson.playButton.activeSelf);
			Tap(lesson.playButton);
			EngineLoop.Run(1.5f);
			Assert.True(lesson.endPanel.activeSelf);
			Assert.Null(loaded());
			Tap(lesson.endPanel.transform.Find("FinishButton").gameObject);
			EngineLoop.Run(0.5f);
			Assert.Equal("QuestionSolver_Navigation", loaded());
			Assert.Equal(1, DataStorage_QuestionSolver.currentGamePlayed);

			Navigator_QuestionSolver map = (Navigator_QuestionSolver)SceneBuilder.OpenScreen(typeof(Navigator_QuestionSolver));
			EngineLoop.RunFrames(1);
			Assert.True(map.gameNodeScriptList[2].isLocked);
			EngineLoop.Run(7f);
			Assert.False(map.gameNodeScriptList[2].isLocked);
			Assert.True(map.gameNodeScriptList[3].isLocked);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheLessonLearnedAgainFromItsEndPlaysAgainAndRewoundToItsStartFastForwardsToItsEnd()
		{
			Scene.Fresh();
			DataStorage_QuestionSolver.currentGamePlayed = DataStorage_QuestionSolver.currentUserLevel = 0;
			Animation_QuestionSolver lesson = Open<Animation_QuestionSolver>(out System.Func<string> loaded);
			EngineLoop.Run(2.5f);
			Assert.True(lesson.endPanel.activeSelf);
			// Learned again, the end panel closes and the lesson plays from its start.
			Tap(lesson.endPanel.transform.Find("LearnAgainButton").gameObject);
			EngineLoop.Run(1f);
			Assert.False(lesson.endPanel.activeSelf);
			Assert.True(lesson.resumeButton.activeSelf);
			// Rewound to its start it holds; fast-forwarded (open once watched) from there, it runs on to its end.
			Tap(lesson.rewindButton);
			EngineLoop.Run(1.5f);
			Assert.Equal(0f, lesson.learningAnimation.speed);
			Tap(lesson.forwardButton);
			EngineLoop.Run(1.5f);
			Assert.True(lesson.endPanel.activeSelf);
			Assert.Null(loaded());
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheLessonsEndPanelClosedAtItsEndStaysClosedAndOpensAgainAtTheEndOfARestart()
		{
			Scene.Fresh();
			DataStorage_QuestionSolver.currentGamePlayed = DataStorage_QuestionSolver.currentUserLevel = 0;
			Animation_QuestionSolver lesson = Open<Animation_QuestionSolver>(out System.Func<string> loaded);
			EngineLoop.Run(2.5f);
			Assert.True(lesson.endPanel.activeSelf);
			lesson.CloseEndPanel(); // no part of the scene wires it (shared/unwired.tsv)
			EngineLoop.Run(1f);
			Assert.False(lesson.endPanel.activeSelf);
			Tap(lesson.resetButton);
			EngineLoop.Run(2.5f);
			Assert.True(lesson.endPanel.activeSelf);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheHolidayGiftBoxAsksTheParentalGateWhoseRightAnswerOpensTheShareCardAndItsFlowTurnsTheThemeOn()
		{
			Scene.Fresh();
			ChristmasSetting christmas = (ChristmasSetting)SceneBuilder.OpenScreen(typeof(ChristmasSetting));
			EngineLoop.RunFrames(1);
			Assert.False(christmas.christmasThemePanel.activeSelf);
			// The card's buttons take no tap while their cards are hidden.
			Tap(christmas.shareButtonObject);
			Tap(christmas.continueButtonObject);
			Assert.Null(UICamera.hoveredObject);
			EngineLoop.Run(0.5f);
			Assert.False(christmas.afterSharePanel.activeSelf);
			Assert.Equal(0, PlayerPrefs.GetInt("dataIsSharedForChristmas"));
			ParentalGateManager gate = christmas.parentalGateScript;
			Tap(christmas.christmasBoxClosedObject);
			EngineLoop.Run(0.5f);
			Assert.False(christmas.outlineScrollViewObject.activeSelf || christmas.christmasBoxClosedObject.activeSelf);
			Assert.True(gate.verifyPanel.activeSelf);

			AppScreen.Answer(gate, false);
			EngineLoop.Run(0.5f);
			Assert.True(gate.verificationNegativeFeedback.activeSelf && gate.verifyPanel.activeSelf);
			Assert.False(christmas.shareCardPanel.activeSelf);
			AppScreen.Answer(gate, true);
			EngineLoop.Run(0.5f);
			Assert.False(gate.verifyPanel.activeSelf);
			Assert.True(christmas.shareCardPanel.activeSelf);
			Assert.Empty(Application.OpenedURLs);

			Tap(christmas.shareButtonObject);
			EngineLoop.Run(0.5f);
			Assert.True(christmas.afterSharePanel.activeSelf && !christmas.shareCardPanel.activeSelf);
			Tap(christmas.afterShareGiftButtonObject);
			EngineLoop.Run(1.5f);
			Assert.True(christmas.continueCardPanel.activeSelf && !christmas.afterSharePanel.activeSelf);
			Tap(christmas.continueButtonObject);
			EngineLoop.Run(0.5f);
			Assert.Equal(1, PlayerPrefs.GetInt("dataIsSharedForChristmas"));
			Assert.True(christmas.christmasThemePanel.activeSelf && christmas.christmasBoxOpenedObject.activeSelf && christmas.outlineScrollViewObject.activeSelf);
			GameObject flake = christmas.snowGeneratorObject.GetComponent<SnowGenerator>().snowflakeObjectArray1[0];
			Vector3 flakeAt = flake.transform.localPosition;
			EngineLoop.Run(1f);
			Assert.True(flake.activeSelf && flake.transform.localPosition.y < flakeAt.y);
			Assert.Equal(0, EngineLoop.ExceptionCount);

			// Santa, hidden while the share card was up (until the menu starts again), flies when the menu opens once shared.
			EngineLoop.Reset();
			christmas = (ChristmasSetting)SceneBuilder.OpenScreen(typeof(ChristmasSetting));
			EngineLoop.RunFrames(1);
			Transform santa = christmas.santanClauseScriptObject.santanClauseObject.transform;
			Vector3 santaAt = santa.position;
			EngineLoop.Run(1f);
			Assert.True(christmas.christmasThemePanel.activeSelf && santa.gameObject.activeSelf);
			Assert.NotEqual(santaAt, santa.position);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
