/*
 * Reacts to a release on one animal character. If that animal's flag matches the manager's
 * selected prefab and its highlight child is still hidden, it shows the highlight, plays happy
 * animations and sounds, and raises the manager's answer count. When the manager's proto flag is
 * set, it also grows or slides the manager's selector and calls OnClickAnimal one frame later. A
 * mismatch plays a sad animation instead. Either reaction hands over to Update, which after a
 * random 2 to 4 second wait cycles between two idle animations.
 */
using UnityEngine;
using System.Collections;

public class TapAnimal_Proto : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start by a scene-wide search, so any value assigned in the inspector is
    /// replaced.
    /// </summary>
    public GameManager_P299_Proto manager;
    /// <summary>
    /// Doubles as the answered flag: once active, every OnPress branch is skipped, so a correct
    /// animal can score only once.
    /// </summary>
    private GameObject highlight;
    public Animator selfanim;
    public Animator shadowanim;
    private AudioSource selfaudiosource;
    private AudioSource audiosource2;
    public AudioClip happyclip;
    public AudioClip sadclip;
    public AudioClip dingsound;
    /// <summary>
    /// These four flags pick both the animation names and the manager prefab that counts as
    /// correct. They are tested in the order bear, alien, rabbit, lion, so if more than one is set
    /// the first wins.
    /// </summary>
    public bool bear;
    public bool alien;
    public bool rabbit;
    public bool lion;
    /// <summary>
    /// The reaction state is tempidle; after one randtimer wait Update clears it and sets idle,
    /// which then replays an idle clip every randtimer seconds.
    /// </summary>
    public bool idle;
    /// <summary>
    /// Wait length in seconds, rerolled after each idle clip but not after a reaction, so the
    /// post-reaction wait reuses the last roll.
    /// </summary>
    private float randtimer;
    private float timer;
    private bool tempidle;

    void Start()
    {
        // FindObjectOfType returns the first active GameManager_P299_Proto found; with none, later
        // manager accesses throw.
        manager = (GameManager_P299_Proto)Object.FindObjectOfType(typeof(GameManager_P299_Proto));
        randtimer = Random.Range(2f, 4f);
        // Children are fetched by fixed index (2 highlight, 4 and 5 audio sources), so reordering
        // the prefab's children breaks these lookups.
        highlight = transform.GetChild(2).gameObject;
        selfaudiosource = transform.GetChild(4).GetComponent<AudioSource>();
        audiosource2 = transform.GetChild(5).GetComponent<AudioSource>();
    }

    void OnPress(bool isPressed)
    {
        // Only the release of a press is handled; the press-down call does nothing.
        if (isPressed == false)
        {
            if (bear == true && manager.selectedprefab1 == manager.bearprefab && highlight.activeInHierarchy == false)
            {
                highlight.SetActive(true);
                selfanim.Play("JamesHappy");
                shadowanim.Play("JamesHappy");
                selfaudiosource.clip = happyclip;
                selfaudiosource.Play();
                audiosource2.clip = dingsound;
                audiosource2.Play();
                idle = false;
                tempidle = true;
                timer = 0f;
                // Counts correct taps across all animals and drives the selector's slot position
                // below.
                manager.answer += 1;

                // A zero scale means the selector has not appeared yet, so the first correct
                // answer scales it in rather than moving it.
                if (manager.selectorscale.transform.localScale == new Vector3(0f, 0f, 0f) && manager.proto == true)
                {
                    manager.selectorscale.ResetToBeginning();
                    manager.selectorscale.enabled = true;
                    manager.selectorscale.PlayForward();
                    // Started by string name, so renaming RunNumberAudio would stop the call
                    // without a compile error.
                    StartCoroutine("RunNumberAudio");
                }
                else if (manager.proto == true)
                {
                    // Starting from the current local position keeps the slide continuous even if
                    // a previous slide is still running.
                    manager.selector.from = manager.selector.transform.localPosition;
                    // Slots are 87 units apart from x = 60: answer 1 gives 60, 2 gives 147, 3
                    // gives 234.
                    manager.selector.to = new Vector3(60f + 87f * (manager.answer - 1), 1f, 0f);
                    manager.selector.ResetToBeginning();
                    manager.selector.enabled = true;
                    manager.selector.PlayForward();
                    StartCoroutine("RunNumberAudio");
                }
            }
            else if (alien == true && manager.selectedprefab1 == manager.alienprefab && highlight.activeInHierarchy == false)
            {
                highlight.SetActive(true);
                selfanim.Play("KTHappy");
                shadowanim.Play("KTHappy");
                selfaudiosource.clip = happyclip;
                selfaudiosource.Play();
                audiosource2.clip = dingsound;
                audiosource2.Play();
                idle = false;
                tempidle = true;
                timer = 0f;
                manager.answer += 1;

                if (manager.selectorscale.transform.localScale == new Vector3(0f, 0f, 0f) && manager.proto == true)
                {
                    manager.selectorscale.ResetToBeginning();
                    manager.selectorscale.enabled = true;
                    manager.selectorscale.PlayForward();
                    StartCoroutine("RunNumberAudio");
                }
                else if (manager.proto == true)
                {
                    manager.selector.from = manager.selector.transform.localPosition;
                    manager.selector.to = new Vector3(60f + 87f * (manager.answer - 1), 1f, 0f);
                    manager.selector.ResetToBeginning();
                    manager.selector.enabled = true;
                    manager.selector.PlayForward();
                    StartCoroutine("RunNumberAudio");
                }
            }
            else if (rabbit == true && manager.selectedprefab1 == manager.rabbitprefab && highlight.activeInHierarchy == false)
            {
                highlight.SetActive(true);
                selfanim.Play("DvaHappy");
                shadowanim.Play("DvaHappy");
                selfaudiosource.clip = happyclip;
                selfaudiosource.Play();
                audiosource2.clip = dingsound;
                audiosource2.Play();
                idle = false;
                tempidle = true;
                timer = 0f;
                manager.answer += 1;

                if (manager.selectorscale.transform.localScale == new Vector3(0f, 0f, 0f) && manager.proto == true)
                {
                    manager.selectorscale.ResetToBeginning();
                    manager.selectorscale.enabled = true;
                    manager.selectorscale.PlayForward();
                    StartCoroutine("RunNumberAudio");
                }
                else if (manager.proto == true)
                {
                    manager.selector.from = manager.selector.transform.localPosition;
                    manager.selector.to = new Vector3(60f + 87f * (manager.answer - 1), 1f, 0f);
                    manager.selector.ResetToBeginning();
                    manager.selector.enabled = true;
                    manager.selector.PlayForward();
                    StartCoroutine("RunNumberAudio");
                }
            }
            else if (lion == true && manager.selectedprefab1 == manager.lionprefab && highlight.activeInHierarchy == false)
            {
                highlight.SetActive(true);
                selfanim.Play("KodomoHappy");
                shadowanim.Play("KodomoHappy");
                selfaudiosource.clip = happyclip;
                selfaudiosource.Play();
                audiosource2.clip = dingsound;
                audiosource2.Play();
                idle = false;
                tempidle = true;
                timer = 0f;
                manager.answer += 1;

                if (manager.selectorscale.transform.localScale == new Vector3(0f, 0f, 0f) && manager.proto == true)
                {
                    manager.selectorscale.ResetToBeginning();
                    manager.selectorscale.enabled = true;
                    manager.selectorscale.PlayForward();
                    StartCoroutine("RunNumberAudio");
                }
                else if (manager.proto == true)
                {
                    manager.selector.from = manager.selector.transform.localPosition;
                    manager.selector.to = new Vector3(60f + 87f * (manager.answer - 1), 1f, 0f);
                    manager.selector.ResetToBeginning();
                    manager.selector.enabled = true;
                    manager.selector.PlayForward();
                    StartCoroutine("RunNumberAudio");
                }
            }
            else if (highlight.activeInHierarchy == false)
            {
                // If none of the four flags is set, a wrong tap does nothing at all.
                if (bear == true)
                {
                    selfanim.Play("JamesSad");
                    shadowanim.Play("JamesSad");
                    selfaudiosource.clip = sadclip;
                    selfaudiosource.Play();
                    idle = false;
                    tempidle = true;
                    timer = 0f;
                }
                else if (alien == true)
                {
                    selfanim.Play("KTSad");
                    shadowanim.Play("KTSad");
                    selfaudiosource.clip = sadclip;
                    selfaudiosource.Play();
                    idle = false;
                    tempidle = true;
                    timer = 0f;
                }
                else if (rabbit == true)
                {
                    selfanim.Play("DvaSad");
                    shadowanim.Play("DvaSad");
                    selfaudiosource.clip = sadclip;
                    selfaudiosource.Play();
                    idle = false;
                    tempidle = true;
                    timer = 0f;
                }
                else if (lion == true)
                {
                    selfanim.Play("KodomoSad");
                    shadowanim.Play("KodomoSad");
                    selfaudiosource.clip = sadclip;
                    selfaudiosource.Play();
                    idle = false;
                    tempidle = true;
                    timer = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Defers OnClickAnimal by one frame, so it runs after the tween that OnPress just started.
    /// </summary>
    IEnumerator RunNumberAudio()
    {
        yield return null;
        manager.OnClickAnimal();
        yield break;
    }

    void Update()
    {
        // Both flags feed the same timer; OnPress always sets tempidle with idle false, so
        // normally only one of these adds per frame.
        if (idle == true)
        {
            timer += Time.deltaTime;
        }
        if (tempidle == true)
        {
            timer += Time.deltaTime;
        }
        // End of the reaction wait: reset the timer and switch to idle so the next randtimer
        // period leads to an idle clip.
        if (timer >= randtimer && tempidle == true)
        {
            timer = 0f;
            idle = true;
            tempidle = false;
        }
        // Idle clips play only while this object is active in the hierarchy; otherwise timer keeps
        // growing and a clip fires as soon as the object is active again.
        if (timer >= randtimer && idle == true && gameObject.activeInHierarchy == true)
        {
            // The integer overload excludes the maximum, so a is 1 or 2 and picks between the two
            // idle clips with equal chance.
            int a = Random.Range(1, 3);
            if (a == 1 && bear == true)
            {
                selfanim.Play("JamesIdle01");
                shadowanim.Play("JamesIdle01");
                timer = 0f;
                // Each idle clip resets the timer and rolls a new 2 to 4 second gap before the
                // next one.
                randtimer = Random.Range(2f, 4f);
            }
            if (a == 2 && bear == true)
            {
                selfanim.Play("JamesIdle02");
                shadowanim.Play("JamesIdle02");
                timer = 0f;
                randtimer = Random.Range(2f, 4f);
            }
            if (a == 1 && alien == true)
            {
                selfanim.Play("KTIdle01");
                shadowanim.Play("KTIdle01");
                timer = 0f;
                randtimer = Random.Range(2f, 4f);
            }
            if (a == 2 && alien == true)
            {
                selfanim.Play("KTIdle02");
                shadowanim.Play("KTIdle02");
                timer = 0f;
                randtimer = Random.Range(2f, 4f);
            }
            if (a == 1 && rabbit == true)
            {
                selfanim.Play("DvaIdle01");
                shadowanim.Play("DvaIdle01");
                timer = 0f;
                randtimer = Random.Range(2f, 4f);
            }
            if (a == 2 && rabbit == true)
            {
                selfanim.Play("DvaIdle02");
                shadowanim.Play("DvaIdle02");
                timer = 0f;
                randtimer = Random.Range(2f, 4f);
            }
            if (a == 1 && lion == true)
            {
                selfanim.Play("KodomoIdle01");
                shadowanim.Play("KodomoIdle01");
                timer = 0f;
                randtimer = Random.Range(2f, 4f);
            }
            if (a == 2 && lion == true)
            {
                selfanim.Play("KodomoIdle02");
                shadowanim.Play("KodomoIdle02");
                timer = 0f;
                randtimer = Random.Range(2f, 4f);
            }
            
        }
    }
}
