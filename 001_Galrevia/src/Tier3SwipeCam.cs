/*
 * Turns the camera around trgt in response to horizontal swipes, then slows the turn and stops it
 * on a planet. Update reads touches in the middle band of the screen, each of which restores full
 * speed and restarts the once-per-second Countdown. A quick, long enough horizontal swipe starts
 * rotation in its direction, while a tap or slow drag raycasts for a planet. When the countdown
 * runs out, lockAtPlanet is set, and if the last gesture was a swipe, SnapToPlanet casts from the
 * viewport point CamLookDir and stops rotation on a planet hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Tier3SwipeCam : MonoBehaviour {

    private Vector2 fingerStartPos = Vector2.zero;
    private float fingerStartTime = 0f;
    private bool isSwipe = false;
    /// <summary>
    /// Distance is in screen pixels and time in seconds: 60 px in 0.3 s counts as a swipe, while 40
    /// px, or any move taking 0.6 s, does not.
    /// </summary>
    private float minSwipeDist = 50f;
    private float maxSwipeTime = .5f;
    private bool rotateClockWise = false;
    private bool rotate;
    private float speed;
    private RaycastHit hit;
    private float timeToSlowDownRotation;
    private Transform objectHit;
    /// <summary>
    /// The delay in seconds that FixRotation waits before stopping.
    /// </summary>
    public float fixRotVal = .1f;
    /// <summary>
    /// The viewport point SnapToPlanet casts through; (0.5, 0.5) is the screen centre.
    /// </summary>
    public Vector3 CamLookDir = new Vector3(.5f, .5f, 0f);

    public bool lockAtPlanet;
    public GameObject trgt;
    public GameObject playButton;
    /// <summary>
    /// originalSpeed is in degrees per second for RotateAround; originalTime is the countdown in
    /// seconds and also the divisor of each tick's slowdown.
    /// </summary>
    public float originalSpeed = 250f;
    public float originalTime = 3f;
    public GameObject uIManager;
    private PlayBTNDisable playdis;

    // Use this for initialization
    void Start () {
        uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager);
        playdis = uIManager.GetComponent<PlayBTNDisable>();
        speed = originalSpeed;
        timeToSlowDownRotation = originalTime;
    }

    /// <summary>
    /// Input is read in Update, so Time.deltaTime here is the frame time.
    /// </summary>
    void Update()
    {
        // Hides the play button while rotating and shows it when stopped, but only while
        // disableNowBool is true; otherwise the button is left as it is.
        if (playdis.disableNowBool)
        {
            playButton.SetActive(!rotate);
        }
        
        
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                // Touches below height/4.3 or above height/1.2 are skipped entirely; on a 1920 px
                // tall screen only y between about 446 and 1600 is handled.
                if (touch.position.y <= Screen.height / (4.3f) || touch.position.y >= Screen.height / (1.2f))
                {
                    continue;
                }
                else
                {
                    // Every handled touch, even a finger held still, restores full speed and timer
                    // and restarts Countdown one second out.
                    speed = originalSpeed;
                    timeToSlowDownRotation = originalTime;
                    CancelInvoke("Countdown");
                    InvokeRepeating("Countdown", 1f, 1f);
                }


                //Get touch input
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        rotate = false;
                        lockAtPlanet = false;
                        break;
                    case TouchPhase.Canceled:
                        isSwipe = false;
                        break;
                    case TouchPhase.Ended:
                        rotate = false;
                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;
                        Vector2 direction;
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            direction = touch.position - fingerStartPos;
                            Vector2 swipeType = Vector2.zero;

                            // Ties between |x| and |y| count as vertical, and a vertical swipe
                            // sets no rotation, so rotate stays false.
                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                            {
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }
                            else
                            {
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }

                            if (swipeType.x != 0.0f)
                            {
                                if (swipeType.x > 0.0f)
                                {
                                    rotateClockWise = true;
                                    rotate = true;
                                }
                                else
                                {
                                    rotate = true;
                                    rotateClockWise = false;
                                }
                            }
                        }
                        else
                        {
                            // A tap or slow drag clears isSwipe, so SnapToPlanet does not run
                            // until the next touch begins.
                            lockAtPlanet = false;
                            isSwipe = false;

                            // Casts from the first touch, which need not be the touch being
                            // handled.
                            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                            if (Physics.Raycast(ray, out hit))
                            {
                                if (hit.transform.gameObject.tag == Tagger.Planets)
                                {
                                    print("Planet was hit!!");
                                }
                            }
                        }

                        break;
                }
            }
        }


        // For a leftward swipe, lockAtPlanet stays set until FixRotation finishes, so SnapToPlanet
        // repeats every frame until then.
        if (lockAtPlanet)
        {
            if (isSwipe)
                SnapToPlanet();
        }


        RotateNow();
    }


    /// <summary>
    /// Turns about world up through trgt. At 250 deg/s, that is 5 degrees per 0.02 s.
    /// </summary>
    void RotateNow()
    {
        if (rotate)
        {
            if (rotateClockWise)
                transform.RotateAround(trgt.transform.position, Vector3.up, speed * Time.deltaTime);
            else
                transform.RotateAround(trgt.transform.position, Vector3.up, speed * Time.deltaTime * -1);
        }
    }

    /// <summary>
    /// Runs once per second through InvokeRepeating. With speed 250 and originalTime 3, the first
    /// tick leaves 2 s and a speed of 166.7, the second leaves 1 s and 111.1, and the third reaches
    /// 0, sets lockAtPlanet, stops repeating and leaves 74.1. Speed shrinks by a third each tick,
    /// so this path never brings it to zero.
    /// </summary>
    public void Countdown()
    {
        if ((timeToSlowDownRotation -= 1) <= 0)
        {
            lockAtPlanet = true;
            CancelInvoke("Countdown");
        }

        if (speed > 0)
            speed -= speed / originalTime;
        else
            speed = 0;
    }

    /// <summary>
    /// Stops rotation only when the ray through CamLookDir hits an object tagged Planets; a miss
    /// leaves rotation running so the next frame tries again.
    /// </summary>
    public void SnapToPlanet()
    {
        print("Looking for the first planet....");
        Ray ray = gameObject.GetComponent<Camera>().ViewportPointToRay(CamLookDir);
        RaycastHit h;
        if (Physics.Raycast(ray, out h))
        {
            if (h.transform.gameObject.tag == Tagger.Planets)
            {
                // After a leftward swipe the stop waits fixRotVal seconds through FixRotation;
                // after a rightward swipe it happens at once.
                if (!rotateClockWise)
                {
                    print("ClockWise");
                    StopCoroutine(FixRotation());
                    StartCoroutine(FixRotation());
                }
                else
                {
                    speed = 0;
                    rotate = false;
                    lockAtPlanet = false;
                    print("Found");
                }
            }
        }
    }

    /// <summary>
    /// After waiting fixRotVal seconds, applies the same stop as the immediate branch of
    /// SnapToPlanet.
    /// </summary>
    IEnumerator FixRotation()
    {
        yield return new WaitForSeconds(fixRotVal);
        speed = 0;
        rotate = false;
        lockAtPlanet = false;
        print("Found");
    }
}
