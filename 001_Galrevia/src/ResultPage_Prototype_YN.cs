/*
 * Runs the end-of-round result screen: OnResultPage resets the panels and starts a coroutine that
 * fills the experience ring, swaps the level icon for the next one, and then opens either the
 * treasure chest panel or the try-again panel. The chest panel plays a delivery animation and
 * enables the chest collider; a tap plays the opening sequence, which raises the level and
 * games-played count through Quest_Prototype_YN and finally reveals the OK button that loads the
 * menu scene. Start must run first because it caches the Animator, collider, sprite and tween
 * components and the rocket-part positions these coroutines use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResultPage_Prototype_YN : MonoBehaviour
{
	[Header("Panels")]
	public GameObject loadingPanel;
	public GameObject resultPageParent;
	public GameObject resultPagePanel;
	public GameObject treasurePanel;
	public GameObject tryAgainPanel;
	Animator treasurePanelAnimator;

	[Header("Result Detail")]
	public UI2DSprite expCircle;
	public UILabel levelText;
	public AudioSource sfxAudioSource;
	public GameObject[] characterIconObjectArray = new GameObject[4];
	public GameObject starParticle;
	public UI2DSprite rewardChestCapSpriteClass;
	public Sprite[] chestCapSpriteArray = new Sprite[3];


	public int characterLevel;
	public int displayedRocketIndex;
	/// <summary>
	/// Elapsed seconds of the ring fill; OnResultPage resets it to 0 and RunResultPanelAnimation
	/// advances it.
	/// </summary>
	public float time;
	public float TotalExpAnimTime;

	[Header("Quest Reward")]
	public GameObject okButton;
	public GameObject chestObjectParent;
	public GameObject chestParent;
	public GameObject deliveryUFOObject;
	public GameObject chestCapSpriteObject;
	public GameObject chestRocketPartSpriteObject;
	public GameObject fingerSpriteObject;
	public string gameMenuSceneName;

	public GameObject rocketPartDisplayPoint;
	/// <summary>
	/// Filled in Start from rocketPartObjectArray and sized 5, so rocketPartObjectArray can hold at
	/// most five objects.
	/// </summary>
	private Vector3[] rocketPartArrangementPositionArray = new Vector3[5];

	private BoxCollider2D chestCollider;
	private UI2DSprite chestRocketPartSpriteClass;
	private TweenRotation chestTRotation;
	private Vector3 initialChestPosition;
	private Vector3 initialRocketPartPosition;
	public Sprite[] rocketPartSpriteArray = new Sprite[5];
	public GameObject[] rocketPartObjectArray = new GameObject[5];
	private Vector3 displayedRocketPartPosition;
	public GameObject outlineContainerParent;
	public GameObject rocketDescriptionObject;


	[Header("Try Again Panel")]
	public GameObject yesButton;
	public GameObject noButton;
	public string restartQuestGameSceneName;
	public string finishGameSceneName;

	// Use this for initialization
	void Start()
	{
		treasurePanelAnimator = treasurePanel.GetComponent<Animator>();
		chestCollider = chestParent.GetComponent<BoxCollider2D>();
		chestRocketPartSpriteClass = chestRocketPartSpriteObject.GetComponent<UI2DSprite>();
		chestTRotation = chestParent.GetComponent<TweenRotation>();

		initialRocketPartPosition = chestRocketPartSpriteObject.transform.localPosition;

		for(int i = 0; i < rocketPartObjectArray.Length; i ++ )
		{
			rocketPartArrangementPositionArray[i] = rocketPartObjectArray[i].transform.localPosition;
		}

		characterLevel = Quest_Prototype_YN.currentUserLevel;
		displayedRocketIndex = characterLevel - 1;
		resultPagePanel.SetActive(false);
		resultPagePanel.transform.localScale = Vector3.zero;

		OnOffTreasurePanel(false);
		OnOffTryAgainPanel(false);
	}



	/// <summary>
	/// The two flags choose the panel shown after the level-up animation; characterLevel is 1-based
	/// and indexes the icon and chest-cap arrays at characterLevel - 1.
	/// </summary>
	public void OnResultPage(bool in_isQuestResult, bool in_isGotChest)
	{
		characterLevel = Quest_Prototype_YN.currentUserLevel;
		displayedRocketIndex = characterLevel - 1;

		Debug.Log("start prototype result page, current level: " + characterLevel);

		OnOffTreasurePanel(false);
		OnOffTryAgainPanel(false);
		resultPagePanel.transform.localScale = Vector3.zero;
		resultPagePanel.SetActive(true);
		okButton.SetActive(true);
		// Active but held at zero scale; only the chest-opening sequence scales it up, so on the
		// try-again path it stays invisible.
		okButton.transform.localScale = Vector3.zero;

		time = 0;
		expCircle.fillAmount = 0;
		starParticle.SetActive(false);

		for (int i = 0; i < characterIconObjectArray.Length; i++)
		{
			characterIconObjectArray[i].SetActive(true);
			characterIconObjectArray[i].transform.localScale = Vector3.zero;
		}
		levelText.text = characterLevel.ToString();
		// Only the current level's icon is visible: for level 2, icon[1] is full size and every
		// other icon is scaled to zero.
		characterIconObjectArray[characterLevel-1].transform.localScale = Vector3.one;
		rewardChestCapSpriteClass.sprite2D = chestCapSpriteArray[characterLevel - 1];
		rewardChestCapSpriteClass.MakePixelPerfect();
		StartCoroutine(RunResultPanelAnimation(in_isQuestResult, in_isGotChest));
	}

	IEnumerator RunResultPanelAnimation(bool in_isQuestResult, bool in_isGotChest)
	{
		TweenScale.Begin(resultPagePanel, 0.1f, Vector3.one);

		yield return new WaitForSeconds(0.1f);

		sfxAudioSource.Play();

		while (time < TotalExpAnimTime)
		{
			time += Time.deltaTime;
			// Mathf.Lerp clamps its factor, so the frame that overshoots TotalExpAnimTime still
			// fills exactly 1; with TotalExpAnimTime 2, one elapsed second gives 0.5. A value of 0
			// or less skips the loop and leaves the ring empty.
			expCircle.fillAmount = Mathf.Lerp(0, 1, time / TotalExpAnimTime);
			yield return null;
		}

		yield return new WaitForSeconds(0.1f);
		starParticle.SetActive(true);
		// Shows the next level number, so "2" becomes "3", before the stored level itself changes.
		levelText.text = (characterLevel+1).ToString();
		TweenScale.Begin(characterIconObjectArray[characterLevel - 1], 0.1f, Vector3.zero);

		yield return new WaitForSeconds(0.1f);

		// The array needs an entry at index characterLevel; at level 2, icon[1] shrinks and
		// icon[2] bounces in.
		TweenScale.Begin(characterIconObjectArray[characterLevel], 0.3f, Vector3.one).method = UITweener.Method.BounceIn;

		yield return new WaitForSeconds(2f);

		// Below level 4, a quest result with a chest or any non-quest result opens the treasure
		// panel, and a quest result without a chest opens try-again; at level 4 or higher neither
		// panel opens.
		if (characterLevel < 4)
		{
			if (in_isQuestResult)
			{
				if (in_isGotChest)
				{
					OnOffTreasurePanel(true);
				}
				else
				{
					OnOffTryAgainPanel(true);
				}
			}
			else
			{
				OnOffTreasurePanel(true);
			}
		}
	}



	public void OnClickBackGameMenu()
	{
		loadingPanel.SetActive(true);
		SceneManager.LoadScene(gameMenuSceneName);
	}


	public void OnClickTreasureChest()
	{
		StartCoroutine(RunOpenTreasureChestAnimation());
	}

	void OnOffTreasurePanel(bool in_isOn)
	{
		// Both branches leave the panel active; it is hidden by zero scale so the tween in
		// RunUFOChestAnimation can grow it back.
		treasurePanel.SetActive(true);
		if (in_isOn)
		{
			StartCoroutine(RunUFOChestAnimation());
		}
		else
		{
			treasurePanel.transform.localScale = Vector3.zero;
			// A disabled Animator does not drive the transforms that the following lines reset.
			treasurePanelAnimator.enabled = false;
			deliveryUFOObject.transform.localPosition = new Vector3(-1500, 0, 0);
			chestParent.transform.localPosition = new Vector3(-1500, 0, 0);
			chestParent.transform.localScale = Vector3.zero;
			chestParent.GetComponent<UIWidget>().alpha = 1;
			chestTRotation.enabled = false;
			chestTRotation.ResetToBeginning();
			chestParent.transform.localRotation = Quaternion.Euler(Vector3.zero);

			chestCapSpriteObject.transform.localPosition = new Vector3(0, 105, 0);
			chestCapSpriteObject.GetComponent<UI2DSprite>().sprite2D = chestCapSpriteArray[characterLevel - 1];
			chestCapSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
			fingerSpriteObject.transform.localScale = Vector3.zero;
			chestRocketPartSpriteClass.sprite2D = rocketPartSpriteArray[0];
			chestRocketPartSpriteClass.MakePixelPerfect();
			chestRocketPartSpriteObject.transform.localScale = Vector3.zero;
			chestRocketPartSpriteObject.transform.localPosition = initialRocketPartPosition;
			chestCollider.enabled = false;

			outlineContainerParent.SetActive(true);
			outlineContainerParent.GetComponent<UIWidget>().alpha = 0;

			// Every part is switched off and then all but index 0 back on, leaving slot 0 hidden;
			// slot 0's stored position is where the chest's part flies during opening.
			for(int i = 0; i < rocketPartObjectArray.Length; i ++ )
			{
				rocketPartObjectArray[i].SetActive(false);
			}

			for(int i = 1; i < rocketPartObjectArray.Length; i++)
			{
				rocketPartObjectArray[i].SetActive(true);
			}

			rocketDescriptionObject.transform.localScale = Vector3.zero;
		}
	}

	IEnumerator RunUFOChestAnimation()
	{
		TweenScale.Begin(treasurePanel, 0.1f, Vector3.one);
		yield return new WaitForSeconds(0.3f);
		treasurePanelAnimator.enabled = true;
		treasurePanelAnimator.Play("TreasureGiftDelivery", -1, 0f);
		yield return new WaitForSeconds(1f);
		// The chest collider takes hits only from here on, after the delivery animation has had
		// one second.
		chestCollider.enabled = true;
		TweenScale.Begin(fingerSpriteObject, 0.3f, new Vector3(3, 3, 0)).method = UITweener.Method.EaseOut;
	}

	IEnumerator RunOpenTreasureChestAnimation()
	{
		// Disabling the collider first stops further hits on the chest while this sequence runs.
		chestCollider.enabled = false;
		chestTRotation.enabled = false;
		chestParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
		TweenScale.Begin(fingerSpriteObject, 0.1f, Vector3.zero);

		yield return new WaitForSeconds(0.1f);


		treasurePanelAnimator.enabled = true;
		treasurePanelAnimator.Play("SpaceShip LootBoxOpenUp", -1, 0f);
		yield return new WaitForSeconds(2.5f);
		treasurePanelAnimator.enabled = false;
		TweenAlpha.Begin(chestParent, 0.3f, 0, 0);
		yield return new WaitForSeconds(0.5f);
		TweenAlpha.Begin(outlineContainerParent, 0.5f, 1, 0).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds(1f);

		// Moves the chest's rocket-part sprite onto slot 0's stored position, the slot that
		// OnOffTreasurePanel left hidden.
		TweenPosition.Begin(chestRocketPartSpriteObject, 0.5f, rocketPartArrangementPositionArray[0]);
		TweenScale.Begin(chestRocketPartSpriteObject, 0.8f, Vector3.one).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds(1.5f);

		// Progress is saved only here, 5.6 seconds into the sequence: the level rises by one and
		// the games-played count is read, increased and saved.
		characterLevel += 1;
		Quest_Prototype_YN.SetUpUserLevel(characterLevel);

		int totalGamePlayed = Quest_Prototype_YN.currentGamePlayed;
		totalGamePlayed += 1;
		Quest_Prototype_YN.SetUpGamePlayed(totalGamePlayed);

		Quest_Prototype_YN.SetUpIsUnlockNewZone(true);

		TweenScale.Begin(rocketDescriptionObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(1f);

		TweenAlpha.Begin(treasurePanel, 0.5f, 0, 0).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.5f);

		// The OK button appears about 8.1 seconds after the tap (0.1 + 2.5 + 0.5 + 1 + 1.5 + 1 + 1
		// + 0.5).
		TweenScale.Begin(okButton, 0.1f, Vector3.one);
	}

	void OnOffTryAgainPanel(bool in_isOn)
	{
		// Like the treasure panel, this one stays active and is shown or hidden by its scale.
		tryAgainPanel.SetActive(true);

		if (in_isOn)
		{
			TweenScale.Begin(tryAgainPanel, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
			TweenScale.Begin(yesButton, 0.3f, Vector3.one);
			TweenScale.Begin(noButton, 0.3f, Vector3.one);
		}
		else
		{
			tryAgainPanel.transform.localScale = Vector3.zero;
			yesButton.transform.localScale = Vector3.zero;
			noButton.transform.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// The panel is reset to zero scale before the scene loads; OnClickNoButton does the same
	/// before loading finishGameSceneName.
	/// </summary>
	public void OnClickYesButton()
	{
		OnOffTryAgainPanel(false);
		SceneManager.LoadScene(restartQuestGameSceneName);
	}

	public void OnClickNoButton()
	{
		OnOffTryAgainPanel(false);
		SceneManager.LoadScene(finishGameSceneName);
	}
}
