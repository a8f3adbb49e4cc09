/*
 * Fires the stage Animator triggers for intro, shooting, game over and correct answer, and relays
 * named points in those animations back out as UnityEvents.
 */
using UnityEngine;
using UnityEngine.Events;

public class P337_StageAnimator : MonoBehaviour 
{
	private Animator anim;

	[SerializeField]
	private ParticleSystem treasureExplosionParticle;

	public UnityEvent onIntroEnd = new UnityEvent();
	public UnityEvent onShotFired = new UnityEvent();
	public UnityEvent onGameOver = new UnityEvent();
	public UnityEvent onCorrectOver = new UnityEvent();

	private void Awake ()
	{
		anim = GetComponent<Animator> ();
	}

	public void PlayIntro ()
	{
		anim.SetTrigger ("Intro");
	}

	public void PlayShoot ()
	{
		anim.SetTrigger ("Shoot");
	}

	public void PlayGameOver ()
	{
		anim.SetTrigger ("GameOver");
	}

	public void PlayCorrectOver ()
	{
		anim.SetTrigger ("Correct");
	}

	/// <summary>
	/// The Reach methods and PlayAudio are private, so they are reached by name, as Unity animation
	/// events are, rather than by direct calls. ReachTreasureExplodePoint plays its particles
	/// itself instead of raising an event.
	/// </summary>
	private void ReachIntroEnd ()
	{	
		onIntroEnd.Invoke ();
	}

	private void ReachShootingPoint ()
	{	
		onShotFired.Invoke ();
	}

	private void ReachGameOverPoint ()
	{	
		onGameOver.Invoke ();
	}

	private void ReachTreasureExplodePoint ()
	{	
		treasureExplosionParticle.Play ();
	}

	private void ReachCorrectEnd ()
	{	
		onCorrectOver.Invoke ();
	}

	private void PlayAudio (AudioClip clip)
	{	
		SoundManager_ZapZapMath.Instance.PlaySoundEffect (clip, 1f);
	}
}
