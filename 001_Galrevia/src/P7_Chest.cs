/*
 * Reveals a chest's content in timed stages: the lid sprite fades out, the given diamond or bomb
 * is moved into the chest and tweened upward, and a particle effect plays with a sound from the
 * game manager. After that, a completion flag is set, which the manager polls. SetUp must be
 * called before OpenChest because the particle stage calls back through gameManagerRef. With
 * default timings, the flag turns true about 1.9 s after OpenChest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P7_Chest : MonoBehaviour
{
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

	private GameManager_P7_New gameManagerRef;
	private GameObject contentObject;
	private ParticleSystem contentParticle;
	private ChestContentType contentType;
	/// <summary>
	/// Cleared at the start of each OpenChest and set only at the end of RunShowingParticle.
	/// </summary>
	private bool isProcessComplete;

	public void SetUp(GameManager_P7_New gameManagerRef)
	{
		this.gameManagerRef = gameManagerRef;
	}

	public void OpenChest(GameObject contentObject, ParticleSystem contentParticle, ChestContentType contentType)
	{
		this.isProcessComplete = false;
		this.contentObject = contentObject;
		this.contentParticle = contentParticle;
		this.contentType = contentType;
		TweenAlpha.Begin(chestHeadSprite.gameObject, this.openDuration, 0.0f).SetOnFinished(OnOpeningChestComplete);
	}

	private void OnOpeningChestComplete()
	{
		contentObject.transform.SetParent(transform, true);
		contentObject.SetActive(true);

		// The first tween is the fallback for NONE. DIAMOND and BOMB set their own start position
		// and target, and each Begin replaces the tween on the same object.
		TweenPosition tweenPosition = TweenPosition.Begin(contentObject, 0.5f, new Vector3(4.0f, 180.0f, 0.0f));
		if(contentType == ChestContentType.DIAMOND)
		{
			contentObject.transform.localPosition = new Vector3(12.0f, 100.0f, 0.0f);
			tweenPosition = TweenPosition.Begin(contentObject, 0.5f, new Vector3(4.0f, 160.0f, 0.0f));
		}
		else if(contentType == ChestContentType.BOMB)
		{
			contentObject.transform.localPosition = new Vector3(4.0f, 100.0f, 0.0f);
			tweenPosition = TweenPosition.Begin(contentObject, 0.5f, new Vector3(4.0f, 180.0f, 0.0f));
		}

		if(tweenPosition != null)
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
		yield return new WaitForSeconds(0.2f);
		contentParticle.gameObject.SetActive(true);
		contentParticle.transform.SetParent(transform, true);
		if(contentType == ChestContentType.DIAMOND)
		{
			gameManagerRef.PlayDiamondFoundAudio();
			contentParticle.transform.localPosition = new Vector3(5.0f, 110.0f, 0.0f);
		}
		else if(contentType == ChestContentType.BOMB)
		{
			gameManagerRef.PlayBombExplosionAudio();
			contentParticle.transform.localPosition = new Vector3(0.0f, 165.0f, 0.0f);
		}
		contentParticle.Play();

		yield return new WaitForSeconds(0.5f);
		// After half a second of particles the bomb is hidden, while a diamond stays visible.
		if(contentType == ChestContentType.BOMB)
		{
			contentObject.SetActive(false);
		}

		yield return new WaitForSeconds(0.5f);
		this.isProcessComplete = true;
	}

	//reset color back to normal
	public void Reset()
	{
		// White restores full alpha, undoing the lid fade from OpenChest.
		chestHeadSprite.color = Color.white;
	}

	public bool GetIsProcessComplete()
	{
		return isProcessComplete;
	}
}
