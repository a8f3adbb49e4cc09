/*
 * Runs a timed true-or-false quiz round in Unity and saves the answers as JSON. Start hides the
 * end panel, loads any earlier save and pauses; startGame plays a countdown and then switches the
 * state to start, after which Update enables the answer buttons, runs the clock and shows the
 * current question. Each button press records the answer, changes the friendly score and animates
 * the feedback. The score difference moves the background and can end the round, as can the clock.
 * saveGame and loadGame write and read a JSON file in the app's persistent data folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using Newtonsoft.Json;

public class GameManagerP00 : MonoBehaviour 
{
    /// <summary>
    /// Update reads this state every frame to decide whether the answer buttons work and whether
    /// the clock runs.
    /// </summary>
    public enum gameState {pause, start, end};
    public gameState currentGameState;
    public GameObject lblQuestion, bgo;
    public GameObject playerAvatar;
    public GameObject playerProgressbar;
    public GameObject lblTimer, lblTimer2;
    public GameObject[] alliedArr, enemyArr;
    public GameObject imgCorrect, imgWrong;
    public GameObject lblScoreFriendly, lblScoreEnemy, lblWin, lblLose;
    public GameObject panelGame, panelEndGame;
    public GameObject btnTrue, btnFalse;

    bool playerAnswer;
    /// <summary>
    /// Seconds left in the round, counted down only while the state is start; the inspector can
    /// override the starting 30.
    /// </summary>
    public double gameTimeCountDown = 30;
    /// <summary>
    /// Seconds since the round began, so each recorded time is the total elapsed time when that
    /// answer was given, not the time taken on that question.
    /// </summary>
    double currentRunningTime;
    /// <summary>
    /// These three lists grow together, one entry per answer, and saveGame copies them into
    /// userData.
    /// </summary>
    List<double> playerTimeArr = new List<double>();
    List<string> playerAnswerStrArr = new List<string>();
    List<bool> playerIsCorrectArr = new List<bool>();
    int userCorrectCount;
    int currentQID = 0;
    float progressBarTargetValue;
    /// <summary>
    /// Only receiveHighestTime writes this value, and it keeps the largest time it has been given.
    /// </summary>
    double highestTime;
    int scoreFriendly = 0, scoreEnemy = 0, scoreDiff;

string[] dummyQuestion = {"1 + 2 = 2 + 1", "3 + 4 = 4 - 3", "5 - 2 = 2 + 5", "6 + 3 = 3 + 6", "2 + 5 = 5 + 2", "1 + 2 = 2 + 1", "3 + 4 = 4 - 3", "5 - 2 = 2 + 5", "6 + 3 = 3 + 6", "2 + 5 = 5 + 2", "1 + 2 = 2 + 1", "3 + 4 = 4 - 3", "5 - 2 = 2 + 5", "6 + 3 = 3 + 6", "2 + 5 = 5 + 2"};
    /// <summary>
    /// Each entry is the expected answer for the question at the same index in dummyQuestion.
    /// </summary>
    bool[] dummyAnswer = {true, false, false, true, true, true, false, false, true, true, true, false, false, true, true};

    MultiplayerUserData userData = new MultiplayerUserData();

    #region STARTING COUNT_DOWN
    public void startGame()
    {
        StartCoroutine(countDownStart());
    }
    void Start ()
    {
        panelEndGame.SetActive(false);
        loadGame();
        currentGameState = gameState.pause;
    }
        
    /// <summary>
    /// Waits 6 seconds, then shows 3, 2, 1 and Start with 0.75 seconds between them, so play begins
    /// 9 seconds after startGame.
    /// </summary>
    IEnumerator countDownStart()
    {
        print ("STARTING");
        yield return new WaitForSeconds(6.00f);
        lblQuestion.GetComponent<UILabel>().text = "3";
        yield return new WaitForSeconds(0.75f);
        lblQuestion.GetComponent<UILabel>().text = "2";
        yield return new WaitForSeconds(0.75f);
        lblQuestion.GetComponent<UILabel>().text = "1";
        yield return new WaitForSeconds(0.75f);
        lblQuestion.GetComponent<UILabel>().text = "Start !!";
        yield return new WaitForSeconds(0.75f);
        currentGameState = gameState.start;
    }
    #endregion

    #region UPDATE
    void Update()
    {
        switch(currentGameState)
        {
            case gameState.pause:
                // The answer buttons stay disabled by turning off their colliders, so they take no
                // presses before the countdown ends.
                btnTrue.GetComponent<BoxCollider2D>().enabled = false;
                btnFalse.GetComponent<BoxCollider2D>().enabled = false;
                break;

            case gameState.start:
                btnTrue.GetComponent<BoxCollider2D>().enabled = true;
                btnFalse.GetComponent<BoxCollider2D>().enabled = true;
                currentRunningTime += Time.deltaTime;
                gameTimeCountDown -= Time.deltaTime;
                // The clock text is rounded to three decimals, for example 12.3456 shows as
                // 12.346.
                lblTimer.GetComponent<UILabel>().text = (Math.Round(gameTimeCountDown ,3)).ToString();

                lblQuestion.GetComponent<UILabel>().text = dummyQuestion[currentQID];

                // Once the time goes below zero it is clamped to 0 and the round ends, and the
                // state then becomes end so this branch runs only once.
                if(gameTimeCountDown < 0)
                {
                    gameTimeCountDown = 0;
                    lblTimer.GetComponent<UILabel>().text = "0";
                    endGame();
                    currentGameState = gameState.end;
                }
                break;

            case gameState.end:
                
                break;
        }
    }
    #endregion

    /// <summary>
    /// Cycles currentQID through 0 to 9 and back to 0, so only the first ten entries of the
    /// question and answer arrays are used.
    /// </summary>
    void next(){
        if(currentQID < 9){
            currentQID += 1;
        }else{
            currentQID = 0;
        }
    }

     public void pressedFalse()
    {
        playerAnswer = false;
        submitAnswer();
    }

    public void pressedTrue()
    {
        playerAnswer = true;
        submitAnswer();
    }

    public void submitAnswer ()
    {
        bool result;
        print("playerAnswer : " + playerAnswer);

        // The answer must be checked before next() changes currentQID, because the index must
        // still point at the question on screen.
        if(playerAnswer == dummyAnswer[currentQID])
        {
            result = true;
            StartCoroutine(animCorrect());
        }
        else
        {
            result = false;
            StartCoroutine(animWrong());
        }
        playerIsCorrectArr.Add(result);
        playerAnswerStrArr.Add(playerAnswer.ToString());
        playerTimeArr.Add(Math.Round(currentRunningTime ,3));
        // Friendly score goes up by one for a correct answer and down by one for a wrong one.
        receiveScore(true, result);
        next();
        StartCoroutine(animPlayer());
    }


    /// <summary>
    /// Shows the tick and hides the cross, grows it from zero size with a spin over 0.2 seconds,
    /// and reverses both tweens after 0.5 seconds.
    /// </summary>
    IEnumerator animCorrect()
    {
        imgWrong.SetActive(false);
        imgCorrect.SetActive(true);
        imgCorrect.transform.localScale = new Vector3(0,0,0);
        UITweener ts =  TweenScale.Begin (imgCorrect, 0.2f, new Vector3(1,1,1));
        UITweener tr =  TweenRotation.Begin (imgCorrect, 0.2f, Quaternion.Euler(new Vector3(0,0,358)));
        yield return new WaitForSeconds(0.50f);
        ts.PlayReverse ();
        tr.PlayReverse ();
    }

    IEnumerator animWrong()
    {
        imgCorrect.SetActive(false);
        imgWrong.SetActive(true);
        imgWrong.transform.localScale = new Vector3(0,0,0);
        UITweener ts =  TweenScale.Begin (imgWrong, 0.2f, new Vector3(1,1,1));
        UITweener tr =  TweenRotation.Begin (imgWrong, 0.2f, Quaternion.Euler(new Vector3(0,0,358)));
        yield return new WaitForSeconds(0.50f);
        ts.PlayReverse ();
        tr.PlayReverse ();
    }

    /// <summary>
    /// Shows the remaining time on a second label that scales up and fades, briefly scales the
    /// avatar up and down again, and then animates the progress bar.
    /// </summary>
    IEnumerator animPlayer()
    {
        playerAvatar.transform.localScale = new Vector3(1,1,1);
        lblTimer2.transform.localScale = new Vector3(1,1,1);
        lblTimer2.GetComponent<UILabel>().alpha = 1;
        lblTimer2.GetComponent<UILabel>().text = (Math.Round(gameTimeCountDown ,3)).ToString();

        TweenScale.Begin (lblTimer2, 0.1f, new Vector3(3f,3f,3));
        TweenAlpha.Begin (lblTimer2, 0.25f, 0.2f, 0);
        TweenScale.Begin (playerAvatar, 0.1f, new Vector3(playerAvatar.transform.localScale.x*1.15f, playerAvatar.transform.localScale.y*1.15f, playerAvatar.transform.localScale.z*1.15f));
        yield return new WaitForSeconds(0.25f);
        TweenScale.Begin (playerAvatar, 0.3f, new Vector3(playerAvatar.transform.localScale.x*0.85f, playerAvatar.transform.localScale.y*0.85f, playerAvatar.transform.localScale.z*0.85f));
        lblTimer2.GetComponent<UILabel>().alpha = 0;

        // Progress is the question index divided by the number of saved answers; for example,
        // index 3 with 10 saved answers gives 0.3.
        progressBarTargetValue = (float)currentQID / (float)userData.answeredStr.Count;
        float myAnimationDuration = 0.75f;        // the time it will take to animate
        float t = 0;                              // a timer
        var tween = playerProgressbar.GetComponent<UISlider>();
       
        while (t < myAnimationDuration)
        {
            // Lerping from the current value with a rising factor eases the bar toward the target
            // over 0.75 seconds.
            tween.value = Mathf.Lerp(tween.value, progressBarTargetValue, t / myAnimationDuration);
            t += Time.deltaTime;
            yield return null;
        }

    }

    public void receiveHighestTime(double time){
        if(time > highestTime){
            highestTime = time;
        }
    }

    /// <summary>
    /// The first flag chooses the friendly or enemy score and the second chooses plus or minus one;
    /// after that the background is moved to match the new difference.
    /// </summary>
    public void receiveScore(bool isFriendly, bool isScored){
        if(isScored){
            if(isFriendly){
                scoreFriendly += 1;
                lblScoreFriendly.GetComponent<UILabel>().text = scoreFriendly.ToString();
                UITweener ts =  TweenScale.Begin (lblScoreEnemy, 0.15f, new Vector3(1.2f,1.2f,1.2f));
                ts.method = UITweener.Method.BounceIn;
            }else{
                scoreEnemy += 1;
                lblScoreEnemy.GetComponent<UILabel>().text = scoreEnemy.ToString();
                UITweener ts =  TweenScale.Begin (lblScoreFriendly, 0.15f, new Vector3(1.2f,1.2f,1.2f));
                ts.method = UITweener.Method.BounceIn;
            }
        }else{
            if(isFriendly){
                scoreFriendly -= 1;
                lblScoreFriendly.GetComponent<UILabel>().text = scoreFriendly.ToString();
                UITweener ts =  TweenScale.Begin (lblScoreEnemy, 0.15f, new Vector3(1.2f,1.2f,1.2f));
                ts.method = UITweener.Method.BounceIn;
            }else{
                scoreEnemy -= 1;
                lblScoreEnemy.GetComponent<UILabel>().text = scoreEnemy.ToString();
                UITweener ts =  TweenScale.Begin (lblScoreFriendly, 0.15f, new Vector3(1.2f,1.2f,1.2f));
                ts.method = UITweener.Method.BounceIn;
            }
        }
        StartCoroutine(animBackGround());
    }

    IEnumerator animBackGround()
    {
        // scoreDiff is computed only here, so endGame uses the value from the last score change,
        // which is 0 if no answer was given.
        scoreDiff = scoreFriendly - scoreEnemy;
        if(Math.Abs(scoreDiff) < 10){
            // Each point of lead moves the background 73 units along x; for example a difference
            // of 3 gives 219 and a difference of -2 gives -146.
            UITweener ts =  TweenPosition.Begin (bgo, 0.3f, new Vector3(scoreDiff * 73, bgo.transform.localPosition.y, bgo.transform.localPosition.z));
            ts.method = UITweener.Method.BounceIn;
        }else{
            // A lead of 10 or more either way ends the round at once.
            endGame();
        }
        yield return new WaitForSeconds(0.15f);
    }

    public void endGame(){
        // A tied score of zero counts as a loss, because only a positive difference shows the win
        // label.
        if(scoreDiff > 0){
            //WIN
            lblWin.SetActive(true);
            lblLose.SetActive(false);
        }else{
            //LOSE
            lblWin.SetActive(false);
            lblLose.SetActive(true);
        }

        panelGame.SetActive(false);
        panelEndGame.SetActive(true);
    }

    /// <summary>
    /// Two players shows one ally and one enemy and three shows two of each; other values change
    /// nothing, and nothing is hidden here.
    /// </summary>
    public void setNumberOfPlayers(int num)
    {
        if(num == 2)
        {
            alliedArr[0].SetActive(true);
            enemyArr[0].SetActive(true);
        }
        else if(num == 3)
        {
            alliedArr[0].SetActive(true);
            alliedArr[1].SetActive(true);
            enemyArr[0].SetActive(true);
            enemyArr[1].SetActive(true);
        }
    }

    #region SAVE GAME
    public void saveGame()
    {
        userData.playerID = "p001";
        userData.time = playerTimeArr;
        userData.answeredStr = playerAnswerStrArr;
        userData.isCorrect = playerIsCorrectArr;

        string serializeToJson =  JsonConvert.SerializeObject(userData);
        print("serializeToJson : " + serializeToJson);
        // The whole file is overwritten each time with the current session's lists.
        File.WriteAllText(Application.persistentDataPath + "/savedData.dat", serializeToJson);
    }
    #endregion

    #region LOADING GAME
    public void loadGame()
    {
        if(File.Exists(Application.persistentDataPath + "/savedData.dat"))
        {
            string retrievedStr = File.ReadAllText(Application.persistentDataPath + "/savedData.dat");
            print("retrievedStr : " + retrievedStr);
            MultiplayerUserData deserializeDemoClass;
            try
            {
                deserializeDemoClass = JsonConvert.DeserializeObject<MultiplayerUserData>(retrievedStr);
            }
            catch (JsonException)
            {
                return;
            }
            userData = deserializeDemoClass;
            print("loadedUserData PlayerID: " + userData.playerID);
            
        }
    }
    #endregion
}
