/*
 * Controls a multiplayer mole option: text setup, tweened appear and disappear, and answer
 * feedback, with clicks passed to WhackAMoleGameManager. Correct feedback fades in an eye sprite.
 * Wrong feedback pops an explosion, swaps in the wrong mole and puffs smoke. The component also
 * moves its own GameObject as an electric ball, fading it in, moving it from a stored initial
 * position to a target, and fading it out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OptionScript_Multiplayer : MonoBehaviour
{
    /// <summary>
    /// Start is empty, so this must be assigned from outside before any option is clicked.
    /// </summary>
    public WhackAMoleGameManager gameManager;

    public int numofcorrect;

    [Header("Option object")]
    public GameObject mainOptionParent;
    public GameObject idleMoleObject;
    public GameObject correctEyeSpriteObject;
    public GameObject wrongMoleObject;
    public ParticleSystem hitParticle;
    public GameObject explosionParent;
    public ParticleSystem smokeParticle;
    public GameObject leftAntennaPoint;
    public GameObject rightAntennaPoint;
    public Vector3 questionPosition;
    public UILabel optionValue1LineLabelClass;
    public string optionValue;
    public int optionIndex;
        
    [Header("Electric ball object")]
    public Vector3 initialPosition;
    public Vector3 targetPosition;

    void Start()
    {
    }

    public void OnClickOption()
    {
        hitParticle.Play();
        gameManager.OnClickOption(optionValue, optionIndex);
    }

    public void SetUpOption(string in_optionValue, Vector3 in_position)
    {
        idleMoleObject.SetActive(true);
        // The eye is hidden with alpha rather than deactivated, so RunCorrectFeedback can fade it
        // in.
        correctEyeSpriteObject.GetComponent<UI2DSprite>().alpha = 0;
        wrongMoleObject.SetActive(false);

        optionValue1LineLabelClass.gameObject.SetActive(true);
        optionValue = in_optionValue;
        optionValue1LineLabelClass.text = in_optionValue;
        OnOffAnswerTColor(false);

        // The explosion is active at scale zero, ready for RunWrongFeedback to scale it up.
        explosionParent.transform.localScale = Vector3.zero;
        explosionParent.SetActive(true);

        mainOptionParent.transform.localPosition = in_position;
        mainOptionParent.transform.localScale = Vector3.zero;
    }

    public void PutOptionInScreen()
    {
        TweenScale.Begin(mainOptionParent, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
        OnOffCollider(true);
    }

    public void PutOptionOutScreen()
    {
        TweenScale.Begin(mainOptionParent, 0.5f, Vector3.zero).method = UITweener.Method.BounceOut;
    }

    public void FeedbackOption(bool in_isCorrect)
    {
        if (in_isCorrect)
        {
           // Feedback runs as coroutines on this component, so the call returns at once.
           StartCoroutine(RunCorrectFeedback());
        }
        else
        {
            StartCoroutine(RunWrongFeedback());
        }
    }

    public void OnOffCollider(bool in_isOn)
    {
        mainOptionParent.GetComponent<BoxCollider2D>().enabled = in_isOn;
    }

    public void OnOffAnswerTColor(bool in_isOn)
    {
        optionValue1LineLabelClass.GetComponent<TweenColor>().enabled = in_isOn;
        if (!in_isOn)
        {
            optionValue1LineLabelClass.color = Color.white;
        }
    }

    IEnumerator RunCorrectFeedback()
    {
        ///correct eye
        TweenAlpha.Begin(correctEyeSpriteObject, 1f, 1, 0).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1.0f);
    }

    IEnumerator RunWrongFeedback()
    {
        ///exposion 
        //appear
        TweenScale.Begin(explosionParent, 0.1f, new Vector3(1, 1, 1));
        // The mole swap waits until the explosion is at full size, which hides the change.
        yield return new WaitForSeconds(0.1f);
        //wrong mole
        idleMoleObject.SetActive(false);
        wrongMoleObject.SetActive(true);
        //disappear
        TweenScale.Begin(explosionParent, 0.1f, Vector3.zero);
        //smoke
        smokeParticle.Play();
        
        // The smoke plays for half a second, then stops.
        yield return new WaitForSeconds(0.5f);
        smokeParticle.Stop();
    }

    public void SetInitialPosition(Vector3 in_position)
    {
        initialPosition = in_position;

        // Storing the position and resetting at once puts the ball at its start, hidden.
        ResetElectricBall();
    }

    public void ResetElectricBall()
    {
        // Needs a UI2DSprite on this GameObject.
        gameObject.GetComponent<UI2DSprite>().alpha = 0;
        gameObject.transform.localPosition = initialPosition;
    }

    public void SetTargetPositionAndMoveToIt(Vector3 in_targetPosition)
    {
        StartCoroutine(RunElectricBallMovement(in_targetPosition));
    }

    IEnumerator RunElectricBallMovement(Vector3 in_targetPosition)
    {
        TweenAlpha.Begin(gameObject, 0.1f, 1, 0);
        yield return new WaitForSeconds(0.1f);
        TweenPosition.Begin(gameObject, 0.3f, in_targetPosition).method = UITweener.Method.EaseInOut;
        // Waits 0.4 seconds after a 0.3-second move, so the ball rests about 0.1 seconds at the
        // target before fading. The ball stays at the target until ResetElectricBall is called.
        yield return new WaitForSeconds(0.4f);
        TweenAlpha.Begin(gameObject, 0.3f, 0, 0).method = UITweener.Method.BounceOut;
    }
}
