/*
 * Drives one customer character, a child or a parent according to isChild and isParent, by moving
 * its root onto the screen and switching between four state objects: idle, happy, angry and
 * walk-in. Start derives an off-screen spawn position 1000 units left of the in-game marker. A
 * reset puts the character there, rewinds its reaction animators and hides every state; a walk-in
 * slides it to the marker, and reactions then swap idle for happy or angry with a sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * Note: 
 * 
 * Don't disable animation, when you scale the objects, the position will change.
 * One state is one prefab, can call it state controller, then just need to enable/disable the state.
 */

public class P26_CustomerScript_194_AL : MonoBehaviour
{
    public GameObject mainParent;

    //States
    public GameObject idleStateRoot;
    public GameObject happyStateRoot;
    public GameObject angryStateRoot;
    public GameObject walkInStateRoot;

    public GameObject inGameChildPoint;
    public GameObject inGameParentPoint;

    public bool isChild;
    public bool isParent;

    private Vector3 initialChildPosition;
    private Vector3 initialParentPosition;

    private Vector3 inGameChildPosition;
    private Vector3 inGameParentPosition;


    private Animator happyAnimator;
    private Animator angryAnimator;
    public AudioClip angrySound;
    public AudioClip happySound;

    public AudioSource sfxAudioSource;
    // Start is called before the first frame update
    void Start()
    {
        if(isChild)
        {
            inGameChildPosition = inGameChildPoint.transform.localPosition;
            // For example, a marker at (200, -50) gives a spawn at (-800, -50, 0), with z forced
            // to 0; a flag left false leaves that pair of positions at zero.
            initialChildPosition = new Vector3(inGameChildPosition.x - 1000f, inGameChildPosition.y, 0);
        }
        if(isParent)
        {
            inGameParentPosition = inGameParentPoint.transform.localPosition;
            initialParentPosition = new Vector3(inGameParentPosition.x - 1000f, inGameParentPosition.y, 0);
        }

        happyAnimator = happyStateRoot.GetComponent<Animator>();
        angryAnimator = angryStateRoot.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ResetChild()
    {
        // Enabling the animator, playing the state at normalized time 0 and disabling it again
        // leaves the pose frozen on the clip's first frame until the state is shown again.
        mainParent.transform.localPosition = initialChildPosition;
        angryAnimator.enabled = true;
        angryAnimator.Play("ChildAngry_194", -1, 0);
        angryAnimator.enabled = false;

        OffAllStates();
    }

    public void ResetParent()
    {
        mainParent.transform.localPosition = initialParentPosition;
        happyAnimator.enabled = true;
        happyAnimator.Play("ParentHappy_194", -1, 0);
        happyAnimator.enabled = false;
        angryAnimator.enabled = true;
        angryAnimator.Play("ParentAngry_194", -1, 0);
        angryAnimator.enabled = false;

        OffAllStates();
    }

    public void OffAllStates()
    {
        idleStateRoot.SetActive(false);
        happyStateRoot.SetActive(false);
        angryStateRoot.SetActive(false);
        walkInStateRoot.SetActive(false);
    }

    public void StartChildWalkIn()
    {
        StartCoroutine(PlayChildWalkInAnimation());
    }

    public void StartParentWalkIn()
    {
        StartCoroutine(PlayParentWalkInAnimation());
    }

    private IEnumerator PlayChildWalkInAnimation()
    {
        //play anim on walkIn state + tween position 
        //after tween enable idle state

        walkInStateRoot.SetActive(true);
        // The 2 s wait matches the tween length so that idle appears on arrival, and idle is
        // turned on before walk-in is turned off so that the character is never blank in between.
        TweenPosition.Begin(mainParent, 2f, inGameChildPosition);

        yield return new WaitForSeconds(2f);

        idleStateRoot.SetActive(true);
        yield return new WaitForSeconds(0.02f);
        walkInStateRoot.SetActive(false);
    }

    private IEnumerator PlayParentWalkInAnimation()
    {
        walkInStateRoot.SetActive(true);
        TweenPosition.Begin(mainParent, 2f, inGameParentPosition);

        yield return new WaitForSeconds(2f);

        idleStateRoot.SetActive(true);
        yield return new WaitForSeconds(0.02f);
        walkInStateRoot.SetActive(false);
    }

    public void StartChildHappy()
    {
        happyStateRoot.SetActive(true);
        idleStateRoot.SetActive(false);
        sfxAudioSource.PlayOneShot(happySound);

    }

    public void StartParentHappy()
    {
        happyStateRoot.SetActive(true);
        idleStateRoot.SetActive(false);
        // ResetParent leaves the happy animator disabled, so it is enabled again here for the clip
        // to play.
        happyAnimator.enabled = true;
        sfxAudioSource.PlayOneShot(happySound);


    }

    public void StartChildAngry()
    {
        angryStateRoot.SetActive(true);
        idleStateRoot.SetActive(false);
        angryAnimator.enabled = true;
        sfxAudioSource.PlayOneShot(angrySound);

    }

    public void StartParentAngry()
    {
        angryStateRoot.SetActive(true);
        idleStateRoot.SetActive(false);
        angryAnimator.enabled = true;
        sfxAudioSource.PlayOneShot(angrySound);


    }
}
