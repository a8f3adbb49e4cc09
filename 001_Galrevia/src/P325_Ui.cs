/*
 * Controls a mean, median and mode screen. PrepareUI fills three drag tiles with the question's
 * values, shuffles the data into slots with staggered fades, and slides the tray in. A drop is
 * sent on through onSelectedAnswer and locks all tiles. Sphinx events then return the dropped tile
 * or reveal which tile was correct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using NM.Extensions;

public class P325_Ui : MonoBehaviour
{
    [System.Serializable]
    public class P325_SelectAnswerEvent : UnityEvent<int>
    { }
    
    [SerializeField]
    private P325_DataSlot dataSlotPrefab;

    [SerializeField]
    public UILabel questionLabel;
    private TweenAlpha questionAlphaTween;
    private TweenScale questionScaleTween;

    [SerializeField]
    private UILabel answerLabel;

    [SerializeField]
    private GameObject pickUpOverlay;
    private TweenScale answerScaleTween;

    [SerializeField]
    private List<P325_DragDropAnswer> answerButtons;

    [SerializeField]
    private List<P325_DataSlot> dataSlots;

    /// <summary>
    /// Event delegate triggered when the user submitted answer.
    /// </summary>
    [SerializeField]
    P325_SelectAnswerEvent _onSelectedAnswer = new P325_SelectAnswerEvent();
    
    /// <summary>
    /// Event delegate triggered when the user submitted answer.
    /// </summary>
    public P325_SelectAnswerEvent onSelectedAnswer
    {
        get { return _onSelectedAnswer; }
        set { _onSelectedAnswer = value; }
    }

    [Header("Sphinx")]
    [SerializeField]
    private P325_Sphinx sphinx;

    [Header("Tray")]
    [SerializeField]
    private TweenPosition tray;

    [Header("Sfx")]
    public AudioClip pickUpAnswer;
    public AudioClip dropAnswer;
    public AudioClip trayIn;

    private enum SphinxState
    {
        Intro,
        Munching,
        FinishMunching,
        SpitGem,
        SpitBackCharge,
        SpitBackRelease
    }

    /// <summary>
    /// lastSelectedAnswer is set on each drop and used by OnSpitOut to pick the tile to return.
    /// correctId is parsed from the question in PrepareUI.
    /// </summary>
    int lastSelectedAnswer = -1;
    int correctId = -1;

    private void Awake()
    {
        Debug.Log("Initializing Game UI: P325");

        // Each tile's list index becomes its answer id, so the list order defines which index
        // means which statistic.
        for (int i = 0; i < answerButtons.Count; i++)
        {
            answerButtons[i].SetAnswerId(i);
            answerButtons[i].onDropAnswer.AddListener(OnSubmitAnswer);
            answerButtons[i].onPickedUp.AddListener(OnPickedUp);
            answerButtons[i].onReleased.AddListener(OnReleased);
        }

        sphinx.onSpit.AddListener(OnSpitOut);
        sphinx.onBurp.AddListener(OnBurped);

        sphinx.onStartLoopGoodSpit.AddListener(ShowAnswerInMouth);

        questionAlphaTween = questionLabel.GetComponent<TweenAlpha>();
        questionScaleTween = questionLabel.GetComponent<TweenScale>();

        answerScaleTween = answerLabel.GetComponent<TweenScale>();

        pickUpOverlay.SetActive(false);
    }

    /// <summary>
    /// A correct answer waits 4 s. A wrong one waits 3 s, plays the correct-answer animation, then
    /// waits 2 s more, 5 s in all.
    /// </summary>
    public IEnumerator PlaySubmitAnimation(bool isCorrect)
    {
        sphinx.PlayMunch(isCorrect);

        if (isCorrect)
        {
            yield return new WaitForSeconds(4f);
        }
        else
        {
            yield return new WaitForSeconds(3f);
            sphinx.PlayDrunk();
            yield return new WaitForSeconds(2f);
        }
    }

    public void SetToDefaultState()
    {
        questionLabel.gameObject.SetActive(true);
        tray.ResetToBeginning();
    }

    public IEnumerator PrepareUI(GameManager_P325_AL.ResponseQuestion_P325 question)
    {
        for (int j = 0; j < answerButtons.Count; j++)
        {
            answerButtons[j].interactable = true;
            // Tile 0 gets the mean, tile 1 the median, and every later tile the mode.
            answerButtons[j].SetAnswerValue(j==0 ? question.mean : (j==1 ? question.median : question.mode));
            answerButtons[j].ResetItem();
        }

        answerLabel.gameObject.SetActive(false);
        // An answer of "0" shows MEAN, "1" shows MEDIAN, and anything else shows MODE. The
        // int.Parse on the next line throws for non-integer answers.
        answerLabel.text = GameSetting.GetLocalizedString(question.answer == "0" ? "MEAN" : (question.answer == "1" ? "MEDIAN" : "MODE"));
        correctId = int.Parse(question.answer);

        questionAlphaTween.ResetToBeginning();
        questionAlphaTween.PlayForward();

        sphinx.PlayIntro();

        tray.ResetToBeginning();
        questionLabel.text = question.question.ToString();

        // Both lists are shuffled so values land in random slots. dataSlots must have at least as
        // many entries as quest_data.
        question.quest_data.Shuffle();
        dataSlots.Shuffle();

        int i = 0;
        for (; i < question.quest_data.Count; i++)
        {
            dataSlots[i].gameObject.SetActive(true);
            dataSlots[i].SetData(question.quest_data[i]);

            TweenAlpha dt = dataSlots[i].GetComponent<TweenAlpha>();

            dt.ResetToBeginning();
            // Four data items fade in at 1.066, 1.166, 1.266 and 1.366 s, and the tray delay
            // becomes 1.4 + 0.4 = 1.8 s.
            dt.delay = 1.066f + 0.1f * i;
            dt.PlayForward();
        }

        float delay = 1.4f + 0.1f * i;

        tray.delay = delay;
        tray.PlayForward();

        // The loop continues from the same i, so only slots left unused are hidden.
        for (; i < dataSlots.Count; i++)
        {
            dataSlots[i].gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(delay);

        SoundManager_ZapZapMath.Instance.PlaySoundEffect(trayIn, 1f);
    }

    private void ShowAnswerInMouth()
    {
        answerLabel.gameObject.SetActive(true);
        questionScaleTween.ResetToBeginning();
        questionScaleTween.PlayForward();
        answerScaleTween.ResetToBeginning();
        answerScaleTween.PlayForward();

        // j counts only visible tiles, so reveal delays have no gaps, e.g. 0.5, 0.667 and 0.834 s.
        for (int i = 0, j = 0; i < answerButtons.Count; i++)
        {
            if (!answerButtons[i].gameObject.activeInHierarchy)
                continue;
            answerButtons[i].RevealAnswer(i == correctId, 0.5f + (j * 0.167f));
            j++;
        }
    }

    private void OnSubmitAnswer(int i)
    {
        lastSelectedAnswer = i;
        onSelectedAnswer.Invoke(i);

        // Locks every tile after a drop, until PrepareUI makes them interactable again.
        for (i = 0; i < answerButtons.Count; i++)
        {
            answerButtons[i].interactable = false;
        }
    }

    private void OnPickedUp(Transform item)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(pickUpAnswer, 1f);
        sphinx.TrackItem(item);
        pickUpOverlay.SetActive(true);
    }

    private void OnReleased()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(dropAnswer, 1f);
        sphinx.StopTracking();
        pickUpOverlay.SetActive(false);
    }

    private void OnSpitOut()
    {
        answerButtons[lastSelectedAnswer].ReturnToTray();
    }

    private void OnBurped()
    {
        for (int i = 0; i < answerButtons.Count; i++)
        {
            // Every tile is staggered by its index (0, 0.167, 0.334 s), hidden ones included.
            answerButtons[i].RevealAnswer(i == correctId, (i*0.167f));
        }
    }
}
