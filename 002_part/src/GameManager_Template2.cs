using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Template for a question-based mini-game; each override is a hook the base class calls, and the
/// bodies here are placeholders to be filled per game.
/// </summary>
public class GameManager_Template2 : GameManager_ZapZapMath {
  //adjust questionData to your own JsonResponse object
  //this questionData holds the JSON response deserialized from DeserializeObjectFromJson function
  private JsonResponse_Example questionData;
  //adjust dummyQuestionList to your own ResponseQuestion_Example list
  private List<ResponseQuestion_Example> dummyQuestionList;

  /// <summary>
  /// One GameObject per tutorial step, shown one at a time in list order by GoToNextTutorialStep.
  /// </summary>
  public List<GameObject> tutorialStepObjectList = new List<GameObject>();
  /// <summary>
  /// Index of the next tutorial step to show; GoToNextTutorialStep advances it during the tutorial
  /// and sets it back to 0 once play starts.
  /// </summary>
  private int tutorialIndex;

  protected override void DeserializeObjectFromJson(string jsonString){
    //adjust this function
    //convert the response to your own JsonResponse object
    questionData = JsonConvert.DeserializeObject<JsonResponse_Example>(jsonString);
  }

  protected override ResponseData GetQuestionResponseData(){
    //adjust this function
    //get the API response data
    return questionData.data;
  }

  /// <summary>
  /// During the tutorial this returns a fresh empty question, so its fields are unset and no stored
  /// list is read.
  /// </summary>
  protected ResponseQuestion_Example GetCurrentQuestion(){
    //adjust this function
    if(GetCurrentGameStatus() == GameStatus.TUTORIAL){
      //return the current tutorial question
      return new ResponseQuestion_Example();
    } else {
      //return the current playing field question
      if(useDummyData){
        // Throws if the current index runs past the two dummy questions, so GenerateDummyQuestions
        // must run before play and cover every index reached.
        return dummyQuestionList[GetCurrentQuestionIndex()];
      }else{
        // Needs DeserializeObjectFromJson to have run first; otherwise questionData is null.
        return questionData.data.questions[GetCurrentQuestionIndex()];
      }
    }
  }

  protected override void OnStart(){
    //adjust this function if needed
    GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
  }

  protected override void SetUpGame(){
    //adjust this function
    //to execute the actions only after all components are retrived
  }

  protected override void OnJsonDataDeserialized(){
    //adjust this function
  }

  protected override void OnGameStarted(){
    //adjust this function
    InitializeQuestion();
  }

  protected override void OnGameEnded(){
    //adjust this function
  }

  protected override void InitializeQuestion(){
    //adjust this function
    ResponseQuestion_Example currentQuestion = GetCurrentQuestion();

    StartCoroutine(RunAnimationOfInitializingQuestion());
  }

  /// <summary>
  /// The order matters: the first question is set up before step 0 is shown and the index moves on
  /// to 1.
  /// </summary>
  protected override void ProceedToGameTutorial(){
    //adjust this function
    InitializeQuestion();
    GoToNextTutorialStep();
  }

  protected override void ProceedToPlayingGame(){
    //adjust this function
    StartGame();
  }

  protected override void OnAnswerSubmitted(){
    //adjust this function
  }

  protected override void RunSubmittingAnswer(){
    //adjust this function
    StartCoroutine(RunAnimationOfSubmittingAnswer());
  }

  protected override void RunSubmittingAnswerForTutorial(){
    //adjust this function
    StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
  }

  protected override void RunNextQuestionAnimation(){
    //adjust this function
    StartCoroutine(RunAnimationOfShowingNextQuestion());
  }

  protected override void GenerateDummyQuestions(){
    //adjust this to generate 2 questions with id 1 and 2 respectively
    //these dummy questions will be played when dummy data is used and no questions are loaded from the web
    dummyQuestionList = new List<ResponseQuestion_Example>();

    ResponseQuestion_Example responseQuestion1 = new ResponseQuestion_Example();
    responseQuestion1.id = "1";
    responseQuestion1.question = "1";
    responseQuestion1.answer = "1";
    responseQuestion1.difficulty = "1";
    dummyQuestionList.Add(responseQuestion1);

    ResponseQuestion_Example responseQuestion2 = new ResponseQuestion_Example();
    responseQuestion2.id = "2";
    responseQuestion2.question = "1";
    responseQuestion2.answer = "1";
    responseQuestion2.difficulty = "1";
    dummyQuestionList.Add(responseQuestion2);
  }

  private void Update(){
  }

  private IEnumerator RunAnimationOfInitializingQuestion(){
    //add your animation code

    //to add your own animation start from here
    yield return null;

    ResponseQuestion_Example currentQuestion = GetCurrentQuestion();
    int currentQuestionId = GetCurrentQuestionIndex();

    //to add your own animation end here
  }

