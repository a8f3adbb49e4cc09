/*
 * A draggable answer tile that drifts with a scrolling scene and can be dropped onto the train. An
 * owner calls UpdateMovement every frame. That call always advances a tracked position and wraps
 * it at borderToReset, but it moves the visible tile only while isMoving is true. OnPress switches
 * between two looks. While held, the tile is enlarged, shadowless and drawn ten depth units
 * higher. On release it restores its look and passes itself to SetSelfToCurrentAnswerBoxCallback,
 * so the owner can test where it was dropped.
 */
using UnityEngine;
using System;

public class AnswerBox_ChooChooDelivery : MonoBehaviour {
    public AudioSource audioSource;
    public AudioClip s_select;
    [SerializeField]
    TweenScale tweenScale;
    [SerializeField]
    Vector3 enlargeScale;
    public float sceneLength;
    public float sceneNumber;
    public Vector3 borderToReset;
    public float speedModifier;

    [SerializeField]
    BoxCollider2D boxCollider;
    public UILabel label;

    public Vector3 startPosition;
    public Vector3 currentBoxPos;
    public Vector3 movementSpeed;

    [SerializeField]
    UI2DSprite shadowSprite;
    [SerializeField]
    UI2DSprite boxSprite;

    public bool isMoving;
    public bool isUpdateMovement;
    public bool isEndGame;

    public Action<bool> TriggerHighlightCallback;
    public Action<AnswerBox_ChooChooDelivery> SetSelfToCurrentAnswerBoxCallback;

    /// <summary>
    /// The tracked position is reset along with the transform. Otherwise the tile would jump back
    /// to its old tracked spot once isMoving turns true again.
    /// </summary>
    public void ResetObject(){
        this.transform.localPosition = startPosition;
        currentBoxPos = startPosition;
        shadowSprite.gameObject.SetActive(true);

        this.transform.localScale = Vector3.one;
        this.tweenScale.enabled = true;
        this.tweenScale.PlayForward();

        isMoving = false;
        isUpdateMovement = false;
        isEndGame = false;
        speedModifier = 1;

        SetClickable(true);
    }

    public void SetClickable(bool enable){
        this.boxCollider.enabled = enable;
    }

    public void SetLabelText(string text){
        this.label.text = text;
    }

    void IncreaseDepth(){
        this.boxSprite.depth += 10;
        this.label.depth += 10;
    }

    void DecreaseDepth(){
        this.boxSprite.depth -= 10;
        this.label.depth -= 10;
    }

    void OnPress(bool isPressed){
        // While pressed, the tile stops following currentBoxPos. On release, isMoving turns true,
        // so the next UpdateMovement puts it back onto the tracked path.
        isMoving = !isPressed;

        if (isPressed)
        {
            this.transform.localScale = enlargeScale;
            this.tweenScale.enabled = false;
            audioSource.PlayOneShot(s_select);

            if(TriggerHighlightCallback != null)
            {
                TriggerHighlightCallback(true);
            }

            shadowSprite.gameObject.SetActive(false);
            IncreaseDepth();
        }
        else
        {
            this.transform.localScale = Vector3.one;
            this.tweenScale.enabled = true;
            this.tweenScale.PlayForward();

            if (TriggerHighlightCallback != null)
            {
                TriggerHighlightCallback(false);
            }

            if (SetSelfToCurrentAnswerBoxCallback != null)
            {
                SetSelfToCurrentAnswerBoxCallback(this);
            }
            shadowSprite.gameObject.SetActive(true);
            DecreaseDepth();
        }
    }

    public void UpdateMovement(){
        if (!isUpdateMovement)
            return;

        // With movementSpeed (-100,0,0), speedModifier 1 and a 0.02 s frame, the tracked position
        // moves 2 units left.
        currentBoxPos += movementSpeed * Time.deltaTime * speedModifier;

        if (currentBoxPos.x < borderToReset.x && !isEndGame)
        {
            Reposition();
        }

        if (!isMoving)
            return;
        
        this.transform.localPosition = currentBoxPos;
    }

    void Reposition(){
        // This jumps forward by the whole loop width. With sceneLength 1000 and sceneNumber 3, a
        // tile past the border moves 3000 units right.
        var newPosition = new Vector3(sceneLength * sceneNumber, 0, 0);
        currentBoxPos += newPosition;
    }
}
