/*
 * Drives an expandable noticeboard panel. SetUpNoticeboard fills it from the sprites held by
 * Hub_GetAPI, or shows the empty-state object instead. Noticeboard_Open and Noticeboard_Close run
 * coroutines that animate it between a small thumbnail and a full scrollable view. Both coroutines
 * share the global Hub_SceneManager.isAnimating flag, so a call made while any hub animation runs
 * does nothing. Awake must run first, because it caches every tween and records the pop-up's
 * starting parent, which closing restores.
 */
using UnityEngine;

public class Hub_Noticeboard : MonoBehaviour
{
	/// <summary>
	/// Parent of popUp as found in Awake; the pop-up is moved under the pop-ups object while open
	/// and put back here on close.
	/// </summary>
	Transform originalParent = null;

	public GameObject closeButton = null;
	TweenAlpha closeButton_TweenAlpha = null;

	public Transform screen = null;
	public BoxCollider2D screen_Collider2D = null;
	TweenWidth screen_TweenWidth = null;
	TweenHeight screen_TweenHeight = null;

	public Transform popUp = null;
	TweenPosition popUp_TweenPos = null;
	TweenScale popUp_TweenSca = null;

	[Header("Scroll View Stuff")]
	public UIPanel scrollView_UiPanel = null;
	
	TweenAlpha scrollView_TweenAlpha = null;
	UIProgressBar scrollView_UiProgressBar = null;

	public GameObject noNotices = null;
	public UI2DSprite content = null,
		thumbnail = null;

	[Header("Swipe Stuff")]
	float swipeInvalidDuration = 0;
	float swipeInvalidDelay = 0;
	Vector2 swipe_StartPos = Vector2.zero,
		swipe_EndPos = Vector2.zero;

	void Awake()
	{
		originalParent = popUp.parent;

		closeButton_TweenAlpha = closeButton.GetComponent<TweenAlpha>();
		closeButton_TweenAlpha.ResetToBeginning();
		screen_TweenWidth = screen.GetComponent<TweenWidth>();
		// Width and height tweens start from the screen's size as laid out in the scene, so
		// reversing them returns it to exactly that size.
		screen_TweenWidth.from = screen.GetComponent<UIWidget>().width;
		screen_TweenWidth.ResetToBeginning();
		screen_TweenHeight = screen.GetComponent<TweenHeight>();
		screen_TweenHeight.from = screen.GetComponent<UIWidget>().height;
		screen_TweenHeight.ResetToBeginning();
		scrollView_TweenAlpha = scrollView_UiPanel.GetComponent<TweenAlpha>();
		scrollView_TweenAlpha.ResetToBeginning();
		popUp_TweenPos = popUp.GetComponent<TweenPosition>();
		popUp_TweenPos.ResetToBeginning();
		popUp_TweenSca = popUp.GetComponent<TweenScale>();
		popUp_TweenSca.ResetToBeginning();

		scrollView_UiProgressBar = scrollView_UiPanel.GetComponent<UIProgressBar>();

		// Durations are tied together so the coroutines' waits, which each read one tween's
		// duration, match the tweens they wait on; popUp_TweenPos sets the duration for the size
		// and scale tweens.
		closeButton_TweenAlpha.duration = scrollView_TweenAlpha.duration;
		screen_TweenWidth.duration = screen_TweenHeight.duration = popUp_TweenSca.duration = popUp_TweenPos.duration;

		content.sprite2D = thumbnail.sprite2D = null;

		swipeInvalidDelay = 1;
	}

	public void SetUpNoticeboard()
	{
		// Both sprites are needed; if either is missing, the screen is hidden and the empty-state
		// object is shown.
		if (Hub_GetAPI.noticeboard_Content != null && Hub_GetAPI.noticeboard_Thumbnail != null)
		{
			content.sprite2D = Hub_GetAPI.noticeboard_Content;
			// Content height follows the texture's pixel height, which later decides whether the
			// opened view scrolls.
			content.height = Hub_GetAPI.noticeboard_Content.texture.height;

			thumbnail.sprite2D = Hub_GetAPI.noticeboard_Thumbnail;

			screen.gameObject.SetActive(true);
			noNotices.gameObject.SetActive(false);
			content.gameObject.SetActive(false);
			thumbnail.gameObject.SetActive(true);
		}
		else
		{
			screen.gameObject.SetActive(false);
			noNotices.gameObject.SetActive(true);
			content.gameObject.SetActive(false);
			thumbnail.gameObject.SetActive(false);
		}

		Debug.Log("Noticeboard Finished Set Up");
	}

