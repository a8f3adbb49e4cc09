/*
 * Drives a drag-and-release slingshot. The player presses and drags this object, which is held
 * within a circle around a release point. On release, a spring joint pulls the ball, and the
 * spring is cut once the ball starts to slow, so the ball flies on at its last speed. Update runs
 * every frame and ties the shared flags clickon, release and spring.enabled together; OnPress
 * flips them. A hit on a named pizza, or three seconds without one, puts the ball and ball handler
 * back on the slingshot. The Switch methods load a topping sprite, and that sprite's name decides
 * which filled pizza sprite and splat colour a hit produces.
 */
using UnityEngine;

public class projectile : MonoBehaviour
{
    public GameManager_P263_AL manager;

    public LineRenderer slingshotfront, slingshotback;
    public AudioSource splatplayer;
    /// <summary>
    /// The last splat spawned by a pizza hit; the colour branches later in the same hit tint it.
    /// </summary>
    private GameObject ss;
    public Rigidbody2D ball, ballhandlerrigid, releasepoint;
    /// <summary>
    /// Ball velocity from the previous frame while the spring pulls. It is compared with the
    /// current speed to find the moment the ball starts slowing, then written back as the launch
    /// velocity.
    /// </summary>
    public Vector2 prevvel;
    /// <summary>
    /// True between press and release; Update calls Dragging only while it is set.
    /// </summary>
    private bool clickon;
    /// <summary>
    /// Largest distance, in world units, that the dragged object may be from releasepoint; Start
    /// caches its square.
    /// </summary>
    public float maxstretch = 2f;
    /// <summary>
    /// Set once the spring is off and the press has ended; while set, Update counts timer up to the
    /// three-second reset.
    /// </summary>
    private bool release;
    public Camera cam;
    /// <summary>
    /// Radius of this object's circle collider, read in Start; it pushes the band ends past the
    /// ball's centre.
    /// </summary>
    private float circleradius;

    public CircleCollider2D selfcollider;
    public UI2DSprite selfsprite;

    public SpringJoint2D spring;
    public Sprite mushroom, pickle, pepperoni, filled1pizzafrac2, filled2pizzafrac2, filled3pizzafrac2, filled1pizzafrac3, filled2pizzafrac3, filled3pizzafrac3
        , filled1pizzafrac4, filled2pizzafrac4, filled3pizzafrac4, filled1pizzafrac6, filled2pizzafrac6, filled3pizzafrac6, filled1pizzafrac8, filled2pizzafrac8, filled3pizzafrac8;
    /// <summary>
    /// RGBA colours with each channel scaled from 0–255 to 0–1, for example 128/255 ≈ 0.502. They
    /// are assigned to the splat's colour through Vector4's implicit conversion to Color.
    /// </summary>
    Vector4 pepperonisplat = new Vector4(128f / 255, 25f / 255, 28f / 255, 255f / 255);
    Vector4 picklesplat = new Vector4(39f / 255, 157f / 255, 65f / 255, 255f / 255);
    Vector4 mushroomsplat = new Vector4(238f / 255, 156f / 255, 76f / 255, 255f / 255);
    public GameObject splatprefab, parent, ballhandler, panelgame, slingshot, springsound;
    public Animator pizzaanim;
    /// <summary>
    /// Seconds since release; reset to zero on a pizza hit or when it reaches 3.
    /// </summary>
    float timer;

    public UILabel targ1lbl, targ2lbl, targ3lbl;

    /// <summary>
    /// Reused rays: only their direction changes per call, and GetPoint measures along the
    /// normalised direction from the origin fixed in Start.
    /// </summary>
    private Ray raytomouse, slingtoballray;
    private float maxstretchsqr;

    void Awake(){

    }
    void Start()
    {
        release = false;
        timer = 0;
        linerenderersetup();
        // The origin is fixed here at the release point's position at start; Dragging only sets
        // the direction.
        raytomouse = new Ray(releasepoint.transform.position, Vector3.zero);
        slingtoballray = new Ray(slingshotfront.transform.position, Vector3.zero);
        // Caching the square lets Dragging compare against sqrMagnitude without taking a square
        // root.
        maxstretchsqr = maxstretch * maxstretch;
        CircleCollider2D circle = GetComponent<Collider2D>() as CircleCollider2D;
        circleradius = circle.radius;
    }

