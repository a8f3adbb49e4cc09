/*
 * A GameManager_ZapZapMath subclass that supplies every override with an empty body, apart from
 * JSON handling and question lookup. Incoming JSON is deserialized into JsonResponse_Example,
 * whose data property serves as the question response data. GetCurrentQuestion reads either the
 * server question list or dummyQuestionList, chosen by useDummyData. The nested classes define the
 * expected response shape: data holds a list of questions.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.UI;
using Newtonsoft.Json;

public class GameManager_Template : GameManager_ZapZapMath {

	private JsonResponse_Example questionData						= null;
	/// <summary>
	/// Read only when useDummyData is set. Nothing in this class assigns it.
	/// </summary>
	private List<ResponseQuestion_Example> dummyQuestionList        = null;

	protected override void DeserializeObjectFromJson (string jsonString) {
		questionData 	= JsonConvert.DeserializeObject<JsonResponse_Example>(jsonString);
	}

	protected override ResponseData GetQuestionResponseData () {
		// Holds a value only after DeserializeObjectFromJson has run; before that, questionData is
		// null.
		return questionData.data;
	}

	protected ResponseQuestion_Example GetCurrentQuestion () {
		// During the tutorial no list is indexed; a new empty question object is returned instead.
		if(GetCurrentGameStatus() != GameStatus.TUTORIAL) {
			if(!useDummyData) {
				return questionData.data.questions[GetCurrentQuestionIndex()];
			}
			else {
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		else {
			ResponseQuestion_Example _questionObject 		= new ResponseQuestion_Example();
			return _questionObject;
		}
	}

	protected override void OnStart () {
	}

	protected override void SetUpGame () {
	}

	protected override void OnJsonDataDeserialized () {
	}

	protected override void OnGameStarted () {
	}

	protected override void OnGameEnded () {
	}

	protected override void InitializeQuestion () {
	}

	protected override void ProceedToGameTutorial () {
	}

	protected override void ProceedToPlayingGame () {
	}

	protected override void OnAnswerSubmitted () {
	}

	protected override void RunSubmittingAnswer () {
	}

	protected override void RunSubmittingAnswerForTutorial () {
	}

	protected override void RunNextQuestionAnimation () {
	}

	protected override void GenerateDummyQuestions () {
	}

	private void Update () {
	}

	public class JsonResponse_Example : JsonResponse {
		public ResponseData_Example data { get; set; }
	}
	
	public class ResponseData_Example : ResponseData {
		public List<ResponseQuestion_Example> questions { get; set; }
	}

	public class ResponseQuestion_Example : ResponseQuestion {
	}
}
