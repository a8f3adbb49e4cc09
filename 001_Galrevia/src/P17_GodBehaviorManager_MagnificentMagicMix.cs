/*
 * Drives a character through Animator states via the SwitchAnim integer and runs a timed dialog
 * that reveals a hint button. Update advances Timer and moves to state 1 after IntermissionTimer
 * seconds, then to state 2 after ShowHintCheckpointTimer. ShowHintButton runs AskQuestion, which
 * shows two localized lines, scales in HintButton, then sets state 0 and zeroes Timer to restart
 * the cycle. AnnoyPoking plays state 4 and plays this object's clip, and ResetAnimID restores the
 * state that was active before.
 */
using System.Collections;
using UnityEngine;

public class P17_GodBehaviorManager_MagnificentMagicMix : MonoBehaviour
{
    [HideInInspector] public float Timer;
    public float IntermissionTimer = 120;
    public float ShowHintCheckpointTimer = 240;

    public GameObject HintButton;
    public GameObject ChatBox;
    public string[] Dialog;

    public GameObject gameManagerOBJ;

    /// <summary>
    /// ReturnDefaultState sets this to hold off state 1 until AskQuestion clears it, but it does
    /// not block state 2.
    /// </summary>
    bool returntoDefault;
    int LastAnimID;
    // Use this for initialization
    void Start()
    {

    }

    public void ShowHintButton()
    {
        StartCoroutine(AskQuestion());
    }

    public void AnnoyPoking()
    {
        // The save is skipped while already in state 4, so repeated pokes can't overwrite
        // LastAnimID with 4, which would leave ResetAnimID stuck in the poke state.
        if(gameObject.GetComponent<Animator>().GetInteger("SwitchAnim") != 4)
        {
           LastAnimID = gameObject.GetComponent<Animator>().GetInteger("SwitchAnim");
        }
        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 4);
        gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
    }

    public void ResetAnimID()
    {
        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", LastAnimID);
    }

    IEnumerator AskQuestion()
    {
        string localizedDialog = "text~~";
        ChatBox.SetActive(true);
        //Tweening
        UITweener ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.one);
        ts.method = UITweener.Method.EaseIn;

        // Dialog needs at least two keys, and ChatBox's first child must carry a UILabel.
        localizedDialog = I2.Loc.ScriptLocalization.Get(Dialog[0]);
        ChatBox.transform.GetChild(0).GetComponent<UILabel>().text = localizedDialog;
        // The whole sequence takes 2 + 0.4 + 1 + 3 + 0.3 = 6.7 seconds. Update keeps running
        // meanwhile, so once past the checkpoint it keeps forcing state 2 until Timer is zeroed at
        // the end.
        yield return new WaitForSeconds(2f);

        //Dissapear
        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.zero);
        ts.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.4f);

        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.one);
        ts.method = UITweener.Method.EaseIn;
        localizedDialog = I2.Loc.ScriptLocalization.Get(Dialog[1]);
        ChatBox.transform.GetChild(0).GetComponent<UILabel>().text = localizedDialog;

        yield return new WaitForSeconds(1f);
        ts = TweenScale.Begin(HintButton, 0.2f, Vector3.one);
        gameManagerOBJ.GetComponent<AudioSource>().PlayOneShot(gameManagerOBJ.GetComponent<AudioSource>().clip);

        yield return new WaitForSeconds(3f);
        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.zero);
        ts.method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(0.3f);
        ChatBox.SetActive(false);

        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 0);
        returntoDefault = false;
        Timer = 0;
    }

    public void ReturnDefaultState()
    {
        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 0);
        returntoDefault = true;
    }

    // Update is called once per frame
    void Update()
    {
        Timer += Time.deltaTime;
        // With the defaults, Timer at 150 gives state 1 unless returntoDefault is set; from 240
        // on, the second check sets state 2 every frame.
        if (Timer >= IntermissionTimer && Timer < ShowHintCheckpointTimer && returntoDefault == false)
        {
            gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 1);
        }

        if (Timer >= ShowHintCheckpointTimer)
        {
            gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 2);
        }
    }


}
