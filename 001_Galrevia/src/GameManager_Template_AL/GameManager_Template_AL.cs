/*
 * Specialises the shared game manager base for one game. It deserialises question JSON and picks
 * the current question from one of three sources: the normal flat list, the per-difficulty
 * adaptive lists, or a two-item dummy list. It also runs the answer-submission sequence. The base
 * class drives the flow through the overridden hooks, and DeserializeObjectFromJson must fill
 * questionData before GetCurrentQuestion runs outside the tutorial. In adaptive mode, question
 * starts come from AdaptiveLearningManager events wired in SetUpGame, and each question reports
 * readiness back to that manager one frame later. Submission plays feedback, waits, and records a
 * JsonAnswer; in normal mode it then updates the score and either advances or ends the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using TMPro;


namespace GameManager_Template_AL
{
    public class GameManager_Template_AL : GameManager_ZapZapMath
    {
        /// <summary>
        /// Holds the deserialised response: data.questions serves normal mode, and
        /// data.all_questions, grouped by difficulty string, serves adaptive mode.
        /// </summary>
        private JsonResponse_Pxx_New questionData;

        /// <summary>
        /// Filled only by GenerateDummyQuestions and read by GetCurrentQuestion during the
        /// tutorial.
        /// </summary>
        List<ResponseQuestion_Pxx_New> dummyQuestionList;
        //---------
        //Voice Over
        //----------
        [Header("Voice Over")]
        public VoiceOverAssetBundleHandler gameVoiceOverHandler;
        public VoiceOverAssetBundleHandler numberVoiceOverHandler;
        public NumberStatementVoiceOver numberStatementVO;
        VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

        //---------------------
        //Deserialize Json Data
        //---------------------
        
        protected override void DeserializeObjectFromJson(string jsonString)
        {
            //Deserialize response data from json string
            questionData = JsonConvert.DeserializeObject<JsonResponse_Pxx_New>(jsonString);

            //For Adaptive Learning Mode, register the total questions of each difficulty
            if (GameSetting.IsAdaptiveLearningMode())
            {
                // Maps each numeric difficulty to its question count; for example, groups {"1", 10
                // questions} and {"2", 8 questions} give {1:10, 2:8}. Dictionary.Add throws if two
                // groups share a difficulty, and int.Parse throws if a difficulty is not an
                // integer string.
                Dictionary<int, int> totalQuestionForEachDifficulties = new Dictionary<int, int>();

                for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
                {
                    totalQuestionForEachDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
                }
                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionForEachDifficulties);
            }

        }

        /// <summary>
        /// Linear search that returns the first group whose difficulty string matches exactly, so
        /// "2" and "02" differ, or null when no group matches.
        /// </summary>
        List<ResponseQuestion_Pxx_New> GetQuestions(string difficulty)
        {
            for(int i=0, count = questionData.data.all_questions.Count; i<count;++i)
            {
                if (questionData.data.all_questions[i].difficulty == difficulty)
                {
                    return questionData.data.all_questions[i].questions;
                }
            }
            return null;
        }
        protected override ResponseData GetQuestionResponseData()
        {
            return questionData.data;
        }

        //Get current Questions
        protected ResponseQuestion_Pxx_New GetCurrentQuestion()
        {
            //In the tutorial, the current question comes from the dummy question list
            if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            {
                // In TUTORIAL status the dummy list is used regardless of game mode, so
                // GenerateDummyQuestions must have run before this point.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // Normal mode indexes the flat questions list by the base class's question
                    // index, which must stay below the list's count.
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if(GameSetting.IsAdaptiveLearningMode())
                {
                    // The integer level is turned into a string to match the JSON groups; for
                    // example, level 3 looks up difficulty "3". If no group matches, GetQuestions
                    // returns null and the indexing below throws, so every reachable level must
                    // exist in all_questions.
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var currentDifficultyQuestions = GetQuestions(currentDifficulty.ToString());
                    // This index counts within the current difficulty's list, not across all
                    // questions.
                    int adaptiveLearningQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return currentDifficultyQuestions[adaptiveLearningQuestionIndex];
                }
                
            }
            // With dummy data outside TUTORIAL, or in neither mode, an empty question is returned so
            // callers still get a non-null object.
            ResponseQuestion_Pxx_New responseQuestion = new ResponseQuestion_Pxx_New();
            return responseQuestion;
        }
        protected override void OnStart()
        {
            // The voice-over manager is initialised on start, before the background music begins.
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

            //Play Background Music
            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        }
        protected override void SetUpGame()
        {

            // Both a first presentation and a replay of a question go through the same
            // InitializeQuestion path; outside adaptive mode nothing is subscribed here.
            if (GameSetting.IsAdaptiveLearningMode())
            { 
                AdaptiveLearningManager.Instance.onQuestionInitialized += InitializeQuestion;
                AdaptiveLearningManager.Instance.onQuestionReplayed += InitializeQuestion;
            }
        }

        protected override void OnJsonDataDeserialized()
        {
        }

        protected override void OnGameStarted()
        {
            InitializeQuestion();
        }

        protected override void OnGameEnded()
        {
            
        }

        //Initialize new question
        protected override void InitializeQuestion()
        {
            
            // Initialisation runs as a coroutine so the readiness signal can be sent a frame
            // later.
            StartCoroutine(RunAnimationOfInitializingQuestion());

        }
        protected override void ProceedToGameTutorial()
        {
            // The tutorial reuses normal initialisation; GetCurrentQuestion then reads
            // dummyQuestionList because the status is TUTORIAL.
            InitializeQuestion();
        }
        protected override void ProceedToPlayingGame()
        {
            StartGame();
        }

        protected override void OnAnswerSubmitted()
        {
            
        }
        //Run submitting answer
        protected override void RunSubmittingAnswer()
        {
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        protected override void RunSubmittingAnswerForTutorial()
        {
            
        }

        protected override void RunNextQuestionAnimation()
        {
            
        }
        //Generate Dummy Data (For Testing)
        protected override void GenerateDummyQuestions()
        {
            // Two placeholder questions with ids "1" and "2", both difficulty "1", so 0 and 1 are
            // the only valid tutorial question indexes.
            dummyQuestionList = new List<ResponseQuestion_Pxx_New>();
            ResponseQuestion_Pxx_New qn = new ResponseQuestion_Pxx_New();
            qn.id = "1";
            qn.question = "1";
            qn.answer = "1";
            qn.difficulty = "1";
            dummyQuestionList.Add(qn);

            ResponseQuestion_Pxx_New qn1 = new ResponseQuestion_Pxx_New();
            qn1.id = "2";
            qn1.question = "1";
            qn1.answer = "1";
            qn1.difficulty = "1";
            dummyQuestionList.Add(qn1);

        }


        private void Update()
        {
        }

        IEnumerator RunAnimationOfInitializingQuestion()
        {
            // Readiness is signalled one frame after initialisation starts rather than within the
            // same call.
            yield return null;
            if (GameSetting.IsAdaptiveLearningMode())
            {
                AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
            }
        }
        IEnumerator RunAnimationOfSubmittingAnswer()
        {
            bool isAnswerCorrect = false;
            JsonAnswer userAnswer = new JsonAnswer();

            // Read once at the start, so the id recorded below belongs to the question that was
            // current when the answer was submitted.
            ResponseQuestion_Pxx_New _currentQuestion = GetCurrentQuestion();

            //--------------------------------------
            //Execute Question Result
            //--------------------------------------
            
                if (isAnswerCorrect)
                {
                    GetSoundManager().PlaySoundEffect(winningSoundClip);

                    //Increase user's correct count
                    IncreaseUserCorrectCount();

                    // Correctness is stored in the answer record as the strings "1" and "0".
                    userAnswer.correct = "1";
                    ShowCorrect();

                }
                else
                {
                    GetSoundManager().PlaySoundEffect(losingSoundClip);
                    userAnswer.correct = "0";
                    ShowWrong();
                }
            if (GameSetting.IsNormalGameMode())
            {
                // Normal mode gives the correct or wrong feedback a fixed 1.5 seconds.
                yield return new WaitForSeconds(1.5f);
            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // Polls every frame until the adaptive feedback controller reports that its
                // animation has finished; the do-while always waits at least one frame, even if
                // nothing is playing.
                do
                {
                    yield return null;
                }
                while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }

            //------------------
            //Add User's Answer
            //------------------
            userAnswer.question_id = _currentQuestion.id;
            // Only the question id and correctness are filled in; the answer text is left empty.
            userAnswer.answer = string.Empty;
            AddUserAnswerIntoList(userAnswer);

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, string.Empty,string.Empty);

            // Only normal mode continues to scoring and the next step here; in adaptive mode the
            // coroutine ends after recording the answer.
            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(0.5f);

                // Waits for the score-update coroutine to finish before the 0.2 s pause and the
                // branch below.
                yield return StartCoroutine(UpdateUserScore());

                yield return new WaitForSeconds(0.2f);
               
                // In accuracy mode one wrong answer resets the correct count and ends the
                // game.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();

                }
                else
                {
                    // Any other outcome moves on; in total this comes 1.5 + 0.5 seconds, plus the
                    // score update, plus 0.2 seconds after submission.
                    NextQuestion();
                }
            }
            
            
        }

        /// <summary>
        /// JSON models whose property names match the response keys; for example
        /// {"data":{"questions":[...],"all_questions":[{"difficulty":"1","questions":[...]}]}}.
        /// </summary>
        public class JsonResponse_Pxx_New : JsonResponse
        {
            public ResponseData_Pxx_New data { get; set; }
        }

        public class ResponseData_Pxx_New : ResponseData
        {
            public List<ResponseQuestion_Pxx_New> questions { get; set; }
            public List<ResponseData_Pxx_New_Question> all_questions { get; set; }
        }

        public class ResponseData_Pxx_New_Question
        {
            public string difficulty { get; set; }
            public List<ResponseQuestion_Pxx_New> questions { get; set; }
        }

        public class ResponseQuestion_Pxx_New : ResponseQuestion
        {
        }
    }
}
