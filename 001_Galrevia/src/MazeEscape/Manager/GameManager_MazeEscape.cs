/*
 * A maze chart quiz game: it loads chart questions from JSON, draws one or two bar charts from
 * comma-separated heights, and puts up to three shuffled answers on the open directions of a maze
 * map; the player picks one by swiping. Each question starts in InitializeQuestion, which resets
 * the scene and lays out the answers, runs the hunter in, and turns on swiping when the question
 * tween ends. Update polls the swipe, Swipe picks a direction, and CheckUserAnswer stores that
 * direction and the chosen answers before RunAnimationOfSubmittingAnswer plays the outcome and
 * records it. In adaptive mode AdaptiveLearningManager picks the question and is told when each
 * one can be answered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using I2.Loc;

namespace MazeEscape.Manager
{
	public class GameManager_MazeEscape : GameManager_ZapZapMath
	{
		/// <summary>
		/// Filled by DeserializeObjectFromJson; every non-tutorial question lookup reads from it.
		/// </summary>
		JsonResponse_P51_New questionData;
		/// <summary>
		/// Built by GenerateDummyQuestions and read by GetCurrentQuestion only while the game
		/// status is TUTORIAL.
		/// </summary>
		private	List<ResponseQuestion_P51_New> dummyQuestionList;

		[Header ("Map property")]
		public Map_MazeEscape map;
		public GameObject questionObject;
		public TweenPosition questionObjectTween;
		public TweenAlpha answerObjectTween;
		public Chart_MazeEscape singleChart;
		/// <summary>
		/// Element 0 is labelled "A" and element 1 "B"; both are used when a question has a second
		/// data series.
		/// </summary>
		public Chart_MazeEscape[] twoChart;

		[Header ("Sakai property")]
		public TweenPosition[] sakaiArr;
		public Animator[] sakaiAnimatorArr;
		public Vector3[] sakaiStartPosition;
		public Vector3[] sakaiEndPosition;
		public Transform fightingSmoke;

		[Header ("Hunter property")]
		public Transform hunter;
		/// <summary>
		/// Indexed by (int)userObjectDirection when the hunter runs out, and element 1 is always
		/// the point the hunter enters from at the start of each question.
		/// </summary>
		public Vector3[] hunterStartPosition;
		public Vector3 hunterEndPostion;
		public Animator hunterAnimator;
		public TweenPosition hunterTween;
		public float hunterTweenDuration;

		[Header ("Swipe property")]
		public Camera nguiCam;
		public BoxCollider2D inputCollider;
		/// <summary>
		/// Written by DetectSwipePress and DetectSwipeRelease; Swipe reads releasePos - pressPos
		/// afterwards to choose the direction.
		/// </summary>
		float 	pressTime;
		float	releaseTime;
		Vector2	pressPos;
		Vector2	releasePos;
		float	swipeDistance;
		float	swipeTime;
		/// <summary>
		/// Set true only at the end of RunQuestionObjectTween(true) and cleared by
		/// RunQuestionObjectTween(false) and CheckUserAnswer; Update polls swipes only while it is
		/// true.
		/// </summary>
		bool	isSwipeable = false;
		/// <summary>
		/// A release is a swipe only if it comes within maximumSwipeTime seconds and is farther
		/// than minimumSwipeDistance screen pixels from the press. For example, with limits of 50
		/// and 0.5, a 120-pixel move in 0.2 s counts.
		/// </summary>
		public float minimumSwipeDistance;
		public float maximumSwipeTime;

		[Header ("Sound property")]
		public AudioClip swipeSFX;
		public AudioClip sakaiSound;
		public AudioClip mathingWinSound;
		public AudioClip footStepSound;
		public AudioClip fightSound;

		[Header ("Feedback")]
		public PremotionFeedbackController feedbackController;
		public float timeToTriggerFeedback;

		[Header ("User Answer")]
		public List<string> originalAnswerList;
		/// <summary>
		/// Holds the unlocalized answer sent in JsonAnswer, while userInputAnswer keeps the
		/// localized label text used for grading.
		/// </summary>
		public string userAnswerToPush;

        // --- Correct Answer Display
        [Header("Correct Answer Feedback")]
        public CorrectAnswerDisplay correctAnsDisplay;
        private GameObject corr_Panel;
        public UILabel correctAnswerLabel;
        private TweenPosition ui_TweenPos;
        public Chart_MazeEscape questionSingleChart;
        public Chart_MazeEscape[] questionCharts;

        private string userInputAnswer;
		private Map_MazeEscape.ObjectDirection userObjectDirection;

		[Header("Voice Over")]
		public VoiceOverAssetBundleHandler gameVoiceOverHandler;
		public VoiceOverAssetBundleHandler numberVoiceOverHandler;
		public NumberStatementVoiceOver numberStatementVO;
		VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

		/// <summary>
		/// These record that a press was seen, so the feedback timer restarts only on the release
		/// that matches a press.
		/// </summary>
		bool isTouch, isMousePress;

		public float tweenDuration = 1.0f;

		/// <summary>
		/// In adaptive mode the difficulty groups are also counted into a difficulty-to-count
		/// dictionary. int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws if
		/// two groups share the same difficulty.
		/// </summary>
		protected override void DeserializeObjectFromJson (string jsonString)
		{
			questionData = JsonConvert.DeserializeObject<JsonResponse_P51_New> (jsonString);

			if (GameSetting.IsAdaptiveLearningMode ()) {
                if (AdaptiveLearningManager.Instance.GetIsOnline()) {
                    // Only the online setup depends on connectivity; the question counts below are
                    // handed over in both cases.
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
                }

                Dictionary<int, int> difficultyNumberOfQuestionDict = new Dictionary<int, int>();
                
                
				int numberOfDifficulty = questionData.data.all_questions.Count;
				for (int i = 0; i < numberOfDifficulty; i++) {
					difficultyNumberOfQuestionDict.Add (int.Parse (questionData.data.all_questions [i].difficulty), questionData.data.all_questions [i].questions.Count);
				}

				AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties (difficultyNumberOfQuestionDict);
			}
		}
		/// <summary>
		/// A linear search that matches the difficulty as an exact string, so level 2 matches "2"
		/// but not "02". It returns the first matching group, or null if none matches.
		/// </summary>
		List<ResponseQuestion_P51_New> GetQuestions(string difficulty)
		{
			int numberOfDifficulty = questionData.data.all_questions.Count;
			for (int i = 0; i < numberOfDifficulty; i++) {
				if (questionData.data.all_questions[i].difficulty == difficulty) {
					return questionData.data.all_questions[i].questions;
				}
			}

			return null;
		}

		// --- Override function

		protected override ResponseData GetQuestionResponseData ()
		{
			return questionData.data;
		}
		/// <summary>
		/// Picks the question source from the game status and mode. TUTORIAL uses the dummy list.
		/// Normal mode uses the flat questions list at the current index. Adaptive mode uses the
		/// group for the manager's current level at the manager's index. Any other combination,
		/// such as useDummyData outside the tutorial, returns a new question whose fields are
		/// unset.
		/// </summary>
		protected ResponseQuestion_P51_New GetCurrentQuestion ()
		{
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
                if (!useDummyData) {
                    if (GameSetting.IsNormalGameMode()) {
                        return questionData.data.questions[GetCurrentQuestionIndex()];
                    }
                    else if (GameSetting.IsAdaptiveLearningMode()) {
                        int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                        List<ResponseQuestion_P51_New> questions = GetQuestions(currentDifficultyLevel.ToString());
                        int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                        return questions[currentQuestionIndex];
                    }
                }
            }
            else {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }

            return new ResponseQuestion_P51_New();
        }

		/// <summary>
		/// Registers RunSwipeFeedback as the hint the feedback controller plays after
		/// timeToTriggerFeedback of inactivity. It also caches the panel and tween that the
		/// wrong-answer display uses in RunAnimationOfSubmittingAnswer.
		/// </summary>
		protected override void OnStart ()
		{			
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize ();

			feedbackController.Initialize ();

			feedbackController.SetAnimationFeedback (RunSwipeFeedback);
			feedbackController.SetDurationToTriggerFeedback (timeToTriggerFeedback);

			GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
            corr_Panel = correctAnsDisplay.panel.gameObject;
            ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();
		}

		/// <summary>
		/// Hides all question visuals and parks the hunter off-screen at y -2000 until the first
		/// question tween moves it. In adaptive mode, both the new-question and the replay
		/// callbacks go to InitializeQuestion.
		/// </summary>
		protected override void SetUpGame ()
		{
			map.SetAllObjectStatus (false);
			questionObject.SetActive (false);
			singleChart.gameObject.SetActive (false);
			twoChart [0].gameObject.SetActive (false);
			twoChart [1].gameObject.SetActive (false);
			fightingSmoke.transform.gameObject.SetActive (false);
			hunter.localPosition = new Vector3 (0, -2000);

			if (GameSetting.IsAdaptiveLearningMode ()) {
				AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
				AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
			}
		}

		protected override void OnJsonDataDeserialized ()
		{
		}

		protected override void OnGameStarted ()
		{
			InitializeQuestion ();
		}

		protected override void OnGameEnded ()
		{
		}

		/// <summary>
		/// Starting the game, the tutorial and every next question all come through here.
		/// </summary>
		protected override void InitializeQuestion ()
		{
			StartCoroutine (RunAnimationOfInitializingQuestion ());
		}

		protected override void ProceedToGameTutorial ()
		{
			InitializeQuestion ();
		}

		protected override void ProceedToPlayingGame ()
		{
			StartGame ();
		}

		protected override void OnAnswerSubmitted ()
		{
		}

		/// <summary>
		/// Starts the same coroutine that CheckUserAnswer starts after a valid swipe.
		/// </summary>
		protected override void RunSubmittingAnswer ()
		{
			StartCoroutine (RunAnimationOfSubmittingAnswer ());
		}

		protected override void RunSubmittingAnswerForTutorial ()
		{

		}

		protected override void RunNextQuestionAnimation ()
		{
			InitializeQuestion ();
		}

		/// <summary>
		/// Creates two identical tutorial questions. Each has a single chart with one bar of height
		/// 1, answer "1" and options "2" and "3", and question_2 is left unset.
		/// </summary>
		protected override void GenerateDummyQuestions ()
		{
			dummyQuestionList = new List<ResponseQuestion_P51_New> ();

			ResponseQuestion_P51_New d1 = new ResponseQuestion_P51_New ();
			d1.id = "1";
			d1.question = "1";
			d1.answer = "1";
			d1.difficulty = "1";
			d1.question_1 = "1";
			d1.answer_option_1 = "2";
			d1.answer_option_2 = "3";

			dummyQuestionList.Add (d1);

			ResponseQuestion_P51_New d2 = new ResponseQuestion_P51_New ();
			d2.id = "2";
			d2.question = "1";
			d2.answer = "1";
			d2.difficulty = "1";
			d2.question_1 = "1";
			d2.answer_option_1 = "2";
			d2.answer_option_2 = "3";

			dummyQuestionList.Add (d2);
		}

		// --- Function

		void DetectSwipePress(Vector3 touchPos)
		{
			pressTime = Time.time;
			pressPos = touchPos;
		}

		/// <summary>
		/// A qualifying release is accepted only if a zero-length 2D raycast at its world point,
		/// through nguiCam, hits inputCollider. A swipe that ends outside that collider is ignored.
		/// </summary>
		void DetectSwipeRelease(Vector3 touchPos)
		{
			releaseTime = Time.time;
			releasePos = touchPos;

			swipeDistance = (releasePos - pressPos).magnitude;
			swipeTime = releaseTime - pressTime;

			if (swipeTime < maximumSwipeTime && swipeDistance > minimumSwipeDistance)
			{
				Vector2 transformPos = nguiCam.ScreenToWorldPoint (touchPos);
				RaycastHit2D hit = Physics2D.Raycast (transformPos, Vector2.zero);
				if (hit.collider != inputCollider)
					return;
				Swipe ();
			}
		}

		/// <summary>
		/// Only the Began and Ended phases of touch 0 are considered, and the mouse path runs only
		/// when there are no touches. Both paths pass Input.mousePosition as the position.
		/// </summary>
		void DetectSwipe()
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch (0).phase == TouchPhase.Began)
				{
					Debug.Log ("Touch");
					DetectSwipePress (Input.mousePosition);
				}
				else if (Input.GetTouch (0).phase == TouchPhase.Ended)
				{
					DetectSwipeRelease (Input.mousePosition);
				}
			}
			else if (Input.GetMouseButtonDown (0))
			{
				Debug.Log ("Mouse");
				DetectSwipePress (Input.mousePosition);
			}
			else if (Input.GetMouseButtonUp (0))
			{
				DetectSwipeRelease (Input.mousePosition);
			}
		}

		/// <summary>
		/// Each Swipe* method only stores the direction that CheckUserAnswer reads next.
		/// </summary>
		void SwipeUp()
		{
			userObjectDirection = Map_MazeEscape.ObjectDirection.Up;
			CheckUserAnswer ();
		}

		void SwipeDown()
		{
			userObjectDirection = Map_MazeEscape.ObjectDirection.Down;
			CheckUserAnswer ();
		}

		void SwipeLeft()
		{
			userObjectDirection = Map_MazeEscape.ObjectDirection.Left;
			CheckUserAnswer ();
		}

		void SwipeRight()
		{
			userObjectDirection = Map_MazeEscape.ObjectDirection.Right;
			CheckUserAnswer ();
		}

		/// <summary>
		/// An active map object in the chosen direction means the path is open. The enum value then
		/// indexes map.Objs, originalAnswerList and map.Labels together. isSwipeable is cleared
		/// before the coroutine starts, so no second swipe can submit while the answer animation
		/// runs. A blocked direction only plays "NoRoad" and leaves swiping on.
		/// </summary>
		void CheckUserAnswer()
		{
			if (map.Objs [(int)userObjectDirection].gameObject.activeSelf)
			{
				feedbackController.TerminateTimer ();
				questionObject.SetActive (false);	
				foreach (Map_MazeEscape.ObjectDirection type in map.GetActiveObjectTypes ()) {
					map.SetLabelObjectStatus (type, false);
				}
				isSwipeable = false;
				userAnswerToPush = originalAnswerList [(int)userObjectDirection];
				userInputAnswer = map.Labels [(int)userObjectDirection].text;
				StartCoroutine (RunAnimationOfSubmittingAnswer ());
			}
			else
			{
				hunterAnimator.Play ("NoRoad");
			}
		}

		/// <summary>
		/// Loops until the feedback controller stops it: a tap, a 0.2 s move from (0,-300) to
		/// (400,-300), a release, then a 1 s pause.
		/// </summary>
		public System.Collections.IEnumerator RunSwipeFeedback()
		{
			feedbackController.SetTweenPosition (new Vector3 (0, -300), new Vector3 (400, -300), 0.2f);

			while (true) {
				yield return feedbackController.PlayTap ();
				yield return feedbackController.PlayTweenPos ();
				yield return feedbackController.PlayRelease ();
				yield return new WaitForSeconds (1.0f);
			}
		}

		/// <summary>
		/// The axis with the larger absolute change wins. For example, a change of (120,-40) has
		/// |x| &gt; |y| and x &gt; 0, so the swipe is Right. Screen y grows upward, so a positive y
		/// change is Up. Equal magnitudes, such as (50,50), select nothing.
		/// </summary>
		void Swipe()
		{
			SoundManager_ZapZapMath.Instance.PlaySoundEffect (swipeSFX, 0.5f);
			Vector2 subtractedVector = releasePos - pressPos;

			if (Mathf.Abs (subtractedVector.x) > Mathf.Abs (subtractedVector.y)) {
				if (subtractedVector.x > 0f) {
					SwipeRight ();
				}
				else if (subtractedVector.x < 0f) {
					SwipeLeft ();
				}
			}
			else if (Mathf.Abs (subtractedVector.x) < Mathf.Abs (subtractedVector.y)) {
				if (subtractedVector.y > 0f) {
					SwipeUp ();
				}
				else if (subtractedVector.y < 0f) {
					SwipeDown ();
				}
			}
		}

		/// <summary>
		/// The feedback timer stops on a press and restarts on the matching release whether or not
		/// swiping is enabled. Swipe detection itself is gated by isSwipeable.
		/// </summary>
		void Update ()
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch (0).phase == TouchPhase.Began)
				{
					isTouch = isMousePress = true;
					feedbackController.StopTimer ();
				}
				else if (Input.GetTouch (0).phase == TouchPhase.Ended && isTouch == true)
				{
					feedbackController.StartTimer ();
					isTouch = isMousePress = false;
				}
			}
			else {
				if (Input.GetMouseButtonDown (0))
				{
					isMousePress = true;
					feedbackController.StopTimer ();
				}
				else if (Input.GetMouseButtonUp (0) && isMousePress == true)
				{
					feedbackController.StartTimer ();
					isMousePress = false;
				}
			}

			if (isSwipeable)
			{
				DetectSwipe ();
			}
		}

		/// <summary>
		/// Resets the scene for the current question and picks a map design from the playing
		/// difficulty. It then deals the non-empty answers in random order onto the map's active
		/// directions and draws the charts.
		/// </summary>
		void ResetInitialize()
		{
			map.SetAllObjectStatus (false);
			questionObject.gameObject.SetActive (false);
			singleChart.gameObject.SetActive (false);
			twoChart [0].gameObject.SetActive (false);
			twoChart [1].gameObject.SetActive (false);
			fightingSmoke.gameObject.SetActive (false);

			for (int i = 0; i < sakaiArr.Length; i++) {
				sakaiArr [i].gameObject.SetActive (true);
			}

			hunter.gameObject.SetActive (true);

			for (int i = 0; i < sakaiArr.Length; i++) {
				sakaiArr [i].transform.localPosition = sakaiStartPosition [i];
			}

			ResponseQuestion_P51_New currentQuestion = GetCurrentQuestion ();
			var adaptiveLevel = GetPlayingDifficulty();
			string question_1 = currentQuestion.question_1, question_2 = currentQuestion.question_2, 
			answer = GameSetting.GetLocalizedString(currentQuestion.answer), answer_1 = GameSetting.GetLocalizedString(currentQuestion.answer_option_1), answer_2 = GameSetting.GetLocalizedString(currentQuestion.answer_option_2);
			string originalAnswer = currentQuestion.answer;
			string originalAnswer_1 = currentQuestion.answer_option_1, originalAnswer_2 = currentQuestion.answer_option_2;

			int leastIndex = 0;
			// The level being played (the adaptive manager's, or the player's in normal mode). Any
			// level other than "1", "2" or "3" counts as a harder map.
			if (adaptiveLevel == "1" || adaptiveLevel == "2" || adaptiveLevel == "3")
			{
				// Unity's int Random.Range excludes its maximum, so levels 1 to 3 pick a design
				// from 1 to 3, and any other level picks one from 4 to 7.
				leastIndex = Random.Range (1, 4);
			}
			else
			{
				leastIndex = Random.Range (4, 8);
			}

			map.MapDesign (leastIndex);

			// The two lists are parallel: localized text for the labels and unlocalized text for
			// the submitted answer.
			List<string> tempList = new List<string> () { answer, answer_1, answer_2 };
			List<string> tempOriginalList = new List<string> (){ originalAnswer, originalAnswer_1, originalAnswer_2 };

			int numberOfType = System.Enum.GetValues (typeof(Map_MazeEscape.ObjectDirection)).Length;

			// One empty slot per enum value, so the list can be indexed directly by (int)direction
			// later.
			originalAnswerList = new List<string> ();
			for (int i = 0; i < numberOfType; i++)
			{
				originalAnswerList.Add (string.Empty);
			}

			// Dropping empty options lets a question with only two answers fill only two labels.
			tempList.RemoveAll (string.IsNullOrEmpty);

			tempOriginalList.RemoveAll (string.IsNullOrEmpty);

			var typesList = map.GetActiveObjectTypes ();

			// With false the coroutine has no yield, so it finishes at once: it hides the question
			// and labels and turns off swiping before the labels are set.
			StartCoroutine (RunQuestionObjectTween (false));
			// Both lists are swapped the same way, so index i still pairs a label's localized text
			// with its unlocalized value.
			reshuffle (tempList, tempOriginalList);
			// Indexes tempList and tempOriginalList by the active-direction count, so the chosen
			// design must not open more directions than there are non-empty answers.
			for (int i = 0; i < typesList.Count; i++)
			{
				map.SetLabelTextBasedOnType (typesList [i], tempList [i]);
				originalAnswerList[(int)typesList[i]] = tempOriginalList[i];
			}

			Debug.Log ("question_1: " + question_1);
			Debug.Log ("question_2: " + question_2);
			Debug.Log ("answer: " + answer);
			Debug.Log ("answer_1: " + answer_1);
			Debug.Log ("answer_2: " + answer_2);

			// question_1 holds comma-separated integer bar heights, with entry i going to bar i.
			// For example, "3,5,2" sets bars 0, 1 and 2 to heights 3, 5 and 2. Each entry must
			// parse with int.Parse.
			if (string.IsNullOrEmpty (question_2)) {
                string[] chartData = question_1.Split(',');

                singleChart.gameObject.SetActive(true);
                singleChart.label.text = string.Empty;

                for(int i = 0; i < chartData.Length; i++)
                {
                    int height = int.Parse(chartData[i]);
                    singleChart.SetChartHeight(i, height);
                }
            }
			else
			{
                string[] chartData = question_1.Split(',');
                string[] chartData2 = question_2.Split(',');

                twoChart[0].gameObject.SetActive(true);
                twoChart[1].gameObject.SetActive(true);

				twoChart[0].label.text = "A";
                twoChart[1].label.text = "B";

                for (int i = 0; i < chartData.Length; i++)
                {
                    int height = int.Parse(chartData[i]);
                    twoChart[0].SetChartHeight(i, height);
                }

                for (int i = 0; i < chartData2.Length; i++)
                {
                    int height = int.Parse(chartData2[i]);
                    twoChart[1].SetChartHeight(i, height);
                }
            }
        }

		/// <summary>
		/// Shows or hides the question and labels at once, without playing the tweens and without
		/// touching isSwipeable.
		/// </summary>
		void SetQuestionAndAnswerStatus(bool enable)
		{
			if (!enable) {				
				questionObjectTween.ResetToBeginning ();
				answerObjectTween.ResetToBeginning ();
			}

			questionObject.SetActive (enable);
			foreach (Map_MazeEscape.ObjectDirection type in map.GetActiveObjectTypes ()) {
				map.SetLabelObjectStatus (type, enable);
			}
		}

		/// <summary>
		/// With true, it shows the question and labels, plays both tweens forward, waits
		/// tweenDuration, and only then allows swiping. With false, it rewinds the tweens, hides
		/// everything and disables swiping at once.
		/// </summary>
		IEnumerator RunQuestionObjectTween(bool enable)
		{			
			if (!enable) {
				questionObjectTween.ResetToBeginning ();
				answerObjectTween.ResetToBeginning ();
			}

			questionObject.SetActive (enable);
			questionObjectTween.duration = tweenDuration;
			answerObjectTween.duration = tweenDuration;
			foreach (Map_MazeEscape.ObjectDirection type in map.GetActiveObjectTypes ()) {
				map.SetLabelObjectStatus (type, enable);
				Debug.Log ("TYPEEE: " + type);
			}

			if (enable) {
				questionObjectTween.PlayForward ();
				answerObjectTween.PlayForward ();

				yield return new WaitForSeconds (tweenDuration);
			}

			isSwipeable = enable;
		}

		/// <summary>
		/// Fisher–Yates over texts.Count, where Random.Range(t, Count) can pick t itself.
		/// secondList must be at least as long as texts.
		/// </summary>
		void reshuffle(List<string> texts, List<string> secondList)
		{
			// Knuth shuffle algorithm
			for (int t = 0; t < texts.Count; t++ )
			{
				string tmp = texts[t];
				string tmp2 = secondList [t];
				int r = Random.Range(t, texts.Count);
				texts[t] = texts[r];
				texts[r] = tmp;
				secondList [t] = secondList [r];
				secondList [r] = tmp2;
			}
		}

		/// <summary>
		/// The hunter runs from hunterStartPosition[1] to hunterEndPostion over
		/// hunterTweenDuration, with a footstep sound about every 0.2 s, roughly five for a 1 s
		/// run. It then idles for 0.5 s and waits for the question tween to finish. Only after that
		/// does the feedback timer start and the adaptive manager hear that the question is ready.
		/// </summary>
		IEnumerator RunAnimationOfInitializingQuestion()
		{
			ResetInitialize ();
			hunterTween.from = hunterStartPosition [1];
			hunterTween.to = hunterEndPostion;
			hunterTween.duration = hunterTweenDuration;
			hunter.localPosition = hunterTween.from;
			hunterAnimator.Play ("Back_Run");
			hunterTween.PlayForward ();
			float elapsedTime = 0f;
			float time = hunterTween.duration;
			float timeIncrease = 0.2f;

			while (elapsedTime < time)
			{
				elapsedTime += timeIncrease;
				SoundManager_ZapZapMath.Instance.PlaySoundEffect (footStepSound, 1f);
				yield return new WaitForSeconds (timeIncrease);
			}

			hunterAnimator.Play ("Front_Idle");
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (RunQuestionObjectTween (true));
			feedbackController.ActivateTimer ();
			if (GameSetting.IsAdaptiveLearningMode()) {
				AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
			}
		}

		/// <summary>
		/// The hunter runs from the end point to the chosen direction's start point, flipping x
		/// scale for Left and Right. If correct, it plays the tween back carrying the box and shows
		/// "Win" for 0.8 s. If wrong, sakai tweens run on every active direction plus Down, then a
		/// fight plays and the hunter and all sakai are hidden; ResetInitialize shows them again
		/// for the next question.
		/// </summary>
		IEnumerator RunSubmitAnimation(bool isCorrect)
		{
			hunterTween.from = hunterEndPostion;
			hunterTween.to = hunterStartPosition [(int)userObjectDirection];
			hunterTween.ResetToBeginning ();
			hunterTween.duration = hunterTweenDuration;
			string animationRunState = string.Empty, animationCarryTreasureState = string.Empty, animatioEscapeState = string.Empty;
			Vector3 runBackDirection = Vector3.one, runAwayDirection = Vector3.one;

			switch (userObjectDirection)
			{
			case Map_MazeEscape.ObjectDirection.Up:
				animationRunState = "Back_Run";
				animationCarryTreasureState = "Front_carryBox";
				animatioEscapeState = "Front_escape";
				break;
			case Map_MazeEscape.ObjectDirection.Down:
				animationRunState = "Front_Run";
				animationCarryTreasureState = "Back_carryBox";
				animatioEscapeState = "Back_escape";
				break;
			case Map_MazeEscape.ObjectDirection.Left:
				animationRunState = "Side_Run";
				animationCarryTreasureState = "Side_carryBox";
				animatioEscapeState = "Side_escape";
				runAwayDirection = Vector3.one;
				runBackDirection = new Vector3 (-1, 1, 1);
				break;
			case Map_MazeEscape.ObjectDirection.Right:
				animationRunState = "Side_Run";
				animationCarryTreasureState = "Side_carryBox";
				animatioEscapeState = "Side_escape";
				runAwayDirection = new Vector3 (-1, 1, 1);
				runBackDirection = Vector3.one;
				break;
			}

			hunter.transform.localScale = runAwayDirection;
			hunterAnimator.Play (animationRunState);
			hunterTween.PlayForward ();
			yield return new WaitForSeconds (hunterTween.duration);
			hunter.transform.localScale = runBackDirection;

			if (isCorrect)
			{
				hunterAnimator.Play (animationCarryTreasureState);
				hunterTween.PlayReverse ();
				yield return new WaitForSeconds (hunterTween.duration);
				hunterAnimator.Play ("Win");
				SoundManager_ZapZapMath.Instance.PlaySoundEffect (mathingWinSound, 1f);
				yield return new WaitForSeconds (0.8f);
			}
			else
			{
				// Indexed by the enum value like sakaiArr, so it needs one state per direction in
				// enum order.
				string[] sakaiState = new string[] { "Sakai_Front", "Sakai_Back", "Sakai_Side", "Sakai_Side" };
				SoundManager_ZapZapMath.Instance.PlaySoundEffectInLoop ("0", sakaiSound, 1f);
				hunterAnimator.Play (animatioEscapeState);
				hunterTween.PlayReverse ();
				yield return new WaitForSeconds (0.2f);
				List<Map_MazeEscape.ObjectDirection> allType = map.GetActiveObjectTypes ();

				if (!allType.Contains (Map_MazeEscape.ObjectDirection.Down)) {
					allType.Add (Map_MazeEscape.ObjectDirection.Down);
				}

				foreach (Map_MazeEscape.ObjectDirection type in allType) {
					int id = (int)type;
					sakaiArr [id].from = sakaiStartPosition [id];
					sakaiArr [id].to = sakaiEndPosition [id];
					// The sakai start 0.2 s after the hunter turns back, so this shorter duration
					// makes them arrive when the hunter's reverse tween ends.
					sakaiArr [id].duration = hunterTween.duration - 0.2f;
					sakaiArr [id].ResetToBeginning ();
					sakaiArr [id].PlayForward ();
					sakaiAnimatorArr [id].Play (sakaiState [id]);
				}
				yield return new WaitForSeconds (hunterTween.duration - 0.2f);
				hunterAnimator.Play ("Lose");	
				yield return new WaitForSeconds (hunterAnimator.GetCurrentAnimatorStateInfo (0).length);
				SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop ("0");
				fightingSmoke.gameObject.SetActive (true);
				SoundManager_ZapZapMath.Instance.PlaySoundEffect (fightSound, 1f);
				yield return new WaitForSeconds (1f);

				foreach (TweenPosition sakai in sakaiArr) {
					sakai.gameObject.SetActive (false);
				}

				hunter.gameObject.SetActive (false);
			}

		}

		/// <summary>
		/// Grading compares the localized correct answer with the localized text of the chosen
		/// label. The answer is then recorded with its unlocalized form. Normal mode waits a fixed
		/// 1.5 s, while adaptive mode waits until the manager's feedback animation stops.
		/// </summary>
		IEnumerator RunAnimationOfSubmittingAnswer ()
		{		
			bool isAnswerCorrect = false;

			JsonAnswer userAnswer = new JsonAnswer (); 
			ResponseQuestion_P51_New _currentQuestion = GetCurrentQuestion();
			string checkAnswer = GameSetting.GetLocalizedString(_currentQuestion.answer);
			isAnswerCorrect = checkAnswer == userInputAnswer;

			yield return(StartCoroutine (RunSubmitAnimation(isAnswerCorrect)));

			if (isAnswerCorrect) {				
				
				GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
				IncreaseUserCorrectCount();
				userAnswer.correct = "1";
				ShowCorrect();

			} else {

				GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
				userAnswer.correct = "0";
				ShowWrong();

			}

            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(1.5f);
            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                do
                {
                    yield return null;
                }
                while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }

            // After a wrong answer, the correct-answer panel redraws the question's charts. It
            // slides in from x 2000 to 0, holds for its duration plus 0.25 s and another 2 s, then
            // slides out to x -2000 and hides.
            if (!isAnswerCorrect)
            {
                questionSingleChart.gameObject.SetActive(false);
                questionCharts[0].gameObject.SetActive(false);
                questionCharts[1].gameObject.SetActive(false);

                string diffculty = _currentQuestion.difficulty;
                string question_1 = _currentQuestion.question_1;
                string question_2 = _currentQuestion.question_2;
                string answer = GameSetting.GetLocalizedString(_currentQuestion.answer);

                if (string.IsNullOrEmpty(question_2))
                {
                    string[] chartData = question_1.Split(',');

                    questionSingleChart.gameObject.SetActive(true);
                    questionSingleChart.label.text = string.Empty;

                    for (int i = 0; i < chartData.Length; i++)
                    {
                        int height = int.Parse(chartData[i]);
                        questionSingleChart.SetChartHeight(i, height);
                    }
                }
                else
                {
                    string[] chartData = question_1.Split(',');
                    string[] chartData2 = question_2.Split(',');

                    questionCharts[0].gameObject.SetActive(true);
                    questionCharts[1].gameObject.SetActive(true);
                    questionCharts[0].label.text = "A";
                    questionCharts[1].label.text = "B";

                    for (int i = 0; i < chartData.Length; i++)
                    {
                        int height = int.Parse(chartData[i]);
                        questionCharts[0].SetChartHeight(i, height);
                    }

                    for (int i = 0; i < chartData2.Length; i++)
                    {
                        int height = int.Parse(chartData2[i]);
                        questionCharts[1].SetChartHeight(i, height);
                    }
                }

                correctAnswerLabel.text = answer;
                corr_Panel.SetActive(true);

                ui_TweenPos.from = new Vector3(2000, 0f, 0f);
                ui_TweenPos.to = Vector3.zero;
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();

                yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);
                yield return new WaitForSeconds(2f);

                ui_TweenPos.from = new Vector3(0f, 0f, 0f);
                ui_TweenPos.to = new Vector3(-2000f, 0f, 0f);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration);
                corr_Panel.SetActive(false);
            }

            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = userAnswerToPush;

            AddUserAnswerIntoList (userAnswer);

			UpdateCurrentQuestionInProgressBar (isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            // Only normal mode advances from here. In adaptive mode, advancing is left to
            // AdaptiveLearningManager, whose callbacks SetUpGame pointed at InitializeQuestion.
            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(UpdateUserScore());
                yield return new WaitForSeconds(0.2f);

                // In accuracy mode, a wrong answer ends the game and resets the correct count.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                {
                    NextQuestion();
                }
            }
		}
	
		/// <summary>
		/// The JSON root; DeserializeObjectFromJson reads everything through its data.
		/// </summary>
		public class JsonResponse_P51_New : JsonResponse
		{
			public ResponseData_P51_New data { get; set; }
		}

		/// <summary>
		/// questions is read in normal mode, and all_questions groups questions by difficulty
		/// string in adaptive mode.
		/// </summary>
		public class ResponseData_P51_New : ResponseData
		{		
			public List<ResponseQuestion_P51_New> questions { get; set; }
            public List<ResponseData_P51_New_Question> all_questions { get; set; } //Only use in adaptive learning mode
        }

        //Only use in adaptive learning mode
        public class ResponseData_P51_New_Question
        {
            public string difficulty { get; set; }
            public List<ResponseQuestion_P51_New> questions { get; set; }
        }

        /// <summary>
        /// An empty question_2 selects the single chart. Empty answer options give fewer labels on
        /// the map.
        /// </summary>
        public class ResponseQuestion_P51_New : ResponseQuestion
		{
			public string question_1 { get; set; }
			public string question_2 { get; set; }
			public string answer_option_1 { get; set; }
			public string answer_option_2 { get; set; }
		}
	}
}
