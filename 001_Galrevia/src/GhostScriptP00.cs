/*
 * Replays a recorded player's answers as a "ghost". While GameManagerP00 is in the start state, it
 * adds up elapsed time, and when that passes the recorded time for the next answer, it reports
 * that answer's correctness to the manager. Each answer also pulses the ghost's scale and moves
 * its progress slider. jsonStr must hold the recording before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GhostScriptP00 : MonoBehaviour {

	public string jsonStr;
    public GameObject progressBar;

	private MultiplayerUserData userData = new MultiplayerUserData();
    private double currentRunningTime;
    private double currentCompareTime;
	private GameManagerP00 gm;
	private int currentQID;
    private Vector3 oriScale;
	public bool isAllied;
	private float progressBarTargetValue;

	// Use this for initialization
	void Start () {

        oriScale = transform.localScale;
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerP00>();

		// The answered, time and isCorrect lists are read with the same index, so time and
		// isCorrect need at least as many entries as answeredStr.
		userData = JsonConvert.DeserializeObject<MultiplayerUserData>(jsonStr);

	}
	
	void Update () {

		switch(gm.currentGameState)
		{
			case GameManagerP00.gameState.pause:
				break;
			case GameManagerP00.gameState.start:
				
                currentRunningTime += Time.deltaTime;

                    // Replay stops after the last recorded answer; time is not advanced past the
                    // end.
                    if(currentQID < userData.answeredStr.Count)
					{
						if(currentRunningTime > userData.time[currentQID])
						{
							next();
							// StartCoroutine runs animGhost up to its first yield right away, so
							// receiveScore sees the old index. The progress value computed after
							// the 0.1 second wait sees the incremented one.
							currentQID++;
						}
					}                
				break;
			default:
				break;
		}
		
	}

    void next()
    {
        StartCoroutine( animGhost() );
    }

    IEnumerator animGhost()
    {
		gm.receiveScore(isAllied, userData.isCorrect[currentQID]);

        // Resetting to the original scale first stops repeated pulses from compounding.
        transform.localScale = oriScale;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(gameObject.transform.localScale.x * 1.15f, gameObject.transform.localScale.y * 1.15f, gameObject.transform.localScale.z * 1.15f));

        yield return new WaitForSeconds(0.1f);

        // This scales from the already enlarged size, so the end size is about 1.15 × 0.85 ≈ 0.98
        // of the original.
        TweenScale.Begin(gameObject, 0.3f, new Vector3(gameObject.transform.localScale.x * 0.85f, gameObject.transform.localScale.y * 0.85f, gameObject.transform.localScale.z * 0.85f));

        // Worked example: after the third answer (index 2) out of 10, currentQID is 3, giving 3 /
        // 10 = 0.3.
        progressBarTargetValue = (float) currentQID / (float) userData.answeredStr.Count;

        float myAnimationDuration = 0.75f;
        float t = 0;
        var s = progressBar.GetComponent<UISlider>();

        while (t < myAnimationDuration){
            // The blend factor rises from 0 toward 1 over 0.75 seconds, easing the slider toward
            // the target.
            s.value = Mathf.Lerp(s.value, progressBarTargetValue, (t / myAnimationDuration));
            t += Time.deltaTime;
            yield return null;
        }
    }
}
