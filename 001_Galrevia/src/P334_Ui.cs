/*
 * Connects input and results to the game board: the controller's down, left and right flings call
 * TryLand and TryMoveHorizontal, and the board's end event becomes a true or false answer on
 * onSelectedAnswer. PrepareUI plays the intro trigger, loads the question into the board and waits
 * 3 s. ShowResult plays Correct or Wrong and waits 3 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using TMPro;

public class P334_Ui : MonoBehaviour
{
    [SerializeField]
    public P334_GameBoard gameBoard;

    [SerializeField]
    private P334_Controller controller;

    private Animator anim;

    [System.Serializable]
    public class P334_SelectAnswerEvent : UnityEvent<bool> { }

    [Header("Callback")]
    [SerializeField]
    private P334_SelectAnswerEvent _onSelectedAnswer = new P334_SelectAnswerEvent();
    /// <summary>
    /// Setting this replaces the event, dropping any listeners added to the previous one.
    /// </summary>
    public P334_SelectAnswerEvent onSelectedAnswer { get => _onSelectedAnswer; set => _onSelectedAnswer = value; }

    private void Awake()
    {
        // Listeners are added here, so gameBoard and controller must already be assigned when this
        // object wakes.
        gameBoard.onGameEnded.AddListener(OnGameEnded);

        anim = GetComponent<Animator>();

        controller.onFlingDown.AddListener(OnFlingDown);
        controller.onFlingLeft.AddListener(OnFlingLeft);
        controller.onFlingRight.AddListener(OnFlingRight);
    }

    /// <summary>
    /// Game's Internal Animation (not Adaptive Learning animation)
    /// </summary>
    public IEnumerator PrepareUI(GameManager_P334_AL.ResponseQuestion_P334 question)
    {
        Debug.Log("GOT QUESTION ID: " + question.id);
        anim.SetTrigger("Intro");

        gameBoard.SetGameData(question);

        yield return new WaitForSeconds(3f);
    }

    /// <summary>
    /// Show Result Animation
    /// </summary>
    public IEnumerator ShowResult(bool isCorrect)
    {
        anim.SetTrigger(isCorrect ? "Correct" : "Wrong");

        yield return new WaitForSeconds(3f);
    }

    private void ShowInitialBlocks()
    {
        gameBoard.ShowInitialBlocks();
    }

    private void StartGame()
    {
        gameBoard.StartGame();
    }

    private void OnFlingDown()
    {
        gameBoard.TryLand();
    }

    private void OnFlingLeft()
    {
        gameBoard.TryMoveHorizontal(-1);
    }

    private void OnFlingRight()
    {
        gameBoard.TryMoveHorizontal(1);
    }

    /// <summary>
    /// Only a NoBlocks end is graded by column values; reaching the top reports false without
    /// calling CheckAnswers, so no block is flagged wrong.
    /// </summary>
    private void OnGameEnded(P334_GameBoard.GameEndReason reason)
    {
        switch(reason)
        {
            case P334_GameBoard.GameEndReason.NoBlocks:
                bool result = gameBoard.CheckAnswers();
                _onSelectedAnswer.Invoke(result);

                break;
            case P334_GameBoard.GameEndReason.ReachTop:
                _onSelectedAnswer.Invoke(false);
                break;
        }
    }

    private void PlaySound(AudioClip clip)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip, 1);
    }
}
