/*
 * Runs the hub's avatar shop, where the player previews hats, eyes, skins and clothes on the hub
 * character, buys locked parts and saves the chosen look. Opening the shop snapshots the profile's
 * gender and worn parts into oldGender/oldCurrClothes and a working copy arr_CurrClothes, and the
 * four Hub_PartSelection carousels edit that copy. Purchase and submit coroutines call Hub_GetAPI,
 * wait on its isApiReady flag and then re-snapshot from the profile. Hub_SceneManager.isAnimating
 * works as a shared lock: each coroutine runs only when it is false, sets it while its tweens play
 * and clears it at the end. Static entry points go through the _this instance set in Awake.
 */
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Hub_Shop : MonoBehaviour
{
    /// <summary>
    /// Single scene instance used by the static members; it is null until Awake runs, so static
    /// calls made earlier throw.
    /// </summary>
    private static Hub_Shop _this;

    #region CLASS VARIABLES
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    private int currSelectedAvatarInt;
    /// <summary>
    /// Where the character sits outside the shop; Shop_Close_IEnum puts it back under this after
    /// Shop_Open_IEnum moved it under mathling_Pivot.
    /// </summary>
    private Transform originalMathlingParent;
    /// <summary>
    /// Which button opened the confirm pop-up; ConfirmSelect_Close and Submit_Char_IEnum compare it
    /// with closeButton to decide whether to leave the shop afterwards.
    /// </summary>
    private GameObject buttonPressedToSubmit;
    [Header("Base Stuff")]
    public GameObject closeButton;
    public GameObject panel_Loading;
    public Transform popUp;
    public Transform mathling_Pivot;
    private Transform mathlingObj;
    private TweenScale circleBlocker;
    private ZapZapMulti_MathlingParts mathlingParts;
    [Header("To Set Stuff")]
    public static string genderToSet;
    private string oldGender;
    /// <summary>
    /// Snapshot of the saved parts, compared with arr_CurrClothes to detect unsaved changes.
    /// </summary>
    public string[] oldCurrClothes = new string[4];
    [Header("Gender Stuff")]
    public GameObject gender_M_Obj;
    public GameObject gender_F_Obj;
    [Header("Parts Stuff")]
    private static Hub_PartsList partsList;
    [Header("Selection Stuff")]
    public Hub_PartSelection selection_Hat;
    public Hub_PartSelection selection_Eye;
    public Hub_PartSelection selection_Skin;
    public Hub_PartSelection selection_Clothes;
    [Header("Purchase Pop Up Stuff")]
    public GameObject purchase_Confirm;
    public GameObject purchase_NotEnough;
    public UI2DSprite purchase_ConfirmUI;
    public TweenScale curtain;
    public TweenScale purchase_TweenScale;
    public TweenAlpha purchase_TweenAlpha;
    public List<Hub_ItemWindow> list_ItemWindows = new List<Hub_ItemWindow>();
    /// <summary>
    /// Ids shown in the purchase pop-up, one item window each; it is added to by PurchasePart_Open
    /// and Submit_Char_IEnum and emptied only in Awake and PurchasePart_Close_IEnum.
    /// </summary>
    public List<string> list_ItemIdsToBuy = new List<string>();
    [Header("Confirm Selection Pop Up Stuff")]
    public TweenScale confirmSelect_TweenScale;
    public TweenAlpha confirmSelect_TweenAlpha;
    /// <summary>
    /// Working copy of the worn part ids. BuySprite_IEnum writes its slots as 0 hat, 1 eye, 2 skin,
    /// 3 clothes.
    /// </summary>
    public static string[] arr_CurrClothes = new string[4];

    public static TweenScale GetCurtain
    {
        get
        {
            return _this.curtain;
        }
    }
    #endregion

    #region MONOBEHAVIOURS
    private void Awake()
    {
        // Set first so static accessors such as GetCurtain work from this point on.
        _this = this;
        list_ItemIdsToBuy.Clear();
        curtain.ResetToBeginning();
        purchase_Confirm.SetActive(false);
        purchase_NotEnough.SetActive(false);
        purchase_TweenScale.ResetToBeginning();
        purchase_TweenAlpha.ResetToBeginning();
        // Gives the scale tween the alpha tween's duration, so that on opening both finish
        // together and the single wait in PurchasePopUp_Open_IEnum covers both.
        purchase_TweenScale.duration = purchase_TweenAlpha.duration;
        confirmSelect_TweenScale.ResetToBeginning();
        confirmSelect_TweenAlpha.ResetToBeginning();
    }

    void Start()
    {
        popUp.gameObject.SetActive(false);
        // The character, its part renderers and the circle blocker belong to Hub_SceneManager;
        // they are cached here in Start, so Hub_SceneManager must have them ready before this
        // runs.
        mathlingObj = Hub_SceneManager.GetMathlingObj;
        mathlingParts = Hub_SceneManager.GetMathlingScript;
        circleBlocker = Hub_SceneManager.GetBlockerTweenScale;
        originalMathlingParent = mathlingObj.parent;

        // All four carousels and the static field share one parts list reference, so SetUpShop and
        // the purchase lookups read the same lists.
        partsList = selection_Hat.partsList = selection_Eye.partsList = selection_Skin.partsList = selection_Clothes.partsList = Hub_ChangeClothes.GetPartsList;
    }
    #endregion

    /// <summary>
    /// Needs Start to have run, because partsList is null before that. The clothes count follows
    /// the saved profile gender, not genderToSet.
    /// </summary>
    public static void SetUpShop()
    {
        _this.selection_Hat.SetUpSelectionPartsScript();
        _this.selection_Eye.SetUpSelectionPartsScript();
        _this.selection_Skin.SetUpSelectionPartsScript();
        _this.selection_Clothes.SetUpSelectionPartsScript();

        _this.selection_Hat.listCount = partsList.list_Hats.Count;
        _this.selection_Eye.listCount = partsList.list_Eyes.Count;
        _this.selection_Skin.listCount = partsList.list_Skins.Count;
        if (Hub_GetAPI.user_Profile.gender == "M")
        {
            _this.selection_Clothes.listCount = partsList.list_ClothesM.Count;
        }
        else
        {
            _this.selection_Clothes.listCount = partsList.list_ClothesF.Count;
        }

        Debug.Log("Shop Finished Set Up");
    }

    /// <summary>
    /// Rebuilds each carousel and points its currInt at the part currently worn. Each id is routed
    /// by the first prefix it contains, checked in the order H_, E_, S_, C_. If an id is not found
    /// in its carousel list, currInt keeps its old value.
    /// </summary>
    private void SetUpSelections()
    {
        selection_Hat.SetUpSelectionList();
        selection_Eye.SetUpSelectionList();
        selection_Skin.SetUpSelectionList();
        selection_Clothes.SetUpSelectionList();
        foreach (string currPart in arr_CurrClothes)
        {
            if (currPart.Contains("H_"))
            {
                for (int i = 0; i < selection_Hat.list_SelectionParts.Count; i++)
                {
                    if (selection_Hat.list_SelectionParts[i] == currPart)
                    {
                        _this.selection_Hat.currInt = i;
                        break;
                    }
                }
            }
            else if (currPart.Contains("E_"))
            {
                for (int i = 0; i < selection_Eye.list_SelectionParts.Count; i++)
                {
                    if (selection_Eye.list_SelectionParts[i] == currPart)
                    {
                        _this.selection_Eye.currInt = i;
                        break;
                    }
                }
            }
            else if (currPart.Contains("S_"))
            {
                for (int i = 0; i < selection_Skin.list_SelectionParts.Count; i++)
                {
                    if (selection_Skin.list_SelectionParts[i] == currPart)
                    {
                        _this.selection_Skin.currInt = i;
                        break;
                    }
                }
            }
            else if (currPart.Contains("C_"))
            {
                for (int i = 0; i < selection_Clothes.list_SelectionParts.Count; i++)
                {
                    if (selection_Clothes.list_SelectionParts[i] == currPart)
                    {
                        _this.selection_Clothes.currInt = i;
                        break;
                    }
                }
            }
        }
        // Sprites are refreshed only after every currInt is set, so each carousel shows the worn
        // part in its centre.
        selection_Hat.SetUpSelectionSprites();
        selection_Eye.SetUpSelectionSprites();
        selection_Skin.SetUpSelectionSprites();
        selection_Clothes.SetUpSelectionSprites();
        // Scales the centre slots back to their start so the PlayForward calls in Shop_Open_IEnum
        // animate them in.
        selection_Hat.centerObj_TweenScale.ResetToBeginning();
        selection_Eye.centerObj_TweenScale.ResetToBeginning();
        selection_Skin.centerObj_TweenScale.ResetToBeginning();
        selection_Clothes.centerObj_TweenScale.ResetToBeginning();
    }

    #region SHOP CHAR
    public static void Shop_Open()
    {
        _this.StartCoroutine(_this.Shop_Open_IEnum());
    }
    public void Shop_Close()
    {
        StartCoroutine(Shop_Close_IEnum());
    }

    private IEnumerator Shop_Open_IEnum()
    {
        // If another animation holds the lock, the whole open is skipped rather than queued.
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;

            Hub_SceneManager.StopMathlingMove();
            // The blocker is closed first only when it is fully at its target scale, so the extra
            // wait happens only when there is something to hide.
            if (circleBlocker.transform.localScale == circleBlocker.to)
            {
                circleBlocker.PlayReverse();
                yield return new WaitForSeconds(circleBlocker.duration + 0.25f);
            }
            Hub_FastTravel.DisableAllAreas();

            // Must come before SetUpSelections and Button_SetGender: it fills arr_CurrClothes and
            // sets genderToSet from the profile, and both of those read them.
            SaveCurrMathlingClothes();
            SetUpSelections();
            Button_SetGender(genderToSet);

            // During first-time avatar creation the close button is hidden, so the shop can only
            // be left through the confirm/submit path.
            if (Hub_SceneManager.doAvatarCreate)
            {
                closeButton.SetActive(false);
            }
            else
            {
                closeButton.SetActive(true);
            }

            popUp.gameObject.SetActive(true);
            // Moves the character into the shop pop-up and centres both the character and the
            // pop-up at local zero.
            mathlingObj.parent = mathling_Pivot;
            mathlingObj.localScale = Vector3.one;
            popUp.localPosition = mathlingObj.localPosition = Vector2.zero;

            yield return new WaitForSeconds(0.25f);
            circleBlocker.PlayForward();
            yield return new WaitForSeconds(circleBlocker.duration + 0.25f);

            selection_Hat.centerObj_TweenScale.PlayForward();
            selection_Clothes.centerObj_TweenScale.PlayForward();
            selection_Eye.centerObj_TweenScale.PlayForward();
            selection_Skin.centerObj_TweenScale.PlayForward();
            // Waits for one centre tween only; it assumes all four share its duration.
            yield return new WaitForSeconds(selection_Skin.centerObj_TweenScale.duration);

            TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Shop", "Opened");
            Hub_SceneManager.isAnimating = false;
        }
    }
    private IEnumerator Shop_Close_IEnum()
    {
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;

            circleBlocker.PlayReverse();
            yield return new WaitForSeconds(circleBlocker.duration + 0.25f);
            // Redraws the character from the saved profile, so any unsaved preview is thrown away
            // on the way out.
            Hub_ChangeClothes.SetCharSprites(mathlingParts, Hub_GetAPI.user_Profile.current, Hub_GetAPI.user_Profile.gender);
            popUp.gameObject.SetActive(false);
            mathlingObj.parent = originalMathlingParent;
            if (Hub_SceneManager.doAvatarCreate)
            {
                Debug.Log("Finished Avatar Creation");
                Hub_SceneManager.doAvatarCreate = false;
                // Ends avatar creation: the flag is cleared and a PlayerPrefs key is stored for
                // the hub to read later.
                PlayerPrefs.SetString("IsFirstTimeInHub", "True");
            }
            // The lock is released before _MoveToShop so that the travel it starts is not blocked
            // by the shop's own lock.
            Hub_SceneManager.isAnimating = false;
            Hub_FastTravel._MoveToShop();

            TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Shop", "Closed");
        }
    }
    #endregion

    #region BUTTONS
    public void Button_SetGender_M()
    {
        StartCoroutine(Button_SetGender_IEnum("M"));
    }
    public void Button_SetGender_F()
    {
        StartCoroutine(Button_SetGender_IEnum("F"));
    }

    /// <summary>
    /// Covers the character with the curtain, swaps gender out of sight, then uncovers. Choosing
    /// the gender already shown does nothing.
    /// </summary>
    private IEnumerator Button_SetGender_IEnum(string gender)
    {
        Debug.Log(genderToSet + ", " + gender);
        if (Hub_SceneManager.isAnimating == false)
        {
            if (genderToSet != gender)
            {
                Hub_SceneManager.isAnimating = true;
                curtain.PlayForward();
                yield return new WaitForSeconds(curtain.duration);
                // Checked again after the wait because genderToSet may have changed while the
                // curtain was closing.
                if (genderToSet != gender)
                {
                    Button_SetGender(gender);
                }
                curtain.PlayReverse();
                // The lock is released as soon as the reverse tween starts, not when it finishes.
                Hub_SceneManager.isAnimating = false;
            }
        }
    }
    /// <summary>
    /// Updates the gender toggle objects and carousel sprites, then dresses the character in
    /// arr_CurrClothes with the new gender's art. It does not change arr_CurrClothes itself.
    /// </summary>
    private void Button_SetGender(string gender)
    {
        Debug.Log("==========================================================================================");
        genderToSet = gender;

        Debug.Log("Changing Gender To " + genderToSet);
        if (genderToSet == "M")
        {
            gender_M_Obj.SetActive(true);
            gender_F_Obj.SetActive(false);
        }
        else
        {
            gender_M_Obj.SetActive(false);
            gender_F_Obj.SetActive(true);
        }

        selection_Hat.SetUpSelectionSprites();
        selection_Eye.SetUpSelectionSprites();
        selection_Skin.SetUpSelectionSprites();
        selection_Clothes.SetUpSelectionSprites();
        Hub_ChangeClothes.SetCharSprites(mathlingParts, arr_CurrClothes, genderToSet);

        Debug.Log("==========================================================================================");
    }

    /// <summary>
    /// Works out the part id of a tapped locked slot by matching the sprites shown under
    /// sprite_Parent against the parts list. The id is added to list_ItemIdsToBuy and the purchase
    /// pop-up opens. The lock taken here is released at the end of PurchasePopUp_Open_IEnum. If no
    /// entry matches, nothing is added but the pop-up still opens.
    /// </summary>
    public void PurchasePart_Open(Transform sprite_Parent, Hub_PartSelection buttonScript)
    {
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;

            Debug.Log(buttonScript.gameObject.name);
            foreach (Hub_ItemWindow itemWindow in list_ItemWindows)
            {
                itemWindow.obj.SetActive(false);
            }

            if (buttonScript == selection_Hat)
            {
                foreach (Hat hat in partsList.list_Hats)
                {
                    // A hat needs two matches: the helmet sprite on the parent and the hat sprite
                    // on its first child.
                    if (sprite_Parent.GetComponent<UI2DSprite>().sprite2D == hat.helmet &&
                        sprite_Parent.GetChild(0).GetComponent<UI2DSprite>().sprite2D == hat.hat)
                    {
                        list_ItemIdsToBuy.Add(hat.id);
                        break;
                    }
                }
            }
            else if (buttonScript == selection_Eye)
            {
                foreach (Eye eye in partsList.list_Eyes)
                {
                    if (sprite_Parent.GetChild(0).GetComponent<UI2DSprite>().sprite2D == eye.eye)
                    {
                        list_ItemIdsToBuy.Add(eye.id);
                        break;
                    }
                }
            }
            else if (buttonScript == selection_Skin)
            {
                foreach (Skin skin in partsList.list_Skins)
                {
                    if (sprite_Parent.GetComponent<UI2DSprite>().sprite2D == skin.body)
                    {
                        list_ItemIdsToBuy.Add(skin.id);
                        break;
                    }
                }
            }
            else if (buttonScript == selection_Clothes)
            {
                // Clothes art differs by gender, so the list that is searched follows the gender
                // being previewed.
                List<Clothes> listClothes = new List<Clothes>();
                if (genderToSet == "M")
                {
                    listClothes = partsList.list_ClothesM;
                }
                else
                {
                    listClothes = partsList.list_ClothesF;
                }
                foreach (Clothes clothes in listClothes)
                {
                    if (sprite_Parent.GetComponent<UI2DSprite>().sprite2D == clothes.shirt)
                    {
                        list_ItemIdsToBuy.Add(clothes.id);
                        break;
                    }
                }
            }
            StartCoroutine(PurchasePopUp_Open_IEnum());
        }
    }

    /// <summary>
    /// Fills one item window per queued id, lays the windows out by count, adds up the prices and
    /// shows either the confirm panel or the "not enough coins" panel. Window i is used for id i,
    /// so list_ItemWindows needs at least as many entries as there are ids.
    /// </summary>
    private IEnumerator PurchasePopUp_Open_IEnum()
    {
        int i;
        int totalPrice = 0;

        foreach (Hub_ItemWindow itemWindow in list_ItemWindows)
        {
            // Every window and its category roots are hidden first, so windows left over from a
            // larger earlier order do not stay visible.
            itemWindow.obj.SetActive(false);
            itemWindow.item_Eye.gameObject.SetActive(false);
            itemWindow.item_Body.gameObject.SetActive(false);
            itemWindow.item_Shirt.gameObject.SetActive(false);
            itemWindow.item_Helmet.gameObject.SetActive(false);
        }

        for (i = 0; i < list_ItemIdsToBuy.Count; i++)
        {
            Hub_ItemWindow currItemWindow = list_ItemWindows[i];
            currItemWindow.obj.SetActive(true);
            // Same prefix routing as SetUpSelections: the first of H_, E_, S_, C_ found in the id
            // decides which sprites are filled.
            if (list_ItemIdsToBuy[i].Contains("H_"))
            {
                currItemWindow.item_Helmet.gameObject.SetActive(true);
                foreach (Hat hat in partsList.list_Hats)
                {
                    if (list_ItemIdsToBuy[i] == hat.id)
                    {
                        currItemWindow.item_Hat.sprite2D = hat.hat;
                        currItemWindow.item_Helmet.sprite2D = hat.helmet;
                    }
                }
            }
            else if (list_ItemIdsToBuy[i].Contains("E_"))
            {
                currItemWindow.item_Eye.gameObject.SetActive(true);
                foreach (Eye eye in partsList.list_Eyes)
                {
                    if (list_ItemIdsToBuy[i] == eye.id)
                    {
                        currItemWindow.item_Iris.sprite2D = eye.eye;
                        currItemWindow.item_Eyebrow.sprite2D = eye.eyeBrow;
                    }
                }
            }
            else if (list_ItemIdsToBuy[i].Contains("S_"))
            {
                currItemWindow.item_Body.gameObject.SetActive(true);
                foreach (Skin skin in partsList.list_Skins)
                {
                    if (list_ItemIdsToBuy[i] == skin.id)
                    {
                        currItemWindow.item_Body.sprite2D = skin.body;
                        currItemWindow.item_ArmL.sprite2D = currItemWindow.item_ArmR.sprite2D = skin.arm;
                        currItemWindow.item_LegL.sprite2D = currItemWindow.item_LegR.sprite2D = skin.leg;
                    }
                }
            }
            else if (list_ItemIdsToBuy[i].Contains("C_"))
            {
                currItemWindow.item_Shirt.gameObject.SetActive(true);
                List<Clothes> listClothes = new List<Clothes>();
                if (genderToSet == "M")
                {
                    listClothes = partsList.list_ClothesM;
                }
                else
                {
                    listClothes = partsList.list_ClothesF;
                }
                foreach (Clothes clothes in listClothes)
                {
                    if (list_ItemIdsToBuy[i] == clothes.id)
                    {
                        currItemWindow.item_Shirt.sprite2D = clothes.shirt;
                        currItemWindow.item_Pants.sprite2D = clothes.pants;
                        currItemWindow.item_SleeveL.sprite2D = currItemWindow.item_SleeveR.sprite2D = clothes.sleeve;
                        currItemWindow.item_ShoeL.sprite2D = currItemWindow.item_ShoeR.sprite2D = clothes.shoe;
                        currItemWindow.item_Front.sprite2D = clothes.front;
                        currItemWindow.item_Back.sprite2D = clothes.back;
                    }
                }
            }

            // Layout by count: 1 window is centred at full scale on an 832x1024 panel. 2 windows
            // sit at x ±220 at 0.8 scale on a 925x1024 panel. 3 windows have one on top at (0,100)
            // and two below at (±220,-250). 4 windows form a 2x2 grid. Three or more use a panel
            // 1300 high. For more than four, windows are scaled and the panel resized but no
            // position is set.
            if (list_ItemIdsToBuy.Count == 1)
            {
                currItemWindow.transform.localPosition = Vector3.zero;
                currItemWindow.transform.localScale = Vector3.one;
                purchase_ConfirmUI.width = 832;
                purchase_ConfirmUI.height = 1024;
            }
            else if (list_ItemIdsToBuy.Count > 1)
            {
                currItemWindow.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                purchase_ConfirmUI.width = 925;
                if (list_ItemIdsToBuy.Count == 2)
                {
                    purchase_ConfirmUI.height = 1024;
                    if (i == 0)
                    {
                        currItemWindow.transform.localPosition = new Vector2(-220, 50);
                    }
                    else
                    {
                        currItemWindow.transform.localPosition = new Vector2(220, 50);
                    }
                }
                else
                {
                    purchase_ConfirmUI.height = 1300;
                    if (list_ItemIdsToBuy.Count == 3)
                    {
                        if (i == 0)
                        {
                            currItemWindow.transform.localPosition = new Vector2(0, 100);
                        }
                        else if (i == 1)
                        {
                            currItemWindow.transform.localPosition = new Vector2(-220, -250);
                        }
                        else
                        {
                            currItemWindow.transform.localPosition = new Vector2(220, -250);
                        }
                    }
                    else if (list_ItemIdsToBuy.Count == 4)
                    {
                        if (i == 0)
                        {
                            currItemWindow.transform.localPosition = new Vector2(-220, 100);
                        }
                        else if (i == 1)
                        {
                            currItemWindow.transform.localPosition = new Vector2(220, 100);
                        }
                        else if (i == 2)
                        {
                            currItemWindow.transform.localPosition = new Vector2(-220, -275);
                        }
                        else
                        {
                            currItemWindow.transform.localPosition = new Vector2(220, -275);
                        }
                    }
                }
            }
            // The price comes back as text and is parsed with int.Parse, which throws if the text
            // is not an integer.
            currItemWindow.price.text = Hub_GetAPI.GetAnItemPrice(list_ItemIdsToBuy[i]);
            totalPrice += int.Parse(currItemWindow.price.text);
            Debug.Log("Total Price: " + totalPrice);
        }

        purchase_Confirm.SetActive(false);
        purchase_NotEnough.SetActive(false);
        // Coins are parsed from the profile string on each use. Example: prices 30 and 45 give a
        // total of 75; with 50 coins the label reads "You need 25 more coins to purchase these
        // parts."
        if (int.Parse(Hub_GetAPI.user_Profile.coins) >= totalPrice)
        {
            purchase_Confirm.SetActive(true);
        }
        else
        {
            purchase_NotEnough.SetActive(true);
            UILabel notEnough = purchase_NotEnough.transform.GetChild(0).GetComponent<UILabel>();
            notEnough.text = GameSetting.GetLocalizedString("You need") + " " + (totalPrice - int.Parse(Hub_GetAPI.user_Profile.coins)).ToString() + GameSetting.GetLocalizedString(" more coins to purchase ");
            if (list_ItemIdsToBuy.Count == 1)
            {
                notEnough.text += GameSetting.GetLocalizedString("this part.");
            }
            else
            {
                notEnough.text += GameSetting.GetLocalizedString("these parts.");
            }
        }

        purchase_TweenAlpha.PlayForward();
        purchase_TweenScale.PlayForward();
        yield return new WaitForSeconds(purchase_TweenScale.duration);
        // Releases the lock taken by the caller (PurchasePart_Open or Submit_Char_IEnum) only once
        // the pop-up tween has finished.
        Hub_SceneManager.isAnimating = false;
    }
    public void PurchasePart_Close()
    {
        StartCoroutine(PurchasePart_Close_IEnum());
    }
    private IEnumerator PurchasePart_Close_IEnum()
    {
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;
            // Clearing here means the next purchase starts from an empty order.
            list_ItemIdsToBuy.Clear();
            // Closing runs the scale tween and then the alpha tween one after the other, whereas
            // opening runs them together.
            purchase_TweenScale.PlayReverse();
            yield return new WaitForSeconds(purchase_TweenScale.duration);
            purchase_TweenAlpha.PlayReverse();
            yield return new WaitForSeconds(purchase_TweenAlpha.duration);
            Hub_SceneManager.isAnimating = false;
        }
    }

    public void BuySprite()
    {
        StartCoroutine(BuySprite_IEnum());
    }
    /// <summary>
    /// Buys each queued id the profile does not already own, one request at a time. After each
    /// purchase it puts the id into its category slot, submits the avatar and re-snapshots from the
    /// profile. Ids already in unlocked_items are skipped without a request.
    /// </summary>
    private IEnumerator BuySprite_IEnum()
    {
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;
            panel_Loading.SetActive(true);
            foreach (string id in list_ItemIdsToBuy)
            {
                bool isUnlocked = false;
                foreach (string itemId in Hub_GetAPI.user_Profile.unlocked_items)
                {
                    if (id == itemId)
                    {
                        isUnlocked = true;
                        break;
                    }
                }
                if (isUnlocked == false)
                {
                    Debug.Log("Buying item: " + id);

                    // The purchase is a GET on the purchase/{id} route through GetProfile; the
                    // wait relies on the API having cleared isApiReady before it is polled.
                    Hub_GetAPI.GetProfile(Hub_GetAPI.baseUrl + "purchase/" + id);
                    yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
                    
                    // Looks for a worn part of the same category and then writes the new id into
                    // that category's fixed slot. If no worn part shares the category, the array
                    // is left as it is.
                    foreach (string currPart in arr_CurrClothes)
                    {
                        if (currPart.Contains("H_") && id.Contains("H_"))
                        {
                            arr_CurrClothes[0] = id;
                            break;
                        }
                        else if (currPart.Contains("E_") && id.Contains("E_"))
                        {
                            arr_CurrClothes[1] = id;
                            break;
                        }
                        else if (currPart.Contains("S_") && id.Contains("S_"))
                        {
                            arr_CurrClothes[2] = id;
                            break;
                        }
                        else if (currPart.Contains("C_") && id.Contains("C_"))
                        {
                            arr_CurrClothes[3] = id;
                            break;
                        }
                    }
                    Hub_GetAPI.SubmitAvatar(genderToSet, arr_CurrClothes, mathlingParts);
                    yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
                    // Reloads arr_CurrClothes from the profile the server returned, so the next
                    // loop pass and the redraw below use that state.
                    SaveCurrMathlingClothes();
                }
            }
            Hub_ChangeClothes.SetCharSprites(mathlingParts, arr_CurrClothes, genderToSet);
            selection_Hat.SetUpSelectionSprites();
            selection_Eye.SetUpSelectionSprites();
            selection_Skin.SetUpSelectionSprites();
            selection_Clothes.SetUpSelectionSprites();
            Hub_SceneManager.SetUpCoinLabels();
            panel_Loading.SetActive(false);
            // The lock must be false before PurchasePart_Close_IEnum starts, because that
            // coroutine does nothing while the lock is held.
            Hub_SceneManager.isAnimating = false;

            StartCoroutine(PurchasePart_Close_IEnum());
        }
    }

    /// <summary>
    /// The close button with no gender or part change skips the confirmation and closes at once;
    /// any other button, or any pending change, asks first.
    /// </summary>
    public void ConfirmSelect_Open(GameObject button)
    {
        if (button != closeButton || oldGender != genderToSet || CheckIfArraysSame(oldCurrClothes, arr_CurrClothes) == false)
        {
            StartCoroutine(ConfirmSelect_Open_IEnum(button));
        }
        else
        {
            StartCoroutine(Shop_Close_IEnum());
        }
    }
    private IEnumerator ConfirmSelect_Open_IEnum(GameObject button)
    {
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;

            buttonPressedToSubmit = button;
            confirmSelect_TweenScale.PlayForward();
            confirmSelect_TweenAlpha.PlayForward();
            yield return new WaitForSeconds(confirmSelect_TweenScale.duration);

            Hub_SceneManager.isAnimating = false;
        }
    }
    public void ConfirmSelect_Close()
    {
        if (buttonPressedToSubmit == closeButton)
        {
            StartCoroutine(ConfirmSelect_Close_IEnum(true));
        }
        else
        {
            StartCoroutine(ConfirmSelect_Close_IEnum(false));
        }
    }
    /// <summary>
    /// When closeShop is true the shop is closed once the confirm pop-up has finished hiding.
    /// </summary>
    private IEnumerator ConfirmSelect_Close_IEnum(bool closeShop)
    {
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;

            confirmSelect_TweenAlpha.PlayReverse();
            confirmSelect_TweenScale.PlayReverse();
            yield return new WaitForSeconds(confirmSelect_TweenAlpha.duration);
            Hub_SceneManager.isAnimating = false;

            if (closeShop == true)
            {
                StartCoroutine(Shop_Close_IEnum());
            }
        }
    }

    public void Submit_Char()
    {
        StartCoroutine(Submit_Char_IEnum());
    }
    /// <summary>
    /// Saves the previewed look if every part is owned and something changed. Then it hides the
    /// confirm pop-up and either opens the purchase pop-up for the locked parts or, if the close
    /// button started the flow, closes the shop. Ownership is read from whether each carousel's
    /// lock icon is active.
    /// </summary>
    private IEnumerator Submit_Char_IEnum()
    {
        if (Hub_SceneManager.isAnimating == false)
        {
            bool isAllUnlocked = !selection_Hat.centerObj_Lock.activeSelf && !selection_Eye.centerObj_Lock.activeSelf &&
                                 !selection_Skin.centerObj_Lock.activeSelf && !selection_Clothes.centerObj_Lock.activeSelf;
            Debug.Log("Lock Status: [" + selection_Hat.centerObj_Lock.activeSelf + ", " + selection_Eye.centerObj_Lock.activeSelf + ", "
                                       + selection_Skin.centerObj_Lock.activeSelf + ", " + selection_Clothes.centerObj_Lock.activeSelf + "]");
            if (isAllUnlocked == true)
            {
                // Nothing is sent when gender and parts match the snapshot.
                if (oldGender != genderToSet || CheckIfArraysSame(oldCurrClothes, arr_CurrClothes) == false)
                {
                    Debug.Log("Posting new char current clothes!");

                    Hub_SceneManager.GetPanelLoading.SetActive(true);

                    // The profile is saved first and the avatar submitted second, each waiting on
                    // isApiReady, so the second request starts only after the first has finished.
                    Hub_GetAPI.SaveProfile(genderToSet, arr_CurrClothes);
                    yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
                    Hub_GetAPI.SubmitAvatar(genderToSet, arr_CurrClothes, mathlingParts);
                    yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
                    SaveCurrMathlingClothes();

                    Hub_SceneManager.GetPanelLoading.SetActive(false);
                }
            }
            // The started coroutine sets the lock before its first yield, so the wait below lasts
            // until the pop-up has finished hiding.
            StartCoroutine(ConfirmSelect_Close_IEnum(false));
            yield return new WaitUntil(() => Hub_SceneManager.isAnimating == false);

            if (isAllUnlocked == false)
            {
                if (selection_Hat.centerObj_Lock.activeSelf)
                {
                    // currInt indexes the parts list directly, which assumes the carousel's order
                    // matches the partsList order.
                    list_ItemIdsToBuy.Add(partsList.list_Hats[selection_Hat.currInt].id);
                }
                if (selection_Eye.centerObj_Lock.activeSelf)
                {
                    list_ItemIdsToBuy.Add(partsList.list_Eyes[selection_Eye.currInt].id);
                }
                if (selection_Skin.centerObj_Lock.activeSelf)
                {
                    list_ItemIdsToBuy.Add(partsList.list_Skins[selection_Skin.currInt].id);
                }
                if (selection_Clothes.centerObj_Lock.activeSelf)
                {
                    if (genderToSet == "M")
                    {
                        list_ItemIdsToBuy.Add(partsList.list_ClothesM[selection_Clothes.currInt].id);
                    }
                    else
                    {
                        list_ItemIdsToBuy.Add(partsList.list_ClothesF[selection_Clothes.currInt].id);
                    }
                }
                // The lock is set here because PurchasePopUp_Open_IEnum does not take it itself,
                // only releases it at the end.
                Hub_SceneManager.isAnimating = true;
                StartCoroutine(PurchasePopUp_Open_IEnum());
            }
            else if (buttonPressedToSubmit == closeButton)
            {
                StartCoroutine(Shop_Close_IEnum());
            }
        }
    }
    #endregion

    #region HELPER METHODS
    /// <summary>
    /// Returns true when every entry of arr1 appears somewhere in arr2, ignoring order and any
    /// extra entries in arr2. Example: {"H_1","E_2"} against {"E_2","H_1"} gives true. An empty
    /// arr1 gives false.
    /// </summary>
    private bool CheckIfArraysSame(string[] arr1, string[] arr2)
    {
        bool isSame = false;
        foreach (string str1 in arr1)
        {
            isSame = false;
            foreach (string str2 in arr2)
            {
                if (str1 == str2)
                {
                    isSame = true;
                    break;
                }
            }
            if (isSame == false)
            {
                break;
            }
        }

        return isSame;
    }

    /// <summary>
    /// Resets the preview to the saved profile. Cloning gives the snapshot and the working copy
    /// their own arrays, so edits to arr_CurrClothes change neither profile.current nor
    /// oldCurrClothes.
    /// </summary>
    private void SaveCurrMathlingClothes()
    {
        oldGender = genderToSet = Hub_GetAPI.user_Profile.gender;
        oldCurrClothes = (string[])Hub_GetAPI.user_Profile.current.Clone();
        arr_CurrClothes = (string[])Hub_GetAPI.user_Profile.current.Clone();
    }
    #endregion
}
