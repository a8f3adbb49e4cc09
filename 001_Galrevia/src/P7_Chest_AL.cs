/*
 * Opens a chest in stages: OpenChest fades the lid sprite out, the fade's finish callback moves
 * the content under the chest and tweens it upward, and that tween's finish starts a coroutine
 * that places and plays the particle with a matching sound. NGUI finish callbacks chain the
 * stages, so the content, particle and type stored by OpenChest are read later by those callbacks.
 * The completion flag is cleared on open and set about 1.2 s after the content stops moving, so a
 * caller can poll it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P7_Chest_AL : MonoBehaviour {

    public enum ChestContentType
    {
        NONE,
        DIAMOND,
        BOMB
    }

    [SerializeField]
    private UI2DSprite chestHeadSprite;
    [SerializeField]
    private float openDuration = 0.2f;

    private GameManager_P7_New_AL gameManagerRef;
    private GameObject contentObject;
    private ParticleSystem contentParticle;
    private ChestContentType contentType;
    private bool isProcessComplete;

    public void SetUp(GameManager_P7_New_AL gameManagerRef)
    {
        this.gameManagerRef = gameManagerRef;
    }

    public void OpenChest(GameObject contentObject, ParticleSystem contentParticle, ChestContentType contentType)
    {
        isProcessComplete = false;

        this.contentObject = contentObject;
        this.contentParticle = contentParticle;
        this.contentType = contentType;

        // Fades the head sprite to alpha 0 over openDuration. Reset restores it by setting the
        // color back to opaque white.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(chestHeadSprite.gameObject, openDuration, 0f, 0f);
        tweenAlpha.SetOnFinished(OnOpeningChestComplete);
    }

    private void OnOpeningChestComplete()
    {
        // Reparenting keeps the world position, so the local positions set below are measured from
        // the chest.
        contentObject.transform.SetParent(transform, true);
        contentObject.SetActive(true);

        // For NONE this is the only tween, and it starts wherever the content already sits. The
        // DIAMOND and BOMB branches first snap the content to a start point and then replace this
        // tween.
        TweenPosition tweenPosition = TweenPosition.Begin(contentObject, 0.5f, new Vector3(4f, 180f, 0f));
        if (contentType == ChestContentType.DIAMOND)
        {
            contentObject.transform.localPosition = new Vector3(12f, 100f, 0f);
            tweenPosition = TweenPosition.Begin(contentObject, 0.5f, new Vector3(4f, 160f, 0f));
        }
        else if (contentType == ChestContentType.BOMB)
        {
            contentObject.transform.localPosition = new Vector3(4f, 100f, 0f);
            tweenPosition = TweenPosition.Begin(contentObject, 0.5f, new Vector3(4f, 180f, 0f));
        }

        if (tweenPosition != null)
        {
            tweenPosition.method = UITweener.Method.EaseOut;
            tweenPosition.SetOnFinished(ShowParticle);
        }
    }

    private void ShowParticle()
    {   
        StartCoroutine(RunShowingParticle());
    }

    private IEnumerator RunShowingParticle()
    {
        // Timeline after the content lands: wait 0.2 s, start the particle and sound, wait 0.5 s,
        // hide a bomb's content, wait 0.5 s, set the flag. That is 1.2 s in all.
        yield return new WaitForSeconds(0.2f);

        contentParticle.gameObject.SetActive(true);
        contentParticle.transform.SetParent(transform, true);

        if (contentType == ChestContentType.DIAMOND)
        {
            gameManagerRef.PlayDiamondFoundAudio();
            contentParticle.transform.localPosition = new Vector3(5f, 110f, 0f);
        }
        else if (contentType == ChestContentType.BOMB)
        {
            gameManagerRef.PlayBombExplosionAudio();
            contentParticle.transform.localPosition = new Vector3(0f, 165f, 0f);
        }

        contentParticle.Play();

        yield return new WaitForSeconds(0.5f);

        if (contentType == ChestContentType.BOMB)
        {
            contentObject.SetActive(false);
        }

        yield return new WaitForSeconds(0.5f);

        isProcessComplete = true;
    }

    public void Reset()
    {
        chestHeadSprite.color = Color.white;
    }

    public bool GetIsProcessComplete()
    {
        return (isProcessComplete) ? true : false;
    }

}