  private IEnumerator RunAnimationOfSubmittingAnswer(){
    //add your animation code
    //the animation code sample here shows the user answer for 1.5 seconds
    //triggers different animation whether user answered it correct or not
    //and goes to the next question

    //to add your own animation start from here
    bool isAnswerCorrect = false;
    JsonAnswer userAnswer = new JsonAnswer();
    
    yield return null;

    ResponseQuestion_Example currentQuestion = GetCurrentQuestion();
    int currentQuestionId = GetCurrentQuestionIndex();

    if(isAnswerCorrect){
      GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
      IncreaseUserCorrectCount();

      // The answer record stores correctness as the strings "1" and "0", not as a bool.
      userAnswer.correct = "1";

      yield return new WaitForSeconds(1);
      ShowCorrect();
      yield return new WaitForSeconds(1.5f);
      UpdateCurrentQuestionInProgressBar(isAnswerCorrect, string.Empty, string.Empty);
    } else {
      GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
      userAnswer.correct = "0";

      yield return new WaitForSeconds(0.5f);
      ShowWrong();
      yield return new WaitForSeconds(1.5f);
      UpdateCurrentQuestionInProgressBar(isAnswerCorrect, string.Empty, string.Empty);
    }

    //to add your own animation end here

    //construct the user answer
    userAnswer.question_id = currentQuestion.id;
    userAnswer.answer = string.Empty;

    //add the latest user answer into the user answer list
    AddUserAnswerIntoList(userAnswer);

    // In accuracy mode a single wrong answer ends the game, and the correct count is cleared
    // before EndGame runs.
    if(!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY){
      ResetUserCorrectCount();
      EndGame();
    } else {
      NextQuestion();
    }
  }

  private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial(){
    //add your animation code
    //the animation code sample here shows the user answer for 1.5 seconds
    //triggers different animation whether user answered it correct or not
    //and goes to the next tutorial step

    //to add your own animation start from here
    bool isAnswerCorrect = false;
    
    yield return null;

    ResponseQuestion_Example currentQuestion = GetCurrentQuestion();
    int currentQuestionId = GetCurrentQuestionIndex();

    if(isAnswerCorrect){
      GetSoundManager().PlaySoundEffect(winningSoundClip, 1);

      yield return new WaitForSeconds(1);
      ShowCorrect();
      yield return new WaitForSeconds(1.5f);

      // Together with the increment inside GoToNextTutorialStep, a correct answer moves the index
      // forward by two.
      tutorialIndex++;
      GoToNextTutorialStep();
    } else {
      GetSoundManager().PlaySoundEffect(losingSoundClip, 1);

      yield return new WaitForSeconds(0.5f);
      ShowWrong();
      yield return new WaitForSeconds(1.5f);

      // A wrong answer calls GoToNextTutorialStep, which adds one while still in the tutorial, and
      // the decrement after it cancels that, so the step is shown again and the index stays the
      // same.
      GoToNextTutorialStep();
      tutorialIndex--;
      RunNextQuestionAnimation();
    }
    //to add your own animation end here
  }

  private IEnumerator RunAnimationOfShowingNextQuestion(){
    //add your animation code

    //to add your own animation start from here
    yield return null;

    ResponseQuestion_Example currentQuestion = GetCurrentQuestion();
    int currentQuestionId = GetCurrentQuestionIndex();

    //to add your own animation end here

    //to add your animation to animate the UI to go to the next question
    //you can make the animation after the correct/wrong animation when current question escaped and before the loading translation animation
  }

  /// <summary>
  /// Hides every step first, then shows the step at tutorialIndex; once the index reaches the list
  /// length the game starts instead. With an empty list the game starts at once.
  /// </summary>
  public void GoToNextTutorialStep(){
    foreach(GameObject tutorialStepObject in tutorialStepObjectList){
      tutorialStepObject.SetActive(false);
    }

    if(tutorialIndex < tutorialStepObjectList.Count){
      tutorialStepObjectList[tutorialIndex].SetActive(true);
    } else {
      StartGame();
    }

    // The status is read after StartGame may have run, so reaching the end of the list sets the
    // index back to 0 for the next tutorial.
    if(GetCurrentGameStatus() == GameStatus.TUTORIAL){
      tutorialIndex++;
    } else {
      tutorialIndex = 0;
    }
  }





  //JSON RESPONSE OBJECT

  //use this to create a correct JsonResponse object suitable for deserialization
  //visit http://json2csharp.com/code-converter and select create from JSON as Classes option to help you convert the JSON response to C# classes properly
  //rename the classes to something relevant for the game
  public class JsonResponse_Example : JsonResponse {
    /// <summary>
    /// Property names must match the JSON keys, because Newtonsoft.Json binds keys to them by name.
    /// </summary>
    public ResponseData_Example data{ get; set; }
  }

  public class ResponseData_Example : ResponseData {
    public List<ResponseQuestion_Example> questions{ get; set; }
  }

  public class ResponseQuestion_Example : ResponseQuestion {
    //add more data fields here for more question data from API response other than id and question
    //additional fields can be used to store more information for the question so that it can be using during answer checking or other matter

    //no data from response is added here
  }
}
