/*
 * Base class for a clickable cargo piece that shows a number and can act as the place an answer is
 * written. Initialize picks up the collider. SetupWholeNumber writes the label. For a submit area,
 * it makes the whole-number object the only submit point and its label the currentLabel that
 * answers go into. A click plays a short scale effect at the touch point with a metal sound, and
 * subclasses override ClickAction to replace this.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CargoBase_ChooChooDelivery : MonoBehaviour
{
    public AudioClip metalSound;
    public AudioSource audioSource;
    public List<NumberObject_ChooChooDelivery> submitPoint;
    public NumberObject_ChooChooDelivery wholeNumber;
    public TweenScale clickEffect;
    public UILabel currentLabel;
    public BoxCollider2D cargoCollider;
    /// <summary>
    /// Keeps a second click effect from starting until the running one has finished and hidden
    /// itself.
    /// </summary>
    bool isEffectRunning;

    public virtual void Initialize(){
        if (this.GetComponent<BoxCollider2D>() != null){
            cargoCollider = this.GetComponent<BoxCollider2D>();
        }
    }

    public virtual void ResetObject(){
        if (clickEffect != null){
            clickEffect.gameObject.SetActive(false);
        }

        SetClickable(true);
    }

    public void SetClickable(bool enable)
    {
        if (cargoCollider != null)
        {
            cargoCollider.enabled = enable;
        }
    }

    public void SetupWholeNumber(string text, bool isSubmitArea)
    {
        wholeNumber.SetLabel(text);
        wholeNumber.SetHighlightActive(false);

        if (isSubmitArea)
        {
            submitPoint = new List<NumberObject_ChooChooDelivery>();
            currentLabel = null;
            currentLabel = wholeNumber.GetUILable();
            submitPoint.Add(wholeNumber);
        }
    }

    public virtual void SetHighLightActive(bool enable)
    {
        if (submitPoint.Count > 0)
        {
            submitPoint.ForEach(x => x.SetHighlightActive(enable));
        }
    }

    void OnClick()
    {
        ClickAction();
    }

    protected virtual void ClickAction()
    {
        if (clickEffect != null && !isEffectRunning)
        {
            StartCoroutine(RunClickEffect());
        }
    }

    public IEnumerator RunClickEffect()
    {
        isEffectRunning = true;

        var parent = clickEffect.transform.parent;

        // Places the effect under the touch by turning UICamera.lastWorldPosition into the
        // parent's local space.
        clickEffect.transform.localPosition = parent.InverseTransformPoint(UICamera.lastWorldPosition);
        clickEffect.gameObject.SetActive(true);

        audioSource.PlayOneShot(metalSound, 0.3f);
        clickEffect.PlayForward();

        yield return new WaitForSeconds(clickEffect.duration);
        clickEffect.ResetToBeginning();

        clickEffect.gameObject.SetActive(false);

        isEffectRunning = false;
    }


}
