/*
 * Fetches and caches the hub's server state: user map, multiplayer profile, item prices,
 * noticeboard images, spaceship layout and guided tutorial progress, all kept in public static
 * fields that other code reads. GetAllAPI clears those fields, starts five requests at once and
 * runs a coroutine that waits until each response is parsed and both noticeboard images have
 * finished, then requests tutorial progress. Every request lowers the shared flag isApiReady, and
 * its callback raises it again only when no full load is running, so during GetAllAPI only the
 * waiting coroutine raises it. Failed data requests open a single error box. The classes after the
 * MonoBehaviour are the JSON shapes that Newtonsoft fills from the responses.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class Hub_GetAPI:MonoBehaviour
{
    public static string baseUrl;
    /// <summary>
    /// Holds the most recently awakened instance. The static methods borrow it to start coroutines,
    /// so GetAllAPI and the noticeboard version callback throw if no instance has run Awake.
    /// </summary>
    private static Hub_GetAPI _this;

    private void Awake()
    {
        _this = this;
        // Built once here. Before Awake runs, baseUrl is null, and C# concatenation would then
        // give only the relative path.
        baseUrl = GameSetting.DOMAIN_NAME + "multi-player-game/";
    }


    /// <summary>
    /// Starts true so callers that poll it do not block before any request has been made.
    /// </summary>
    public static bool isApiReady = true;
    /// <summary>
    /// True from GetAllAPI until its first wait ends. While it is set, the individual callbacks
    /// leave isApiReady lowered.
    /// </summary>
    private static bool isGettingAllAPI;
    /// <summary>
    /// These two flags are reset by GetNoticeboardAPI. Each one is set again when its image attempt
    /// ends, whether by success, failure or timeout, or when the version request fails.
    /// </summary>
    private static bool isContentDone;
    private static bool isThumbsDone;

    public static void GetAllAPI()
    {
        isApiReady = false;
        isGettingAllAPI = true;
        Debug.Log("==========================================================================================");
        Debug.Log("Calling All Hub API!");

        // Nulling these makes the wait see only responses from this load, not stale ones from an
        // earlier call.
        user_Profile        = null;
        user_ItemPriceList  = null;
        UserMap.currentUserMapResponse = null;
        currentSpaceshipResponse = null;

        // The five requests run concurrently. Their completion order does not matter because the
        // wait checks every result together.
        GetUserMap();
        GetProfile(baseUrl +"player");
        GetItemPriceList();
        GetNoticeboardAPI();
        GetSpaceshipData();

        _this.StartCoroutine(WaitAllAPI_IEnum());
    }

    private static System.Collections.IEnumerator WaitAllAPI_IEnum()
    {
        float _processStartedTime = Time.time;
        // A failed request leaves its field null, because the failure path shows the error box
        // instead of assigning it, so this condition stays unmet.
        yield return new WaitUntil(() => isThumbsDone && isContentDone && user_Profile  != null && 
                                                          user_ItemPriceList != null && 
                                         UserMap.currentUserMapResponse != null && 
                                                    currentSpaceshipResponse != null);

        // isGettingAllAPI is cleared before the tutorial request so that its callback raises
        // isApiReady. The next wait therefore ends only once tutorial progress has been stored.
        isGettingAllAPI = false;
        isApiReady = true;
        GetUserGuidedTutorial();
        yield return new WaitUntil(()=>isApiReady);

        Debug.Log("All Hub API Ready!");
        Debug.Log("==========================================================================================");
    }

    public static void GetUserMap()
    {
        isApiReady = false;

        string url = GameSetting.DOMAIN_NAME + "game/user-map";

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
        WWWProcessorManager.CallAPI(url, header, OnGettingUserMapComplete, null, 60f);
    }

    private static void OnGettingUserMapComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if( statusType == WWWProcessor.ResponseStatusType.SUCCESS )
        {
            Debug.Log("USER MAP:\n" + jsonString);
            // Replaces the static cache in UserMap that the full-load wait checks for non-null.
            UserMap.currentUserMapResponse = JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(jsonString);
            if( !isGettingAllAPI )
                isApiReady = true;
        }
        else
        {
            OpenGameMessageBox( statusType );
        }
    }

    public static MultiplayerProfile_PlayerStatus user_Profile;
    public static void GetProfile(string _url)
    {
        isApiReady = false;
        Debug.Log("Getting Profile From: " + _url);

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
        WWWProcessorManager.CallAPI(_url, header, OnGettingPlayerApiComplete, null, 60f);
    }

    /// <summary>
    /// Joins the slots with commas, so ["a","b","c"] becomes "a,b,c", while an empty array leaves
    /// the value null. The reply goes through the profile callback, so user_Profile is replaced by
    /// the server's version.
    /// </summary>
    public static void SaveProfile(string gender, string[] current)
    {
        isApiReady = false;
        Debug.Log("Saving Profile");

        string _str_current = null;
        foreach(string curr in current)
        {
            if( _str_current == null )
                 _str_current = curr;
            else _str_current += "," + curr;
        }

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        Dictionary<string, string> post   = new Dictionary<string, string>();
        post.Add("gender", gender);
        post.Add("current", _str_current);
        WWWProcessorManager.CallAPI(baseUrl + "update", post,  header, OnGettingPlayerApiComplete, null, 60f);
    }

    private static void OnGettingPlayerApiComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if(statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("MULTIPLAYER PROFILE:\n" + jsonString);
            // Only player_status is kept from the envelope. A response without data or
            // player_status throws here.
            user_Profile = JsonConvert.DeserializeObject<MultiplayerProfile_Json>(jsonString).data.player_status;
            if(!isGettingAllAPI)
                isApiReady = true;
        }
        else
        {
            OpenGameMessageBox( statusType );
        }
    }

    public static MultiplayerItemPriceList_Data[] user_ItemPriceList;
    public static void GetItemPriceList()
    {
        Debug.Log("Getting Item Price List");
        isApiReady = false;
        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
        WWWProcessorManager.CallAPI(baseUrl + "items/price", header, OnGettingPlayerPriceListComplete, null, 60f);
    }

    private static void OnGettingPlayerPriceListComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    { 
        // Unlike the other callbacks this one also checks online state and a non-empty body
        // besides statusType.
        if(statusType == WWWProcessor.ResponseStatusType.SUCCESS && GameSetting.isOnline() && jsonString != string.Empty)
        {
            Debug.Log("ITEM PRICE LIST:\n" + jsonString);
            user_ItemPriceList = JsonConvert.DeserializeObject<MultiplayerItemPriceList_Json>(jsonString).data;
            if (!isGettingAllAPI)
                isApiReady = true;
        }
        else
        {
            OpenGameMessageBox( statusType );
        }
    }

    public static Sprite noticeboard_Content;
    public static Sprite noticeboard_Thumbnail;
    public static void GetNoticeboardAPI()
    {
        Debug.Log("Getting Noticeboard Version");
        // Resets both image flags so that WaitAllAPI cannot pass on flags left over from an
        // earlier load.
        isApiReady = isThumbsDone = isContentDone = false;
        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
        WWWProcessorManager.CallAPI(GameSetting.DOMAIN_NAME + "announcement/version", header, OnGetNoticeboardVersionComplete, null, 60f);
    }

    private static void OnGetNoticeboardVersionComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("Got " + GameUtilZap.GetSelectedLanguageCode() + " Noticeboard Version: " + jsonString);
            Noticeboard_Json json = Newtonsoft.Json.JsonConvert.DeserializeObject<Noticeboard_Json>(jsonString);
            // Image paths are grouped by the server's version string, so a new version points
            // every image request at a new folder.
            string baseImageUrl =  "https://cdn.example/hub_announcement/" + json.data.version + "/";

            // zh-CN maps to the folder "cn". Other codes are used verbatim, so a code such as "fr"
            // gives "<version>/fr/".
            if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN") baseImageUrl += "cn/";
            else baseImageUrl += GameUtilZap.GetSelectedLanguageCode() + "/";
            Debug.Log("Base Image Url: " + baseImageUrl);
            _this.StartCoroutine(GetNoticeboardImages(baseImageUrl));
        }
        else
        {
            Debug.Log("Getting noticeboard version has failed: " + statusType);
            // Marks both images as done so that waiting code can finish without them. The sprites
            // keep whatever they held before.
            isThumbsDone = isContentDone = true;  
        }
    }

    private static System.Collections.IEnumerator GetNoticeboardImages(string baseImageUrl)
    {
        Debug.Log("Getting Noticeboard Images");
        // Content and thumbnail downloads run side by side. This coroutine only waits for both
        // flags before raising isApiReady outside a full load.
        _this.StartCoroutine(GetNoticeboardContent(baseImageUrl));
        _this.StartCoroutine(GetNoticeboardThumbnail(baseImageUrl));
        yield return new WaitUntil(()=> isThumbsDone && isContentDone);

        if (!isGettingAllAPI)
            isApiReady = true;
    }

    private static System.Collections.IEnumerator GetNoticeboardContent(string baseImageUrl)
    {
        // Uses the legacy WWW download and polls it each frame instead of yielding on it, so that
        // the loop below can stop after a timeout.
        WWW _www= new WWW(baseImageUrl + "content_image.jpg");
        // The 10 second limit is measured with Time.time, which is scaled game time.
        float _processStartedTime = Time.time;
        while (!_www.isDone && Time.time - _processStartedTime < 10) yield return null;
        if (_www.isDone)
        {
            // A missing texture counts as a failure and clears the cached sprite.
            if (_www.texture != null)
            {
                Debug.Log("Get Noticeboard Content Success!");
                // The rectangle covers the whole texture, and the pivot Vector2.zero puts the
                // origin at the bottom-left corner.
                noticeboard_Content = Sprite.Create(_www.texture, new Rect(0, 0, _www.texture.width, _www.texture.height), Vector2.zero);
            }
            else
            {
                Debug.LogError("Get Noticeboard Content Failed!");
                noticeboard_Content = null;
            }
        }
        else
        {
            // On timeout noticeboard_Content is left unchanged, so an earlier sprite remains in
            // use.
            Debug.LogError("Get Noticeboard Content Took Too Long!");
        }

        // Reached on every path, including timeout, so the waits on isContentDone always end.
        isContentDone = true;
    }

    private static System.Collections.IEnumerator GetNoticeboardThumbnail(string baseImageUrl)
    {
        // Mirrors GetNoticeboardContent for the thumbnail image, with the same 10 second limit and
        // the same cache handling on timeout.
        WWW _www = new WWW(baseImageUrl + "thumbnail_image.jpg");
        float _processStartedTime = Time.time;
        while (!_www.isDone && Time.time - _processStartedTime < 10) yield return null;
        if (_www.isDone)
        {
            if (_www.texture != null)
            {
                Debug.Log("Get Noticeboard Thumbnail Success!");
                noticeboard_Thumbnail = Sprite.Create(_www.texture, new Rect(0, 0, _www.texture.width, _www.texture.height), Vector2.zero);
            }
            else
            {
                Debug.LogError("Get Noticeboard Thumbnail Failed!");
                noticeboard_Thumbnail = null;
            }
        }
        else
        {
            Debug.LogError("Get Noticeboard Thumbnail Took Too Long!");
        }

        isThumbsDone = true;
    }

    private const string GET_SPACESHIP = "game/spaceship";
    public static SpaceshipResponse currentSpaceshipResponse;
    public static void GetSpaceshipData()
    {
        isApiReady = false;
        Debug.Log("Getting Spaceship Data!");
        string url = GameSetting.DOMAIN_NAME + GET_SPACESHIP;

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
        WWWProcessorManager.CallAPI(url, header, OnLoadingSpaceshipDataComplete, null, 60f);
    }
    /// <summary>
    /// Holds the last parsed tutorial response, whether it came from the GET or the POST call.
    /// </summary>
    public static GuidedTutorial guidedTutorial;

    private static void OnLoadingSpaceshipDataComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("SPACESHIP: " + jsonString);

            // Replaces the whole cached layout. The unlock and selection calls later overwrite it
            // again from their own replies.
            currentSpaceshipResponse = JsonConvert.DeserializeObject<SpaceshipResponse>(jsonString);
            if (!isGettingAllAPI)
                isApiReady = true;
        }
        else
        {
            OpenGameMessageBox( statusType );
        }
    }

    private const string POST_TO_UNLOCK_FLOOR           = "game/spaceship/unlock/floor";
    private const string POST_TO_UNLOCK_ITEM            = "game/spaceship/unlock/item";
    /// <summary>
    /// The {floor_id} token is substituted in PutToUpdateSelectedItems before the domain is
    /// prepended.
    /// </summary>
    private const string PUT_TO_UPDATE_SELECTED_ITEMS   = "game/spaceship/floor/{floor_id}/items";  
    private const string PUT_TO_SET_PROFILE_COINS       = "game/add/coin";  
    public static void PostToUnlockFloor(string floorID)
    {
        isApiReady = false;

        string url = GameSetting.DOMAIN_NAME + POST_TO_UNLOCK_FLOOR;

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        Dictionary<string, string> post   = new Dictionary<string, string>();
        // Requires currentSpaceshipResponse to be loaded already, and only the first spaceship's
        // id is ever sent.
        post.Add("spaceship_id", currentSpaceshipResponse.data.spaceship[0].spaceship_id);
        post.Add("floor_id", floorID);
        WWWProcessorManager.CallAPI(url, post, header, OnPostingApiComplete, null, 60f);
    }
    
    public static void PostToUnlockItem(string floorID, string itemID)
    {
        isApiReady = false;
        Debug.Log("Unlocking item id " + itemID + " from floor " + floorID);
        string url = GameSetting.DOMAIN_NAME + POST_TO_UNLOCK_ITEM;

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        Dictionary<string, string> post   = new Dictionary<string, string>();
        // Unlike the floor unlock, this request sends no spaceship id.
        post.Add("floor_id", floorID);
        post.Add("item_id", itemID);
        WWWProcessorManager.CallAPI(url, post, header, OnPostingApiComplete, null, 60f);
    }

    public static void PutToUpdateSelectedItems(string floorID, string[] itemIdArray)
    {
        isApiReady = false;
        Debug.Log("Updating selected items for floor " + floorID);

        // For floor "3" with items ["a","b"], the path becomes game/spaceship/floor/3/items and
        // the item_id field becomes "a,b".
        string _strItemIDs = string.Join(",", itemIdArray);
        string _urlStr     = PUT_TO_UPDATE_SELECTED_ITEMS.Replace("{floor_id}", floorID);
        string url         = GameSetting.DOMAIN_NAME + _urlStr;

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.PUT);
        Dictionary<string, string> put   = new Dictionary<string, string>();
        put.Add("item_id",  _strItemIDs);
        WWWProcessorManager.CallAPI(url, put, header, OnPostingApiComplete, null, 60f);
    }
    
    /// <summary>
    /// Shared by the unlock, selection and coin requests, whose replies are parsed as a full
    /// spaceship response. The coin value is copied into the cached profile, which must already be
    /// non-null.
    /// </summary>
    private static void OnPostingApiComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if(statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            currentSpaceshipResponse = JsonConvert.DeserializeObject<SpaceshipResponse>(jsonString);
            user_Profile.coins = currentSpaceshipResponse.data.profile.coin;
            if(!isGettingAllAPI)
                isApiReady = true;
        }
        else
        {
            OpenGameMessageBox( statusType );
        }
    }
    /// <summary>
    /// The avatar is serialized to a JSON string and sent as a single form field. The reply is
    /// handled like a profile response.
    /// </summary>
    public static void SubmitAvatar(string gender, string[] arr_CurrClothes, ZapZapMulti_MathlingParts mathling)
    {
        isApiReady = false;
        Avatar av     = GetAvatar(arr_CurrClothes, mathling);
        string avJSON = JsonConvert.SerializeObject(av);

        Debug.Log("Posting Avatar Gender: " + gender);
        Debug.Log("Posting Avatar Clothes: "  + avJSON);
        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        Dictionary<string, string> post   = new Dictionary<string, string>();
        post.Add("gender", gender);
        post.Add("avatar", avJSON);
        WWWProcessorManager.CallAPI(baseUrl + "avatar-selection", post, header, OnGettingPlayerApiComplete, null, 60f);
    }

    /// <summary>
    /// Sends the amount as a decimal string. The reply is parsed as a spaceship response, which
    /// also refreshes the cached coins.
    /// </summary>
    public static void SetCoins(int coinAmount)
    {
        isApiReady = false;
        Debug.Log("SETTING " + coinAmount + " COINS TO PROFILE! PLS DISABLE IF NOT DEVELOPER URL!");
        string url = GameSetting.DOMAIN_NAME + PUT_TO_SET_PROFILE_COINS;

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.PUT);
        Dictionary<string, string> post   = new Dictionary<string, string>();
        post.Add("coin", coinAmount.ToString());
        var _get = WWWProcessorManager.CallAPI(url, post, header, OnPostingApiComplete, null, 60f);
    }

    public static void GetUserGuidedTutorial()
    {
        isApiReady = false;
        Debug.Log("Getting User Guided Tutorial Data!");
        string url = GameSetting.DOMAIN_NAME + "player/guided_tutorial";

        // Headers here come from B2C_SeparatedAppsManager with authorization and token, unlike the
        // hub calls above, which use the logged-in game code.
        Dictionary<string, string> header = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorizationAndToken(WWWProcessor.RequestMethodType.GET);
        WWWProcessorManager.CallAPI(url, header, OnGetUserGuidedTutorial, null, 60f);
    }

    /// <summary>
    /// Also handles the POST reply, so saving progress refreshes both guidedTutorial and the stored
    /// integer.
    /// </summary>
    private static void OnGetUserGuidedTutorial(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("GUIDED TUTORIAL: " + jsonString);

            guidedTutorial = JsonConvert.DeserializeObject<GuidedTutorial>(jsonString);
            int _hubTutorialValue = 0;
            // TryParse leaves 0 when hub is null or not an integer, so "2" gives 2 and "" gives 0.
            int.TryParse(guidedTutorial.GetHub, out _hubTutorialValue);
            Debug.Log("Test1: " + guidedTutorial.GetHub);
            Debug.Log("Test2: " + _hubTutorialValue);
            // The key is prefixed with the profile's unique id, so each profile on the device
            // keeps its own hub tutorial value.
            PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "GuidedTutorialInt", _hubTutorialValue);
            PlayerPrefs.Save();
            if (!isGettingAllAPI)
                isApiReady = true;
        }
        else
        {
            OpenGameMessageBox(statusType);
        }
    }

    /// <summary>
    /// All five fields are posted on every call, so the caller must pass the current values of the
    /// fields it is not changing.
    /// </summary>
    public static void PostUserGuidedTutorial(string hub, string daily_mission, string shop, string multiplayer, string animated_lesson)
    {
        isApiReady = false;
        Debug.Log("Posting Guided Tutorial Hub: " + hub);
        Debug.Log("Posting Guided Tutorial Daily Mission: " + daily_mission);
        Debug.Log("Posting Guided Tutorial Shop: " + shop);
        Debug.Log("Posting Guided Tutorial Multiplayer: " + multiplayer);
        Debug.Log("Posting Guided Tutorial Animated Lesson: " + animated_lesson);
        string url = GameSetting.DOMAIN_NAME + "player/guided_tutorial";

        Dictionary<string, string> header = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorizationAndToken(WWWProcessor.RequestMethodType.POST);
        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("hub", hub);
        post.Add("daily_mission", daily_mission);
        post.Add("shop", shop);
        post.Add("multiplayer", multiplayer);
        post.Add("animated_lesson", animated_lesson);
        WWWProcessorManager.CallAPI(url, post, header, OnGetUserGuidedTutorial, null, 60f);
    }
    
    /// <summary>
    /// The one shared error box. While it exists, later failures show nothing new.
    /// </summary>
    private static GameMessageBox box;

    /// <summary>
    /// Displays the corresponding error popup
    /// </summary>
    private static void OpenGameMessageBox(WWWProcessor.ResponseStatusType statusType)
    {
        // Unity reports destroyed objects as null, so a new box can appear once the previous one
        // is gone.
        if (box == null)
        {
            string _title = string.Empty;
            string _msg   = string.Empty;
            // Maps the failure status to a title and message, and both are filled through out
            // parameters.
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out _title, out _msg);
            box = ZapRalbeMexUtility.ShowGameMessageBox(_title, _msg, false, CloseGameMessageBox);
            // Parented to the hub camera at local zero so the box stays in view whatever the
            // camera position. The intro's scene has no hub: there the box stays under its UI root.
            if (FindObjectOfType<Hub_SceneManager>() != null)
            {
                // Hub_SceneManager.GetCameraObj is used directly as the parent transform.
                box.transform.parent = Hub_SceneManager.GetCameraObj;
                box.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Every error box closes the same way: it clears the hub's animating flag and then calls
    /// Hub_FastTravel._GoToLogin.
    /// </summary>
    private static GameMessageBox.OnClickCallback CloseGameMessageBox = delegate (GameMessageBox messageBox)
    {
        Hub_SceneManager.isAnimating = false;
        Hub_FastTravel._GoToLogin();
    };

    /// <summary>
    /// Linear search over the cached price list, which must have been loaded. An unknown id logs an
    /// error and returns the string "9999" rather than null.
    /// </summary>
    public static string GetAnItemPrice(string id)
    {
        foreach(MultiplayerItemPriceList_Data data in user_ItemPriceList)
        {
            if (data.item_id == id)
                return data.price;
        }

        Debug.LogError("Item Cannot Be Found: " + id);
        return "9999";
    }

    /// <summary>
    /// Slots 0 to 3 of mathlingCurrClothes are the hat, eye, skin and clothes ids, so the array
    /// needs at least four entries. Each part's path is its sprite name plus ".png", so a sprite
    /// named hat_01 gives hat_01.png.
    /// </summary>
    public static Avatar GetAvatar( string[] mathlingCurrClothes, ZapZapMulti_MathlingParts mathling )
    {
        Avatar av = new Avatar();

        Avatar_Hat hatPSM = av.hat;
        hatPSM.id = mathlingCurrClothes[0];
        // Hat, helmet, front and back are optional: a part with no sprite keeps the default from
        // Avatar.
        if (mathling.hat.sprite2D != null)
        {
            hatPSM.parts.hat.name = mathling.hat.sprite2D.name; hatPSM.parts.hat.path = hatPSM.parts.hat.name + ".png";
        }

        if (mathling.helmet.sprite2D != null)
        {
            hatPSM.parts.helmet.name = mathling.helmet.sprite2D.name; hatPSM.parts.helmet.path = hatPSM.parts.helmet.name + ".png";
        }

        Avatar_Eye eyePSM = av.eye;
        eyePSM.id = mathlingCurrClothes[1];
        // These parts must all have sprites, and a null sprite throws. Limbs are described by
        // their left-side sprites only.
        eyePSM.parts.eye.name = mathling.eye.sprite2D.name; eyePSM.parts.eye.path = eyePSM.parts.eye.name + ".png";
        eyePSM.parts.eyebrow.name = mathling.eyeBrow.sprite2D.name; eyePSM.parts.eyebrow.path = eyePSM.parts.eyebrow.name + ".png";

        Avatar_Skin skinPSM = av.skin;
        skinPSM.id = mathlingCurrClothes[2];
        skinPSM.parts.body.name = mathling.body.sprite2D.name; skinPSM.parts.body.path = skinPSM.parts.body.name + ".png";
        skinPSM.parts.arm.name = mathling.armL.sprite2D.name; skinPSM.parts.arm.path = skinPSM.parts.arm.name + ".png";
        skinPSM.parts.leg.name = mathling.legL.sprite2D.name; skinPSM.parts.leg.path = skinPSM.parts.leg.name + ".png";

        Avatar_Clothes clothesPSM = av.clothes;
        clothesPSM.id = mathlingCurrClothes[3];
        clothesPSM.parts.shirt.name = mathling.shirt.sprite2D.name; clothesPSM.parts.shirt.path = clothesPSM.parts.shirt.name + ".png";
        clothesPSM.parts.pants.name = mathling.pants.sprite2D.name; clothesPSM.parts.pants.path = clothesPSM.parts.pants.name + ".png";
        clothesPSM.parts.sleeve.name = mathling.sleeveL.sprite2D.name; clothesPSM.parts.sleeve.path = clothesPSM.parts.sleeve.name + ".png";
        clothesPSM.parts.shoe.name = mathling.shoesL.sprite2D.name; clothesPSM.parts.shoe.path = clothesPSM.parts.shoe.name + ".png";
        if (mathling.front.sprite2D != null)
        {
            clothesPSM.parts.front.name = mathling.front.sprite2D.name; clothesPSM.parts.front.path = clothesPSM.parts.front.name + ".png";
        }

        if (mathling.back.sprite2D != null)
        {
            clothesPSM.parts.back.name = mathling.back.sprite2D.name; clothesPSM.parts.back.path = clothesPSM.parts.back.name + ".png";
        }

        return av;
    }
}

/// <summary>
/// Envelope for profile replies. Only data.player_status is read.
/// </summary>
public class MultiplayerProfile_Json
{
    public string status { get; set; }
    public MultiplayerProfile_Data data { get; set; }
}

public class MultiplayerProfile_Data
{
    public MultiplayerProfile_PlayerStatus player_status { get; set; }
}

public class MultiplayerProfile_PlayerStatus
{
    public string gender            { get; set; }
    /// <summary>
    /// Numbers arrive as strings. OnPostingApiComplete overwrites coins with the spaceship reply's
    /// profile coin.
    /// </summary>
    public string coins             { get; set; }
    /// <summary>
    /// The current outfit slots, which SaveProfile sends back as one comma-joined string.
    /// </summary>
    public string[] current         { get; set; }
    public string[] unlocked_items  { get; set; }
    public string total_score       { get; set; }
    public MultiplayerProfile_CoinRewards coin_rewards { get; set; }
}

public class MultiplayerProfile_CoinRewards
{
    public string winner            { get; set; }
    public string loser             { get; set; }
}

public class MultiplayerPost_Json
{
    public string newGender         { get; set; }
    public string newCurrent        { get; set; }
}

/// <summary>
/// Envelope for the price list. Only data is kept, and GetAnItemPrice searches it.
/// </summary>
public class MultiplayerItemPriceList_Json
{
    public string status { get; set; }
    public MultiplayerItemPriceList_Data[] data { get; set; }
}
public class MultiplayerItemPriceList_Data
{
    public string item_id { get; set; }
    public string price { get; set; }
}

/// <summary>
/// Only data.version is used, to build the image folder.
/// </summary>
public class Noticeboard_Json
{
    public string status;
    public Noticeboard_Version data;
}
public class Noticeboard_Version
{
    public string version;
}
public class Noticeboard_Textures
{
    public Texture2D content_image;
    public Texture2D thumbnail_image;
}

public class SpaceshipResponse
{
    public SpaceshipResponse()
    {
    }

    public SpaceshipResponseData data { get; set; }

    /// <summary>
    /// Always reads from the first spaceship. Both data and the index must be valid or this throws.
    /// </summary>
    public SpaceshipResponseData_Spaceship_Floor GetFloor(int i)
    {
        return data.spaceship[0].floor[i];
    }
}

public class SpaceshipResponseData
{
    public UserMap.UserProfile profile { get; set; }
    public SpaceshipResponseData_Spaceship[] spaceship { get; set; }
}

public class SpaceshipResponseData_Spaceship
{
    public SpaceshipResponseData_Spaceship()
    {
    }

    public string spaceship_id { get; set; }
    public string spaceship_name { get; set; }
    /// <summary>
    /// Lock state is a string as sent by the server and is not parsed here.
    /// </summary>
    public string locked { get; set; }
    public string next_floor_coin { get; set; }
    
    public SpaceshipResponseData_Spaceship_Floor[] floor { get; set; }
}

public class SpaceshipResponseData_Spaceship_Floor
{
    public SpaceshipResponseData_Spaceship_Floor()
    {
    }

    public string floor_id { get; set; }
    public string floor_name { get; set; }
    public string locked { get; set; }
    public string next_item_coin { get; set; }
    public string[] selected_items { get; set; }
    
    public SpaceshipResponseData_Spaceship_Item[] items { get; set; }
}

public class SpaceshipResponseData_Spaceship_Item
{
    public SpaceshipResponseData_Spaceship_Item()
    {
    }

    public string item_id { get; set; }
    public string item_name { get; set; }
    public string locked { get; set; }
    
    public string selected { get; set; }

    /// <summary>
    /// These private fields are not filled by Newtonsoft's default settings. Callers set them
    /// through SetUp after parsing.
    /// </summary>
    private int itemIndex;
    private int groupId;
    private int indexInGroup;
    public void SetUp(int itemIndex, int groupId, int indexInGroup)
    {
        this.itemIndex     = itemIndex;
        this.groupId       = groupId;
        this.indexInGroup  = indexInGroup;
    }
    public int GetItemIndex()
    {
        return itemIndex;
    }
    public int GetGroupId()
    {
        return groupId;
    }
    public int GetIndexInGroup()
    {
        return indexInGroup;
    }
}


public class GuidedTutorial
{
    public string status;
    public GuidedTutorialData data;
    /// <summary>
    /// These getters read through data.guided_tutorial and throw if the response lacks either
    /// level.
    /// </summary>
    public string GetHub
    {
        get { return data.guided_tutorial.hub; }
    }
    public string GetDailyMission
    {
        get { return data.guided_tutorial.daily_mission; }
    }
    public string GetShop
    {
        get { return data.guided_tutorial.shop; }
    }
    public string GetMultiplayer
    {
        get { return data.guided_tutorial.multiplayer; }
    }
    public string GetAnimatedLesson
    {
        get { return data.guided_tutorial.animated_lesson; }
    }
}

public class GuidedTutorialData
{
    public GuidedTutorialProgress guided_tutorial;
}

/// <summary>
/// Progress values are strings. Only hub is converted to an integer and stored locally.
/// </summary>
public class GuidedTutorialProgress
{
    public string id;
    public string student_id;
    public string hub;
    public string daily_mission;
    public string shop;
    public string multiplayer;
    public string animated_lesson;
}
