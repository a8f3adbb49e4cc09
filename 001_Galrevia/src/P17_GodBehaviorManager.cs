/*
 * Drives a character's idle-to-hint animation cycle from a timer that keeps adding up, and plays
 * the hint prompt. Update sets the Animator's SwitchAnim integer to 1 once Timer reaches
 * IntermissionTimer, unless ReturnDefaultState has set the default flag, and to 2 from
 * ShowHintCheckpointTimer on. ShowHintButton runs a dialog coroutine that finally resets the
 * animation, the flag and the timer. AnnoyPoking and ResetAnimID work as a pair: the first
 * switches to state 4 and the second restores the state held before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P17_GodBehaviorManager : MonoBehaviour
{
    [HideInInspector]
    public float Timer;
    public GameObject HintButton;

    public GameObject ChatBox;
    public string[] Dialog;
    public GameObject gameManagerOBJ;
    private bool returntoDefault;
    private int LastAnimID;
    public float IntermissionTimer = 120;
    public float ShowHintCheckpointTimer = 240;

    private void Start()
    {
       
    }

    public void ShowHintButton()
    {
        StartCoroutine(AskQuestion());      
    }

    public void AnnoyPoking()
    {
        // The saved ID is not overwritten while already in state 4, so repeated pokes still
        // restore the state from before the first poke.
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

    /// <summary>
    /// Needs at least two Dialog entries, used as localization keys, and a UILabel on ChatBox's
    /// first child. It runs about 6.7 seconds: 2 s on the first line, 0.4 s shrink, 1 s on the
    /// second line, 3 s with the hint button, then 0.3 s to close.
    /// </summary>
    IEnumerator AskQuestion()
    {
        string localizedDialog = "text~~";
        ChatBox.SetActive(true);
        UITweener ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.one);
        ts.method = UITweener.Method.BounceOut;

        localizedDialog = I2.Loc.ScriptLocalization.Get(Dialog[0]);

        ChatBox.transform.GetChild(0).GetComponent<UILabel>().text = localizedDialog;
        yield return new WaitForSeconds(2f);
        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.zero);
        ts.method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(0.4f);
        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.one);
        ts.method = UITweener.Method.BounceOut;
        localizedDialog = I2.Loc.ScriptLocalization.Get(Dialog[1]);

        ChatBox.transform.GetChild(0).GetComponent<UILabel>().text = localizedDialog;
        yield return new WaitForSeconds(1f);
        ts = TweenScale.Begin(HintButton, 0.2f, Vector3.one);
        gameManagerOBJ.GetComponent<AudioSource>().PlayOneShot(gameManagerOBJ.GetComponent<AudioSource>().clip);
        yield return new WaitForSeconds(3f);
        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.zero);
        ts.method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.3f);
        ChatBox.SetActive(false);
        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 0);
        returntoDefault = false;
        // Resetting Timer here stops Update from forcing state 2 again on the next frame.
        Timer = 0;
    }

    public void ReturnDefaultState()
    {
        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 0);
        returntoDefault = true;
    }

    private void Update()
    {
        Timer += Time.deltaTime;

        if(this.Timer >= IntermissionTimer && this.Timer < ShowHintCheckpointTimer && returntoDefault == false)
        {
            gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 1);
        }

        if(this.Timer >= ShowHintCheckpointTimer)
        {
            gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 2);
        }
    }
}
