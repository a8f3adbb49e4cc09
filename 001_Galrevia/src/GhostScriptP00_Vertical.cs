/*
 * Replays a recorded ghost in the vertical mode. The JSON array of answers is replayed by
 * complete_time and loops from the start while the manager stays in the start state. Each answer
 * is scored here with streak bonuses and sent to GameManagerP00_Vertical along with a floating
 * score label and pulse. When the state turns to goingToEnd, the running total is sent once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Newtonsoft.Json;

public class GhostScriptP00_Vertical : MonoBehaviour {

	public string jsonStr;
	public GameObject lightning;
	public bool isAllied;
	public AudioClip s_charge;

    public GameObject lblScorePlayer;
    public string ghostID, ghostLevel, ghostScore;
    public GameObject rankObj;

	private MultiplayerUserData2 userData = new MultiplayerUserData2();

    private double currentRunningTime;
    private double currentCompareTime;
	private GameManagerP00_Vertical gm;
	private int currentQID;
    private Vector3 oriScale;
	private bool isGameEnded;

	private bool _isAllied;
	private int playerTotalScore, playerScore, playerStreak, bonusPoints;
	private bool isCorrect;

	// Use this for initialization
	void Start () {

		oriScale = transform.localScale;
		currentQID = 0;
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerP00_Vertical>();

		// convert json
        print("jsonStr : " + jsonStr);
        // The raw JSON array "[...]" is wrapped as {"ghostData": [...]} so it deserializes into
        // MultiplayerUserData2's ghostData list.
        jsonStr = "{\"ghostData\": " + jsonStr + "}";
        print("jsonStr : " + jsonStr);

        _isAllied = isAllied;
		userData = JsonConvert.DeserializeObject<MultiplayerUserData2>(jsonStr);

	}
	
	void Update () {

		switch(gm.currentGameState)
		{
			case GameManagerP00_Vertical.gameState.pause:
				break;
			case GameManagerP00_Vertical.gameState.start:
				
                currentRunningTime += Time.deltaTime;

                    if(currentQID < userData.ghostData.Count)
					{
						// complete_time is a string parsed with the invariant culture, so a
						// dot decimal separator is read the same under every locale.
						if(currentRunningTime > double.Parse(userData.ghostData[currentQID].complete_time, CultureInfo.InvariantCulture))
						{
							print("currentRunningTime : " + currentRunningTime + "vs " + userData.ghostData[currentQID].complete_time);
                            StartCoroutine( animGhost() );
							currentQID++;
						}
					}
                    else{
						currentQID = 0;
						currentRunningTime = 0;
					}              
				break;

			case GameManagerP00_Vertical.gameState.goingToEnd:
                // This runs every frame in goingToEnd; the isGameEnded guard inside makes the
                // total go out only once.
                sendFinalScore();
				break;

			default:
				break;
		}
		
	}

    void sendFinalScore()
    {
		if(!isGameEnded)
		{
			isGameEnded = true;

			print("isAllied ASD : " + _isAllied);

			gm.collectingScore(playerTotalScore);
		}
    }

    IEnumerator animGhost()
    {
		// The correct field is a string, and only the exact value "1" counts as correct.
		if(userData.ghostData[currentQID].correct == "1")
		{
			isCorrect = true;
			// The bonus comes from the streak before this answer is counted: 0–1 gives none, 2–4
			// gives 200, 5–9 gives 500, 10–19 gives 1000, 20–39 gives 5000, 40–49 gives 12000 and
			// 50 or more gives 20000.
			if(playerStreak > 1 && playerStreak < 5){
				bonusPoints = 200;
			}else if(playerStreak > 4 && playerStreak < 10){
				bonusPoints = 500;
			} else if(playerStreak > 9 && playerStreak < 20){
				bonusPoints = 1000;
			} else if(playerStreak > 19 && playerStreak < 40){ 
				bonusPoints = 5000;
			} else if(playerStreak > 39 && playerStreak < 50){ 
				bonusPoints = 12000;
			} else if(playerStreak > 49){
				bonusPoints = 20000;
			} else {
				bonusPoints = 0;
			}

			// Example: a third correct answer in a row (streak 2) at difficulty 2 scores 1000 × 2
			// + 200 = 2200.
			playerScore = 1000 * userData.ghostData[currentQID].difficulty;
			playerScore += bonusPoints;

			playerStreak++;
		}
		else
		{
			isCorrect = false;
			// In integer math, -1000 × difficulty is computed first and then divided by 4,
			// truncating toward zero; difficulty 3 gives -750, and the streak resets.
			playerScore = -1000 * userData.ghostData[currentQID].difficulty/4; 
			playerStreak = 0;
		}

		// Negative scores lower the total that sendFinalScore reports.
		playerTotalScore += playerScore;

		gm.receiveScore(isAllied, isCorrect, playerScore);

        lblScorePlayer.transform.localScale = Vector3.one;
        lblScorePlayer.GetComponent<UILabel>().alpha = 1;
		lblScorePlayer.GetComponent<UILabel>().text = playerScore.ToString();
        TweenScale.Begin(lblScorePlayer, 0.25f, new Vector3(1.2f, 1.2f, 1.2f));
        TweenAlpha.Begin(lblScorePlayer, 0.25f, lblScorePlayer.GetComponent<UILabel>().alpha, 0.0f);
        UITweener tween;
		// The score label floats up for an allied ghost and down for an opposing one; it is parked
		// at ±55 again at the end.
		if(isAllied)
		{
			tween = TweenPosition.Begin(lblScorePlayer, 0.5f, new Vector3(0, 140f, 0) );
		}
		else
		{
			tween = TweenPosition.Begin(lblScorePlayer, 0.5f, new Vector3(0, -140f, 0) );
		}
		tween.method = UITweener.Method.BounceIn;

        transform.localScale = oriScale;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(gameObject.transform.localScale.x * 1.15f, gameObject.transform.localScale.y * 1.15f, gameObject.transform.localScale.z * 1.15f));

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(gameObject, 0.3f, new Vector3(gameObject.transform.localScale.x * 0.85f, gameObject.transform.localScale.y * 0.85f, gameObject.transform.localScale.z * 0.85f));

        yield return new WaitForSeconds(0.3f);

        // After the pulse, the lightning grows to full size over 0.2 seconds with a charge sound
        // and is then hidden by zero scale.
        GetComponent<AudioSource>().PlayOneShot(s_charge);
        TweenScale.Begin(lightning, 0.2f, new Vector3(1,1,1));

        yield return new WaitForSeconds(0.2f);

		lightning.transform.localScale = Vector3.zero;
        // The label is hidden and put back at its resting offset so the next answer starts its
        // animation from the same place.
        lblScorePlayer.GetComponent<UILabel>().alpha = 0;
        lblScorePlayer.transform.localScale = Vector3.zero;

		if(isAllied)
		{
			lblScorePlayer.transform.localPosition = new Vector3(0, 55f, 0);
		}
        else
        {
			lblScorePlayer.transform.localPosition = new Vector3(0, -55f, 0);
        }
    }
}
