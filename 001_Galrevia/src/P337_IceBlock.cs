/*
 * One ice tile that holds a character and moves through health 2 (intact), 1 (cracked) and 0
 * (exploded). It reports presses, releases and drags through its UnityEvents. Labels stay
 * transparent until ShowCharacter fades them in. Drag deltas and touch offsets are scaled to a
 * 1920-unit screen height, so listeners see the same numbers at any resolution.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

public class P337_IceBlock : MonoBehaviour 
{
	#region Event

	[System.Serializable]
	public class InceBlockPressEvent: UnityEvent<P337_IceBlock>
	{}

	[System.Serializable]
	public class InceBlockReleaseEvent: UnityEvent<P337_IceBlock>
	{}

	[System.Serializable]
	public class IceBlockDragEvent: UnityEvent<Vector2>
	{}

	#endregion

	[SerializeField]
	private GameObject normal;
	private Transform normalTransform;

	[SerializeField]
	private GameObject cracked;
	private Transform crackedTransform;

	[SerializeField]
	public UILabel normalLabel;

	[SerializeField]
	private UILabel ghostLabel;

	[SerializeField]
	private ParticleSystem explosionEffect;

	[Header("SFX")]
	[SerializeField]
	private AudioClip explodeAudio;

	private int health;
	private bool mPressed;

	public InceBlockPressEvent onPress = new InceBlockPressEvent();
	public InceBlockReleaseEvent onRelease = new InceBlockReleaseEvent();

	public IceBlockDragEvent onDrag = new IceBlockDragEvent();

	public int index { get; private set; }

	private string cachedCharacter = string.Empty;

	public float offsetFromCenter;

	public int highlightIndex { get; private set; }

    /// <summary>
    /// Shared by every block: an explosion sound closer than sfxDelayLimiter to the last one is
    /// skipped. In a row ripple, blocks at equal distance on either side of the start explode
    /// together, so only one of each pair is heard.
    /// </summary>
    public static float lastPlayedSoundTime = -1;
    public static float sfxDelayLimiter = 0.1f;

	public string getCharacter
	{
		get
		{
			return cachedCharacter;
		}
	}

	private float screenFactor = 1f;

	private void Awake ()
	{
		// On a 1080-pixel-high screen this is about 1.78, so a 100-pixel drag is reported as about
		// 178.
		screenFactor = 1920f / Screen.height;

		normalTransform = normal.transform;
		crackedTransform = cracked.transform;

		ResetToInitial ();
	}

	public void SetIndex (int index)
	{
		this.index = index;
	}

	public void SetHighlightIndex (int id)
	{
		highlightIndex = id;
	}

	public void SetData (string character)
	{
		// Resetting first clears the old character and restores health to 2 before the new text is
		// set.
		ResetToInitial ();

		cachedCharacter = character;
		normalLabel.text = cachedCharacter;
		ghostLabel.text = cachedCharacter;
	}

	/// <summary>
	/// Changes only the stored character; both labels keep showing the old text.
	/// </summary>
	public void MutateCachedForNextRound (string character)
	{
		cachedCharacter = character;
	}

	public void ShowCharacter ()
	{
		TweenAlpha.Begin (normalLabel.gameObject, 0.333f, 1f, 0f);
	}

	public void ResetToInitial ()
	{
		TweenScale tweenScale = normal.GetComponent<TweenScale> ();
		// Tweens left running from an explosion are stopped before scale is restored, so they
		// cannot shrink the block again.
		if (tweenScale != null) 
		{
			tweenScale.enabled = false;
		}

		tweenScale = cracked.GetComponent<TweenScale> ();
		if (tweenScale != null) 
		{
			tweenScale.enabled = false;
		}

		normalTransform.localScale = Vector3.one;
		crackedTransform.localScale = Vector3.one;
		cracked.SetActive (false);
		normal.SetActive (true);

		normalLabel.alpha = 0;

		cachedCharacter = string.Empty;

		health = 2;

		normalLabel.text = cachedCharacter;
		ghostLabel.text = cachedCharacter;
	}

	public void ShowCracked ()
	{
		cracked.SetActive (true);
		normal.SetActive (false);
		health = 1;
	}

	public void PlayExplode (float delay)
	{
		StartCoroutine (PlayExplosion (delay));

		// Health drops at once, before the delayed visuals, so OnPress ignores the block while it
		// waits to explode.
		health = 0;
	}

	System.Collections.IEnumerator PlayExplosion (float delay)
	{
		yield return new WaitForSeconds (delay);

		TweenScale.Begin (normal, 0.167f, new Vector3 (1, 0, 1));
		TweenScale.Begin (cracked, 0.167f, new Vector3 (1, 0, 1));
		TweenAlpha.Begin (normalLabel.gameObject, 0.167f, 0f, 0f);

		explosionEffect.Play ();

        if(Time.time >= lastPlayedSoundTime + sfxDelayLimiter)
        {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(explodeAudio, 1f);
            lastPlayedSoundTime = Time.time;
        }
	}

	private void OnPress (bool pressed)
	{
		if (P337_Ui.iceBlockInteractable == false) 
		{
			return;	
		}

		// Exploded and empty blocks take no input.
		if (health <= 0 || cachedCharacter == string.Empty) 
		{
			return;	
		}

		mPressed = pressed;

		var clicked = UICamera.currentTouch.pos;
		var block = (Vector2)UICamera.currentCamera.WorldToScreenPoint (transform.position);

		// Horizontal distance from the block center to the touch, in the same scaled units as
		// drag.
		offsetFromCenter = (clicked.x - block.x) * screenFactor;

		if (pressed) 
		{
			onPress.Invoke (this);
		}
		else 
		{
			onRelease.Invoke (this);
		}
	}

	private void OnDrag (Vector2 delta)
	{
		if (P337_Ui.iceBlockInteractable == false) 
		{
			return;	
		}

		if (!mPressed) 
		{
			return;	
		}

		onDrag.Invoke (delta * screenFactor);
	}
}
