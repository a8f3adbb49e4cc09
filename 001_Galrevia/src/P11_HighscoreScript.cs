/*
 * Keeps a ten-slot high-score table in PlayerPrefs under numbered PlayerName and PlayerScore keys
 * and shows the top three names and scores on start. Seven AddCounter calls wipe the table and
 * reload the scene. Missing score keys read as 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class P11_HighscoreScript : MonoBehaviour
{
	public P11_Event_GameManagerScript gameManager;
	public List<int> highScoreList;
	public List<string> nameRank;
	public List<int> scoreRank;
	public int[] scoreArr;
	public string scoreEntry, nameEntry;
	public int currScore, highScore, resultScore;
	public GameObject nameField, btnSubmit;
	public int resetCounter;

	private int oldScore;
	private string oldName;
	private int newScore;
	private string newName;


	public UILabel lblName1, lblName2, lblName3, lblScore1, lblScore2, lblScore3, lblName;

	// Use this for initialization
	void Start ()
	{
		resetCounter = 0;
		ShowRank (); 
	
	}

	//clears entries
	public void AddCounter()
	{
		// The seventh call clears the table and reloads the current scene by build index.
		resetCounter++;

		if (resetCounter == 7)
		{

			ClearEntries();
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
			resetCounter = 0;
		}
	}

	public void ClearEntries()
	{
		for (int i = 0; i < 99; i++)
		{
			PlayerPrefs.DeleteKey("PlayerName" + i);
			PlayerPrefs.DeleteKey("PlayerScore" + i);
			PlayerPrefs.DeleteKey ("EntriesNum");
		}
	}
	public void EnableButton()
	{
		btnSubmit.SetActive (true);
	}
	//check how many entries
	int CheckEntries()
	{
		int entries;
		entries = PlayerPrefs.GetInt ("EntriesNum");
		return entries;
	}

	//inputs high name and score
	public void SetHighScore(string name, int score)
	{
		// Both arguments are replaced by the name label text and the game manager's playerScore
		// before use.
		name = lblName.text;
		score = gameManager.playerScore;
		newName = name;
		newScore = score;
			// Carries the new entry down the table, swapping it with each lower score. Example:
			// with 50, 30, 10, 0 stored and a new 40, slot 1 takes 40 and carries 30, slot 2 takes
			// 30 and carries 10, and slot 3 takes 10. The tenth entry falls off.
			for (int i = 0; i < 10; i++)
			{
				if (PlayerPrefs.GetInt ("PlayerScore" + i) < newScore)
				{
					oldScore = PlayerPrefs.GetInt ("PlayerScore" + i);
					oldName = PlayerPrefs.GetString ("PlayerName" + i);
					PlayerPrefs.SetInt ("PlayerScore" + i, newScore);
					PlayerPrefs.SetString ("PlayerName" + i, newName);
					newScore = oldScore;
					newName = oldName;
				}
			}
	}

	//calculate ranking
	void ShowRank()
	{
		//auto sorted top 10
		for (int j = 0; j < 10; j++)
		{
			// The lists are appended to, not cleared, so indexes 0 to 2 hold these reads only if
			// the lists start empty.
			highScoreList.Add (PlayerPrefs.GetInt ("PlayerScore" + j.ToString()));
		}
		for (int k = 0; k < 10;k++)
		{
			nameRank.Add (PlayerPrefs.GetString ("PlayerName" + k));
		}

		lblScore1.text = highScoreList [0].ToString();
		lblScore2.text = highScoreList [1].ToString();
		lblScore3.text = highScoreList [2].ToString();

		lblName1.text = nameRank [0];
		lblName2.text = nameRank [1];
		lblName3.text = nameRank [2];
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
