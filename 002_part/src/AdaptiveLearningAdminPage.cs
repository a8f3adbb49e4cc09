/*
 * Runs an admin screen for editing adaptive-learning formula values: a starting and a maximum life
 * count, plus five groups of per-index integers, each group shown in its own set of input fields.
 * On start the fields are filled from the JSON saved in PlayerPrefs, or from the serialized
 * defaults when nothing is saved. Buttons validate the fields and save them to PlayerPrefs, load
 * or write per-planet JSON files in a folder on disk, and on save-and-start copy the parsed values
 * into static fields before loading the play scene. A shared confirmation dialog and a message box
 * report results, and FormulaSettings carries every value as a string in JSON.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Newtonsoft.Json;

public class AdaptiveLearningAdminPage : MonoBehaviour
{
	/// <summary>
	/// Fallback values used when PlayerPrefs holds no saved settings; each array must have at least
	/// as many entries as its matching input group, because Initialize indexes them by input
	/// position.
	/// </summary>
	[SerializeField]
	private int defaultStartingNumberOfLives;
	[SerializeField]
	private int defaultMaximumNumberOfLives;
	[SerializeField]
	private int[] defaultProgressIncrements;
	[SerializeField]
	private int[] defaultNumbersToUpgrade;
	[SerializeField]
	private int[] defaultNumbersToDowngrade;
	[SerializeField]
	private int[] defaultUpgradeGainedLives;
	[SerializeField]
	private int[] defaultSameQuestionChances;

	/// <summary>
	/// Planet id typed to pick the file that ClickToLoad reads; separate from gameIdInput, which
	/// names the file that ClickToSetFormulaToGame writes.
	/// </summary>
	[SerializeField]
	private InputField loadFromGameIdInput = null;
	[SerializeField]
	private InputField startingNumberOfLivesInput = null;
	[SerializeField]
	private InputField maximumNumberOfLivesInput = null;
	/// <summary>
	/// Each array is one group of per-index values; its length sets how many entries are read,
	/// validated and serialized for that group.
	/// </summary>
	[SerializeField]
	private InputField[] progressIncrementInputs = null;
	[SerializeField]
	private InputField[] numberToUpgradeInputs = null;
	[SerializeField]
	private InputField[] numberToDowngradeInputs = null;
	[SerializeField]
	private InputField[] upgradeGainedLifeInputs = null;
	[SerializeField]
	private InputField[] sameQuestionChanceInputs = null;

	[SerializeField]
	private InputField gameIdInput = null;
	/// <summary>
	/// One dialog is shared by the reset and set-as-standard actions; its Yes button's listener is
	/// replaced each time it opens.
	/// </summary>
	[SerializeField]
	private GameObject confirmationDialogObject = null;
	[SerializeField]
	private Text confirmationDialogText = null;
	[SerializeField]
	private Button confirmationDialogYesButton = null;
	[SerializeField]
	private GameObject messageBoxObject = null;
	[SerializeField]
	private Text messageBoxText = null;

	/// <summary>
	/// Values handed to the scene that ClickToSaveAndStart loads; static fields stay set across the
	/// scene load, and they remain zero or null until that method runs.
	/// </summary>
	public static int selectedStartingNumberOfLives = 0;
	public static int selectedMaximumNumberOfLives = 0;
	public static int[] selectedProgressIncrements = null;
	public static int[] selectedNumbersToUpgrade = null;
	public static int[] selectedNumbersToDowngrade = null;
	public static int[] selectedUpgradeGainedLives = null;
	public static int[] selectedSameQuestionChances = null;

	/// <summary>
	/// Disk folder read and written through System.IO; it ends in the Resources subfolder that
	/// FORMULA_SETTINGS_RESOURCES_FOLDER_PATH names for Resources.Load.
	/// </summary>
	private const string FORMULA_SETTINGS_FOLDER_PATH = "Assets/##Resources/##Resources_Shared/#LormeRix/Resources/AdaptiveLearningFormulaSettings";
	private const string FORMULA_SETTINGS_RESOURCES_FOLDER_PATH = "AdaptiveLearningFormulaSettings";
	/// <summary>
	/// PlayerPrefs key holding the last saved inputs as FormulaSettings JSON.
	/// </summary>
	private const string ADAPTIVE_LEARNING_SETTINGS_KEY = "AdaptiveLearningSettings";

	private void Start()
	{		
		Initialize();
	}

	private void Initialize()
	{
		// Load the formula settings we are using currently.
		int startingNumberOfLives = defaultStartingNumberOfLives;
		int maximumNumberOfLives = defaultMaximumNumberOfLives;
		int[] progressIncrements = defaultProgressIncrements;
		int[] numbersToUpgrade = defaultNumbersToUpgrade;
		int[] numbersToDowngrade = defaultNumbersToDowngrade;
		int[] upgradeGainedLives = defaultUpgradeGainedLives;
		int[] sameQuestionChances = defaultSameQuestionChances;
		// Without saved settings the planet id field starts empty.
		string id = string.Empty;

		if(PlayerPrefs.HasKey(ADAPTIVE_LEARNING_SETTINGS_KEY))
		{
			string adaptiveLearningSettingsJson = PlayerPrefs.GetString(ADAPTIVE_LEARNING_SETTINGS_KEY);

			// The stored JSON must contain every group, because Array.ConvertAll throws when it is
			// given a null array.
			FormulaSettings savedFormulaSettings = JsonConvert.DeserializeObject<FormulaSettings>(adaptiveLearningSettingsJson);

			// Values are stored as strings in JSON; the save buttons store only whole numbers, which
			// parse here.
			startingNumberOfLives = int.Parse(savedFormulaSettings.startingNumberOfLives);
			maximumNumberOfLives = int.Parse(savedFormulaSettings.maximumNumberOfLives);

			Converter<string, int> convertStringToInteger = ConvertStringToInteger;
			// Example: saved progressIncrements ["5","10"] become [5, 10]; an entry such as "1.5"
			// would make int.Parse throw.
			progressIncrements = Array.ConvertAll(savedFormulaSettings.progressIncrements, convertStringToInteger);
			numbersToUpgrade = Array.ConvertAll(savedFormulaSettings.numbersToUpgrade, convertStringToInteger);
			numbersToDowngrade = Array.ConvertAll(savedFormulaSettings.numbersToDowngrade, convertStringToInteger);
			upgradeGainedLives = Array.ConvertAll(savedFormulaSettings.upgradeGainedLives, convertStringToInteger);
			sameQuestionChances = Array.ConvertAll(savedFormulaSettings.sameQuestionChances, convertStringToInteger);

			// Restoring the id refills gameIdInput, so a later set-to-game writes to the same
			// planet file name.
			id = savedFormulaSettings.id;
		}

		// Show up the result to the inputs.
		startingNumberOfLivesInput.text = startingNumberOfLives.ToString();
		maximumNumberOfLivesInput.text = maximumNumberOfLives.ToString();
		// These loops run over the inputs, not the value arrays, so extra values are ignored and a
		// shorter array throws.
		for(int i = 0; i < progressIncrementInputs.Length; i++)
		{
			progressIncrementInputs[i].text = progressIncrements[i].ToString();
		}
		for(int i = 0; i < numberToUpgradeInputs.Length; i++)
		{
			numberToUpgradeInputs[i].text = numbersToUpgrade[i].ToString();
		}
		for(int i = 0; i < numberToDowngradeInputs.Length; i++)
		{
			numberToDowngradeInputs[i].text = numbersToDowngrade[i].ToString();
		}
		for(int i = 0; i < upgradeGainedLifeInputs.Length; i++)
		{
			upgradeGainedLifeInputs[i].text = upgradeGainedLives[i].ToString();
		}
		for(int i = 0; i < sameQuestionChanceInputs.Length; i++)
		{
			sameQuestionChanceInputs[i].text = sameQuestionChances[i].ToString();
		}
		gameIdInput.text = id;
		// The load box is cleared on every initialize, including after a reset.
		loadFromGameIdInput.text = string.Empty;
	}

	/// <summary>
	/// Delegate target for Array.ConvertAll in Initialize; int.Parse throws FormatException on text
	/// that is not a whole number.
	/// </summary>
	private int ConvertStringToInteger(string s)
	{
		return int.Parse(s);
	}

	/// <summary>
	/// Reads an input's text the same way; ClickToSaveAndStart calls it only after
	/// AreAllInputsNumeric has accepted every field.
	/// </summary>
	private int ConvertInputFieldToInteger(InputField inputField)
	{
		return int.Parse(inputField.text);
	}

	/// <summary>
	/// Fills the inputs from a planet file on disk; PlayerPrefs and gameIdInput are left unchanged,
	/// so nothing persists until a save button is pressed.
	/// </summary>
	public void ClickToLoad()
	{
		if(string.IsNullOrEmpty(loadFromGameIdInput.text))
		{
			ShowMessageBox("Please enter the Planet ID.");
		}
		else
		{
			bool isGettingStandardFormula = false;

			string formulaSettingsJSONPath = string.Empty;
			// The id 000 selects the standard formula file instead of a planet file.
			if(loadFromGameIdInput.text == "000")
			{
				formulaSettingsJSONPath = FORMULA_SETTINGS_FOLDER_PATH + "/" + "StandardFormula.json";
				isGettingStandardFormula = true;
			}
			else
			{
				formulaSettingsJSONPath = FORMULA_SETTINGS_FOLDER_PATH + "/" + loadFromGameIdInput.text + ".json";
			}
			// System.IO resolves this relative path against the current working directory.
			if(System.IO.File.Exists(formulaSettingsJSONPath))
			{				
				System.IO.StreamReader fileReader = new System.IO.StreamReader(formulaSettingsJSONPath);
				string jsonString = fileReader.ReadToEnd();
				fileReader.Close();

				FormulaSettings savedFormulaSettings = JsonConvert.DeserializeObject<FormulaSettings>(jsonString);

				// Loaded strings go straight into the inputs without parsing, so bad values only
				// surface later at save or save-and-start.
				startingNumberOfLivesInput.text = savedFormulaSettings.startingNumberOfLives;
				maximumNumberOfLivesInput.text = savedFormulaSettings.maximumNumberOfLives;
				// Each loop indexes the file's arrays by input position, so the file needs at
				// least as many entries per group as there are inputs.
				for(int i = 0; i < progressIncrementInputs.Length; i++)
				{
					progressIncrementInputs[i].text = savedFormulaSettings.progressIncrements[i];
				}
				for(int i = 0; i < numberToUpgradeInputs.Length; i++)
				{
					numberToUpgradeInputs[i].text = savedFormulaSettings.numbersToUpgrade[i];
				}
				for(int i = 0; i < numberToDowngradeInputs.Length; i++)
				{
					numberToDowngradeInputs[i].text = savedFormulaSettings.numbersToDowngrade[i];
				}
				for(int i = 0; i < upgradeGainedLifeInputs.Length; i++)
				{
					upgradeGainedLifeInputs[i].text = savedFormulaSettings.upgradeGainedLives[i];
				}
				for(int i = 0; i < sameQuestionChanceInputs.Length; i++)
				{
					sameQuestionChanceInputs[i].text = savedFormulaSettings.sameQuestionChances[i];
				}

				if(isGettingStandardFormula)
				{
					ShowMessageBox("The formula settings of Standard Formula has been successfully loaded.");
				}
				else
				{
					ShowMessageBox("The formula settings of Planet \"" + loadFromGameIdInput.text + "\" has been successfully loaded.");
				}
			}
			else
			{
				ShowMessageBox("The formula settings of Planet \"" + loadFromGameIdInput.text + "\" does not exist.");
			}			
		}
	}

	/// <summary>
	/// Saves only to PlayerPrefs; no file is written and the static selected values are not set.
	/// </summary>
	public void ClickToSave()
	{
		// Validation runs first so PlayerPrefs never receives text that Initialize's int.Parse
		// would reject.
		if(!AreAllInputsNumeric())
		{
			ShowMessageBox("Please enter a whole number in every field.");
			return;
		}
		SaveFormulaToPlayerPrefs();
		ShowMessageBox("This formula settings have been saved.");
	}

	/// <summary>
	/// Checks every input is numeric, saves to PlayerPrefs, then parses every input; a non-numeric
	/// input shows a message and nothing is saved or loaded.
	/// </summary>
	public void ClickToSaveAndStart()
	{		
		if(!AreAllInputsNumeric())
		{
			ShowMessageBox("Please enter a whole number in every field.");
			return;
		}
		// Saving before the scene load means the admin page shows these same values the next time
		// it initializes.
		SaveFormulaToPlayerPrefs();

		// These parses cannot fail, because AreAllInputsNumeric has just accepted the same texts.
		selectedStartingNumberOfLives = int.Parse(startingNumberOfLivesInput.text);
		selectedMaximumNumberOfLives = int.Parse(maximumNumberOfLivesInput.text);

		Converter<InputField, int> convertInputFieldToInteger = ConvertInputFieldToInteger;
		selectedProgressIncrements = Array.ConvertAll(progressIncrementInputs, convertInputFieldToInteger);
		selectedNumbersToUpgrade = Array.ConvertAll(numberToUpgradeInputs, convertInputFieldToInteger);
		selectedNumbersToDowngrade = Array.ConvertAll(numberToDowngradeInputs, convertInputFieldToInteger);
		selectedUpgradeGainedLives = Array.ConvertAll(upgradeGainedLifeInputs, convertInputFieldToInteger);
		selectedSameQuestionChances = Array.ConvertAll(sameQuestionChanceInputs, convertInputFieldToInteger);

		// The static selected fields are all filled before this call, so the loaded scene can read
		// them.
		SceneTransition.Instance.LoadScene("AdaptiveLearningPrototype_TapHundred");
	}

	private void SaveFormulaToPlayerPrefs()
	{
		FormulaSettings formulaSettings = ConvertCurrentInputsIntoFormulaSettings();

		string formulaSettingsJson = JsonConvert.SerializeObject(formulaSettings);

		PlayerPrefs.SetString(ADAPTIVE_LEARNING_SETTINGS_KEY, formulaSettingsJson);
	}

	/// <summary>
	/// Uses int.TryParse with its default rules: " 12" and "-3" pass, while "", "1.5" and
	/// "99999999999" (beyond int range) fail. It returns false at the first failing field, checking
	/// the two lives fields before the groups.
	/// </summary>
	private bool AreAllInputsNumeric()
	{
		int value;
		if(!int.TryParse(startingNumberOfLivesInput.text, out value) || !int.TryParse(maximumNumberOfLivesInput.text, out value))
		{
			return false;
		}
		// Putting the five groups in one array lets a single nested loop check every field.
		InputField[][] inputGroups = { progressIncrementInputs, numberToUpgradeInputs, numberToDowngradeInputs, upgradeGainedLifeInputs, sameQuestionChanceInputs };
		foreach(InputField[] inputGroup in inputGroups)
		{
			foreach(InputField inputField in inputGroup)
			{
				if(!int.TryParse(inputField.text, out value))
				{
					return false;
				}
			}
		}
		return true;
	}

	public void ClickToResetToDefault()
	{
		confirmationDialogObject.SetActive(true);
		confirmationDialogText.text = "Are you sure to reset all values to default?";
		// Earlier listeners are cleared so only this dialog's confirm action runs.
		confirmationDialogYesButton.onClick.RemoveAllListeners();
		// Pressing Yes therefore deletes the saved key and reloads the defaults.
		confirmationDialogYesButton.onClick.AddListener(new UnityEngine.Events.UnityAction(ConfirmResettingToDefault));
	}

	/// <summary>
	/// With the key gone, Initialize falls back to the serialized defaults and also empties
	/// gameIdInput and the load box.
	/// </summary>
	public void ConfirmResettingToDefault()
	{
		PlayerPrefs.DeleteKey(ADAPTIVE_LEARNING_SETTINGS_KEY);
		Initialize();
		confirmationDialogObject.SetActive(false);
	}
		
	/// <summary>
	/// Writes the current inputs as JSON to &lt;id&gt;.json in the formula folder, replacing any
	/// existing file; the texts are written as typed, with no numeric check here.
	/// </summary>
	public void ClickToSetFormulaToGame()
	{
		if(string.IsNullOrEmpty(gameIdInput.text))
		{
			ShowMessageBox("Please enter the Planet ID to use this formula settings.");
		}
		else
		{
			// The id text becomes both the file name and the id stored in the JSON. Example:
			// entering 12 writes 12.json, which LoadFormulaSettingsJSON("12") looks up by the
			// Resources name 12.
			string settingsFileName = gameIdInput.text;
			string saveAsPath = FORMULA_SETTINGS_FOLDER_PATH + "/" + settingsFileName + ".json";
			System.IO.StreamWriter textWriter = null;
			if(System.IO.File.Exists(saveAsPath)) 
			{
				System.IO.File.Delete(saveAsPath);
			}
			textWriter = System.IO.File.CreateText(saveAsPath);

			FormulaSettings formulaSettings = ConvertCurrentInputsIntoFormulaSettings();

			string formulaSettingsJson = JsonConvert.SerializeObject(formulaSettings);

			// WriteLine adds a newline after the JSON; Close flushes the text to disk.
			textWriter.WriteLine(formulaSettingsJson);
			textWriter.Close();

			ShowMessageBox("This formula settings have been set to Planet \"" + settingsFileName + "\" successfully.");
		}
	}

	public void ClickToSetFormulaAsStandard()
	{
		confirmationDialogObject.SetActive(true);
		confirmationDialogText.text = "Are you sure to set this formula settings as Standard Formula?";
		// Same as the reset dialog; earlier listeners are cleared before adding this one.
		confirmationDialogYesButton.onClick.RemoveAllListeners();
		confirmationDialogYesButton.onClick.AddListener(new UnityEngine.Events.UnityAction(ClickToConfirmSettingFormulaAsStandard));
	}

	/// <summary>
	/// Overwrites StandardFormula.json, the file that id 000 loads and that LoadFormulaSettingsJSON
	/// falls back to; the id inside the JSON is still taken from gameIdInput.
	/// </summary>
	public void ClickToConfirmSettingFormulaAsStandard()
	{
		confirmationDialogObject.SetActive(false);

		string settingsFileName = "StandardFormula";
		string saveAsPath = FORMULA_SETTINGS_FOLDER_PATH + "/" + settingsFileName + ".json";
		System.IO.StreamWriter textWriter = null;
		if(System.IO.File.Exists(saveAsPath)) 
		{
			System.IO.File.Delete(saveAsPath);
		}
		textWriter = System.IO.File.CreateText(saveAsPath);

		FormulaSettings formulaSettings = ConvertCurrentInputsIntoFormulaSettings();

		string formulaSettingsJson = JsonConvert.SerializeObject(formulaSettings);

		textWriter.WriteLine(formulaSettingsJson);
		textWriter.Close();

		ShowMessageBox("This formula settings have been set as Standard Formula successfully.");
	}		

	public void ClickToHideConfirmationDialog()
	{
		confirmationDialogObject.SetActive(false);
	}

	/// <summary>
	/// Each call replaces the box text, so only the latest message shows; it stays visible until
	/// ClickToHideMessageBox runs.
	/// </summary>
	public void ShowMessageBox(string message)
	{
		messageBoxObject.SetActive(true);
		messageBoxText.text = message;
	}

	public void ClickToHideMessageBox()
	{
		messageBoxObject.SetActive(false);
	}

	/// <summary>
	/// Copies input texts without parsing; each array in the result has exactly as many entries as
	/// its input group. All three writers use it: the PlayerPrefs save, the planet file and the
	/// standard file.
	/// </summary>
	public FormulaSettings ConvertCurrentInputsIntoFormulaSettings()
	{
		FormulaSettings formulaSettings = new FormulaSettings();
		formulaSettings.id = gameIdInput.text;
		formulaSettings.startingNumberOfLives = startingNumberOfLivesInput.text;
		formulaSettings.maximumNumberOfLives = maximumNumberOfLivesInput.text;
		formulaSettings.progressIncrements = new string[progressIncrementInputs.Length];
		for(int i = 0; i < progressIncrementInputs.Length; i++)
		{
			formulaSettings.progressIncrements[i] = progressIncrementInputs[i].text;
		}
		formulaSettings.numbersToUpgrade = new string[numberToUpgradeInputs.Length];
		for(int i = 0; i < numberToUpgradeInputs.Length; i++)
		{
			formulaSettings.numbersToUpgrade[i] = numberToUpgradeInputs[i].text;
		}
		formulaSettings.numbersToDowngrade = new string[numberToDowngradeInputs.Length];
		for(int i = 0; i < numberToDowngradeInputs.Length; i++)
		{
			formulaSettings.numbersToDowngrade[i] = numberToDowngradeInputs[i].text;
		}
		formulaSettings.upgradeGainedLives = new string[upgradeGainedLifeInputs.Length];
		for(int i = 0; i < upgradeGainedLifeInputs.Length; i++)
		{
			formulaSettings.upgradeGainedLives[i] = upgradeGainedLifeInputs[i].text;
		}
		formulaSettings.sameQuestionChances = new string[sameQuestionChanceInputs.Length];
		for(int i = 0; i < sameQuestionChanceInputs.Length; i++)
		{
			formulaSettings.sameQuestionChances[i] = sameQuestionChanceInputs[i].text;
		}
		return formulaSettings;
	}

	/// <summary>
	/// Loads a planet's settings through Resources.Load and falls back to StandardFormula when no
	/// asset matches planetID; returns null when neither exists. Values stay strings, so callers
	/// must parse them.
	/// </summary>
	public static FormulaSettings LoadFormulaSettingsJSON(string planetID)
	{
		bool isExistedFormulaSettingForPlanetID = false;
		TextAsset formulaSettingsJSONFile = Resources.Load<TextAsset>(FORMULA_SETTINGS_RESOURCES_FOLDER_PATH + "/" + planetID);
		if(formulaSettingsJSONFile != null)
		{
			isExistedFormulaSettingForPlanetID = true;
		}
		else
		{
			formulaSettingsJSONFile = Resources.Load<TextAsset>(FORMULA_SETTINGS_RESOURCES_FOLDER_PATH + "/" + "StandardFormula");
		}
		if(formulaSettingsJSONFile != null)
		{				
			if(isExistedFormulaSettingForPlanetID)
			{
				Debug.Log("Load the formula settings JSON of planet ID \"" + planetID + "\".");
			}
			else
			{
				Debug.Log("Load the formula settings JSON of Standard Formula.");
			}

			FormulaSettings formulaSettings = JsonConvert.DeserializeObject<FormulaSettings>(formulaSettingsJSONFile.text);
			return formulaSettings;
		}
		else
		{
			Debug.Log("No formula settings JSON found.");
			return null;
		}
	}

	/// <summary>
	/// Every value, numbers included, is typed as string, so the JSON holds quoted numbers; the
	/// property names become the JSON keys when serialized.
	/// </summary>
	public class FormulaSettings
	{
		public string id { get; set; }
		public string startingNumberOfLives { get; set; }
		public string maximumNumberOfLives { get; set; }
		public string[] progressIncrements { get; set; }
		public string[] numbersToUpgrade { get; set; }
		public string[] numbersToDowngrade { get; set; }
		public string[] upgradeGainedLives { get; set; }
		public string[] sameQuestionChances { get; set; }
	}
}