	public void Noticeboard_Open()
	{
		StartCoroutine(Noticeboard_Open_IEnum());
	}

	public void Noticeboard_Close()
	{
		StartCoroutine(Noticeboard_Close_IEnum());
	}

	System.Collections.IEnumerator Noticeboard_Open_IEnum()
	{
		// If another hub animation is running, the coroutine ends at once and the request is
		// dropped, not queued.
		if (!Hub_SceneManager.isAnimating)
		{
			Hub_SceneManager.isAnimating = true;

			// Collider is off so the screen can't be tapped again while open; Close turns it back
			// on at the very end.
			screen_Collider2D.enabled = false;

			popUp.parent = Hub_SceneManager.GetForPopUpsObj;

			closeButton_TweenAlpha.PlayForward();
			scrollView_TweenAlpha.PlayForward();

			yield return new WaitForSeconds(closeButton_TweenAlpha.duration);

			content.gameObject.SetActive(true);
			thumbnail.gameObject.SetActive(false);

			// Start values are taken from the current transform, so the pop-up grows from wherever
			// it sits now.
			popUp_TweenPos.from = popUp.transform.localPosition;
			popUp_TweenPos.PlayForward();
			popUp_TweenSca.from = popUp.transform.localScale;
			popUp_TweenSca.PlayForward();

			screen_TweenWidth.PlayForward();
			screen_TweenHeight.PlayForward();

			yield return new WaitForSeconds(popUp_TweenPos.duration);

			// Scrolling is enabled only when the content is taller than the final screen height
			// plus the panel's top-minus-bottom anchor offset. Example: a target height of 800
			// with anchors -10 and 10 gives a limit of 780, so a 1000-pixel image gets its drag
			// collider and the bar set to 0.
			if (content.height > screen_TweenHeight.to + (scrollView_UiPanel.topAnchor.absolute - scrollView_UiPanel.bottomAnchor.absolute))
			{
				content.GetComponent<BoxCollider2D>().enabled = true;
				scrollView_UiProgressBar.value = 0;
			}
			else
			{
				scrollView_UiProgressBar.value = 0.5f;
				content.GetComponent<BoxCollider2D>().enabled = false;
			}

			scrollView_TweenAlpha.PlayReverse();

			yield return new WaitForSeconds(scrollView_TweenAlpha.duration);

			TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Noticeboard", "Opened");

			// The flag clears only after the last wait, so every step above finishes before
			// another animation may start.
			Hub_SceneManager.isAnimating = false;
		}
	}

	System.Collections.IEnumerator Noticeboard_Close_IEnum()
	{
		if (!Hub_SceneManager.isAnimating)
		{
			Hub_SceneManager.isAnimating = true;

			closeButton_TweenAlpha.PlayReverse();
			scrollView_TweenAlpha.PlayForward();

			yield return new WaitForSeconds(closeButton_TweenAlpha.duration);

			// Full content is swapped back for the thumbnail before the shrink, mirroring the
			// order used when opening.
			content.gameObject.SetActive(false);
			thumbnail.gameObject.SetActive(true);

			popUp_TweenPos.PlayReverse();
			popUp_TweenSca.PlayReverse();

			screen_TweenWidth.PlayReverse();
			screen_TweenHeight.PlayReverse();

			yield return new WaitForSeconds(popUp_TweenPos.duration);

			scrollView_TweenAlpha.PlayReverse();

			yield return new WaitForSeconds(scrollView_TweenAlpha.duration);

			// Parent is restored only after all tweens end, so the whole shrink plays under the
			// pop-ups object.
			popUp.parent = originalParent;

			screen_Collider2D.enabled = true;

			TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Noticeboard", "Closed");

			Hub_SceneManager.isAnimating = false;
		}
	}
}
