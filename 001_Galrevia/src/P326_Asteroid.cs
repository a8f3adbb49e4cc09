/*
 * Sets up one asteroid answer target and keeps its targeting HUD fitted to the rock. SetData
 * stores the answer id, stops and recentres the rock, and fills the label. It then gives the rock
 * a random spin and size, fits the brackets and pointer around it, and fires the Animator's Reset
 * trigger. FixedUpdate refits the brackets and pointer to the rock's current bounds on every
 * physics step, moves the HUD onto the rock and slows any drift. The Play methods only fire
 * Animator triggers, and they and SetData rely on the Animator and Rigidbody that Awake looks up.
 */
using System.CodeDom;
using UnityEngine;

[ExecuteInEditMode]
public class P326_Asteroid : MonoBehaviour
{ 
    [SerializeField] private UILabel label;
    [SerializeField] private Transform hud;

    private Animator anim;
    public string answerId { get; private set; }

    public UI2DSprite rock;
    public Transform pointerParent;
    public Transform leftBracketParent, rightBracketParent;
    public AnimatedWidget leftBracketWidget, rightBracketWidget;

    private Rigidbody rb;
    private void Awake()
    {
        anim = GetComponent<Animator>();
        rb = rock.GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // Bounds are measured in this object's local space, so their extents line up with the
        // bracket offsets below. For extents (40, 30) the brackets sit at x = ±40 with height 34 +
        // 60 = 94, and the pointer sits at y = 55.
        var bounds = rock.CalculateBounds(this.transform);
        
        leftBracketParent.localPosition = new Vector3(-bounds.extents.x, 0, 0);
        rightBracketParent.localPosition = new Vector3(bounds.extents.x, 0, 0);

        leftBracketWidget.height = 34 + (bounds.extents.y * 2);
        rightBracketWidget.height = 34 + (bounds.extents.y * 2);

        pointerParent.localPosition = new Vector3(0, bounds.extents.y + 25);

        // The HUD is placed in world space on the rock, because the rock can drift under physics.
        hud.position = rock.transform.position;

        // Multiplying by 0.995 on each physics step bleeds off any velocity, such as that from an
        // explosion push; after 100 steps about 61% remains.
        if(rb.velocity != Vector3.zero)
        {
            rb.velocity *= 0.995f;
        }
    }

    public void SetTweenDelay(float delay)
    {
        var tweener = rock.GetComponent<TweenPosition>();
        tweener.delay = delay;
        tweener.PlayForward();
    }

    public void SetData(string type)
    {
        answerId = type;
        // Motion is zeroed and the rock recentred before the rock is resized and measured.
        ResetRigidbody();

        // Numeric ids are shown as they are. Any other id becomes a localization key, e.g. "abc"
        // looks up "326_ABC".
        if(!int.TryParse(type, out _))
        {
            label.text = GameSetting.GetLocalizedString("326_" + type.ToUpper());
        }
        else
        {
            label.text = type;
        }

        // Integer Random.Range excludes 360, so the spin is a whole degree from 0 to 359; the
        // scale lies between 1.5 and 1.75.
        rock.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
        rock.transform.localScale = Vector3.one * Random.Range(1.5f, 1.75f);

        // This is the same fitting as in FixedUpdate, done at once so the brackets match the new
        // size straight away.
        var bounds = rock.CalculateBounds(this.transform);

        leftBracketParent.localPosition = new Vector3(-bounds.extents.x, 0, 0);
        rightBracketParent.localPosition = new Vector3(bounds.extents.x, 0, 0);

        leftBracketWidget.height = 34 + (bounds.extents.y * 2);
        rightBracketWidget.height = 34 + (bounds.extents.y * 2);

        pointerParent.localPosition = new Vector3(0, bounds.extents.y + 25);

        anim.SetTrigger("Reset");
    }

    public void ResetRigidbody()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = new Vector3(0, 0, 0);
        rock.transform.localPosition = Vector3.zero;
    }

    public void PlayTransitionIn()
    {
        anim.SetTrigger("TransitionIn");
    }

    public void PlayShowHUD()
    {
        anim.SetTrigger("ShowHUD");

    }

    public void PlayIdle()
    {
        anim.SetTrigger("Idle");
    }

    public void PlayWillHit()
    {
        anim.SetTrigger("WillHit");
    }

    public void PlayHit(bool isCorrect)
    {
        // The bool is set first so it is already in place when the OnHit trigger fires.
        anim.SetBool("IsCorrect", isCorrect);
        anim.SetTrigger("OnHit");
    }

    private void PlayAudio(AudioClip clip)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip, 1);
    }
}
