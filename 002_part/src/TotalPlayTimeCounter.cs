/*
 * Keeps a running total of play time for each logged-in game code, stored in PlayerPrefs under
 * "<gameCode>_TotalPlayTime". A coroutine adds time between StartTimer and StopTimer. The total is
 * saved on stop, on quit and on every scene load, and each scene load also posts it to the server.
 * currentGameCode records whose value was last loaded, and saving happens only while that still
 * matches the logged-in code. This means a player switch cannot write one player's time under
 * another's key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TotalPlayTimeCounter : Singleton<TotalPlayTimeCounter> {
	[SerializeField] private bool showTimerRunningLog; //Uncheck this at project WHENEVER before building to the publishing branch.

	private const String TOTAL_PLAY_TIME_KEY = "TotalPlayTime";
	/// <summary>
	/// Zero is treated as "not loaded yet", which makes save, update and post reload the stored
	/// value first.
	/// </summary>
	private long playTimeInMilliseconds;
	private bool isTimerRunning;
	/// <summary>
	/// Set only when the stored value is read, and it marks which player playTimeInMilliseconds
	/// belongs to.
	/// </summary>
	private String currentGameCode = String.Empty;

    private void Start() {
		SceneManager.sceneLoaded += OnSceneLoaded;
    }

	private void OnApplicationQuit() {
		SavePlayerPlayTimeInMilliseconds();
	}

	public void OnSceneLoaded (Scene scene, LoadSceneMode mode) {
		SavePlayerPlayTimeInMilliseconds ();
		PostTotalPlayTimeToServer ();
	}

	public void StartTimer() {
		if (!isTimerRunning) {
				
			playTimeInMilliseconds = GetCurrentPlayerTotalPlayTime();
			Debug.Log("START Timer at " + playTimeInMilliseconds + " ms");

			isTimerRunning = true;
			// Stopping by name before starting avoids two loops both adding time.
			StopCoroutine ("RunTimer");
			StartCoroutine ("RunTimer");
		}
	}

	private IEnumerator RunTimer() {
		// Stopping the timer ends this loop, and the partial second in progress at that point is
		// not added.
		while(isTimerRunning) {
			float startedTime = Time.time;
			yield return new WaitForSeconds(1);
			// Adds the measured gap instead of a flat 1000 ms; a gap of 1.02 s adds 1020 ms. Both
			// the wait and Time.time use scaled time.
			float timeDistance = Time.time - startedTime;
			playTimeInMilliseconds = playTimeInMilliseconds + Convert.ToInt64( Math.Round(timeDistance * 1000));
			if (showTimerRunningLog)
			{
				Debug.Log("Time Distance = " + timeDistance);
				Debug.Log("Play Time In Milliseconds: " + playTimeInMilliseconds);
			}
		}
	}

	public void StopTimer() {
		if (isTimerRunning) {
			Debug.Log("STOP Timer at " + playTimeInMilliseconds + " ms");
			isTimerRunning = false;
			StopCoroutine ("RunTimer");

			//automatically save when stop timer
			SavePlayerPlayTimeInMilliseconds();
		}
	}

	public void UpdateTimer (long totalPlayTime) {
		if (playTimeInMilliseconds == 0L) {
			playTimeInMilliseconds = GetCurrentPlayerTotalPlayTime ();
		}

		// Only raises the total and never lowers it: with 5000 held and 4000 passed in, it stays
		// 5000.
		if (totalPlayTime > playTimeInMilliseconds) {
			playTimeInMilliseconds = totalPlayTime;
		}
	}

	private void SavePlayerPlayTimeInMilliseconds () {
		if (playTimeInMilliseconds == 0L) {
			playTimeInMilliseconds = GetCurrentPlayerTotalPlayTime ();
		}
		String currentPlayerGameCode = UserProfileManager.GetCurrentLoggedInGameCode ();
		
		// After a login change without a reload, the codes differ and nothing is saved.
		if (currentGameCode == currentPlayerGameCode) {
			String keyToSave = currentPlayerGameCode + "_" + TOTAL_PLAY_TIME_KEY;
			PlayerPrefs.SetString (keyToSave, playTimeInMilliseconds.ToString());
		}
	}

	public long GetPlayTimeInMilliseconds () {
		// While running, this returns the in-memory count; otherwise it returns the stored value,
		// and that read also resets currentGameCode.
		if (isTimerRunning) {
				return playTimeInMilliseconds;
		} else {
			return GetCurrentPlayerTotalPlayTime();
		}
	}

	public bool GetIsTimerRunning () {
		return isTimerRunning;
	}

	private long GetCurrentPlayerTotalPlayTime () {
		String currentPlayerGameCode = UserProfileManager.GetCurrentLoggedInGameCode ();
		String keyToRetrieve = currentPlayerGameCode + "_" + TOTAL_PLAY_TIME_KEY;
		currentGameCode = currentPlayerGameCode;

		if (PlayerPrefs.HasKey (keyToRetrieve)) {
			// Int64.Parse throws if the stored string is not a whole number.
			return Int64.Parse (PlayerPrefs.GetString (keyToRetrieve));
		} else {
			return 0L;
		}
	}

	private void PostTotalPlayTimeToServer() {
		// Reloads if nothing is loaded or the logged-in player has changed since the last read.
		if (playTimeInMilliseconds == 0L || UserProfileManager.GetCurrentLoggedInGameCode() != currentGameCode) {
			playTimeInMilliseconds = GetCurrentPlayerTotalPlayTime();
		}
		Debug.Log ("playTimeInMilliseconds = " + playTimeInMilliseconds);
		if (playTimeInMilliseconds > 0) {
		    // Posts unless the player is in practise mode while offline.
		    if (UserProfileManager.GetCurrentPlayerLoginMode () != UserProfileManager.PlayerLoginMode.PRACTISE_MODE || GameSetting.isOnline ()) {
			
				String totalPlayTimeString = playTimeInMilliseconds.ToString();
				String API_NAME = GameSetting.DOMAIN_NAME_NO_VERSION + "total-play-time";
				Dictionary<string, string> httpHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode (WWWProcessor.RequestMethodType.POST);		
				
				Dictionary<String, String>	formFields = new Dictionary<string, string> ();
				formFields.Add ("total_play_time", totalPlayTimeString);

				// No callback is passed, so the response is not handled here.
				WWWProcessorManager.CallAPI (API_NAME, formFields, httpHeaders, null, 60f);
	  		}
		}

    }
}
