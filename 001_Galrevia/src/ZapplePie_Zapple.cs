/*
 * Drives one draggable item in a counting puzzle run by GameManager_P286. Pressing it either
 * toggles a highlight that raises or lowers a number label (part 2, once dragging is off) or
 * freezes its physics so it can be dragged. Releasing it restores gravity and hands control back
 * to the manager. Trigger callbacks track whether it sits in the container, reparenting it and
 * keeping the manager's moved count current. Items dropped outside, or hitting the killbox, shrink
 * and fade, then go to PoolingSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ZapplePie_Zapple : MonoBehaviour
{
    public GameManager_P286 gameManager;

    /// <summary>
    /// Captured in Start so every temporary zeroing of gravity can be undone.
    /// </summary>
    private float oldGravity;

    public bool isHighlighted;
    public bool isOutside;

    Rigidbody2D rigidbody2d;
    TweenAlpha tweenAlpha1;
    TweenScale tweenScale1;
    TweenScale tweenScale2;
    UIDragObject uiDragObject;

    // Start is called before the first frame update
    void Start()
    {
        // Only entering the container trigger clears this.
        isOutside = true;

        rigidbody2d = GetComponent<Rigidbody2D>();
        oldGravity = rigidbody2d.gravityScale;

        // Child 1 holds both destroy tweens; child 2 holds the highlight scale tween.
        tweenAlpha1 = transform.GetChild(1).GetComponent<TweenAlpha>();
        tweenAlpha1.ResetToBeginning();

        tweenScale1 = transform.GetChild(1).GetComponent<TweenScale>();
        tweenScale1.ResetToBeginning();

        tweenScale2 = transform.GetChild(2).GetComponent<TweenScale>();
        tweenScale2.ResetToBeginning();

        uiDragObject = GetComponent<UIDragObject>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPressZapple()
    {
        gameManager.finger.SetActive(false);

        if (!gameManager.bool_Submitting)
        {
            GetComponent<AudioSource>().PlayOneShot(gameManager.audio_ZapplePressed);

            // Highlighting only works after dragging is disabled; otherwise the press stops the
            // fall so the item can be dragged.
            if (gameManager.isPart2 && !uiDragObject.enabled)
            {
                if (!isHighlighted)
                {
                    isHighlighted = true;
                    // The label is reparsed on each toggle, e.g. "3" becomes "4", and
                    // un-highlighting returns it to "3".
                    gameManager.a_Label.text = (int.Parse(gameManager.a_Label.text) + 1).ToString();
                    tweenScale2.PlayForward();
                }
                else
                {
                    isHighlighted = false;
                    gameManager.a_Label.text = (int.Parse(gameManager.a_Label.text) - 1).ToString();
                    tweenScale2.PlayReverse();
                }
            }
            else
            {
                rigidbody2d.gravityScale = 0;
                rigidbody2d.velocity = Vector2.zero;
            }
            
        }
    }

    public void OnReleaseZapple()
    {
        // Restored even while submitting, so a press freeze never outlasts the release.
        rigidbody2d.gravityScale = oldGravity;

        if (!gameManager.bool_Submitting)
        {
            if (gameManager.isPart2)
            {
                gameManager.Anim_Numbers();
            }
            else
            {
                if (isOutside)
                    StartCoroutine(Anim_Destroy());

                gameManager.ZappleMoved_Check();
            }

            // Once the instruction shows the localized "Add" text, dragging is turned off, which
            // routes the next part-2 press to the highlight toggle.
            if (gameManager.i_Label.text.Contains(GameSetting.GetLocalizedString("Add")))
                uiDragObject.enabled = false;
        }
    }

    IEnumerator Anim_Destroy()
    {
        rigidbody2d.gravityScale = 0;

        tweenScale1.ResetToBeginning();
        tweenScale1.PlayForward();

        tweenAlpha1.ResetToBeginning();
        tweenAlpha1.PlayForward();
        
        GetComponent<CircleCollider2D>().enabled = false;
        // The fading item stays with the container's hierarchy during the animation.
        transform.parent = gameManager.container.transform;
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_ZappleDisappear);

        // Waits for the shrink to finish, then restores gravity before the pool takes the object.
        yield return new WaitForSeconds(tweenScale1.duration);

        rigidbody2d.gravityScale = oldGravity;
        PoolingSystem.Instance.Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == gameManager.container)
        {
            isOutside = false;
            transform.parent = other.transform;

            gameManager.noOfZapplesMoved += 1;
        }
        else if (other.name == "Killbox")
        {
            // Read before Anim_Destroy reparents to the container, which would make this false.
            bool atSpawn = transform.parent == gameManager.zappleSpawn.transform;
            StartCoroutine(Anim_Destroy());

            if (atSpawn)
                gameManager.Respawn();
            else
                gameManager.ZappleMoved_Check();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Exits reported while the container is inactive leave the count unchanged.
        if (other.gameObject == gameManager.container && other.gameObject.activeSelf)
        {
            isOutside = true;
            transform.parent = gameManager.dispenser.transform;

            gameManager.noOfZapplesMoved -= 1;
        }
    }
}
