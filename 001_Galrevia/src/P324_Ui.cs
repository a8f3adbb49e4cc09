/*
 * Builds and runs the word-ordering screen. Initialize creates six hidden tile slots in a grid and
 * wires the submit button and stage events; it must run before the other methods, which use the
 * cached collider and slots. PrepareUI fills in a localized question, deals the shuffled answer
 * letters into the first slots and keeps input off. The stage's events then fade the tiles in and
 * enable input. Submit reads the letters in grid order and raises onSelectedAnswer with them.
 */
using System.Collections;
using System.Collections.Generic;
using NM.Extensions;
using UnityEngine;
using UnityEngine.Events;

public class P324_Ui : MonoBehaviour
{
    [SerializeField] P324_StageAnimator stage;
    [SerializeField] P324_TileDragDrop tilePrefab;
    [SerializeField] UILabel questionLabel;
    [SerializeField] UIButton submitButton;
    private Collider submitButtonCollider;
    [SerializeField] UIGrid grid;

    [Header("SFX")]
    [SerializeField] AudioClip pickUpAudio;
    [SerializeField] AudioClip dropAudio;
    [SerializeField] AudioClip submitAudio;

    private List<P324_TileDragDrop> tileSlots;

    [System.Serializable]
    public class P324_SelectAnswerEvent : UnityEvent<string>
    {

    }

    [SerializeField]
    private P324_SelectAnswerEvent _onSelectedAnswer = new P324_SelectAnswerEvent();
    public P324_SelectAnswerEvent onSelectedAnswer
    {
        get
        {
            return _onSelectedAnswer;
        }
        set
        {
            _onSelectedAnswer = value;
        }
    }

    public void Initialize()
    {
        submitButtonCollider = submitButton.GetComponent<Collider>();
        Debug.Log("Initializing Game UI: P324");

        // EventDelegate finds the handler by its method name, so this string must match
        // OnSubmitButtonClick.
        EventDelegate eventD = new EventDelegate(this, "OnSubmitButtonClick");
        EventDelegate.Set(submitButton.onClick, eventD);

        stage.onIntroReachGameplayFadeIn.AddListener(PostIntro);
        stage.onGameReadyToPlay.AddListener(delegate
        {
            submitButtonCollider.enabled = true;
            SetTileInteractable(true);
        });

        tileSlots = new List<P324_TileDragDrop>();
        // Answers can have at most six letters, since PrepareUI uses one slot per letter.
        for (int i = 0; i < 6; i++)
        {
            P324_TileDragDrop newTile = Instantiate(tilePrefab);
            newTile.onPickedUp.AddListener(OnPickedUp);
            newTile.onDropped.AddListener(OnDropped);
            newTile.SetData(' ');
            newTile.gameObject.SetActive(false);
            newTile.transform.SetParent(grid.transform, false);
            tileSlots.Add(newTile);
        }
    }

    public void SetToDefaultState()
    {
        submitButtonCollider.enabled = false;
        SetTileInteractable(false);
    }

    public IEnumerator PrepareUI(GameManager_P324_AL.ResponseQuestion_P324 question)
    {
        stage.PlayIntro();
        SetToDefaultState();
        string outSt = string.Empty;
        for (int x = 0; x < question.vars.Count; x++)
        {
            outSt += question.vars[x] + " ";
        }
        Debug.Log(outSt);
        // The key is "324_" plus the question text, and vars fill its placeholders, e.g. vars
        // ["3","4"] fill {0} and {1}.
        questionLabel.text = string.Format(GameSetting.GetLocalizedString($"324_{question.question}"), question.vars.ToArray());
        // Turns off smooth animation so Reposition snaps the tiles into place at once.
        grid.animateSmoothly = false;

        // Letters are dealt shuffled, e.g. answer "CAT" might put "TCA" into slots 0 to 2 while
        // slots 3 to 5 are hidden.
        string ans = question.answer.Shuffle();
        for (int i = 0; i < question.answer.Length; i++)
        {
            tileSlots[i].gameObject.SetActive(true);
            tileSlots[i].SetData(ans[i]);
        }
        for (int i = question.answer.Length; i < tileSlots.Count; i++)
        {
            tileSlots[i].gameObject.SetActive(false);
        }
        grid.Reposition();

        // A fixed wait that the caller yields on before the question counts as ready.
        yield return new WaitForSeconds(3.67f);
    }

    public IEnumerator ShowResult(bool isCorrect)
    {
        // Input stays off after a result until the stage raises onGameReadyToPlay again.
        SetTileInteractable(false);

        stage.PlaySubmit(isCorrect);

        yield return new WaitForSeconds(6.0f);
    }

    private void PostIntro()
    {
        for (int i = 0; i < tileSlots.Count; i++)
        {
            if (tileSlots[i].isActiveAndEnabled)
            {
                tileSlots[i].PlayFadeIn();
            }
        }
    }

    private void SetTileInteractable(bool enable)
    {
        foreach (var tile in tileSlots)
        {
            tile.interactable = enable;
        }
    }

    private void OnSubmitButtonClick()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(submitAudio, 1.0f);

        // Reads letters in grid child order, so the order the player arranged is the answer, e.g.
        // tiles C, A, T give "CAT".
        List<Transform> childList = grid.GetChildList();
        string userAns = string.Empty;
        foreach (var child in childList)
        {
            userAns += child.GetComponent<P324_TileDragDrop>().tileCharacter;
        }
        Debug.Log(userAns);
        onSelectedAnswer.Invoke(userAns);
        // The button stays disabled until the stage's ready event enables it, which blocks a
        // second submit.
        submitButtonCollider.enabled = false;
    }

    private void OnPickedUp()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(pickUpAudio, 0.5f);
    }

    private void OnDropped()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(dropAudio, 1.0f);
    }
}
