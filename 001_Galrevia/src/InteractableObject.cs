/*
 * Makes a scene sprite react to presses in one of several set ways. It can pause an animator, play
 * random or sequential clips, play a random tween, or toggle a tween back and forth. It can also
 * act as a host/child pair, where pressing the host shows a child that can be pressed before its
 * tween ends. Each frame, through InteractableEvent's shared callback, it checks whether any of
 * its sprites has a corner on screen and switches its sprites and animator to match. Presses
 * arrive through OnPress and are dispatched by type; most actions turn off the collider while a
 * coroutine runs, so new presses are ignored until it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractableObject : MonoBehaviour
{
    /// <summary>
    /// Selects which fields below are used; with None, Interact has no matching case and presses do
    /// nothing.
    /// </summary>
    private enum InteractType
    {
        ToggleOnOff = 0,
        ToggleHold_Animation,
        Random_Animation,
        Random_Tween,
        Linear,
        Host_Special,
        Child_Special,
        None,
    }

    [SerializeField]
    InteractType type = InteractType.None;

    //*************
    //GENERAL
    //*************
    [SerializeField]
    public GameObject mainObject;

    [SerializeField]
    List<UI2DSprite> allSprites;

    [HideInInspector]
    public BoxCollider2D boxCollider;

    //Store Scroll View Reference
    UIScrollView _scrollView;

    /*PROPERTIES*/
    [SerializeField]
    public bool isVisible = true;


    //**************************
    //TOGGLE ON OFF TWEEN PROPERTY
    //**************************
    [Header("ToggleOnOff Property")]
    [SerializeField]
    UITweener tween;

    /// <summary>
    /// Starts true, so the first press plays the tween in reverse.
    /// </summary>
    bool isToggleOn = true;


    //*****************************
    //TOGGLE HOLD ANIMATION PROPERTY
    //*****************************
    [Space(10)]
    [Header("Toggle Hold Animation Property")]
    [SerializeField]
    Animator toggle_Hold_Animator;

    /// <summary>
    /// Starts false, so the first press pauses the animator.
    /// </summary>
    bool isToggleHoldOn = false;


    //*************************
    //RANDOM ANIMATION PROPERTY
    //*************************
    [Space(10)]
    [Header("Random Animation Property")]
    [SerializeField]
    Animator random_Animator;
    [SerializeField]
    string[] random_AnimationClipNames;


    //******************
    //RANDOM TWEEN PROPERTY
    //******************
    [Space(10)]
    [Header("Random Tween Property")]
    [SerializeField]
    UITweener[] random_Tween;


    //******************
    //LINEAR ANIMATION PROPERTY
    //*******************
    [Space(10)]
    [Header("Linear Property")]
    [SerializeField]
    Animator linear_Animator;
    [SerializeField]
    string[] linear_AnimationClipNames;
    /// <summary>
    /// Index of the next clip to play; it wraps to 0 after the last one.
    /// </summary>
    int linear_Counter;
    

    //***********************
    //TOGGLE HOST OBJECT PROPERTY
    //***********************
    [Space(10)]
    [Header("Host Property")]
    [SerializeField]
    InteractableObject child_Object_Ref;


    //*******************
    //TOGGLE CHILD OBJECT PROPERTY
    //*******************
    [Space(10)]
    [Header("Child Property")]
    [SerializeField]
    InteractableObject host_Object_Ref;
    [SerializeField]
    UITweener child_TweenObject;
    [SerializeField]
    GameObject child_Object;
    [SerializeField]
    GameObject child_Effect;
    [HideInInspector]
    public bool isStayWithHost = false;

    Camera m_Camera;

    void Start()
    {
        // If no object is tagged MainCamera, m_Camera stays null and IsVisibleToCamera fails once
        // there are sprites to check.
        if(GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
            m_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        }

        boxCollider = this.GetComponent<BoxCollider2D>();


        if (mainObject != null)
        {
            allSprites = new List<UI2DSprite>();

            foreach (var sprite in mainObject.GetComponentsInChildren<UI2DSprite>())
            {
                allSprites.Add(sprite);
            }
        }

        if(GameObject.FindGameObjectWithTag("One") != null)
        {
            _scrollView = GameObject.FindGameObjectWithTag("One").GetComponent<UIScrollView>();

        }



        // Points this object's drag-scroll component at the found scroll view, so dragging the
        // object scrolls that view.
        if (_scrollView != null && GetComponent<UIDragScrollView>())
        {
            GetComponent<UIDragScrollView>().scrollView = _scrollView;
        }


        // A child starts hidden and cannot be pressed, and it marks its host as holding it until
        // the host is pressed.
        if (type == InteractType.Child_Special)
        {
            host_Object_Ref.isStayWithHost = true;
            child_Object.SetActive(false);
            child_Effect.SetActive(false);

            boxCollider.enabled = false;
        }



    }

    void OnEnable()
    {
        // Subscribing on enable and removing on disable limits the per-frame visibility work to
        // active objects; Instance looks the event object up on first use, so one must exist in
        // the scene.
        InteractableEvent.Instance.interactableUpdateEvent += OnUpdate;
    }


    void OnDisable()
    {
        InteractableEvent.Instance.interactableUpdateEvent -= OnUpdate;
    }
    void OnUpdate()
    {
        // Visibility is refreshed before it is used, so the sprites and animator follow the camera
        // view each frame.
        CheckAllSpriteStatus();

        if (isVisible)
        {
            EnableAnimator();
            EnableAllSprites();
        }
        else
        {
            DisableAnimator();
            DisableAllSprites();
        }
    }

    void OnPress(bool isPressed)
    {
        // Only the press-down call (true) interacts; the release call (false) is ignored.
        if (isPressed)
        {
            Interact();
        }
    }


    public void CheckAllSpriteStatus()
    {
        // Scans the sprites until one is on screen, so isVisible ends true if any sprite is
        // visible and false if none is; with an empty list the previous value is kept.
        if (allSprites.Count != 0)
        {
            foreach (var sprite in allSprites)
            {
                if (IsVisibleToCamera(sprite))
                {
                    isVisible = true;
                    break;
                }
                else
                {
                    isVisible = false;
                   
                }
            }
        }
    }
    public void EnableAnimator()
    {
        // Only the three animator-based types have an animator to switch here and in
        // DisableAnimator; other types are left as they are.
        switch(type)
        {
            case InteractType.Linear:
                linear_Animator.enabled = true;
                break;
            case InteractType.Random_Animation:
                random_Animator.enabled = true;
                break;
            case InteractType.ToggleHold_Animation:
                toggle_Hold_Animator.enabled = true;
                break;
        }
    }
    public void DisableAnimator()
    {
        switch (type)
        {
            case InteractType.Linear:
                linear_Animator.enabled = false;
                break;
            case InteractType.Random_Animation:
                random_Animator.enabled = false;
                break;
            case InteractType.ToggleHold_Animation:
                toggle_Hold_Animator.enabled = false;
                break;
        }
    }

    public void EnableAllSprites()
    {
        if(allSprites.Count != 0)
        {
            foreach(var sprite in allSprites)
            {
                sprite.enabled = true;
            }
        }
    }

    public void DisableAllSprites()
    {
        if (allSprites.Count != 0)
        {
            foreach (var sprite in allSprites)
            {
                sprite.enabled = false;
            }
        }
    }

    void Interact()
    {
        switch (type)
        {
            case InteractType.Host_Special:
                ToggleHost();
                break;

            case InteractType.Child_Special:
                ToggleChild();
                break;

            case InteractType.Random_Tween:
                PlayRandomTween();
                break;

            case InteractType.Random_Animation:
                PlayRandomAnimation();
                break;

            case InteractType.Linear:
                PlayLinearAnimation();
                break;

            case InteractType.ToggleOnOff:
                ToggleObject();
                break;

            case InteractType.ToggleHold_Animation:
                PlayToggleHoldAnimation();
                break;


        }
    }

    void PlayToggleHoldAnimation()
    {
        // Speed 0 freezes the animator on its current frame; the next press resumes it at speed 1.
        isToggleHoldOn = !isToggleHoldOn;
        if (isToggleHoldOn)
        {
            toggle_Hold_Animator.speed = 0f;
        }
        else
        {
            toggle_Hold_Animator.speed = 1f;
        }
    }

    void PlayLinearAnimation()
    {
        StartCoroutine(RunLinearAnimation());
    }
    IEnumerator RunLinearAnimation()
    {
        // The collider is off so presses are ignored until the clip finishes.
        boxCollider.enabled = false;

        linear_Animator.Play(linear_AnimationClipNames[linear_Counter], 0, 0f);
        // Waits one frame so the animator's state info reports the new clip's length rather than
        // the previous state's.
        yield return null;
        yield return new WaitForSeconds(linear_Animator.GetCurrentAnimatorStateInfo(0).length);
        // Example with three clip names: counter 2 plays the third clip, becomes 3, and wraps to
        // 0, so the next press plays the first clip again.
        linear_Counter++;
        if (linear_Counter >= linear_AnimationClipNames.Length)
        {
            linear_Counter = 0;
        }

        boxCollider.enabled = true;
    }


    void PlayRandomAnimation()
    {
        StartCoroutine(RunRandomAnimation());
    }

    IEnumerator RunRandomAnimation()
    {
        boxCollider.enabled = false;

        // The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
        // Length-1; an empty array gives 0 and the lookup throws.
        var random = UnityEngine.Random.Range(0, random_AnimationClipNames.Length);
        random_Animator.Play(random_AnimationClipNames[random], 0, 0f);
        yield return null;
        yield return new WaitForSeconds(random_Animator.GetCurrentAnimatorStateInfo(0).length);

        boxCollider.enabled = true;
    }

    void PlayRandomTween()
    {
        StartCoroutine(RunRandomTween());
    }

    IEnumerator RunRandomTween()
    {
        boxCollider.enabled = false;

        var random = UnityEngine.Random.Range(0, random_Tween.Length);
        random_Tween[random].PlayForward();
        // Waits for the tween's duration, then rewinds it so the next pick starts from the
        // beginning.
        yield return new WaitForSeconds(random_Tween[random].duration);
        random_Tween[random].ResetToBeginning();

        boxCollider.enabled = true;
    }

    void ToggleObject()
    {
        isToggleOn = !isToggleOn;

        if (isToggleOn)
        {
            tween.PlayForward();
        }
        else
        {
            tween.PlayReverse();
        }
    }

    void ToggleHost()
    {
        StartCoroutine(RunToggleHost());
    }

    IEnumerator RunToggleHost()
    {
        isStayWithHost = false;
        boxCollider.enabled = false;

        // Shows the child, starts its tween and lets it be pressed, while the host's own collider
        // stays off.
        child_Object_Ref.child_Object.SetActive(true);
        child_Object_Ref.child_TweenObject.PlayForward();
        child_Object_Ref.boxCollider.enabled = true;

        var time = 0f;
        // Adds up frame time until the child's tween duration has passed, checking after each
        // frame whether the child was pressed. If it was, RunToggleChild has set isStayWithHost;
        // this coroutine then exits, and the child's coroutine turns the host collider back on.
        do
        {
            time += Time.deltaTime;
            yield return null;

            if(isStayWithHost)
            {
                yield break;
            }
        }
        while (time < child_Object_Ref.child_TweenObject.duration);

        // Timeout path: the child disappears with a 0.05 s effect flash, its tween is rewound, and
        // the host can be pressed again.
        child_Object_Ref.child_Object.SetActive(false);
        child_Object_Ref.child_Effect.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        child_Object_Ref.child_Effect.SetActive(false);
        child_Object_Ref.child_TweenObject.ResetToBeginning();

        boxCollider.enabled = true;
    }

    void ToggleChild()
    {
        StartCoroutine(RunToggleChild());
    }

    IEnumerator RunToggleChild()
    {
        // Disabling the tween component stops it where it is, before it is rewound below.
        child_TweenObject.enabled = false;
        boxCollider.enabled = false;

        child_Object.SetActive(false);
        child_Effect.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        child_Effect.SetActive(false);
        child_TweenObject.ResetToBeginning();

        // Stops the host's polling loop and gives the host back its collider.
        host_Object_Ref.isStayWithHost = true;
        host_Object_Ref.boxCollider.enabled = true;
    }

    public bool IsVisibleToCamera(UI2DSprite sprite)
    {
        

        // The rectangle is centred on the sprite's local origin, with half-extents taken from
        // localSize; for example, localSize (200,100) gives corners (±100, ±50, 0).
        Vector3 spriteLocalPosition = Vector3.zero;
        float sizeX = sprite.localSize.x / 2;
        float sizeY = sprite.localSize.y / 2;
    

        Vector3 point1 = new Vector3(spriteLocalPosition.x - sizeX, spriteLocalPosition.y + sizeY, spriteLocalPosition.z);
        Vector3 point2 = new Vector3(spriteLocalPosition.x + sizeX, spriteLocalPosition.y + sizeY, spriteLocalPosition.z);
        Vector3 point3 = new Vector3(spriteLocalPosition.x - sizeX, spriteLocalPosition.y - sizeY, spriteLocalPosition.z);
        Vector3 point4 = new Vector3(spriteLocalPosition.x + sizeX, spriteLocalPosition.y - sizeY, spriteLocalPosition.z);

        // The corners are in the sprite's own local space, so they are converted with the
        // sprite's transform.
        Vector3 point1WorldPosition = sprite.transform.TransformPoint(point1);
        Vector3 point2WorldPosition = sprite.transform.TransformPoint(point2);
        Vector3 point3WorldPosition = sprite.transform.TransformPoint(point3);
        Vector3 point4WorldPosition = sprite.transform.TransformPoint(point4);

        Vector3 point1ViewportPosition = m_Camera.WorldToViewportPoint(point1WorldPosition);
        Vector3 point2ViewportPosition = m_Camera.WorldToViewportPoint(point2WorldPosition);
        Vector3 point3ViewportPosition = m_Camera.WorldToViewportPoint(point3WorldPosition);
        Vector3 point4ViewportPosition = m_Camera.WorldToViewportPoint(point4WorldPosition);

        // The sprite counts as visible if at least one corner lands in the viewport; a sprite
        // larger than the view, with all four corners off screen, counts as not visible.
        return checkPosition(point1ViewportPosition) || checkPosition(point2ViewportPosition) || checkPosition(point3ViewportPosition) || checkPosition(point4ViewportPosition);

    }

    public bool checkPosition(Vector3 pos)
    {
        // Viewport x and y run from 0 to 1 across the camera view, and z is the distance in front
        // of the camera, so a negative z means the point is behind it.
        return pos.x >= 0 && pos.y >= 0 && pos.x <= 1 && pos.y <= 1 && pos.z >= 0;
    }

}
