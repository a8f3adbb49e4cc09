/*
 * Drives the Animator integer "SwitchAnim" from an idle timer and plays a scripted two-line chat
 * prompt that reveals the hint button. Update raises Timer every frame. From IntermissionTimer up
 * to ShowHintCheckpointTimer it writes 1, unless ReturnDefaultState has set returntoDefault; from
 * the checkpoint on it writes 2 every frame. AskQuestion clears both the flag and Timer when it
 * ends. AnnoyPoking and ResetAnimID save and restore the value held before 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P17_GodBehaviorManager_ShapeSage : MonoBehaviour
{
    [HideInInspector]
    public float Timer = 0f;    

    public GameObject HintButton;
    public GameObject ChatBox;
    public string[] Dialog;

    public GameObject gameManagerOBJ;

    public float IntermissionTimer = 120;
    public float ShowHintCheckpointTimer = 240;

    bool returntoDefault = false;

    int LastAnimID;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void ShowHintButton()
    {
        StartCoroutine(AskQuestion());
    }

    /// <summary>
    /// The saved value is not overwritten while the state is already 4, so repeated pokes still
    /// restore the value from before the first poke.
    /// </summary>
    public void AnnoyPoking()
    {
        if (gameObject.GetComponent<Animator>().GetInteger("SwitchAnim") != 4)
            LastAnimID = gameObject.GetComponent<Animator>().GetInteger("SwitchAnim");

        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 4);
        gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
    }

    public void ResetAnimID()
    {
        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", LastAnimID);
    }

    /// <summary>
    /// Needs at least two Dialog keys. The run lasts 2 + 0.4 + 1 + 3 + 0.3 = 6.7 s before
    /// SwitchAnim returns to 0 and Timer restarts at 0.
    /// </summary>
    private IEnumerator AskQuestion()
    {
        string localizedDialog = "text~~";


        ChatBox.SetActive(true);
        UITweener ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.one);
        ts.method = UITweener.Method.EaseOut;

        localizedDialog = I2.Loc.ScriptLocalization.Get(Dialog[0]);
        ChatBox.transform.GetChild(0).GetComponent<UILabel>().text = localizedDialog;
        yield return new WaitForSeconds(2f);

        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.zero);
        ts.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.4f);

        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.one);
        ts.method = UITweener.Method.EaseOut;

        localizedDialog = I2.Loc.ScriptLocalization.Get(Dialog[1]);
        ChatBox.transform.GetChild(0).GetComponent<UILabel>().text = localizedDialog;

        yield return new WaitForSeconds(1f);


        ts = TweenScale.Begin(HintButton, 0.2f, Vector3.one);
        gameManagerOBJ.GetComponent<AudioSource>().PlayOneShot(gameManagerOBJ.GetComponent<AudioSource>().clip);

        yield return new WaitForSeconds(3f);
        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.zero);
        ts.method = UITweener.Method.EaseInOut;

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

        // With the defaults, Timer 130 gives 1 and Timer 250 gives 2, and 2 keeps being written
        // until AskQuestion resets Timer.
        if (Timer >= IntermissionTimer && Timer < ShowHintCheckpointTimer && !returntoDefault)
        {
            gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 1);
        }


        if (Timer >= ShowHintCheckpointTimer)
        {
            gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 2);
        }
    }
}
