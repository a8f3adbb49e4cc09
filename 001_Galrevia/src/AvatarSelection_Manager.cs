/*
 * Runs a profile setup screen in steps: grade choice, avatar choice, an optional nickname choice,
 * then a confirmation that saves the result locally and sends it to the server. Each step is a
 * coroutine that polls, once per frame, the tap flags set by the public button callbacks and the
 * keyboard. To move on, a step reverses its own tweens, starts the next step's coroutine and
 * breaks, so one step loop reads input at a time. intScriptVersion picks which steps run and which
 * form fields are sent. isTransitioning blocks all input after YES until a failed server reply
 * clears it. Update eases the grade panel back to rest after each grade change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarSelection_Manager : MonoBehaviour
{
	/// <summary>
	/// Controls the flow. With 0 the nickname step runs and nicknames are sent. With 1 or less the
	/// flow starts at grade selection and sends the grade. Above 1 the flow starts at avatar
	/// selection, and Back there loads the confirmation-code scene.
	/// </summary>
	public int intScriptVersion;
	
	
	/// <summary>
	/// Indexed cyclically by gradeCurrent. The chosen string is shown, stored and sent as the grade
	/// ID.
	/// </summary>
	public string[] listGrades = { "K","1","2","3","4","5","6","6+" };
	/// <summary>
	/// Starts at index 1, so the first screen shows "1" in the middle, "K" on the left and "2" on
	/// the right. When the grade step is skipped, this default is still the grade stored in
	/// SubmitAvatar.
	/// </summary>
	int gradeCurrent = 1;

	public GameObject groupGradeSelection;
	public UIPanel panelGradeDisplay;
	/// <summary>
	/// Rest position, captured in Start before any change offset is applied. Update eases the panel
	/// back to it.
	/// </summary>
	Vector3 panelGradeDisplayPosInit;
	public float panelGradeDisplayLerpRate = 16f;
	/// <summary>
	/// On a grade change, the panel transform and its clipOffset move by this amount in opposite
	/// directions, so the clip window stays put while the labels jump sideways. Update then eases
	/// both back to rest, which shows as a slide.
	/// </summary>
	public Vector2 panelGradeDisplayOffsetOnChange = new Vector2(500f, 0f);
	public UILabel labelGradeCurrent;
	public UILabel labelGradePrevious;
	public UILabel labelGradeNext;

	public GameObject groupAvatarSelection;
	public UIPanel panelAvatarDisplay;
	public Vector2 panelAvatarDisplayOffsetOnChange = new Vector2(500f,0f);

	public GameObject groupNicknameSelection;

	public UI2DSprite spriteNicknameInputAvatarIcon;
	/// <summary>
	/// Indexed by avatar number minus 1, because avatar objects are named from "1" upward.
	/// </summary>
	public Sprite[] listSpriteNicknameInputAvatarIcon;

	public UIScrollView scrollViewNicknameInput1;
	public UIScrollView scrollViewNicknameInput2;
	public UILabel labelNicknameItemSample;

	/// <summary>
	/// Spacing of nickname items: item N sits at N times this vector. With the default, index 3 is
	/// at y = -450.
	/// </summary>
	public Vector3 positionNicknameItemPerOther = Vector3.down * 150f;

	public string[] nameArr1 = 
	{
		"Able","Amazing","Awesome","Beautiful","Big","Brave","Bright","Brilliant","Calm","Capable","Careful","Caring","Cautious","Charming","Clever",
		"Close","Cool","Copycat","Courteous","Crazy","Creative","Curious","Cute","Danger","Daring",
		"Diligent","Energetic","Excited","Fair","Faithful","Famous","Fantastic","Fast","Fierce","Fiery","Frank","Funny","Generous","Gentle","Good",
		"Graceful","Great","Handsome","Handy","Happy","Hasty","Heartful","Helpful","Honest","Humble","Hyper","Icy","Intuitive","Jolly",
		"Kind","Laughing","Light","Loud","Lovely","Loving","Loyal","Magical","Marvelous","Meek","Mighty","Modest","Moving",
		"Naughty","Neat","Nice","Open","Patient","Peaceful","Playful","Polite","Powerful","Quick","Quiet","Rad","Ready","Reliable",
		"Shy","Silent","Smart","Smiling","Solid","Speedy","Splendid","Steady","Strong","Super","Superb","Swift",
		"Tiny","Tough","Watery","Wavy","Wise","Witty","Wonderful"
	};
	public string[] nameArr2 = 
	{
		"Aki","Ari","Atu","Aya",
		"Baba","Banda","Bedon","Biba","Bobo",
		"Cala","Chen","Chuwah","Coda",
		"Dai","Data","Detan","Dino","Domo","Doria",
		"Eiki","Eirin","Elis","Elly","Erma","Ewi",
		"Fanoi","Flan",
		"Gi","Goma","Gumi","Gummy",
		"Helo","Hoori",
		"Iashi","Imi","Inaba","Ita","Iva","Ixor",
		"Jao","Jian","Joi",
		"Kagu","Kesi","Koa","Koi",
		"Logi","Lono","Lumo",
		"Mari","Maruk","Megu","Mej","Mim","Moko","Mukyu","Murr","Musa","Muto","Myon",
		"Naf","Nia","Nue",
		"Octor","Ogun",
		"Paru","Patche","Pinjam","Poro","Punn",
		"Qua","Quon",
		"Ran","Rari","Rei","Remi","Robi","Rodan","Ruru",
		"Suwa",
		"Tei","Tia","Timo","Twi",
		"Uki","Usa","Uta",
		"Veon","Voi",
		"Waki","Watoom","Woofy",
		"Yakyak","Yat","Yepi","Yuka","Yuyu",
		"Zea","Zulo","Zun"
	};

	public GameObject groupConfirmation;
	public GameObject groupComplete;

	/// <summary>
	/// Set true only when YES is pressed and set false only by a failed submit. While it is true,
	/// every input check in the step loops is skipped.
	/// </summary>
	bool isTransitioning;
	
	/// <summary>
	/// The meaning depends on the step: button 1 is Next; button 2 is Left, NO or Randomize; button
	/// 3 is Right or YES. Each step clears them once its intro wait ends, so taps made during the
	/// animation are dropped.
	/// </summary>
	bool tappedButton1, tappedButton2, tappedButton3;
	bool tappedButtonBack;
	
	/// <summary>
	/// Holds two entries: [0] is shown on Android and iPhone, [1] on other platforms.
	/// </summary>
	public GameObject[] objectButtonBack;

	// Use this for initialization
	void Start () 
	{
		panelGradeDisplayPosInit = panelGradeDisplay.transform.localPosition;

		// The template stays hidden, and each clone is activated on its own below.
		labelNicknameItemSample.gameObject.SetActive(false);

		groupConfirmation.SetActive(false);
		groupComplete.SetActive(false);

		bool isMobile = 
			Application.platform == RuntimePlatform.Android  ||
				Application.platform == RuntimePlatform.IPhonePlayer;

		// Each group is hidden and its tweens rewound, so the PlayForward call in its step
		// animates from the start state.
		groupGradeSelection.SetActive(false);
		UITweener[] tweenerArr = groupGradeSelection.GetComponentsInChildren<UITweener>();
		foreach(UITweener t in tweenerArr)
		{
			t.ResetToBeginning();
		}
		
		groupAvatarSelection.SetActive(false);
		tweenerArr = groupAvatarSelection.GetComponentsInChildren<UITweener>();
		foreach(UITweener t in tweenerArr)
		{
			t.ResetToBeginning();
		}
		
		groupNicknameSelection.SetActive(false);
		tweenerArr = groupNicknameSelection.GetComponentsInChildren<UITweener>();
		foreach(UITweener t in tweenerArr)
		{
			t.ResetToBeginning();
		}
		
		// Builds the first scroll column: one clone of the template per word, stacked downward
		// from local y 0.
		for(int N=0;N<nameArr1.Length;N++)
		{
			// Instantiate a sample item in Scroll View 1, then name the respective label component to its number.
			UILabel lblItem = Instantiate(labelNicknameItemSample);
			// The object name is the 1-based index, and GetNicknameInputFirst returns this name.
			// So the saved nickname is an index string, for example "3" for nameArr1[2],
			// "Awesome".
			lblItem.name = (N+1).ToString();
			lblItem.text = nameArr1[N];
			lblItem.transform.parent = scrollViewNicknameInput1.transform;
			lblItem.transform.localPosition = positionNicknameItemPerOther * N;
			// Assigning transform.parent keeps the world transform, so local position and scale
			// are set after reparenting.
			lblItem.transform.localScale = Vector3.one;
			// Dragging an item scrolls its own column.
			lblItem.GetComponent<UIDragScrollView>().scrollView = scrollViewNicknameInput1;
			lblItem.gameObject.SetActive(true);
		}
		
		// Builds the second column the same way, also with 1-based names, which
		// GetNicknameInputLast returns.
		for(int N=0;N<nameArr2.Length;N++)
		{
			// Instantiate a sample item in Scroll View 2, then name the respective label component to its number.
			UILabel lblItem = Instantiate(labelNicknameItemSample);
			lblItem.name = (N+1).ToString();
			lblItem.text = nameArr2[N];
			lblItem.transform.parent = scrollViewNicknameInput2.transform;
			lblItem.transform.localPosition = positionNicknameItemPerOther * N;
			lblItem.transform.localScale = Vector3.one;
			lblItem.GetComponent<UIDragScrollView>().scrollView = scrollViewNicknameInput2;
			lblItem.gameObject.SetActive(true);
		}
		
		objectButtonBack[0].SetActive(isMobile);
		objectButtonBack[1].SetActive(!isMobile);

		// Version 1 or lower starts with the grade step; higher versions skip it.
		if(intScriptVersion <= 1)
		  StartCoroutine(GradeSelection());
		else
		  StartCoroutine(AvatarSelection());
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moves a fraction of the remaining distance each frame. At rate 16 and 60 fps the factor
		// is about 0.27, so roughly a quarter of the offset closes per frame.
		panelGradeDisplay.transform.localPosition = Vector3.Lerp(
			panelGradeDisplay.transform.localPosition,
			panelGradeDisplayPosInit,
			panelGradeDisplayLerpRate * Time.deltaTime);

		panelGradeDisplay.clipOffset = Vector2.Lerp(
			panelGradeDisplay.clipOffset,
			Vector2.zero,
			panelGradeDisplayLerpRate * Time.deltaTime);
	}
	
	IEnumerator GradeSelection()
	{
		yield return null;
		
		groupGradeSelection.SetActive(true);
		UITweener[] listTweener = groupGradeSelection.GetComponentsInChildren<UITweener>();
		foreach(UITweener t in listTweener)
		{
			t.PlayForward();
		}
		
		UpdateGradeLabels();
		
		// Waits half a second so the slide-in plays before input is read.
		yield return new WaitForSeconds(0.5f);
		
		tappedButton1 = tappedButton2 = tappedButton3 = tappedButtonBack = false;
		while(true)
		{
			if(!isTransitioning)
			if(tappedButton1 || Input.GetKeyDown(KeyCode.Return))
			{
				// Only used for logging here. SubmitAvatar reads gradeCurrent again when it saves.
				string gradeID = listGrades[gradeCurrent];
				EventTrack("AVATAR MENU: Pushed next button in Grade Selection.");
				EventTrack("AVATAR MENU: Selected grade " + gradeID + ".");
				
				// Hides this group and hands control to the avatar step. The break ends this loop
				// so the two steps never poll input at the same time.
				foreach(UITweener t in listTweener)
				{
					t.PlayReverse();
				}
				StartCoroutine(AvatarSelection());
				break;
			}
			
			if(!isTransitioning)
			if(tappedButton2 || Input.GetKeyDown(KeyCode.LeftArrow))
			{
				tappedButton2 = false;
				// Wraps around: Left on index 0 ("K") goes to index 7 ("6+").
				gradeCurrent--;
				if(gradeCurrent < 0)
				{
					gradeCurrent += listGrades.Length;
				}
				
				UpdateGradeLabels();
				
				// Display misalignment.
				panelGradeDisplay.transform.localPosition -= new Vector3(
					panelGradeDisplayOffsetOnChange.x,
					panelGradeDisplayOffsetOnChange.y);
				
				// Moves opposite to the transform offset above, so the content shifts while the
				// visible window stays in place.
				panelGradeDisplay.clipOffset += panelGradeDisplayOffsetOnChange;
			}
			
			if(!isTransitioning)
			if(tappedButton3 || Input.GetKeyDown(KeyCode.RightArrow))
			{
				tappedButton3 = false;
				gradeCurrent++;
				if(gradeCurrent >= listGrades.Length)
				{
					gradeCurrent -= listGrades.Length;
				}
				UpdateGradeLabels();
				
				// Try to add misalignment.
				panelGradeDisplay.transform.localPosition += new Vector3(
					panelGradeDisplayOffsetOnChange.x,
					panelGradeDisplayOffsetOnChange.y);
				
				// Mirror of the Left case: the transform moves by +offset and the clip by -offset.
				panelGradeDisplay.clipOffset -= panelGradeDisplayOffsetOnChange;
			}
			
			if(!isTransitioning)
			if(tappedButtonBack || Input.GetKeyDown(KeyCode.Escape))
			{
				EventTrack("AVATAR MENU: Pushed back button in Grade Selection.");
				// Back from the first step leaves this scene.
				SceneTransition.Instance.LoadScene(GameUtilZap.SceneConfirmationCode);
				break;
			}
			yield return null;
		}
	}

	void UpdateGradeLabels()
	{
        // Update Grade Labels
		labelGradeCurrent.text = listGrades[gradeCurrent];
		
		// Neighbour indices wrap: for index 0 the labels read "6+", "K", "1", and for index 7 they
		// read "6", "6+", "K".
		int prevGradeIndex = gradeCurrent - 1;
		if(prevGradeIndex < 0)
		{
			prevGradeIndex += listGrades.Length;
		}
		labelGradePrevious.text = listGrades[prevGradeIndex];
		
		int nextGradeIndex = gradeCurrent + 1;
		if(nextGradeIndex >= listGrades.Length)
		{
			nextGradeIndex -= listGrades.Length;
		}
		labelGradeNext.text = listGrades[nextGradeIndex];
	}

	IEnumerator AvatarSelection()
	{
		yield return null;
		
		groupAvatarSelection.SetActive(true);
		UITweener[] listTweener = groupAvatarSelection.GetComponentsInChildren<UITweener>();
		foreach(UITweener t in listTweener)
		{
			t.PlayForward();
		}
		
		yield return new WaitForSeconds(0.1f); // Wait until the panel starts to finish sliding in.
		
		// Randomize offset for current avatar.
		RandomizeAvatarInput();
		
		// Together with the 0.1 s wait, input starts 0.5 s after the group appears.
		yield return new WaitForSeconds(0.4f);
		
		tappedButton1 = tappedButton2 = tappedButton3 = tappedButtonBack = false;
		while(true)
		{
			if(!isTransitioning)
			if(tappedButton1 || Input.GetKeyDown(KeyCode.Return))
			{
				tappedButton1 = false;
				EventTrack("AVATAR MENU: Pushed next button in Avatar Selection.");
				// The avatar number comes from the name of the sprite closest to screen centre.
				EventTrack("AVATAR MENU: Selected avatar " + DetectCurrentAvatar().ToString() + ".");
				
				// Version 0 goes on to the nickname step. Other versions confirm straight from
				// this step.
				if(intScriptVersion == 0)
				{
				// Proceed to Nickname Selection.
				foreach(UITweener t in listTweener)
				{
					t.PlayReverse();
				}
				StartCoroutine(NicknameSelection());
				break;
				}
				else
				{	
				// Show confirmation window.
				groupConfirmation.SetActive(true);
				groupConfirmation.GetComponent<TweenScale>().PlayForward();
				
				// The scale tween disables itself when it finishes, so YES and NO are only read
				// once the window is fully open.
				yield return new WaitWhile(()=>{return groupConfirmation.GetComponent<TweenScale>().enabled;});
				
				
				// Keeps this coroutine in the confirmation. NO breaks back to the avatar loop.
				// After YES, isTransitioning makes both branches skip and the loop keeps yielding
				// until a scene loads or a failed submit allows input again.
				while(true)
				{
					// If YES is pressed...
					if(!isTransitioning)
					if(tappedButton3 || Input.GetKeyDown(KeyCode.Return))
					{
						EventTrack("AVATAR MENU: Pushed YES button in Confirmation.");
						tappedButton3 = false;
						isTransitioning = true;
						
						// Proceed to complete and finish character selection.
						groupComplete.SetActive(true);
						groupComplete.GetComponent<TweenScale>().PlayForward();

						SubmitAvatar();
					}
					
					// If NO is pressed...
					if(!isTransitioning)
					if(tappedButton2 || Input.GetKeyDown(KeyCode.Escape))
					{
						EventTrack("AVATAR MENU: Pushed NO button in Confirmation.");
						tappedButton2 = false;
						
						groupConfirmation.GetComponent<TweenScale>().PlayReverse();
						
						yield return new WaitWhile(()=>{return groupConfirmation.GetComponent<TweenScale>().enabled;});
						
						break;
					}
					
					yield return null;
				}
				}
			}
			
			if(!isTransitioning)
			if(tappedButton2 || Input.GetKeyDown(KeyCode.LeftArrow))
			{
				// Shifts the panel target by +500 in x, which is one avatar spacing, with y fixed
				// at -200. The coroutine then snaps to whichever sprite is nearest centre once the
				// spring has started moving.
				tappedButton2 = false;
				
				// Move to the avatar on the right.
				StartCoroutine(CenterCurrentAvatarTransform());
				SpringPanel.Begin(panelAvatarDisplay.gameObject, new Vector3(panelAvatarDisplay.transform.localPosition.x + 500f,-200f,0f),32f);
			}
			
			if(!isTransitioning)
			if(tappedButton3 || Input.GetKeyDown(KeyCode.RightArrow))
			{
				tappedButton3 = false;

				// Move to the avatar on the left.
				StartCoroutine(CenterCurrentAvatarTransform());
				SpringPanel.Begin(panelAvatarDisplay.gameObject, new Vector3(panelAvatarDisplay.transform.localPosition.x - 500f,-200f,0f),32f);
			}

			if(!isTransitioning)
			if(tappedButtonBack || Input.GetKeyDown(KeyCode.Escape))
			{
				EventTrack("AVATAR MENU: Pushed back button in Avatar Selection.");
				foreach(UITweener t in listTweener)
				{
					t.PlayReverse();
				}
				// Back returns to the grade step when that step exists; otherwise it leaves the
				// scene.
				if(intScriptVersion <= 1)
				{
					StartCoroutine(GradeSelection());
				}
				else
				{
					SceneTransition.Instance.LoadScene(GameUtilZap.SceneConfirmationCode);
				}
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Among UI2DSprites under the avatar panel tagged "One", it picks the one whose world x is
	/// closest to 0 and parses its object name as an int. For sprites at x = -0.8, 0.02 and 0.9, it
	/// picks the one at 0.02. The sprite names must be numeric.
	/// </summary>
	int DetectCurrentAvatar()
	{
		// Get current avatar.
		UI2DSprite[] tweenerSpriteArr = panelAvatarDisplay.GetComponentsInChildren<UI2DSprite>();
		UI2DSprite closestSprite = null;
		foreach(UI2DSprite sprite in tweenerSpriteArr)
		{
			if(sprite.gameObject.tag == "One")
			{
				if(closestSprite == null || 
					Mathf.Abs(sprite.transform.position.x) < 
					Mathf.Abs(closestSprite.transform.position.x))
				{
					closestSprite = sprite;
				}
			}
		}
		
		return int.Parse(closestSprite.gameObject.name);
	}

	IEnumerator CenterCurrentAvatarTransform()
	{
		// The spring started just after this coroutine has 0.14 s to move the panel, so the
		// nearest sprite reflects the new position.
		yield return new WaitForSeconds(0.14f);

		// Get current avatar.
		UI2DSprite[] tweenerSpriteArr = panelAvatarDisplay.GetComponentsInChildren<UI2DSprite>();
		UI2DSprite closestSprite = null;
		foreach(UI2DSprite sprite in tweenerSpriteArr)
		{
			if(sprite.gameObject.tag == "One")
			{
				if(closestSprite == null || 
					Mathf.Abs(sprite.transform.position.x) < 
					Mathf.Abs(closestSprite.transform.position.x))
				{
					closestSprite = sprite;
				}
			}
		}

		// Centers exactly on that sprite, which replaces the rough ±500 spring target.
		panelAvatarDisplay.GetComponent<UICenterOnChild>().CenterOn(closestSprite.transform);
	}

	IEnumerator NicknameSelection()
	{
		yield return null;

		groupNicknameSelection.SetActive(true);
		UITweener[] listTweener = groupNicknameSelection.GetComponentsInChildren<UITweener>();
		foreach(UITweener t in listTweener)
		{
			t.PlayForward();
		}

		// Collected once here and then enabled or disabled each frame by the loop below.
		BoxCollider2D[] listCollider = groupNicknameSelection.GetComponentsInChildren<BoxCollider2D>();

		// Avatar numbers are 1-based, so number 1 uses icon [0].
		spriteNicknameInputAvatarIcon.sprite2D = listSpriteNicknameInputAvatarIcon[DetectCurrentAvatar() - 1];

		yield return new WaitForSeconds(0.3f);

		tappedButton1 = tappedButton2 = tappedButton3 = tappedButtonBack = false;
		
		// Starts on a random word pair, picked after the flags are cleared.
		RandomizeNicknameInput();
		
		while(true)
		{
			if(!isTransitioning)
			if(tappedButton1 || Input.GetKeyDown(KeyCode.Return))
			{
				EventTrack("AVATAR MENU: Pushed next button in Nickname Selection.");
				tappedButton1 = false;
				
				// Disable Box Colliders until player selects "NO" at Confirmation.
				foreach(BoxCollider2D bc in listCollider)
				{
					// Colliders stay off and both columns stay hidden while the confirmation is
					// open.
					bc.enabled = false;
				}
				scrollViewNicknameInput1.gameObject.SetActive(false);
				scrollViewNicknameInput2.gameObject.SetActive(false);
				
				// Show confirmation window.
				groupConfirmation.SetActive(true);
				groupConfirmation.GetComponent<TweenScale>().PlayForward();
				
				yield return new WaitWhile(()=>{return groupConfirmation.GetComponent<TweenScale>().enabled;});
				
				while(true)
				{
					// If YES is pressed...
					if(!isTransitioning)
					if(tappedButton3 || Input.GetKeyDown(KeyCode.Return))
					{
						EventTrack("AVATAR MENU: Pushed YES button in Confirmation.");
						tappedButton3 = false;
						isTransitioning = true;
						
						// Proceed to complete and finish character selection.
						groupComplete.SetActive(true);
						groupComplete.GetComponent<TweenScale>().PlayForward();

						SubmitAvatar();
					}

					// If NO is pressed...
					if(!isTransitioning)
					if(tappedButton2 || Input.GetKeyDown(KeyCode.Escape))
					{
						EventTrack("AVATAR MENU: Pushed NO button in Confirmation.");
						tappedButton2 = false;
						
						groupConfirmation.GetComponent<TweenScale>().PlayReverse();
						// The columns come back here. Colliders are turned on again by the
						// per-frame loop once this coroutine returns to the outer loop.
						scrollViewNicknameInput1.gameObject.SetActive(true);
						scrollViewNicknameInput2.gameObject.SetActive(true);
						yield return new WaitWhile(()=>{return groupConfirmation.GetComponent<TweenScale>().enabled;});
						
						break;
					}
					
					yield return null;
				}
			}

			// Button 2, Tab or Space spins both columns to a new random pair.
			if(!isTransitioning)
			if(tappedButton2 || Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Space))
			{
				EventTrack("AVATAR MENU: Pushed randomize button in Nickname Selection.");
				tappedButton2 = false;

				RandomizeNicknameInput();
			}

			if(!isTransitioning)
			if(tappedButtonBack || Input.GetKeyDown(KeyCode.Escape))
			{
				EventTrack("AVATAR MENU: Pushed back button in Nickname Selection.");
				foreach(UITweener t in listTweener)
				{
					t.PlayReverse();
				}
				
				// Colliders are turned off before control returns to the avatar step.
				foreach(BoxCollider2D bc in listCollider)
				{
					bc.enabled = false;
				}
				
				StartCoroutine(AvatarSelection());
				break;
			}
			
			// Toggle collider states only inside list range.
			foreach(BoxCollider2D bc in listCollider)
			{
				UIPanel panelParent = bc.transform.GetComponentInParent<UIPanel>();
				if(panelParent != null)
				{
					bc.enabled = (Mathf.Abs(bc.transform.localPosition.y - panelParent.clipOffset.y) < 200 || bc.tag == "One");
				}
				else
				{
					bc.enabled = true;
				}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Scans all labels, including inactive ones, and returns the name of the first whose y is
	/// within 75 of clipOffset.y. That is half the 150 spacing, so normally only the centered item
	/// matches. Returns null when none is that close.
	/// </summary>
	private string GetNicknameInputFirst()
	{
		UILabel[] listLabel = scrollViewNicknameInput1.GetComponentsInChildren<UILabel>(true);
		
		foreach(UILabel lbl in listLabel)
		{
			if(Mathf.Abs(lbl.transform.localPosition.y - scrollViewNicknameInput1.GetComponent<UIPanel>().clipOffset.y) <= 75f)
			{
				return lbl.name;
			}
		}

		return null;
	}

	/// <summary>
	/// Same search on the second column; the result is the 1-based index name of the centered word.
	/// </summary>
	private string GetNicknameInputLast()
	{
		UILabel[] listLabel = scrollViewNicknameInput2.GetComponentsInChildren<UILabel>(true);

		foreach(UILabel lbl in listLabel)
		{
			if(Mathf.Abs(lbl.transform.localPosition.y - scrollViewNicknameInput2.GetComponent<UIPanel>().clipOffset.y) <= 75f)
			{
				return lbl.name;
			}
		}
		
		return null;
	}

	private void RandomizeAvatarInput()
	{
		// Random.Range with ints excludes the upper bound, so the panel springs to one of five x
		// positions from 0 to 2000 in steps of 500.
		int rand0 = Random.Range(0,5);
		float offset = 500;
		SpringPanel.Begin(panelAvatarDisplay.gameObject, new Vector3(rand0 * offset,-200f,0f),16f);
	}

	private void RandomizeNicknameInput()
	{
		// Raising the panel by 150 per index cancels the item's -150 times N offset, so the chosen
		// item lands at local y -43 under the column. Example: a value of 2 springs the panel to y
		// = 257, which brings item "3" to -43.
		float offset = 150f;
		int rand0 = Random.Range(0, nameArr1.Length);
		int rand1 = Random.Range(0, nameArr2.Length);
		
		SpringPanel.Begin(scrollViewNicknameInput1.gameObject,
		                  new Vector3(scrollViewNicknameInput1.transform.localPosition.x,
		                              -43+ rand0 * offset,0f),
		                  8f);
		SpringPanel.Begin(scrollViewNicknameInput2.gameObject,
		                  new Vector3(scrollViewNicknameInput2.transform.localPosition.x,
		                              -43+ rand1 * offset,0f),
		                  8f);
	}

	public void SubmitAvatar()
	{
		// Only version 0 reads the columns; other versions store fixed placeholder names.
		string nickName1 = string.Empty;
		string nickName2 = string.Empty;
		if(intScriptVersion == 0)
		{
			nickName1 = GetNicknameInputFirst();
			nickName2 = GetNicknameInputLast();
		}
		else
		{
			nickName1 = "UnknownFirstName";
			nickName2 = "UnknownLastName";
		}

		int avatarIndex = DetectCurrentAvatar();
		
		// Read even when the grade step was skipped, in which case it is the default "1".
		string gradeID = listGrades[gradeCurrent];

		Debug.Log("Nickname: " + nickName1 + " " + nickName2);
		Debug.Log("Avatar ID: " + avatarIndex);
		Debug.Log("Grade: " + gradeID);
		
		PlayerPrefs.SetString("AvatarID",avatarIndex.ToString());
		PlayerPrefs.SetString("Nickname1Id",nickName1);
		PlayerPrefs.SetString("Nickname2Id",nickName2);
		PlayerPrefs.SetString("Grade",gradeID);

		EventTrack("Player_Selected_Grade_" + gradeID);

		string url = GameSetting.DOMAIN_NAME + "game/profiles" + GameUtilZap.ApiVersion;
		print("Submit Avatar url : " + url);

		Dictionary<string,string> form = new Dictionary<string,string>();
		// The fields sent depend on the version: 0 sends nicknames, grade and avatar; 1 sends
		// grade and avatar; above 1 sends only avatar_id.
		if(intScriptVersion == 0)
		{
			form.Add("nickname1",nickName1);
			form.Add("nickname2",nickName2);
		}
		if(intScriptVersion <= 1)
		{
			form.Add("grade",gradeID);
		}
		form.Add("avatar_id",avatarIndex.ToString());

		Dictionary<string,string> headers = new Dictionary<string,string>();
		// Asks the server to treat the request as PUT.
		headers["X-HTTP-Method-Override"] = "PUT";
		headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(),UserProfileManager.GetCurrentLoggedInGameCode());
		headers.Add("Content-Type","application/x-www-form-urlencoded");

		// A separate profile update using the stored game code. It runs before CallAPI and doesn't
		// wait for that call's result.
		GameUtilZap.updatePlayerProfile(
			PlayerPrefs.GetString("X-game-code"),
			null,
			null,
			gradeID,
			null,
			nickName1,
			nickName2,
			avatarIndex.ToString());

		// Success is handled in _SubmitAvatar. After an error it hides the complete group and
		// clears isTransitioning, so the confirmation takes YES or NO again.
		WWWProcessorManager.CallAPI(url, form, headers, _SubmitAvatar, null, 60f);
	}

	/// <summary>
	/// On success it loads the next scene and leaves isTransitioning set, so no further input is
	/// handled.
	/// </summary>
	void _SubmitAvatar(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		if(statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			SceneTransition.Instance.LoadScene("PlanetSelectionMenuV3.1");
		}
		else
		{
			ZapRalbeMexUtility.ShowGameMessageBox("ERROR", jsonString, true, null);
			groupComplete.SetActive(false);
			isTransitioning = false;
		}
	}

	/// <summary>
	/// The callbacks only raise flags. The running step coroutine acts on them in its next frame
	/// and clears them.
	/// </summary>
	public void TapButton1()
	{
		tappedButton1 = true;
	}

	public void TapButton2()
	{
		tappedButton2 = true;
	}

	public void TapButton3()
	{
		tappedButton3 = true;
	}

	public void ButtonTappedBack()
	{
		tappedButtonBack = true;
	}

	/// <summary>
	/// Every event name is sent to both analytics singletons.
	/// </summary>
	void EventTrack(string eventName)
	{
		Singleton<FacebookManager>.Instance.LogEvent(eventName);
		Singleton<FirebaseManager>.Instance.LogEvent(eventName);
	}
}
