/*
 * Stores the chosen practice difficulty in static fields, which outlive the scene reload that each
 * selection triggers, so the reloaded scene can read them. SelectDifficulty1 to 5 set the enum, a
 * query fragment and a digit string, then reload the scene. SelectDifficultyNone clears these
 * fields without reloading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DifficultySelectorScript : MonoBehaviour {
	
	public enum DifficultySelection
	{
		/// <summary>
		/// Numbering starts at 0, so DIFFICULTY_FIVE is 4 and DIFFICULTY_NONE is 5.
		/// </summary>
		DIFFICULTY_ONE = 0,
		DIFFICULTY_TWO,
		DIFFICULTY_THREE,
		DIFFICULTY_FOUR,
		DIFFICULTY_FIVE,
		DIFFICULTY_NONE
	}
	
	public static DifficultySelection difficultySelected = DifficultySelection.DIFFICULTY_NONE;
	
	public static bool isPracticeMode = false;
	
	/// <summary>
	/// Query string fragment such as "?difficulty=3"; it is empty when no difficulty is selected.
	/// </summary>
	public static string selectedDifficultiesURL = string.Empty;

	public static string selectedDifficultyString = string.Empty;

	public static int currentDifficulty = 0;

	public static bool isDebug = false;
	
	public void SelectDifficulty1()
	{
		DifficultySelectorScript.difficultySelected = DifficultySelection.DIFFICULTY_ONE;
		selectedDifficultiesURL = "?difficulty=1";
		selectedDifficultyString = "1";
		
		this.SetIsPracticeMode();
	}
	
	public void SelectDifficulty2()
	{
		DifficultySelectorScript.difficultySelected = DifficultySelection.DIFFICULTY_TWO;
		selectedDifficultiesURL = "?difficulty=2";
		selectedDifficultyString = "2";

		this.SetIsPracticeMode();
	}
	
	public void SelectDifficulty3()
	{
		DifficultySelectorScript.difficultySelected = DifficultySelection.DIFFICULTY_THREE;
		selectedDifficultiesURL = "?difficulty=3";
		selectedDifficultyString = "3";

		this.SetIsPracticeMode();
	}
	
	public void SelectDifficulty4()
	{
		DifficultySelectorScript.difficultySelected = DifficultySelection.DIFFICULTY_FOUR;
		selectedDifficultiesURL = "?difficulty=4";
		selectedDifficultyString = "4";

		this.SetIsPracticeMode();
	}
	
	public void SelectDifficulty5()
	{
		DifficultySelectorScript.difficultySelected = DifficultySelection.DIFFICULTY_FIVE;
		selectedDifficultiesURL = "?difficulty=5";
		selectedDifficultyString = "5";

		this.SetIsPracticeMode();
	}
	
	public void SelectDifficultyNone()
	{
		DifficultySelectorScript.difficultySelected = DifficultySelection.DIFFICULTY_NONE;
		selectedDifficultiesURL = string.Empty;
		selectedDifficultyString = string.Empty;

		DifficultySelectorScript.isPracticeMode = false;
	}
	
	private void SetIsPracticeMode()
	{
		DifficultySelectorScript.isPracticeMode = true;

		// Resets timeScale to 1 so the reloaded scene runs at normal speed even if the time scale
		// was changed before.
		Time.timeScale = 1f;
		
		// Reloading by build index restarts the current scene rather than switching to another
		// one.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}
	
	public void ClickToClose()
	{
		// Destroys the whole selector object, not just this component.
		Object.Destroy(this.gameObject);
	}
}