    /// <summary>
    /// Pins point 0 of each band to its own anchor; linerenderupdate moves point 1 each frame.
    /// </summary>
    void linerenderersetup()
    {
        slingshotfront.SetPosition(0, slingshotfront.transform.position);
        slingshotback.SetPosition(0, slingshotback.transform.position);
    }

    /// <summary>
    /// Press callback for this object. Pressing turns the spring off so Dragging can move the
    /// object freely. Letting go turns the spring back on, makes both bodies dynamic, and moves the
    /// ball handler and this object under panelgame, so the handler is no longer carried along as a
    /// child of this object.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed == false)
        {
            spring.enabled = true;
            ball.isKinematic = false;
            clickon = false;

            ballhandlerrigid.isKinematic = false;
            ballhandler.transform.SetParent(panelgame.transform);
            transform.transform.SetParent(panelgame.transform);
        }
        else
        {
            spring.enabled = false;
            clickon = true;
        }
    }

    /// <summary>
    /// Moves this object to the pointer in world space, clamped to maxstretch from the release
    /// point. Example: with maxstretch 2, a pointer offset of (3,4) has length 5, which exceeds 2,
    /// so the object is placed 2 units along that direction, at offset (1.2,1.6) from the ray
    /// origin.
    /// </summary>
    void Dragging()
    {
        Vector3 mousepos = cam.ScreenToWorldPoint(Input.mousePosition);
        Vector2 tempmousevec2;
        tempmousevec2.x = mousepos.x;
        tempmousevec2.y = mousepos.y;
        Vector2 tempvec2 = (tempmousevec2) - releasepoint.position;

        if (tempvec2.sqrMagnitude > maxstretchsqr)
        {
            raytomouse.direction = tempvec2;
            mousepos = raytomouse.GetPoint(maxstretch);
        }

        // z is zeroed so the object stays on the 2D plane instead of taking the camera's z from
        // ScreenToWorldPoint.
        mousepos.z = 0;

        transform.position = mousepos;
    }

    /// <summary>
    /// Sets the shared end point of both bands on the far side of the ball, measured from the front
    /// anchor. For a ball 3 units away with a collider radius of 0.5, the end lands 3.5 units out
    /// along that line. Both bands use the front anchor's direction.
    /// </summary>
    void linerenderupdate()
    {
        Vector2 slingshottoball = transform.position - slingshotfront.transform.position;
        slingtoballray.direction = slingshottoball;
        Vector3 holdpoint = slingtoballray.GetPoint(slingshottoball.magnitude + circleradius);
        slingshotfront.SetPosition(1, holdpoint);
        slingshotback.SetPosition(1, holdpoint);
    }

    /// <summary>
    /// Plays the click sound, shows the topping sprite, and parents the ball handler under this
    /// object so it follows the drag. The other two Switch methods differ only in the sprite.
    /// </summary>
    public void SwitchToMushroom()
    {
        manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1.0f);

        selfsprite.sprite2D = mushroom;
        selfsprite.gameObject.SetActive(true);
        ballhandler.transform.SetParent(transform);
    }

    public void SwitchToPickle()
    {
        manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1.0f);

        selfsprite.sprite2D = pickle;
        selfsprite.gameObject.SetActive(true);
        ballhandler.transform.SetParent(transform);
    }

    public void SwitchToPepperoni()
    {
        manager.GetSoundManager().PlaySoundEffect(manager.clicksound, 1.0f);

        selfsprite.sprite2D = pepperoni;
        selfsprite.gameObject.SetActive(true);
        ballhandler.transform.SetParent(transform);
    }

    /// <summary>
    /// Reacts by the hit object's name. Target names only reveal their label. The five pizza names
    /// run the same steps and differ only in which set of filled sprites they use: spawn a splat if
    /// a topping is loaded, pick the filled sprite and splat colour from the topping sprite's name,
    /// play the hit animation, and put the ball back on the slingshot.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.name == "target1")
        {
            targ1lbl.enabled = true;
        }
        if (coll.gameObject.name == "target2")
        {
            targ2lbl.enabled = true;
        }
        if (coll.gameObject.name == "target3")
        {
            targ3lbl.enabled = true;
        }
        if (coll.gameObject.name == "Pizza2")
        {
            if (selfsprite.sprite2D != null)
            {
                // Removes the first TweenAlpha found under parent before the new splat is added
                // there.
                Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);

                timer = 0;

                ss = Instantiate(splatprefab);
                ss.gameObject.transform.parent = parent.transform;
                // Scale is forced back to 1 after reparenting so the splat is not resized by its
                // new parent.
                ss.gameObject.transform.localScale = new Vector3(1, 1, 1);
                ss.gameObject.transform.position = ball.transform.position;
            }

            // Only three sprite names are matched; any other loaded sprite leaves the pizza sprite
            // unchanged and the splat in its prefab colour.
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-23")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac2;
                ss.GetComponent<UI2DSprite>().color = pepperonisplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-24")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac2;
                ss.GetComponent<UI2DSprite>().color = picklesplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-25")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac2;
                ss.GetComponent<UI2DSprite>().color = mushroomsplat;
            }
            // Restarts PizzaHit from time 0 on layer 0, even if it is already playing.
            pizzaanim.Play("PizzaHit", 0, 0.0f);

            // Same reset as the three-second timeout in Update. The ball becomes kinematic with
            // zero velocity and sits at local (0,-1,0) under the slingshot. The handler returns
            // under this object at a fixed offset, tilted 12 degrees.
            spring.enabled = true;
            ball.isKinematic = true;
            ballhandlerrigid.isKinematic = true;
            ball.velocity = new Vector2(0, 0);
            ball.transform.SetParent(slingshot.transform);
            ball.transform.localPosition = new Vector3(0,-1, 0);

            ballhandler.transform.SetParent(transform);
            ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
            ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12.0f);

            // Clearing release stops the timeout in Update from firing later for this shot.
            release = false;
            timer = 0;
        }

        if (coll.gameObject.name == "Pizza3")
        {
            if (selfsprite.sprite2D != null)
            {
                Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);

                timer = 0;

                ss = Instantiate(splatprefab);
                ss.gameObject.transform.parent = parent.transform;
                ss.gameObject.transform.localScale = new Vector3(1, 1, 1);
                ss.gameObject.transform.position = ball.transform.position;
            }

            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-23")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac3;
                ss.GetComponent<UI2DSprite>().color = pepperonisplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-24")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac3;
                ss.GetComponent<UI2DSprite>().color = picklesplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-25")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac3;
                ss.GetComponent<UI2DSprite>().color = mushroomsplat;
            }
            pizzaanim.Play("PizzaHit", 0, 0.0f);

            spring.enabled = true;
            ball.isKinematic = true;
            ballhandlerrigid.isKinematic = true;
            ball.velocity = new Vector2(0, 0);
            ball.transform.SetParent(slingshot.transform);
            ball.transform.localPosition = new Vector3(0, -1, 0);

            ballhandler.transform.SetParent(transform);
            ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
            ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12.0f);

            release = false;
            timer = 0;
        }

        if (coll.gameObject.name == "Pizza4")
        {
            if (selfsprite.sprite2D != null)
            {
                Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);

                timer = 0;

                ss = Instantiate(splatprefab);
                ss.gameObject.transform.parent = parent.transform;
                ss.gameObject.transform.localScale = new Vector3(1, 1, 1);
                ss.gameObject.transform.position = ball.transform.position;
            }

            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-23")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac4;
                ss.GetComponent<UI2DSprite>().color = pepperonisplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-24")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac4;
                ss.GetComponent<UI2DSprite>().color = picklesplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-25")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac4;
                ss.GetComponent<UI2DSprite>().color = mushroomsplat;
            }
            pizzaanim.Play("PizzaHit", 0, 0.0f);

            spring.enabled = true;
            ball.isKinematic = true;
            ballhandlerrigid.isKinematic = true;
            ball.velocity = new Vector2(0, 0);
            ball.transform.SetParent(slingshot.transform);
            ball.transform.localPosition = new Vector3(0, -1, 0);

            ballhandler.transform.SetParent(transform);
            ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
            ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12.0f);

            release = false;
            timer = 0;
        }

        if (coll.gameObject.name == "Pizza6")
        {
            if (selfsprite.sprite2D != null)
            {
                Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);

                timer = 0;

                ss = Instantiate(splatprefab);
                ss.gameObject.transform.parent = parent.transform;
                ss.gameObject.transform.localScale = new Vector3(1, 1, 1);
                ss.gameObject.transform.position = ball.transform.position;
            }

            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-23")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac6;
                ss.GetComponent<UI2DSprite>().color = pepperonisplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-24")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac6;
                ss.GetComponent<UI2DSprite>().color = picklesplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-25")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac6;
                ss.GetComponent<UI2DSprite>().color = mushroomsplat;
            }
            pizzaanim.Play("PizzaHit", 0, 0.0f);

            spring.enabled = true;
            ball.isKinematic = true;
            ballhandlerrigid.isKinematic = true;
            ball.velocity = new Vector2(0, 0);
            ball.transform.SetParent(slingshot.transform);
            ball.transform.localPosition = new Vector3(0, -1, 0);

            ballhandler.transform.SetParent(transform);
            ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
            ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12.0f);

            release = false;
            timer = 0;
        }

        if (coll.gameObject.name == "Pizza8")
        {
            if (selfsprite.sprite2D != null)
            {
                Destroy(parent.gameObject.GetComponentInChildren<TweenAlpha>().gameObject);

                timer = 0;

                ss = Instantiate(splatprefab);
                ss.gameObject.transform.parent = parent.transform;
                ss.gameObject.transform.localScale = new Vector3(1, 1, 1);
                ss.gameObject.transform.position = ball.transform.position;
            }

            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-23")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled1pizzafrac8;
                ss.GetComponent<UI2DSprite>().color = pepperonisplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-24")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled2pizzafrac8;
                ss.GetComponent<UI2DSprite>().color = picklesplat;
            }
            if (selfsprite.sprite2D != null && selfsprite.sprite2D.name == "PizzaMaker-25")
            {
                coll.gameObject.GetComponent<UI2DSprite>().sprite2D = filled3pizzafrac8;
                ss.GetComponent<UI2DSprite>().color = mushroomsplat;
            }
            pizzaanim.Play("PizzaHit", 0, 0.0f);

            spring.enabled = true;
            ball.isKinematic = true;
            ballhandlerrigid.isKinematic = true;
            ball.velocity = new Vector2(0, 0);
            ball.transform.SetParent(slingshot.transform);
            ball.transform.localPosition = new Vector3(0, -1, 0);

            ballhandler.transform.SetParent(transform);
            ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
            ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12.0f);

            release = false;
            timer = 0;
        }

        // Runs after every collision, including ones that match no name.
        splatplayer.Play();
    }

    void Update()
    {
        if (clickon)
        {
            Dragging();
        }

        // The collider is 200 while the ball is kinematic, resting on the slingshot, and 30 once
        // the ball is dynamic.
        if (ball.isKinematic == true)
        {
            selfcollider.radius = 200;
        }
        else
        {
            selfcollider.radius = 30;
        }

        if (spring.enabled == true)
        {
            // Launch detection: while the spring pulls a dynamic ball, prevvel holds last frame's
            // velocity. When the current speed falls below it, the spring is cut and the larger
            // previous velocity restored. Example: for speeds 4, 6, then 5, the cut happens at 5
            // and the velocity is set back to the speed-6 vector.
            if (!ball.isKinematic)
            {
                if (prevvel.sqrMagnitude > ball.velocity.sqrMagnitude)
                {
                    spring.enabled = false;
                    ball.velocity = prevvel;
                    // Deactivating and then reactivating in the same frame restarts whatever
                    // springsound does when enabled.
                    springsound.SetActive(false);
                    springsound.SetActive(true);
                }
            }

            // prevvel is recorded only after the check above, so the check compares with the
            // previous frame's value; it is not updated while dragging.
            if (clickon == false)
            {
                prevvel = ball.velocity;

                slingshotfront.enabled = true;
                slingshotback.enabled = true;
                linerenderupdate();
            }
        }
        else
        {
            // With the spring off, the bands are hidden. This branch also runs during a drag,
            // since pressing disables the spring, but release is set only after the press ends.
            slingshotfront.enabled = false;
            slingshotback.enabled = false;
            if (clickon == false)
            {
                release = true;
            }
        }

        if (release == true)
        {
            timer += Time.deltaTime;

            // After 3 seconds without a pizza hit, the ball is put back using the same reset as in
            // OnCollisionEnter2D.
            if (timer >= 3)
            {
                ball.isKinematic = true;
                ballhandlerrigid.isKinematic = true;
                spring.enabled = true;
                ball.velocity = new Vector2(0, 0);
                ball.transform.SetParent(slingshot.transform);
                ball.transform.localPosition = new Vector3(0, -1, 0);

                ballhandler.transform.SetParent(transform);
                ballhandler.transform.localPosition = new Vector3(-0.8f, 0.3f, 0f);
                ballhandler.transform.localRotation = Quaternion.Euler(0f, 0f, 12.0f);

                release = false;
                timer = 0;
            }

        }
    }
}
