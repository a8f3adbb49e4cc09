/*
 * Keeps the player's multiplayer profile in one persistent object and dresses characters from it.
 * The first instance survives scene loads and requests the profile. Fetch, save and purchase
 * replies share one handler, which refills the static fields and fetches the price list once.
 * isApiReady turns true only when both are loaded. The SetChar methods match sprites by the
 * segment after the first underscore of a stored clothes name. Being offline for a second, or a
 * failed call, shows an error box whose button returns to the menu and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Facebook.Unity;

public class ZapZapMulti_Profile : MonoBehaviour 
{   
    private MultiplayerProfileJson userJson;
    private string baseUrl;
    private string ownUrl;

    /// <summary>
    /// Set by the first Awake; every static getter and SetChar method reads through it, so they
    /// need that Awake to have run.
    /// </summary>
    private static ZapZapMulti_Profile instance;

    /// <summary>
    /// Cleared when a profile fetch or save starts; set again once a profile reply succeeds and the
    /// price list is loaded.
    /// </summary>
    public static bool isApiReady;
    public static string userId;

    public static string coins;
    public static string gender;
    public static string friends;

    /// <summary>
    /// Filled from the server's current field and joined with commas by SaveProfile; SetCharSprites
    /// expects arrays in the order hat, eyes, skin, clothes.
    /// </summary>
    public static string[] arr_CurrentClothes;
    public static string[] arr_UnlockedClothes;
    public static string[] arr_FriendList;

    public GameObject panel_Loading;
    public static GameObject staticPanelLoading;

    /// <summary>
    /// Seconds spent offline so far; Update resets it whenever the device is online or a popup is
    /// already showing.
    /// </summary>
    public float timeOutDelay; // How long to wait for until we're 'timed out'
    /// <summary>
    /// Keeps the offline popup from opening again until its button is pressed.
    /// </summary>
    private bool isTimeOut = false;

    public ZapZapMulti_PartsList hatList;
    public ZapZapMulti_PartsList eyeList;
    public ZapZapMulti_PartsList skinList;
    public ZapZapMulti_PartsList clothesList;

    public List<Sprite> list_Eyebrow; 
    public List<Sprite> list_Arm; 
    public List<Sprite> list_Leg; 
    public List<Sprite> list_Pants; 
    public List<Sprite> list_Skirt; 
    public List<Sprite> list_Sleeve; 
    public List<Sprite> list_ShoeM;
    public List<Sprite> list_ShoeF;
    public List<Sprite> list_Front; 
    public List<Sprite> list_Back; 

    /// <summary>
    /// Null until the first price-list reply succeeds; whether it is set decides if a profile reply
    /// marks the API ready at once.
    /// </summary>
    private MultiplayerItemPriceListData[] arr_ItemPrice;

    #region Mono Behaviour Functions
    // Use this for initialization
    void Awake () 
    {
        // Only the first instance becomes the singleton; later copies, such as one in a scene that
        // loads again, destroy themselves.
        if (instance == null)
        {
            // The static copy lets the static GetProfile pass this panel to the request.
            staticPanelLoading = panel_Loading;

            instance = this;
            isTimeOut = false;
            panel_Loading.SetActive(false);

            DontDestroyOnLoad(this.gameObject);

            // Every endpoint in this class is built from this base: player, update, items/price
            // and purchase/{id}.
            baseUrl = GameSetting.DOMAIN_NAME + "multi-player-game/";
            ownUrl = baseUrl + "player";
            Debug.Log("Own URL: " + ownUrl);

            GetProfile(ownUrl);
        }
        else
        {
            DestroyObject(this.gameObject);    
        }

    }

    // Update is called once per frame
    void Update () 
    {
        // If we have been offline for a second, pop up a timeout message
        if (GameSetting.isOnline() == false && isTimeOut == false)
        {
            // Example: at 60 frames a second while offline, about 60 frames add up to 1.0, then
            // the box opens once and counting stops until the button clears isTimeOut.
            timeOutDelay += Time.deltaTime;
            if (timeOutDelay >= 1.0f)
            {
                timeOutDelay = 0.0f;
                isTimeOut = true;
                ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Failed To Connect To Server. Make Sure You're Connected To The Internet.", true, AfterPressTimeOutPopUp);
            } 
        }
        else
        {
            timeOutDelay = 0.0f;
        }
    }
    #endregion

    // Get the list of items from the respective scriptable object, the UI's will call this
    #region Hats & Parts getter
    public static List<PartData> GetHatList()
    {
        // These getters return the asset's own list rather than a copy, so callers that change it
        // change the shared data.
        return instance.hatList.list_Parts;
    }

    public static List<PartData> GetEyeList()
    {
        return instance.eyeList.list_Parts;
    }

    public static List<PartData> GetBodyList()
    {
        return instance.skinList.list_Parts;
    }

    public static List<PartData> GetClothesList()
    {
        return instance.clothesList.list_Parts;
    }

    // The following are categorising the type of clothes, such as shirt and pants are different types of clothes
    #region Clothes made of Sprites
    public static List<Sprite> GetEyebrowList()
    {
        return instance.list_Eyebrow;
    }

    public static List<Sprite> GetArmList()
    {
        return instance.list_Arm;
    }

    public static List<Sprite> GetLegList()
    {
        return instance.list_Leg;
    }

    public static List<Sprite> GetPantsList()
    {
        return instance.list_Pants;
    }

    public static List<Sprite> GetSkirtList()
    {
        return instance.list_Skirt;
    }

    public static List<Sprite> GetSleeveList()
    {
        return instance.list_Sleeve;
    }

    public static List<Sprite> GetShoeMList()
    {
        return instance.list_ShoeM;
    }

    public static List<Sprite> GetShoeFList()
    {
        return instance.list_ShoeF;
    }

    public static List<Sprite> GetFrontList()
    {
        return instance.list_Front;
    }

    public static List<Sprite> GetBackList()
    {
        return instance.list_Back;
    }
    #endregion

    #endregion

    #region API

    #region Get/Save Profile API
    public static void GetProfile(string _url)
    {
        isApiReady = false;

        Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);

        // The reply, or a failure status, goes to OnGettingPlayerApiComplete; the loading panel
        // and a 60 second limit are passed along.
        WWWProcessorManager.CallAPI(_url, requestHeaders, instance.OnGettingPlayerApiComplete, staticPanelLoading, 60f);
    }

    // Had to convert from List to string, as Post Body won't accept STring[]
    public static void SaveProfile()
    {
        isApiReady = false;

        // Joins the items with commas because the post body takes only strings; for example
        // {"A","B","C"} becomes "A,B,C", and an empty array leaves currClothes null.
        string currClothes = null;
        foreach (var item in arr_CurrentClothes)
        {
            if (currClothes == null)
            {
                currClothes = item;
            }
            else
            {
                currClothes += "," + item;
            }
        }

        string url = instance.baseUrl + "update";

        Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        Dictionary<string, string> params_ = new Dictionary<string, string>();
        params_.Add("gender", gender);
        params_.Add("current", currClothes);

        // The save reply goes to the same handler as a fetch, so on success the static profile
        // fields are reloaded from that reply.
        WWWProcessorManager.CallAPI(url, params_, requestHeaders, instance.OnGettingPlayerApiComplete, null, 60f);
    }

    private void OnGettingPlayerApiComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            userJson = JsonConvert.DeserializeObject<MultiplayerProfileJson>(jsonString);

            // userId comes from the local login, not from the reply.
            userId = UserProfileManager.GetCurrentLoggedInGameCode();
            coins = userJson.data.player_status.coins;
            gender = userJson.data.player_status.gender;
            arr_CurrentClothes = userJson.data.player_status.current;
            arr_UnlockedClothes = userJson.data.player_status.unlocked_items;

            // The price list is fetched only once; later profile replies set isApiReady straight
            // away.
            if (arr_ItemPrice != null)
            {
                isApiReady = true;
            }
            else
            {
                GetItemPriceList();
            }

            Debug.Log("Multiplayer Profile Ready");
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE)
        {
            ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "An Unexpected Error Has Occurred. Please Try Again.", true, AfterPressTimeOutPopUp);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Failed To Connect To Server. Make Sure You're Connected To The Internet.", true, AfterPressTimeOutPopUp);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Failed To Connect To Server. Make Sure You're Connected To The Internet.", true, AfterPressTimeOutPopUp);
        }
    }
    #endregion

    #region Price List
    private void GetItemPriceList()
    {
        Debug.Log("Getting Item Price List");
        string url = baseUrl + "items/price";

        Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);

        WWWProcessorManager.CallAPI(url, requestHeaders, instance.OnGettingPlayerPriceListComplete, null, 60f);
    }

    private void OnGettingPlayerPriceListComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        // Checks statusType, connectivity and that the body holds a price list.
        MultiplayerItemPriceListJson priceListJson = (statusType == WWWProcessor.ResponseStatusType.SUCCESS && !string.IsNullOrEmpty(jsonString)) ? JsonConvert.DeserializeObject<MultiplayerItemPriceListJson>(jsonString) : null;
        // Because of the online check, a price list that arrives while the device is offline is
        // discarded and the error box is shown instead.
        if (GameSetting.isOnline() == true && priceListJson != null && priceListJson.data != null)
        {
            instance.arr_ItemPrice = priceListJson.data;
            Debug.Log("Price List API Gotten - " + arr_ItemPrice[0].item_id + ", " + arr_ItemPrice[0].price);
            isApiReady = true;
        }
        else
        {
            Debug.Log("Price List API not found");
            ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Failed To Connect To Server. Make Sure You're Connected To The Internet.", true, AfterPressTimeOutPopUp);
        }
    }

    /// <summary>
    /// Compares the id of list[i] exactly against each price entry's item_id and needs the price
    /// list loaded; when nothing matches it returns the text No Price Found.
    /// </summary>
    public static string GetItemPrice(List<PartData> list, int i)
    {
        foreach (var item in instance.arr_ItemPrice)
        {
            if (item.item_id == list[i].id)
            {
                return item.price;
            }
        }

        return "No Price Found";
    }
    #endregion

    #region On Buttons to Purchase and Claim New Unlocked Items
    public static void BuySprite(string itemID)
    {
        // A purchase is a GET on purchase/{itemID} whose reply is handled as a profile, so coins
        // and unlocked items refresh from it; itemID X gives baseUrl + "purchase/X".
        GetProfile(instance.baseUrl + "purchase/" + itemID);
    }
    #endregion
        
    #region Sorting Components
    #region Sorting for Hats
    public static void SetCharHat(ZapZapMulti_MathlingParts mathling, string genderStr, string hatSpriteName)
    {
        // The key is the text between the first and second underscore, so the name needs at least
        // one underscore; for example Hat_Red_2 gives Red.
        string searchString = hatSpriteName.Split('_')[1];

        // The first hat whose id contains the key wins; when none matches, the slot keeps whatever
        // sprite it already had.
        foreach (PartData data in instance.hatList.list_Parts)
        {
            if (data.id.Contains(searchString))
            {
                mathling.hat.sprite2D = data.sprite;
                break;
            }
        }

        // A hat whose name contains Jock, or an empty hat slot, gets the smaller 114 by 106 size;
        // any other hat gets 196 by 152.
        if (mathling.hat.sprite2D != null && !mathling.hat.sprite2D.name.Contains("Jock"))
        {
            mathling.hat.width = 196;
            mathling.hat.height = 152;
        }
        else
        {
            mathling.hat.width = 114;
            mathling.hat.height = 106;
        }
    }
    #endregion

    #region Sorting for Eyes
    public static void SetCharEye(ZapZapMulti_MathlingParts mathling, string genderStr, string eyeSpriteName)
    {
        string searchString = eyeSpriteName.Split('_')[1];

        foreach (PartData data in instance.eyeList.list_Parts)
        {
            if (data.id.Contains(searchString))
            {
                mathling.eye.sprite2D = data.sprite;
                break;
            }
        }

        // Set Eyebrow separately 
        foreach (Sprite sprite in instance.list_Eyebrow)
        {
            if (sprite.name.Contains(searchString))
            {
                mathling.eyeBrow.sprite2D = sprite;
                break;
            }
        }
    }
    #endregion

    #region Sorting for Skin
    public static void SetCharSkin(ZapZapMulti_MathlingParts mathling, string genderStr, string skinSpriteName)
    {
        string searchString = skinSpriteName.Split('_')[1];

        foreach (PartData sprite in instance.skinList.list_Parts)
        {
            if (sprite.id.Contains(searchString))
            {
                mathling.body.sprite2D = sprite.sprite;
                break;
            }
        }

        // Arms and legs come from plain sprite lists matched by name; one sprite is set on both
        // the left and right slots.
        foreach (Sprite sprite in instance.list_Arm)
        {
            if (sprite.name.Contains(searchString))
            {
                mathling.armL.sprite2D = mathling.armR.sprite2D = sprite;
                break;
            }
        }

        foreach (Sprite sprite in instance.list_Leg)
        {
            if (sprite.name.Contains(searchString))
            {
                mathling.legL.sprite2D = mathling.legR.sprite2D = sprite;
                break;
            }
        }
    }
    #endregion

    #region Sorting for Clothes
    public static void SetCharClothes(ZapZapMulti_MathlingParts mathling, string genderStr, string clothesSpriteName)
    {
        string searchString = clothesSpriteName.Split('_')[1];

        foreach (PartData sprite in instance.clothesList.list_Parts)
        {
            if (sprite.id.Contains(searchString))
            {
                mathling.shirt.sprite2D = sprite.sprite;
                break;
            }
        } 

        foreach (Sprite sprite in instance.list_Sleeve)
        {
            if (sprite.name.Contains(searchString))
            {
                mathling.sleeveL.sprite2D = mathling.sleeveR.sprite2D = sprite;
                break;
            }
        }

        // Gender picks the lower-body and shoe lists: M uses pants and male shoes, F uses skirts
        // and female shoes, and any other value leaves those slots unchanged.
        if (genderStr == "M")
        {
            foreach (Sprite sprite in instance.list_Pants)
            {
                if (sprite.name.Contains(searchString))
                {
                    mathling.pants.sprite2D = sprite;
                    break;
                }
            } 

            // Shoes [Male]
            foreach (Sprite sprite in instance.list_ShoeM)
            {
                if (sprite.name.Contains(searchString))
                {
                    mathling.shoesL.sprite2D = mathling.shoesR.sprite2D = sprite;
                    break;
                }
            }
        }
        else if (genderStr == "F")
        {
            foreach (Sprite sprite in instance.list_Skirt)
            {
                if (sprite.name.Contains(searchString))
                {
                    mathling.pants.sprite2D = sprite;
                    break;
                }
            }

            // Shoes [Female]
            foreach (Sprite sprite in instance.list_ShoeF)
            {
                // A female shoe also matches when its name contains Others, so the first such
                // sprite in list order can win over a key-specific one that comes later.
                if (sprite.name.Contains(searchString) || sprite.name.Contains("Others"))
                {
                    mathling.shoesL.sprite2D = mathling.shoesR.sprite2D = sprite;
                    break;
                }
            }
        }

        // Front and back are cleared first, so an outfit with no matching front or back shows
        // none; the other slots keep their old sprite instead.
        mathling.front.sprite2D = null;
        foreach (Sprite sprite in instance.list_Front)
        {
            if (sprite.name.Contains(searchString))
            {
                mathling.front.sprite2D = sprite;
                break;
            }
        }

        mathling.back.sprite2D = null;
        foreach (Sprite sprite in instance.list_Back)
        {
            if (sprite.name.Contains(searchString))
            {
                mathling.back.sprite2D = sprite;
                break;
            }
        }
    }
    #endregion

    #region Sorting all components

    /// <summary>
    /// Needs at least four entries, in the order hat, eye, skin, clothes, as stored in
    /// arr_CurrentClothes.
    /// </summary>
    public static void SetCharSprites(ZapZapMulti_MathlingParts mathling, string genderStr, string[] currClothesArr)
    {
        SetCharHat(mathling, genderStr, currClothesArr[0]);
        SetCharEye(mathling, genderStr, currClothesArr[1]);
        SetCharSkin(mathling, genderStr, currClothesArr[2]);
        SetCharClothes(mathling, genderStr, currClothesArr[3]);
    }
    #endregion
    #endregion
    #endregion

    #region Timeout
    /// <summary>
    /// Every error box calls this: it shows the loading panel, loads the menu scene and destroys
    /// this object, so a later instance can pass the null check in Awake and fetch the profile
    /// again.
    /// </summary>
    void AfterPressTimeOutPopUp(GameMessageBox messageBox)
    {
        // Button will go back to menu
        Debug.Log("Multiplayer Time Out Button Pressed");

        panel_Loading.SetActive(true);
        SceneTransition.Instance.LoadScene("PlanetSelectionMenuV3.1");

        isTimeOut = false;
        Destroy(this.gameObject);
    }
    #endregion

    #region JSON FILE CHECK
    #region Own Profile
    /// <summary>
    /// Json.NET fills these shapes by property name, so the names must match the server's keys,
    /// such as player_status and unlocked_items.
    /// </summary>
    public class MultiplayerProfileJson
    {
        public string status { get; set; }
        public MultiplayerProfileData data { get; set; }
    }

    public class MultiplayerProfileData
    {
        public MultiplayerProfilePlayerStatus player_status { get; set; }
    }

    public class MultiplayerProfilePlayerStatus
    {
        public string gender { get; set; }
        public string coins { get; set; }
        public string[] current { get; set; }
        public string[] unlocked_items { get; set; }
        public string total_score { get; set; }
    }
    #endregion

    #region Item Price
    public class MultiplayerItemPriceListJson
    {
        public string status { get; set; }
        public MultiplayerItemPriceListData[] data { get; set; }
    }
    public class MultiplayerItemPriceListData
    {
        public string item_id { get; set; }
        public string price { get; set; }
    }
    #endregion

    #region Post
    public class MultiplayerPostJson
    {
        public string newGender { get; set; }
        public string newCurrent { get; set; }
    }
    #endregion
    #endregion
}
