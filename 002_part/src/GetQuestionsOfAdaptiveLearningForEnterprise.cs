/*
 * Requests all questions for a planet from the game API a chosen number of times and saves each
 * reshaped response as a numbered JSON file in an enterprise resources folder.
 * ClickToGenerateQuestions sends every request at once. Each successful callback splices the
 * response, saves it through ClickToSaveJSON and increments fileNumber, so files are numbered 0,
 * 1, 2 and onward in the order responses complete. A failed request shows the restart button.
 * ClickToRestart resets the counters and clears the UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;


public class GetQuestionsOfAdaptiveLearningForEnterprise : MonoBehaviour {

	[SerializeField]
	private InputField planetIdInput 	= null;
	[SerializeField]
	private InputField fileNumberInput 	= null;
	[SerializeField]
	private Text messageText 			= null;
	[SerializeField]
	private Text messageTextTwo 		= null;
	[SerializeField]
	private Button generateButton 		= null;
	[SerializeField]
	private Button saveButton 			= null;
	[SerializeField]
	private Button restartButton 		= null;
	[SerializeField]
	private GameObject blockerObject 	= null;

	public int fileNumber 	= 0;
	public int generateCount 	= 0;

	private string currentPlanetID 	= string.Empty;
	private string resultJSON 		= string.Empty;

	public void ClickToGenerateQuestions () {
		fileNumber = 0;
		// int.Parse throws on empty or non-numeric text, and then no request is sent.
		generateCount = int.Parse(fileNumberInput.text);
		for(int i = 0; i < generateCount; i++) {
			messageText.text 					= "Processing...";
			currentPlanetID		 				= planetIdInput.text;
			string url 							= GameSetting.DOMAIN_NAME + "game/play/" + currentPlanetID + "/request-all";
			Dictionary<string, string> headers 	= WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
			// CallAPI is handed a 60 second timeout value. All requests share the one callback.
			WWWProcessorManager.CallAPI(url, headers, OnGettingQuestionsComplete, null, 60f);
		}
	}

	private void OnGettingQuestionsComplete (WWWProcessor.ResponseStatusType statusType, string jsonString) {
		if(statusType == WWWProcessor.ResponseStatusType.SUCCESS) {
			// Keeps the text before "next_planets" and the text from "all_questions" to the end.
			// The part between them is replaced by a fixed block with empty next_planets and
			// percentiles and a zeroed result_progress. This relies on next_planets appearing
			// before all_questions in the response.
			string _startingKeyForNextPlanet 		= "\"next_planets\"";
			int _nextPlanetStartingIndex			= jsonString.IndexOf(_startingKeyForNextPlanet);
			string _beforeNextPlanetJson			= jsonString.Substring(0, _nextPlanetStartingIndex);

			string _startingKeyForQuestion			= "\"all_questions\"";
			int _allQuestionStartingIndex			= jsonString.IndexOf(_startingKeyForQuestion);
			string _onlyQuestionJson				= jsonString.Substring(_allQuestionStartingIndex, jsonString.Length - _allQuestionStartingIndex);

			string _emptyNextPlanetJson				= "\"next_planets\":[],\"result_progress\":{\"best_stars\":0,\"is_passed_previously\":0,\"best_score\":0,\"skill_percentage\":0,\"highest_completion_level\":0},\"percentiles\":[],";
			resultJSON								= _beforeNextPlanetJson + _emptyNextPlanetJson + _onlyQuestionJson;
			Debug.Log("Result: " + resultJSON);
			messageText.text 						= "<color=white>DONE!</color>";
			// Saving straight from the callback writes each response as soon as it arrives.
			ClickToSaveJSON();
		}
		else {
			messageText.text 						= "<color=red>Failed...</color>";
			restartButton.gameObject.SetActive(true);
		}
	}

	public void ClickToSaveJSON () {
		// A relative path under Assets, resolved against the working directory.
		string _jsonFolderPath	= "Assets/##Resources/##Resources_ENTERPRISE_ONLY/#LormeRix/Resources/AdaptiveLearningQuestions/" + currentPlanetID;
		if(!Directory.Exists(_jsonFolderPath)) {
			Directory.CreateDirectory(_jsonFolderPath);
		}
		// ClickToGenerateQuestions resets fileNumber to 0, so a new run overwrites files that
		// carry the same numbers.
		string _jsonFilePath	= _jsonFolderPath + "/" + fileNumber + ".json";
		StreamWriter writer 	= null;
		if(File.Exists(_jsonFilePath)) {
			File.Delete(_jsonFilePath);
		}
		writer 	= File.CreateText(_jsonFilePath);
		writer.WriteLine(resultJSON);
		writer.Close();
		messageText.text 		= "SAVED!";
		messageTextTwo.text 	= "Questions have been successfully generated for Planet ID <color=yellow>\"" + currentPlanetID + "\"</color> and saved in <color=yellow>" + _jsonFilePath + "</color>.";
		fileNumber++;
		saveButton.gameObject.SetActive(false);
		restartButton.gameObject.SetActive(true);
	}

	public void ClickToRestart () {
		fileNumber 	= 0;
		generateCount 	= 0;
		messageText.text 		= string.Empty;
		messageTextTwo.text 	= string.Empty;
		restartButton.gameObject.SetActive(false);
		planetIdInput.text		= string.Empty;
		blockerObject.SetActive(false);
	}
}
