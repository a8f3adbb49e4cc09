/*
 * Fetches one planet's questions at each of five difficulties in turn and merges them into a
 * single JSON document, saved as 0.json under the resources folder of the selected app.
 * ClickToGenerateQuestions resets the state and requests difficulty 1. Each successful callback
 * cuts out the questions array, stores it, and requests the next difficulty up to 5. After the
 * fifth, CombineAll rebuilds the last response with a difficulty-tagged all_questions array and
 * shows the save button, and ClickToSaveJSON writes the file. A response without the success
 * status ends the chain and shows the restart button.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GetQuestionsOfFiveDifficulties : MonoBehaviour {

	[SerializeField]
	private Toggle selectEnterprise = null;
	[SerializeField]
	private Toggle selectEvrara = null;
	[SerializeField]
	private InputField planetIdInput = null;
	[SerializeField]
	private Text messageText 		= null;
	[SerializeField]
	private Text messageTextTwo 	= null;
	[SerializeField]
	private Button generateButton 	= null;
	[SerializeField]
	private Button saveButton 		= null;
	[SerializeField]
	private Button restartButton 	= null;
	[SerializeField]
	private GameObject blockerObject 	= null;

	private int currentDifficulty;

	/// <summary>
	/// Entry i holds the questions text for difficulty i+1, because each request starts only after
	/// the previous one has succeeded.
	/// </summary>
	private List<string> questionJSON;

	private const string ENTERPRISE_APP	= "Enterprise";
	private const string K_APP			= "K-App";

	private string selectedApp 		= string.Empty;
	private string currentPlanetID 	= string.Empty;
	private string mainJSON 		= string.Empty;
	private string resultJSON 		= string.Empty;

	public void ClickToGenerateQuestions () {
		blockerObject.SetActive(true);
		messageText.text 		= "Processing...";
		questionJSON 			= new List<string>();
		// If neither toggle is on, selectedApp keeps its previous value, which is empty on the
		// first run.
		if(selectEnterprise.isOn) {
			selectedApp 		= ENTERPRISE_APP;
		}
		else if(selectEvrara.isOn) {
			selectedApp 		= K_APP;
		}
		currentPlanetID 		= planetIdInput.text;
		currentDifficulty		= 1;
		GetQuestion(currentDifficulty.ToString());
	}

	private void GetQuestion (string difficulty) {
		try {
			ServerRequest _request 	= new ServerRequest();
			// The handler is attached before the coroutine starts, so the response reaches
			// ConvertedReturnGETJSON.
			_request.Callback_GET 	+= ConvertedReturnGETJSON;
			StartCoroutine(_request.wwwGETQuestion(currentPlanetID, difficulty));
		}
		catch(System.Exception) {
			messageText.text = "<color=red>Invalid Planet ID.</color>";
		}
	}

	private void ConvertedReturnGETJSON (string jsonString) {
		// Success is found by searching for the exact compact text "status":"success", so
		// whitespace around the colon would not match.
		if(jsonString.IndexOf("\"status\":\"success\"") != -1) {
			string _startingKeyForQuestion	= "\"questions\"";
			int _allQuestionStartingIndex	= jsonString.IndexOf(_startingKeyForQuestion);
			string _onlyQuestionJson		= jsonString.Substring(_allQuestionStartingIndex, jsonString.Length - _allQuestionStartingIndex);

			// Records the last ']' outside a quoted string; quote toggling ignores escapes. For
			// "questions":[{"q":"a]"}]},"x":1, the ']' inside "a]" is skipped and the one after }
			// is kept. With no ']' the index stays -1 and an empty string is stored.
			int _questionArrayEndIndex		= -1;
			int _jsonLenght					= _onlyQuestionJson.Length;
			bool _insideValue				= false;
			for(int i = 0; i < _jsonLenght; i++) {
				if(_onlyQuestionJson[i] == ']' && !_insideValue) {
					_questionArrayEndIndex	= i;
				}
				else if(_onlyQuestionJson[i] == '"') {
					_insideValue			= !_insideValue;
				}
			}

			// The kept text includes the key, as in "questions":[...].
			string _processedOnlyQuestionJson	= _onlyQuestionJson.Substring(0, _questionArrayEndIndex + 1);
			questionJSON.Add(_processedOnlyQuestionJson);
			if(currentDifficulty < 5) {
				currentDifficulty++;
				GetQuestion(currentDifficulty.ToString());
			}
			else {
				// Only the difficulty 5 response is kept as the base of the merged document.
				mainJSON	= jsonString;
				CombineAll();
			}
		} else {
			messageText.text = "<color=red>Failed...</color>";
			restartButton.gameObject.SetActive(true);
		}
	}

	private void CombineAll () {
		// Keeps everything before the questions key and drops the key and everything after it.
		string _allQuestionString	= mainJSON.Replace("\"questions\":", "\"all_questions\":");
		string _processedMainJSON	= _allQuestionString.Substring(0, _allQuestionString.IndexOf("\"all_questions\":"));

		string _finalQuestionJSON	= "[";
		for(int i = 0; i < questionJSON.Count; i++) {
			if(i > 0) {
				_finalQuestionJSON	+= ",";
			}
			// Each entry becomes {"difficulty":"1","questions":[...]}, with the difficulty as a
			// string.
			_finalQuestionJSON			+= "{\"difficulty\":\"" + (i + 1).ToString() + "\",";
			_finalQuestionJSON			+= questionJSON[i] + "}";			
		}
		// Closes the array and then two enclosing objects, which matches a questions key nested
		// two levels deep.
		_finalQuestionJSON			+= "]}}";
		resultJSON					= _processedMainJSON + "\"all_questions\":" + _finalQuestionJSON;
		Debug.Log("Result: " + resultJSON);
		messageText.text 			= "<color=white>DONE!</color>";
		saveButton.gameObject.SetActive(true);
	}

	public void ClickToSaveJSON () {
		string _selectedAppString	= string.Empty;
		if(selectedApp == ENTERPRISE_APP) {
			_selectedAppString		= "##Resources_ENTERPRISE_ONLY";
		}
		else if(selectedApp == K_APP) {
			_selectedAppString		= "##Resources_K-APP_ONLY";
		}

		// The folder segment depends on the app chosen at generate time and is empty when neither
		// app was chosen.
		string _jsonFolderPath	= "Assets/##Resources/" + _selectedAppString + "/#LormeRix/Resources/AdaptiveLearningQuestions/" + currentPlanetID;
		if(!Directory.Exists(_jsonFolderPath)) {
			Directory.CreateDirectory(_jsonFolderPath);
		}
		// The name is always 0.json, so each save for a planet replaces the previous file.
		string _jsonFilePath	= _jsonFolderPath + "/0.json";
		StreamWriter writer 	= null;
		if(File.Exists(_jsonFilePath)) {
			File.Delete(_jsonFilePath);
		}
		writer 	= File.CreateText(_jsonFilePath);
		writer.WriteLine(resultJSON);
		writer.Close();
		messageText.text 		= "SAVED!";
		messageTextTwo.text 	= "Questions have been successfully generated for Planet ID <color=yellow>\"" + currentPlanetID + "\"</color> and saved in <color=yellow>" + _jsonFilePath + "</color>.";
		saveButton.gameObject.SetActive(false);
		restartButton.gameObject.SetActive(true);
	}

	public void ClickToRestart () {
		messageText.text 		= string.Empty;
		messageTextTwo.text 	= string.Empty;
		restartButton.gameObject.SetActive(false);
		planetIdInput.text		= string.Empty;
		blockerObject.SetActive(false);
	}

}
