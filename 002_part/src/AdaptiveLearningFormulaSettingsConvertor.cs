/*
 * Converts every JSON text asset in a Resources folder into a form for the server and writes each
 * result to a folder path resolved against the working directory. ClickToConvert loads all assets
 * and locks the UI with the button and blocker. It then passes each asset to ConvertToNewJSONFile.
 * The conversion edits the text as a string and never parses it as JSON: it cuts the leading
 * member, inserts a minimum_stars_to_pass key, renames camelCase keys to snake_case and strips
 * quotes from values. Each output file takes the asset's name with a .json extension and replaces
 * any earlier file of that name.
 */
using System.IO;
using System.Security;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AdaptiveLearningFormulaSettingsConvertor : MonoBehaviour {

	[SerializeField]
	private Button convertButton 		= null;
	[SerializeField]
	private Text messageText 			= null;
	[SerializeField]
	private GameObject blockerObject 	= null;

	private const string FORMULA_SETTINGS_RESOURCES_FOLDER	= "AdaptiveLearningFormulaSettings";
	private const string SERVER_FORMULA_SETTINGS_FOLDER_PATH	= "AdaptiveLearningFormulaSettingsForServer";

	public void ClickToConvert () {
		// Nothing in this class makes the button interactable again after a conversion.
		convertButton.interactable = false;
		blockerObject.SetActive(true);
		// LoadAll returns an empty array when the folder holds no text assets. In that case only
		// the done message appears.
		TextAsset[] _jsonWholeFormulaSettingsArray = Resources.LoadAll<TextAsset>(FORMULA_SETTINGS_RESOURCES_FOLDER);
		int _wholeFormulaSettingsCount				= _jsonWholeFormulaSettingsArray.Length;
		for(int i = 0; i < _wholeFormulaSettingsCount; i++) {
			ConvertToNewJSONFile(_jsonWholeFormulaSettingsArray[i]);
		}
		// The loop runs synchronously inside this call, so the blocker is switched on and off
		// within the same frame.
		blockerObject.SetActive(false);
		messageText.text = "Done! The new JSON files have been saved in " + SERVER_FORMULA_SETTINGS_FOLDER_PATH + " folder.";
	}

	private void ConvertToNewJSONFile (TextAsset jsonTextAsset) {
		string _jsonString 			= jsonTextAsset.text;
		int _charCount				= _jsonString.Length;
		string _firstCharString		= string.Empty;
		// Builds the prefix up to and including the first comma. For
		// {"id":3,"startingNumberOfLives":2} the prefix is {"id":3, and with no comma it is the
		// whole text.
		for(int i = 0; i < _charCount; i++) {
			_firstCharString		+= _jsonString[i];
			if(_jsonString[i] == ',') {
				break;
			}
		}

		// Replace swaps every occurrence of the prefix, not only the first. The example becomes
		// {"startingNumberOfLives":2}.
		_jsonString = _jsonString.Replace(_firstCharString, "{");

		// Index 1 falls just after the opening brace, so the new key becomes the first member.
		_jsonString	= _jsonString.Insert(1, "\"minimum_stars_to_pass\":0,");

		_jsonString	= _jsonString.Replace("startingNumberOfLives", "starting_number_of_lives");
		_jsonString	= _jsonString.Replace("maximumNumberOfLives", "maximum_number_of_lives");
		_jsonString	= _jsonString.Replace("progressIncrements", "progress_increments");
		_jsonString	= _jsonString.Replace("numbersToUpgrade", "numbers_to_upgrade");
		_jsonString	= _jsonString.Replace("numbersToDowngrade", "numbers_to_downgrade");
		_jsonString	= _jsonString.Replace("upgradeGainedLives", "upgrade_gained_lives");
		_jsonString	= _jsonString.Replace("sameQuestionChances", "same_question_chances");

		// Removes double quotes in value positions. A colon starts a value and a comma outside
		// brackets ends it, so key quotes survive. Brackets keep the value state across commas
		// inside arrays, so "a":"5" becomes "a":5 and ["1","2"] becomes [1,2].
		bool _insideArray	= false;
		bool _insideValue	= false;
		int _currentCharIndex	= 0;
		char _currentChar		= ' ';
		while(true) {
			bool _updateIndex		= true;
            _currentChar 			= _jsonString[_currentCharIndex];
            if (_currentChar == ':') {
                _insideValue 			= true;
            }
            else if (_currentChar == ',' && !_insideArray) {
                _insideValue 			= false;
            }
			else if (_currentChar == '[') {
				_insideArray 			= true;
			}
			else if (_currentChar == ']') {
				_insideArray 			= false;
			}
			else if (_insideValue && _currentChar == '"') {
				// Removing a character shifts the next one into this index, so the index must not
				// advance.
				_jsonString 			= _jsonString.Remove(_currentCharIndex, 1);
				_updateIndex 			= false;
			}
            if (_updateIndex) {
                _currentCharIndex++;
            }
            // The scan stops at the first closing brace or at the end of the string.
            if (_currentChar == '}') {
                break;
            }
            else if (_currentCharIndex == _jsonString.Length) {
                break;
            }
		}
		
		string _jsonFilePath	= SERVER_FORMULA_SETTINGS_FOLDER_PATH + "/" + jsonTextAsset.name + ".json";
		StreamWriter writer 	= null;
		if(File.Exists(_jsonFilePath)) {
			File.Delete(_jsonFilePath);
		}

		if(!Directory.Exists(SERVER_FORMULA_SETTINGS_FOLDER_PATH)) {
			Directory.CreateDirectory(SERVER_FORMULA_SETTINGS_FOLDER_PATH);
		}
			
		writer 	= File.CreateText(_jsonFilePath);
		writer.WriteLine(_jsonString);
		writer.Close();
	}

}
