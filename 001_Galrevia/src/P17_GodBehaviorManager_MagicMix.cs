/*
 * Drives the god character's idle reactions in the same puzzle scene. Update adds frame time to
 * Timer and sets the Animator's SwitchAnim to 1 after IntermissionTimer and to 2 after
 * ShowHintCheckpointTimer; the game manager sets Timer to 0 on each new question and each
 * submission. AskQuestion plays a two-line speech bubble, pops in the hint button and then clears
 * Timer. AnnoyPoking and ResetAnimID switch to poke animation 4 and back.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class P17_GodBehaviorManager_MagicMix : MonoBehaviour
{
    [HideInInspector]
    public float Timer;

    public GameObject HintButton;
    public GameObject ChatBox;
    public string[] Dialog;
    public GameObject gameManagerOBJ;

    private bool returntoDefault;
    private int LastAnimID;

    public float IntermissionTimer = 2 * 60; //--120sec -- 2 mins idle
    public float ShowHintCheckpointTimer = 4 * 60; //--240sec -- 4mins idle // 240

    // Use this for initialization
    void Start()
    {

    }

    public void ShowHintButton()
    {
        StartCoroutine(AskQuestion());
    }

    /// <summary>
    /// The saved ID is not overwritten while animation 4 is already on, so repeated pokes still
    /// return to the animation from before the first poke.
    /// </summary>
    public void AnnoyPoking()
    {
        if (gameObject.GetComponent<Animator>().GetInteger("SwitchAnim") != 4)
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
    /// Shows Dialog[0] for 2 s, hides the bubble, shows Dialog[1], then scales in the hint button
    /// with a sound from gameManagerOBJ and closes the bubble about 3.3 s later. Dialog needs at
    /// least two entries.
    /// </summary>
    IEnumerator AskQuestion()
    {
        string localizedDialog = "text~~";
        ChatBox.SetActive(true);
        UITweener ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.one);
        ts.method = UITweener.Method.EaseIn;

        localizedDialog = ScriptLocalization.Get(Dialog[0]);
        ChatBox.transform.GetChild(0).GetComponent<UILabel>().text = localizedDialog;

        yield return new WaitForSeconds(2f);

        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.zero);
        ts.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.4f);

        ts = TweenScale.Begin(ChatBox, 0.2f, Vector3.one);
        ts.method = UITweener.Method.EaseIn;

        localizedDialog = ScriptLocalization.Get(Dialog[1]);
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
        Timer = 0f;
    }

    /// <summary>
    /// Setting returntoDefault to true keeps Update from setting animation 1 until AskQuestion
    /// clears it; the switch to 2 at ShowHintCheckpointTimer still happens.
    /// </summary>
    public void ReturnDefaultState()
    {
        gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 0);
        returntoDefault = true;
    }

    // Update is called once per frame
    void Update()
    { //PERSONAL SCRIPT
        Timer += Time.deltaTime;

        if (Timer >= IntermissionTimer && Timer < ShowHintCheckpointTimer && returntoDefault == false)
        {
            gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 1);
        }
        if (Timer >= ShowHintCheckpointTimer)//4 Minutes Idle
        {
            gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 2);
        }
    }
}
