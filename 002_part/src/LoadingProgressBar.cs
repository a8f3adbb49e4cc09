/*
 * Drives a loading screen made of a progress bar, whose sprite width scales with a value from 0 to
 * 1, a percentage label with a localized suffix, header and description labels, and an animated
 * box whose colors change on each call to OnAnimationStarted. Start records the sprite's full
 * width from the scene before it zeroes that width, so SetProgress only gives sensible widths
 * after Start has run. OnAnimationStarted picks a different box color each time and carries the
 * previous screen color onto the first screen sprite. UseLoadingProgressBarCameraToRender switches
 * rendering to a dedicated camera and layer.
 */
using UnityEngine;

public class LoadingProgressBar : MonoBehaviour {
	[SerializeField] Camera loadingProgressBarCamera;
	[SerializeField] UICamera loadingProgressBarUiCamera;

	[SerializeField] UI2DSprite progressBarSprite;
	[SerializeField] UILabel headerLabel;
	[SerializeField] UILabel descriptionLabel;
	[SerializeField] UILabel progressLabel;

	[SerializeField] Animator animatorRef;
	[SerializeField] LoadingProgressBar.BoxColorData[] boxColorDataArray;
	[SerializeField] UI2DSprite boxForeSprite;
	[SerializeField] UI2DSprite boxSideSprite;
	[SerializeField] UI2DSprite screenOneSprite;
	[SerializeField] UI2DSprite screenTwoSprite;
	
	[SerializeField] Color defaultScreenColor;
	[SerializeField] int defaultColorIndex = 0;
	
	/// <summary>
	/// These two fields carry state from one OnAnimationStarted call to the next. They are seeded
	/// in Start from the default index and the default screen color.
	/// </summary>
	int lastColorIndex;
	Color lastScreenColor;
	int progressBarFullWidth;
	string toCompleteLocalizedString = string.Empty;

	[System.Serializable]
	public class BoxColorData {
		[SerializeField] Color foreColor;
		[SerializeField] Color sideColor;
		public Color GetForeColor () {
			return this.foreColor;
		}
		public Color GetSideColor () {
			return this.sideColor;
		}
	}

	public void Start () {
		this.lastColorIndex = this.defaultColorIndex;
		this.lastScreenColor = this.defaultScreenColor;

		// The width is read before it is set to 0. SetProgress scales from this stored width.
		this.progressBarFullWidth = this.progressBarSprite.width;
		this.toCompleteLocalizedString = GameSetting.GetLocalizedString("to complete");
		this.progressBarSprite.width = 0;
		this.SetProgress(0.0f);

		this.animatorRef.Play("Progression");
	}

	public void OnAnimationStarted () {
		int selectedIndex = 0;
		// The loop picks again until the index differs from the last one. With only one entry the
		// length check ends the loop after one pick. The array needs at least one entry, because
		// an index of 0 is used even when it is empty.
		do {
			selectedIndex = UnityEngine.Random.Range(0, this.boxColorDataArray.Length);
		} while (selectedIndex == lastColorIndex && this.boxColorDataArray.Length > 1);

		BoxColorData selectedBoxColorData = this.boxColorDataArray[selectedIndex];
		this.boxForeSprite.color = selectedBoxColorData.GetForeColor();
		this.boxSideSprite.color = selectedBoxColorData.GetSideColor();
		this.lastColorIndex = selectedIndex;

		// Screen one shows the previous color and screen two shows the new fore color, so the two
		// screens hand over from the old box color to the new one.
		this.screenOneSprite.color = this.lastScreenColor;
		this.screenTwoSprite.color = selectedBoxColorData.GetForeColor();
		this.lastScreenColor = this.screenTwoSprite.color;
	}
	
	public void SetHeaderLabel (string header) {
		this.headerLabel.text = header;
	}

	public void SetDescriptionLabel (string description) {
		this.descriptionLabel.text = description;
	}

	public void SetProgress (float progressValue) {
		// For example, with a full width of 600 and a progress value of 0.456, the width becomes
		// 273 and the label reads "45% " followed by the suffix. The value isn't clamped, so
		// inputs outside 0 to 1 give widths outside the range 0 to full width.
		this.progressBarSprite.width = Mathf.FloorToInt(this.progressBarFullWidth * progressValue);	// set progress 0% to 100%
		this.progressLabel.text = Mathf.FloorToInt(progressValue * 100.0f) + "% " + this.toCompleteLocalizedString;	// update progress text to 0% - 100%
	}

	public void SetProgressToDone () {
		this.progressLabel.text = "Download Complete!";	// update progress text to 100%
	}

	public void SetProgressToFailed () {
		this.progressLabel.text = "Download Failed";	// update progress text to Failed
	}

	/// <summary>
	/// Nothing happens without a dedicated camera. When it is present, the camera is turned on and
	/// this whole hierarchy is moved onto the LoadingProgressBar layer. The event type of the first
	/// UICamera found is then copied onto this bar's UICamera.
	/// </summary>
	public void UseLoadingProgressBarCameraToRender () {
		if(this.loadingProgressBarCamera != null) {
			UICamera mainUiCamera = FindObjectOfType<UICamera>();
			loadingProgressBarCamera.gameObject.SetActive(true);
			GameObjectHelper.SetLayerRecursively(this.gameObject, LayerMask.NameToLayer("LoadingProgressBar"));

			if(mainUiCamera != null && this.loadingProgressBarUiCamera != null) {
				this.loadingProgressBarUiCamera.eventType = mainUiCamera.eventType;
			}
		}
	}
}
