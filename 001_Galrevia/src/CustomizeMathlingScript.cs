/*
 * Runs a wardrobe screen where the player picks a gender and cycles a character's hat, eye, skin
 * and clothes parts, buys locked parts and saves the outfit. Start caches child components by
 * fixed child indices and resets tweens. OnFinishLoad then waits for the profile API, finds the
 * current index of each part, fills four five-slot carousels and plays the intro. Arrow buttons
 * store the part and direction in fields and run Anim_SpritesMove, which steps the index and
 * redraws the character and carousel. The flag bool_Submitting acts as a shared busy lock: every
 * coroutine that sets it clears it only when it finishes, so input is ignored while loading or
 * animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CustomizeMathlingScript : MonoBehaviour {
	/// <summary>
	/// Taken from the profile on load, then replaced by the name of the pressed gender button; it
	/// selects pants or skirt and the shoe list when the clothes carousel is redrawn.
	/// </summary>
	private string genderStr;
	/// <summary>
	/// Id of the part shown in the shop popup, found in Shop_Open_IEnum by sprite match and sent to
	/// the profile by BuySprite.
	/// </summary>
	private string toBuyItemID;

	/// <summary>
	/// Indices into the profile's hat, eye, body and clothes lists, each naming the part in the
	/// centre slot of its carousel; arr_CurrClothes indexes the lists with them, so they must stay
	/// in range.
	/// </summary>
	private int hatInt, eyeInt, skinInt, clothesInt;

	/// <summary>
	/// Ids of unlocked parts; a carousel slot whose id appears here gets its collider disabled and
	/// its lock overlay hidden.
	/// </summary>
	public string[] arr_UnlockedSprites;

	/// <summary>
	/// Busy lock shared by all coroutines; it starts true in Start and is released at the end of
	/// OnFinishLoad.
	/// </summary>
	private bool bool_Submitting;
	private bool isIncreasing;

	/// <summary>
	/// part and isIncreasing are fields, not parameters, because the button handlers set them and
	/// Anim_SpritesMove reads them; Shop_Open_IEnum also sets part so Shop_Close_IEnum redraws the
	/// same carousel.
	/// </summary>
	private enum Part { hat, eye, skin, clothes };
	private Part part;

	private GameObject shop_Yay;
	private GameObject shop_Nay;

	public ZapZapMulti_MathlingParts mathling;
	public GameObject splashScreenTitle;

	public GameObject button_Back;

	public GameObject panel_Loading;

	public Transform shop;

	public Transform popUp_StillLocked;

	public Transform selection_Hat, selection_Eye, selection_Skin, selection_Clothes;

	private Transform hat_Parent, eye_Parent, skin_Parent, clothes_Parent;

	/// <summary>
	/// Tween targets for a carousel row: left on increase, right on decrease.
	/// </summary>
	private Vector2 ButtonMoveLeft;
	private Vector2 ButtonMoveRight;

	/// <summary>
	/// Shop price label; Shop_Open_IEnum copies a slot's price into it and parses it as an integer.
	/// </summary>
	private UILabel price;

	private UILabel wallet_UiLabel;

	public Animator loading_Animator;
	private Animator splashScreenTitle_Animator;

	public TweenPosition cam_TweenPos;
	public TweenPosition wallet_TweenPos;
	public TweenScale cover;
	private TweenScale shop_TweenSca;

	void Start () {
		Debug.Log ("Setting up wardrobe");

		// On a first visit the cover is reset so OnFinishLoad can play it forward as part of the
		// intro.
		if (!(PlayerPrefs.GetInt ("PlayedMulti") == 1)) {
			cover.ResetToBeginning ();
		}

		// These lookups depend on fixed child indices in the scene hierarchy; reordering the
		// children breaks them.
		wallet_UiLabel = wallet_TweenPos.transform.GetChild (1).GetChild (0).GetComponent<UILabel> ();
		wallet_TweenPos.ResetToBeginning ();
		shop_TweenSca = shop.GetChild (1).GetComponent<TweenScale> ();
		shop_TweenSca.ResetToBeginning ();
		// The shop is hidden only after its children are cached, and its scale tween is already
		// reset so opening starts from the tween's start.
		shop.gameObject.SetActive (false);
		shop_Yay = shop.GetChild (1).GetChild (3).gameObject;
		shop_Nay = shop.GetChild (1).GetChild (4).gameObject;
		price = shop.GetChild (1).GetChild (2).GetChild (1).GetChild (0).GetComponent<UILabel> ();

		ButtonMoveLeft = new Vector2 ((float) -212.5, 0);
		ButtonMoveRight = new Vector2 ((float) 212.5, 0);

		splashScreenTitle.SetActive (false);
		splashScreenTitle_Animator = splashScreenTitle.GetComponent<Animator> ();

		// Returning players get the camera snapped to its tween end and keep the back button;
		// first-time players lose the back button and the camera is reset for the intro pan.
		if (PlayerPrefs.GetInt ("PlayedMulti") == 1) {
			cam_TweenPos.transform.localPosition = cam_TweenPos.to;
		} else {
			button_Back.SetActive (false);
			cam_TweenPos.ResetToBeginning ();
		}

		panel_Loading.SetActive(false);

		// Keeps every button handler inert until OnFinishLoad has filled the carousels.
		bool_Submitting = true;
		StartCoroutine(OnFinishLoad());
	}

	/// <summary>
	/// Polls every 0.01 s until the profile API is ready, then builds the screen from the profile.
	/// </summary>
	IEnumerator OnFinishLoad() {
		while(ZapZapMulti_Profile.isApiReady == false) {
			yield return new WaitForSeconds(0.01f);
		}

		genderStr = ZapZapMulti_Profile.gender;

		wallet_UiLabel.text = ZapZapMulti_Profile.coins;

		// The indices still hold whatever values they had, so this first draw may not show the
		// saved outfit; Button_SetGender below redraws the character after the indices are found.
		ZapZapMulti_Profile.SetCharSprites (mathling, genderStr, arr_CurrClothes ());
		arr_UnlockedSprites = ZapZapMulti_Profile.arr_UnlockedClothes;

		string[] currClothes = ZapZapMulti_Profile.arr_CurrentClothes;
		// The list order hat, eye, body, clothes matches the order of the entries in currClothes,
		// so currClothes[i] is compared against list i.
		List<List<PartData>> list_List = new List<List<PartData>>() {ZapZapMulti_Profile.GetHatList (), ZapZapMulti_Profile.GetEyeList (), ZapZapMulti_Profile.GetBodyList (), ZapZapMulti_Profile.GetClothesList ()};

		for (int i = 0; i < list_List.Count; i++) {
			for (int j = 0; j < list_List [i].Count; j++) {
				// The first matching entry wins; if no id matches, that index keeps its previous
				// value.
				if (list_List [i] [j].id == currClothes [i]) {
					if (list_List [i] == ZapZapMulti_Profile.GetHatList ()) {
						hatInt = j;
					} else if (list_List [i] == ZapZapMulti_Profile.GetEyeList ()) {
						eyeInt = j;
					} else if (list_List [i] == ZapZapMulti_Profile.GetBodyList ()) {
						skinInt = j;
					} else if (list_List [i] == ZapZapMulti_Profile.GetClothesList ()) {
						clothesInt = j;
					}

					break;
				}
			}
		}

		SetSelectionSpritesUsingMathling (Part.hat);
		SetSelectionSpritesUsingMathling (Part.eye);
		SetSelectionSpritesUsingMathling (Part.skin);
		SetSelectionSpritesUsingMathling (Part.clothes);

		// Under the gender group, child 1 is the female button and child 0 the male one; anything
		// other than "F" selects male.
		if (genderStr == "F") {
			Button_SetGender (selection_Hat.parent.GetChild (0).GetChild (1));
		} else {
			Button_SetGender (selection_Hat.parent.GetChild (0).GetChild (0));
		}

		// After a 1 s pause a first visit plays the cover, shows the title for 3 s and pans the
		// camera; every visit then slides the wallet in.
		yield return new WaitForSeconds (1.0f);

		if (PlayerPrefs.GetInt ("PlayedMulti") != 1) {
			cover.PlayForward ();

			yield return new WaitForSeconds (cover.duration);

			splashScreenTitle.SetActive (true);

			yield return new WaitForSeconds (3.0f);

			cam_TweenPos.PlayForward ();

			yield return new WaitForSeconds (cam_TweenPos.duration);
		}

		wallet_TweenPos.PlayForward ();

		yield return new WaitForSeconds (wallet_TweenPos.duration);

		// Recording the flag makes later visits skip the intro and keep the back button.
		PlayerPrefs.SetInt ("PlayedMulti", 1);

		bool_Submitting = false;
	}

	/// <summary>
	/// Child 1 of the centre slot (index 2) is that slot's lock overlay, shown only for parts not
	/// yet unlocked. The outfit is saved only when all four centre parts are unlocked; otherwise
	/// the still-locked popup opens.
	/// </summary>
	public void Button_ConfirmMathling() {
		if (!(selection_Hat.GetChild (2).GetChild (0).GetChild (2).GetChild (1).gameObject.activeSelf)
			&& !(selection_Eye.GetChild (2).GetChild (0).GetChild (2).GetChild (1).gameObject.activeSelf)
			&& !(selection_Skin.GetChild (2).GetChild (0).GetChild (2).GetChild (1).gameObject.activeSelf)
			&& !(selection_Clothes.GetChild (2).GetChild (0).GetChild (2).GetChild (1).gameObject.activeSelf)) {
			ZapZapMulti_Profile.gender = genderStr.ToString ();
			ZapZapMulti_Profile.arr_CurrentClothes = arr_CurrClothes ();

			ZapZapMulti_Profile.SaveProfile();

			StartCoroutine (ToMainMenu_IEnum());
		} else {
			StartCoroutine (PopUp_Open_IEnum(popUp_StillLocked));
		}
	}

	public void ToMainMenu() {
		StartCoroutine (ToMainMenu_IEnum());
	}

	/// <summary>
	/// Waits for the profile API to be ready before loading the main menu scene.
	/// </summary>
	IEnumerator ToMainMenu_IEnum() {
		Debug.Log("To Main Menu");

		while(ZapZapMulti_Profile.isApiReady == false) {
			yield return new WaitForSeconds(0.01f);
		}

		SceneTransition.Instance.LoadScene("ZapZapMulti_MainMenu");
	}

	/// <summary>
	/// Only buttons named "M" or "F" are accepted; other names leave everything unchanged.
	/// </summary>
	public void Button_SetGender(Transform obj) {
		if (obj.name == "M" || obj.name == "F") {
			genderStr = obj.name;

			// All sibling buttons are reset to white before the chosen one turns green, so exactly
			// one appears selected.
			foreach (Transform gender in obj.parent) {
				gender.GetChild (0).GetComponent<UI2DSprite> ().color = Color.white;
			}

			obj.GetChild(0).GetComponent<UI2DSprite> ().color = Color.green;

			ZapZapMulti_Profile.SetCharSprites (mathling, genderStr, arr_CurrClothes ());

			// Only the clothes carousel is redrawn, because pants or skirt and the shoes are the
			// only parts chosen by gender.
			SetSelectionSpritesUsingMathling (Part.clothes);

			Debug.Log ("Current Gender: " + genderStr);
		}
	}

	#region "Cycle sprites"
	/// <summary>
	/// Each arrow handler takes the busy lock, records the part and direction, then runs the slide;
	/// presses while any animation, shop or popup coroutine runs are ignored.
	/// </summary>
	public void Button_HatIncrease() {
		if (!bool_Submitting) {
			bool_Submitting = true;
			isIncreasing = true;
			part = Part.hat;

			StartCoroutine (Anim_SpritesMove());
		}
	}

	public void Button_EyeIncrease() {
		if (!bool_Submitting) {
			bool_Submitting = true;
			isIncreasing = true;
			part = Part.eye;

			StartCoroutine (Anim_SpritesMove());
		}
	}

	public void Button_SkinIncrease() {
		if (!bool_Submitting) {
			bool_Submitting = true;
			isIncreasing = true;
			part = Part.skin;

			StartCoroutine (Anim_SpritesMove());
		}
	}

	public void Button_ClothesIncrease() {
		if (!bool_Submitting) {
			bool_Submitting = true;
			isIncreasing = true;
			part = Part.clothes;

			StartCoroutine (Anim_SpritesMove());
		}
	}

	public void Button_HatDecrease() {
		if (!bool_Submitting) {
			bool_Submitting = true;
			isIncreasing = false;
			part = Part.hat;

			StartCoroutine (Anim_SpritesMove());
		}
	}

	public void Button_EyeDecrease() {
		if (!bool_Submitting) {
			bool_Submitting = true;
			isIncreasing = false;
			part = Part.eye;

			StartCoroutine (Anim_SpritesMove());
		}
	}

	public void Button_SkinDecrease() {
		if (!bool_Submitting) {
			bool_Submitting = true;
			isIncreasing = false;
			part = Part.skin;

			StartCoroutine (Anim_SpritesMove());
		}
	}

	public void Button_ClothesDecrease() {
		if (!bool_Submitting) {
			bool_Submitting = true;
			isIncreasing = false;
			part = Part.clothes;

			StartCoroutine (Anim_SpritesMove());
		}
	}

	/// <summary>
	/// Slides the chosen carousel one step and then redraws it, so the slots seem to scroll
	/// continuously.
	/// </summary>
	IEnumerator Anim_SpritesMove() {
		TweenPosition tweenPos = null;
		UI2DSprite centerSprite = null;

		if (part == Part.hat) {
			tweenPos = selection_Hat.GetChild (2).GetChild (0).GetComponent<TweenPosition> ();
		} else if (part == Part.eye) {
			tweenPos = selection_Eye.GetChild (2).GetChild (0).GetComponent<TweenPosition> ();
		} else if (part == Part.skin) {
			tweenPos = selection_Skin.GetChild (2).GetChild (0).GetComponent<TweenPosition> ();
		} else if (part == Part.clothes) {
			tweenPos = selection_Clothes.GetChild (2).GetChild (0).GetComponent<TweenPosition> ();
		}

		// Child 2 of the row is the centre slot, whose sprite is highlighted while it is idle.
		centerSprite = tweenPos.transform.GetChild (2).GetChild (0).GetComponent<UI2DSprite>();

		if (isIncreasing) {
			tweenPos.to = ButtonMoveLeft;
		} else {
			tweenPos.to = ButtonMoveRight;
		}

		// The index changes and the character is redrawn before the slide, so the character
		// updates right away.
		SetCharSpritesUsingSelection ();

		centerSprite.color = Color.white;

		tweenPos.PlayForward ();

		yield return new WaitForSeconds (tweenPos.duration);

		// Snapping the row back to its start and then redrawing shifts every slot's contents by
		// one, which hides the jump.
		tweenPos.ResetToBeginning ();
		centerSprite.color = new Color (1f, 0.7607843f, 0f);

		SetSelectionSpritesUsingMathling(part);

		bool_Submitting = false;
	}

	/// <summary>
	/// Steps the index of the current part by one with wraparound and redraws the character. With 5
	/// entries, increasing from 4 gives 0 and decreasing from 0 gives 4.
	/// </summary>
	private void SetCharSpritesUsingSelection () {
		int tempInt = 0;
		int tempCount = 0;

		if (part == Part.hat) {
			tempInt = hatInt;
			tempCount = ZapZapMulti_Profile.GetHatList().Count;
		} else if (part == Part.eye) {
			tempInt = eyeInt;
			tempCount = ZapZapMulti_Profile.GetEyeList().Count;
		} else if (part == Part.skin) {
			tempInt = skinInt;
			tempCount = ZapZapMulti_Profile.GetBodyList().Count;
		} else if (part == Part.clothes) {
			tempInt = clothesInt;
			tempCount = ZapZapMulti_Profile.GetClothesList().Count;
		}

		if (isIncreasing) {
			tempInt += 1;

			if (tempInt >= tempCount) {
				tempInt = 0;
			}
		} else {
			tempInt -= 1;

			if (tempInt < 0) {
				tempInt = tempCount - 1;
			}
		}

		if (part == Part.hat) {
			hatInt = tempInt;
		} else if (part == Part.eye) {
			eyeInt = tempInt;
		} else if (part == Part.skin) {
			skinInt = tempInt;
		} else if (part == Part.clothes) {
			clothesInt = tempInt;
		}

		ZapZapMulti_Profile.SetCharSprites (mathling, genderStr, arr_CurrClothes ());
	}

	/// <summary>
	/// Fills the five slots of a carousel so slot i shows entry index-2+i, wrapped once. With 6
	/// entries and index 0 the slots show 4, 5, 0, 1, 2. Since the wrap adds or subtracts the count
	/// only once, each list needs at least two entries.
	/// </summary>
	private void SetSelectionSpritesUsingMathling (Part part) {
		int tempInt = 0;
		Transform tempParent = null;
		List<PartData> tempList = new List<PartData>();

		if (part == Part.hat) {
			tempInt = hatInt;
			tempList = ZapZapMulti_Profile.GetHatList();
			tempParent = selection_Hat.GetChild(2).GetChild(0);
		} else if (part == Part.eye) {
			tempInt = eyeInt;
			tempList = ZapZapMulti_Profile.GetEyeList();
			tempParent = selection_Eye.GetChild(2).GetChild(0);
		} else if (part == Part.skin) {
			tempInt = skinInt;
			tempList = ZapZapMulti_Profile.GetBodyList();
			tempParent = selection_Skin.GetChild(2).GetChild(0);
		} else if (part == Part.clothes) {
			tempInt = clothesInt;
			tempList = ZapZapMulti_Profile.GetClothesList();
			tempParent = selection_Clothes.GetChild(2).GetChild(0);
		}

		for (int i = 0; i < 5; i++) {
			int newInt = 0;

			Transform whole = tempParent.GetChild (i);
			Transform sprite = whole.GetChild (2);

			if (tempInt - 2 + i < 0) {
				newInt = tempList.Count + (tempInt - 2 + i);
			} else if (tempInt - 2 + i >= tempList.Count) {
				newInt = (tempInt - 2 + i) - tempList.Count;
			} else {
				newInt = tempInt - 2 + i;
			}

			// The collider starts enabled and is disabled when the id is unlocked. Child 1, the
			// lock overlay, is shown exactly when the collider stays enabled, so only locked slots
			// stay clickable and show a lock.
			BoxCollider2D buttonCol = whole.GetComponent<BoxCollider2D> ();
			buttonCol.enabled = true;

			foreach (string arr_Sprite in arr_UnlockedSprites) {
				if (tempList [newInt].id == arr_Sprite) {
					buttonCol.enabled = false;
					break;
				}
			}

			whole.GetChild (1).gameObject.SetActive (buttonCol.enabled);

			if (part == Part.hat) {
				UI2DSprite wholeSprite = sprite.GetComponent<UI2DSprite> ();

				wholeSprite.sprite2D = tempList [newInt].sprite;

				// Hats whose id contains "Jock" but not "Blank" get the smaller 155 x 144 size;
				// every other hat gets 268 x 208.
				if (!tempList [newInt].id.Contains ("Blank") && tempList [newInt].id.Contains ("Jock")) {
					wholeSprite.width = 155;
					wholeSprite.height = 144;
				} else {
					wholeSprite.width = 268;
					wholeSprite.height = 208;
				}
			} else if (part == Part.eye) {
				sprite.GetChild (0).GetComponent<UI2DSprite> ().sprite2D = tempList [newInt].sprite;
				// The eyebrow, arm and leg lists are indexed with the same newInt, so they must
				// stay parallel to the eye and body lists.
				sprite.GetChild (1).GetComponent<UI2DSprite> ().sprite2D = ZapZapMulti_Profile.GetEyebrowList () [newInt];
			} else if (part == Part.skin) {
				sprite.GetComponent<UI2DSprite> ().sprite2D = tempList [newInt].sprite;
				Sprite tempSprite;

				UI2DSprite arm1 = sprite.GetChild (0).GetComponent<UI2DSprite> ();
				tempSprite = ZapZapMulti_Profile.GetArmList ()[newInt];
				sprite.GetChild (1).GetComponent<UI2DSprite> ().sprite2D = tempSprite;
				arm1.sprite2D = tempSprite;

				UI2DSprite leg1 = sprite.GetChild (2).GetComponent<UI2DSprite> ();
				tempSprite = ZapZapMulti_Profile.GetLegList ()[newInt];
				sprite.GetChild (3).GetComponent<UI2DSprite> ().sprite2D = tempSprite;
				leg1.sprite2D = tempSprite;
			} else if (part == Part.clothes) {
				// The second '_'-separated segment of the clothes id is the key matched against
				// sprite names, so every clothes id needs at least one underscore.
				string itemStr = tempList [newInt].id.Split (new char[] { '_' })[1];
				sprite.GetComponent<UI2DSprite> ().sprite2D = tempList [newInt].sprite;

				UI2DSprite backSleeve = sprite.GetChild (5).GetComponent<UI2DSprite> ();

				Sprite tempSprite;

				// Children 5 and 6 are cleared first, so an item with no matching front or back
				// sprite shows none rather than the previous item's.
				tempSprite = null;

				sprite.GetChild (6).GetComponent<UI2DSprite> ().sprite2D = tempSprite;
				backSleeve.sprite2D = tempSprite;

				foreach (Sprite sleeveSprite in ZapZapMulti_Profile.GetSleeveList ()) {
					if (sleeveSprite.name.Contains (itemStr)) {
						UI2DSprite sleeve = sprite.GetChild (1).GetComponent<UI2DSprite> ();
						tempSprite = sleeveSprite;
						sprite.GetChild (2).GetComponent<UI2DSprite> ().sprite2D = tempSprite;
						sleeve.sprite2D = tempSprite;

						break;
					}
				}

				if (genderStr == "M") {
					foreach (Sprite pantSprite in ZapZapMulti_Profile.GetPantsList ()) {
						if (pantSprite.name.Contains (itemStr)) {
							sprite.GetChild (0).GetComponent<UI2DSprite> ().sprite2D = pantSprite;
							break;
						}
					}

					foreach (Sprite shoeSprite in ZapZapMulti_Profile.GetShoeMList ()) {
						if (shoeSprite.name.Contains (itemStr)) {
							UI2DSprite shoe = sprite.GetChild (3).GetComponent<UI2DSprite> ();
							tempSprite = shoeSprite;
							sprite.GetChild (4).GetComponent<UI2DSprite> ().sprite2D = tempSprite;
							shoe.sprite2D = tempSprite;
							break;
						}
					}
				} else {
					foreach (Sprite skirtSprite in ZapZapMulti_Profile.GetSkirtList ()) {
						if (skirtSprite.name.Contains (itemStr)) {
							sprite.GetChild (0).GetComponent<UI2DSprite> ().sprite2D = skirtSprite;
							break;
						}
					}

					foreach (Sprite shoeSprite in ZapZapMulti_Profile.GetShoeFList ()) {
						// Female shoes take the first sprite whose name contains the key or
						// "Others", whichever comes first in the list.
						if (shoeSprite.name.Contains (itemStr) || shoeSprite.name.Contains ("Others")) {
							UI2DSprite shoe = sprite.GetChild (3).GetComponent<UI2DSprite> ();
							tempSprite = shoeSprite;
							sprite.GetChild (4).GetComponent<UI2DSprite> ().sprite2D = tempSprite;
							shoe.sprite2D = tempSprite;
							break;
						}
					}
				}

				foreach (Sprite frontSprite in ZapZapMulti_Profile.GetFrontList ()) {
					if (frontSprite.name.Contains (itemStr)) {
						sprite.GetChild (5).GetComponent<UI2DSprite> ().sprite2D = frontSprite;
						break;
					}
				}

				foreach (Sprite frontSprite in ZapZapMulti_Profile.GetBackList ()) {
					if (frontSprite.name.Contains (itemStr)) {
						sprite.GetChild (6).GetComponent<UI2DSprite> ().sprite2D = frontSprite;
						break;
					}
				}
			}

			// The slot's price label, child 3, is what Shop_Open_IEnum later copies into the shop.
			whole.GetChild (3).GetComponent<UILabel> ().text = ZapZapMulti_Profile.GetItemPrice(tempList, newInt);
		}
	}
	#endregion

	#region "Shop"
	public void Shop_Open(Transform button) {
		StartCoroutine (Shop_Open_IEnum (button));
	}

	public void Shop_Close() {
		StartCoroutine (Shop_Close_IEnum());
	}

	/// <summary>
	/// Shows the clicked slot in the shop preview and decides whether the player can afford it.
	/// button.parent.parent.parent names the carousel, which picks the preview child and sets part.
	/// </summary>
	IEnumerator Shop_Open_IEnum(Transform button) {
		if (!bool_Submitting) {
			bool_Submitting = true;
			Transform sprite_Parent, item_Parent;

			sprite_Parent = button.GetChild (2);
			item_Parent = shop.GetChild (1).GetChild (1);

			foreach (Transform item in item_Parent) {
				item.gameObject.SetActive (false);
			}

			if (button.parent.parent.parent == selection_Hat) {
				UI2DSprite item_Sprite = item_Parent.GetChild(1).GetComponent<UI2DSprite>();
				UI2DSprite sprite_Sprite = sprite_Parent.GetComponent<UI2DSprite>();

				part = Part.hat;

				item_Sprite.gameObject.SetActive(true);

				item_Sprite.sprite2D = sprite_Sprite.sprite2D;
				item_Sprite.width = sprite_Sprite.width;
				item_Sprite.height = sprite_Sprite.height;

				// The id is found by matching sprite references; the last match wins, and with no
				// match toBuyItemID keeps its old value.
				foreach (PartData data in ZapZapMulti_Profile.GetHatList()) {
					if (sprite_Sprite.sprite2D == data.sprite) {
						toBuyItemID = data.id;
					}
				}
			} else if (button.parent.parent.parent == selection_Eye) {
				Transform item_Transform = item_Parent.GetChild(2);

				part = Part.eye;

				item_Transform.gameObject.SetActive(true);

				item_Transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = sprite_Parent.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
				item_Transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = sprite_Parent.GetChild(1).GetComponent<UI2DSprite>().sprite2D;

				foreach (PartData data in ZapZapMulti_Profile.GetEyeList()) {
					if (sprite_Parent.GetChild(0).GetComponent<UI2DSprite>().sprite2D == data.sprite) {
						toBuyItemID = data.id;
					}
				}
			} else if (button.parent.parent.parent == selection_Skin) {
				Transform item_Transform = item_Parent.GetChild(3);

				part = Part.skin;

				item_Transform.gameObject.SetActive(true);

				item_Transform.GetComponent<UI2DSprite>().sprite2D = sprite_Parent.GetComponent<UI2DSprite>().sprite2D;

				UI2DSprite arm1 = item_Transform.GetChild(0).GetComponent<UI2DSprite>();
				Sprite tempSprite;

				tempSprite = sprite_Parent.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
				item_Transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = tempSprite;
				arm1.sprite2D = tempSprite;

				UI2DSprite leg1 = item_Transform.GetChild(2).GetComponent<UI2DSprite>();

				tempSprite = sprite_Parent.GetChild(2).GetComponent<UI2DSprite>().sprite2D;
				item_Transform.GetChild(3).GetComponent<UI2DSprite>().sprite2D = tempSprite;
				leg1.sprite2D = tempSprite;

				foreach (PartData data in ZapZapMulti_Profile.GetBodyList()) {
					if (sprite_Parent.GetComponent<UI2DSprite>().sprite2D == data.sprite) {
						toBuyItemID = data.id;
					}
				}
			} else if (button.parent.parent.parent == selection_Clothes) {
				Transform item_Transform = item_Parent.GetChild(4);

				part = Part.clothes;

				item_Transform.gameObject.SetActive(true);

				item_Transform.GetComponent<UI2DSprite>().sprite2D = sprite_Parent.GetComponent<UI2DSprite>().sprite2D;

				item_Transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = sprite_Parent.GetChild(0).GetComponent<UI2DSprite>().sprite2D;

				UI2DSprite backSleeve = item_Transform.GetChild(1).GetComponent<UI2DSprite>();
				Sprite tempSprite;

				tempSprite = sprite_Parent.GetChild(1).GetComponent<UI2DSprite>().sprite2D;
				item_Transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = tempSprite;
				backSleeve.sprite2D = tempSprite;

				UI2DSprite shoe = item_Transform.GetChild(3).GetComponent<UI2DSprite>();

				tempSprite = sprite_Parent.GetChild(3).GetComponent<UI2DSprite>().sprite2D;
				item_Transform.GetChild(4).GetComponent<UI2DSprite>().sprite2D = tempSprite;
				shoe.sprite2D = tempSprite;

				item_Transform.GetChild(5).GetComponent<UI2DSprite>().sprite2D = sprite_Parent.GetChild(5).GetComponent<UI2DSprite>().sprite2D;
				item_Transform.GetChild(6).GetComponent<UI2DSprite>().sprite2D = sprite_Parent.GetChild(6).GetComponent<UI2DSprite>().sprite2D;

				foreach (PartData data in ZapZapMulti_Profile.GetClothesList()) {
					if (sprite_Parent.GetComponent<UI2DSprite>().sprite2D == data.sprite) {
						toBuyItemID = data.id;
					}
				}
			}

			price.text = button.GetChild (3).GetComponent<UILabel> ().text;

			shop_Yay.SetActive (false);
			shop_Nay.SetActive (false);

			// Both labels must hold integers or int.Parse throws. With 50 coins and a price of 80,
			// the message reports 30 more coins needed.
			if (int.Parse (wallet_UiLabel.text) >= int.Parse (price.text)) {
				shop_Yay.SetActive (true);
			} else {
				shop_Nay.SetActive (true);

				shop_Nay.transform.GetChild (0).GetComponent<UILabel> ().text = GameSetting.GetLocalizedString ("You need") + " " +
					(int.Parse (price.text) - int.Parse (wallet_UiLabel.text)).ToString () + " " +
					GameSetting.GetLocalizedString ("more coins to purchase this part.");
			}

			shop.gameObject.SetActive (true);

			shop_TweenSca.PlayForward();

			yield return new WaitForSeconds (shop_TweenSca.duration);

			bool_Submitting = false;
		}
	}

	/// <summary>
	/// Waits for the profile API, then reloads the unlocked ids and coins, redraws the carousel of
	/// part and scales the shop out.
	/// </summary>
	IEnumerator Shop_Close_IEnum() {
		if (!bool_Submitting) {
			bool_Submitting = true;

			while(ZapZapMulti_Profile.isApiReady == false) {
				yield return new WaitForSeconds(0.01f);
			}

			if (panel_Loading.activeSelf) {
				panel_Loading.SetActive (false);
			}

			arr_UnlockedSprites = ZapZapMulti_Profile.arr_UnlockedClothes;

			SetSelectionSpritesUsingMathling (part);

			wallet_UiLabel.text = ZapZapMulti_Profile.coins;

			shop_TweenSca.PlayReverse ();

			yield return new WaitForSeconds (shop_TweenSca.duration);

			shop.gameObject.SetActive (false);

			bool_Submitting = false;
		}
	}

	/// <summary>
	/// Ignored while busy, and no purchase is sent for an id already in the local unlocked list.
	/// Shop_Close_IEnum waits for the profile API before it refreshes the screen.
	/// </summary>
	public void BuySprite () {
		if (!bool_Submitting) {
			Debug.Log ("Buying item: " + toBuyItemID);

			bool isBought = false;

			foreach (string arr_Sprite in arr_UnlockedSprites) {
				if (toBuyItemID == arr_Sprite) {
					isBought = true;
					break;
				}
			}

			if (!isBought) {
				panel_Loading.SetActive(true);

				ZapZapMulti_Profile.BuySprite(toBuyItemID);

				StartCoroutine (Shop_Close_IEnum ());
			} else {
				Debug.Log (toBuyItemID + " is already purchased!?");
			}
		}
	}
	#endregion

	#region "PopUp"
	public void PopUp_Open(Transform popUp) {
		StartCoroutine (PopUp_Open_IEnum(popUp));
	}

	public void PopUp_Close(Transform popUp) {
		StartCoroutine (PopUp_Close_IEnum(popUp));
	}

	/// <summary>
	/// Child 1 of a popup holds its scale tween. Opening activates the popup before scaling it up;
	/// closing scales it down before deactivating it.
	/// </summary>
	IEnumerator PopUp_Open_IEnum(Transform popUp) {
		if (!bool_Submitting) {
			bool_Submitting = true;

			TweenScale popUp_TweenSca = popUp.transform.GetChild (1).GetComponent<TweenScale>();

			popUp.gameObject.SetActive (true);

			popUp_TweenSca.PlayForward ();

			yield return new WaitForSeconds (popUp_TweenSca.duration);

			bool_Submitting = false;
		}
	}

	IEnumerator PopUp_Close_IEnum(Transform popUp) {
		if (!bool_Submitting) {
			bool_Submitting = true;

			TweenScale popUp_TweenSca = popUp.transform.GetChild (1).GetComponent<TweenScale>();

			popUp_TweenSca.PlayReverse ();

			yield return new WaitForSeconds (popUp_TweenSca.duration);

			popUp.gameObject.SetActive (false);

			bool_Submitting = false;
		}
	}
	#endregion

	#region Misc
	//Returns the current clothes
	private string[] arr_CurrClothes() {
		string[] arr_CurrClothes;

		// The order hat, eye, body, clothes matches the order OnFinishLoad reads from the
		// profile's current clothes, so a saved outfit loads back into the same indices.
		arr_CurrClothes = new string[] {
			ZapZapMulti_Profile.GetHatList()[hatInt].id,
			ZapZapMulti_Profile.GetEyeList()[eyeInt].id,
			ZapZapMulti_Profile.GetBodyList()[skinInt].id,
			ZapZapMulti_Profile.GetClothesList()[clothesInt].id
		};

		return arr_CurrClothes;
	}
	#endregion
}
