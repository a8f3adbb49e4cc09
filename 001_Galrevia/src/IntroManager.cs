using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class IntroManager: MonoBehaviour
{
	public UILabel labelCloseButton;									// UILabel for button to close intro slides
	public GameObject panelMovable;										// Movable holder of the pages
	public DraggableBox draggableBox;									// DraggableBox of panelMovable
	public GameObject panelIntroPanelRoot;								// In-game root object of IntroPanel

	/// <summary>
	/// Holds the previous frame's drag state, so the release branch runs once, on the first frame
	/// after dragging ends.
	/// </summary>
	bool isStartDrag = false;											// Determines whether the drag is just started
	[HideInInspector] public bool isClosing = false;					// Determines whether to close the slides
	[HideInInspector] public int currentPage = 0;						// Current active page indicator
    public int numberOfPages = 3;										// Number of total pages
    public int pageWidth = 1440;										// Width of each of those pages
    public float pageMovementRate = 8f;									// Lerping rate of page animations
    public float dragPagePosAdjustMultiplier = 0.5f;					// Page position adjustment multiplier, explicitly to show a small portion of the neighbor page
    public int dragPageChangeThreshhold = 200;							// Indicator of how much dragging required to change the page upon one click
    public string labelCloseButtonKeyword = "SKIP";						// Intro close button label's retrieval string keyword
    public string labelCloseButtonPrefix = "[";							// Intro close button label's prefix
    public string labelCloseButtonSuffix = "]";							// Intro close button label's suffix

	// Establish necessary references
	public string sceneNameNext = string.Empty;							// Next scene's name

	/// <summary>
	/// Set up label, position, and others at start
	/// </summary>
	void Start()
	{
		// Those are inside 'Start()' method to ensure localized keywords
		// are accompanied with the named string since UNITY 5.6+ changes
		// to not attach all component serializations during Awake(), hence
		// simply putting them under Start() also works, or Awake() would
		// work back in UNITY 4.6+
		labelCloseButton.text = labelCloseButtonPrefix + GameSetting.GetLocalizedString(labelCloseButtonKeyword) + labelCloseButtonSuffix;
        // Starts two page widths to the right, e.g. x = 2880 at width 1440, so the first page
        // slides in from off screen.
        panelMovable.transform.localPosition = new Vector3(pageWidth * 2, 0, 0);
	}

	/// <summary>
	/// Load scene using name stored in 'sceneNameNext'
	/// </summary>
	public void GoToNextScene()
	{
		// An empty name skips loading and only warns, so a missing Inspector value never throws
		// here.
		if (sceneNameNext != string.Empty) { SceneManager.LoadScene(sceneNameNext); }
		else { Debug.LogWarning("Warning: String 'sceneNameNext' is left empty in IntroManager's Inspector."); }
	}

	/// <summary>
	/// Close the intro panel
	/// </summary>
	public void ClosePanel()
	{
		// The close is logged to both analytics services before the slide-out starts, so it is
		// recorded even if the panel is destroyed mid-animation.
		Singleton<FacebookManager>.Instance.LogClosedIntroductionSlides();
		Singleton<FirebaseManager>.Instance.LogClosedIntroductionSlides();
		isClosing = true;
	}

	/// <summary>
	/// Handle page movements and sliding actions
	/// </summary>
	void Update()
	{
		// Declare local variable
		Vector3 finalPosition = Vector3.zero;

		// Press space to close, in debug builds only
		if (Input.GetKeyDown(KeyCode.Space))
		{
			// Space only closes in debug builds, and unlike ClosePanel it logs no analytics event.
			if (Debug.isDebugBuild) { isClosing = true; }
		}

		// Check if in closing progress
		if (isClosing == false) {
			// Make sure any page number in scriptable bounds
			if (currentPage < 0) { currentPage = 0; }
			// If numberOfPages is zero or less this yields -1, and the clamp above only corrects
			// it on the next frame.
			if (currentPage >= numberOfPages) { currentPage = numberOfPages -1; }

			// Check if being dragged
			if (draggableBox.isBeingDragged) {
				// Update page position onto drag position
				finalPosition = new Vector3(-currentPage * pageWidth + draggableBox.transform.localPosition.x * dragPagePosAdjustMultiplier, 0, 0);
			}

			// Not being dragged
			else {
				// Check if newly released drag
				if (isStartDrag == true) {				
					// Dragged to the right
					if (draggableBox.transform.localPosition.x > dragPageChangeThreshhold) {
						// Go back to the page on the left
						currentPage --;

						// Limit left bound
						if (currentPage < 0) {
							currentPage = 0;
						}
					}
					// Dragged to the left
					if (draggableBox.transform.localPosition.x < -dragPageChangeThreshhold) {
						// Go to the page on the right
						currentPage ++;

						// Limit right bound
						if (currentPage >= numberOfPages) {
							// Both direction checks run in turn, but a release position cannot
							// pass both thresholds, so at most one page changes per release.
							currentPage = numberOfPages -1;
						}
					}
					// Reset drag back to start position
					draggableBox.transform.localPosition = draggableBox.startPosition;
				}

				// Update page position to target current page
				finalPosition = new Vector3(pageWidth * -currentPage, 0, 0);
			}
		}
		// Currently in closing
		else {
			// Target lies one page past the last, e.g. -5760 for 3 pages of 1440, so the panel
			// slides fully off to the left before the root is destroyed.
			finalPosition = new Vector3(-pageWidth * (numberOfPages +1), 0, 0);
			float distance = Vector3.Distance(finalPosition, panelMovable.transform.localPosition);
			// Lerping never lands exactly on the target, so a small distance counts as arrival;
			// with a tiny pageMovementRate this may take many frames.
			if (distance < 1.2f)
			{
				Destroy(panelIntroPanelRoot);
			}
		}

		// Check if dragging just started
		isStartDrag = draggableBox.isBeingDragged;

		// Shifts every target one unit right, after the closing distance check has already used
		// the unshifted target.
		finalPosition.x++;

		// Get page's final position, and the lerping goes
		panelMovable.transform.localPosition = Vector3.Lerp(panelMovable.transform.localPosition, finalPosition, pageMovementRate * Time.deltaTime);
	}
}
