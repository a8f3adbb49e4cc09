/*
 * Debug actions without arguments, usable from UI buttons. They wipe PlayerPrefs, log the stored
 * purchase product ID and receipt for a typed game code, clear Unity's download cache and pending
 * error-tracking data, and switch to or from the QuickTool scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuickTool : MonoBehaviour
{
	[SerializeField]
	private InputField	gameCodeInputField;
	[SerializeField]
	private string		exittingSceneName		= string.Empty;

	//--------------------
	// Constant Variables
	//--------------------
	private const string PROFILE_APPLE_TRANSACTION_PRODUCT_ID
												= "ProfileAppleTransactionProductID";
	private const string PROFILE_APPLE_TRANSACTION_RECEIPT
												= "ProfileAppleTransactionReceipt";

	//================================================================================
	// Functions
	//================================================================================

	//--------------------
	// Public Functions
	//--------------------
	public void DoPlayerPrefsDeleteAll()
	{
		// Removes every PlayerPrefs key, not only the purchase keys read below.
		PlayerPrefs.DeleteAll();
		Debug.Log("PlayerPrefs.DeleteAll() is done!");
	}
	public void DoGettingProfileProductIdAndReceipt()
	{
		var gameCode							= gameCodeInputField.text;
		// Each key is the constant, an underscore, then the typed game code. A missing key reads
		// as an empty string.
		var productID							= PlayerPrefs.GetString(PROFILE_APPLE_TRANSACTION_PRODUCT_ID + "_" + gameCode);
		var receipt								= PlayerPrefs.GetString(PROFILE_APPLE_TRANSACTION_RECEIPT + "_" + gameCode);
		Debug.Log("Game Code: " + gameCode + "\nProduct ID: " + productID + "\nReceipt: " + receipt);
	}
	public void DoCleaningCache()
	{
		// CleanCache reports whether clearing succeeded, and that boolean is logged.
		Debug.Log("Caching.CleanCache() = " + Caching.CleanCache());
	}
	public void DoClearingErrorTrackingPendingData()
	{
		WWWProcessorManager.ClearErrorTrackingPendingData();
		Debug.Log("WWWProcessorManager.ClearErrorTrackingPendingData() is done!");
	}
	public void GoToQuickToolScene()
	{
		SceneManager.LoadScene("QuickTool");
	}
	public void ExitScene()
	{
		SceneManager.LoadScene(exittingSceneName);
	}
}
