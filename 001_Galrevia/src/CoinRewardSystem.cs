/*
 * Runs the coin reward screen. On start it shows a loading overlay, fetches the player's spaceship
 * data from the server and deserializes it into the nested response classes at the end. It then
 * fills the coin label, hands the first spaceship to the Spaceship component, and replays floor
 * item selections saved in PlayerPrefs to the server one at a time before hiding the overlay. The
 * unlock, selection and coin requests all record their URL, headers and form data in shared
 * fields. In production, a failed call can then be resent once to the backup domain, with the
 * caller's callback carried through as the request's parameter object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class CoinRewardSystem : MonoBehaviour {

    /// <summary>
    /// Private and never assigned after this initializer, so HAS_NEW_FEATURE always returns true.
    /// </summary>
    private static bool hasNewFeature = true;

    public static bool HAS_NEW_FEATURE {
        get {
            return hasNewFeature;
        }
    }

    [SerializeField]
    private UIRoot uiRootRef;

    [SerializeField]
    private GameObject loadingObject;

    [SerializeField]
    private GameObject processingObject;

    [SerializeField]
    private Spaceship spaceshipRef;

    [SerializeField]
    private UILabel playerCoinLabel;

    /// <summary>
    /// Timeout passed to every primary request and to the retries of posted requests; the retry of
    /// the spaceship load uses a fixed 60 instead.
    /// </summary>
    [SerializeField]
    private float processingTimeOut = 10f;

    [SerializeField]
    private bool isDebugMode;

    /// <summary>
    /// Taken from the first spaceship in the load response; stays empty until that response
    /// arrives.
    /// </summary>
    private string selectedSpaceshipID = string.Empty;
    /// <summary>
    /// Replaced by the load response and by every successful posted request; the getters and the
    /// pending-selection replay read from it.
    /// </summary>
    private SpaceshipResponse currentSpaceshipResponse;
    /// <summary>
    /// Kept so the chained replay of pending selections can report once, after the last one
    /// finishes or the first one fails.
    /// </summary>
    private System.Action<bool> onPendingItemSelectionUpdateCompleteCallback;
    /// <summary>
    /// PlayerPrefs key of the pending selection whose update request is in flight; deleted only
    /// after the server accepts it.
    /// </summary>
    private string pendingItemSelectionUpdateKeyName = string.Empty;
    /// <summary>
    /// Key prefixes; the helper methods below append the logged-in game code, and the floor ID for
    /// item selections, so each profile keeps its own values.
    /// </summary>
    private const string COIN_REWARD_SYSTEM_JSON = "CoinRewardSystemJSON";
    private const string LAST_FLOOR_ITEM_SELECTION = "CoinRewardSystem_LastFloorItemSelection";
    private const string FIRST_TIME_TO_ENTER_COIN_REWARD_SYSTEM_KEY = "FirstTimeToEnterCoinRewardSystem";

    /// <summary>
    /// Relative paths, appended to either DOMAIN_NAME or BACKUP_DOMAIN_NAME; {floor_id} is replaced
    /// with the floor being updated.
    /// </summary>
    private const string GET_SPACESHIP = "game/spaceship";
    private const string POST_TO_UNLOCK_FLOOR = "game/spaceship/unlock/floor";
    private const string POST_TO_UNLOCK_ITEM = "game/spaceship/unlock/item";
    private const string PUT_TO_UPDATE_SELECTED_ITEMS = "game/spaceship/floor/{floor_id}/items";
    private const string PUT_TO_SET_PROFILE_COINS = "game/add/coin";

    /// <summary>
    /// Describe whichever request was started last, so a failure handler can resend exactly that
    /// request to the backup domain.
    /// </summary>
    private string currentApiUrl = string.Empty;
    private Dictionary<string, string> currentApiHeaders;
    private Dictionary<string, string> currentApiPostData;
    /// <summary>
    /// True while a backup retry is in flight, so a second failure shows an error instead of
    /// retrying again; each new request resets it.
    /// </summary>
    private bool isUsingBackupServer;

    /// <summary>
    /// Polled every frame by RunProcessingServerCommand and cleared by the handler's completion
    /// callback.
    /// </summary>
    private bool isProcessingServerCommand;

    /// <summary>
    /// The loading overlay stays up until the load fails or the pending-selection replay has
    /// nothing left to send.
    /// </summary>
    void Start () {
        loadingObject.SetActive (true);
        spaceshipRef.SetCurrentTransitionMode (Spaceship.TransitionModes.LOADING);
        LoadSpaceshipData ();
    }

    /// <summary>
    /// The custom format "#,#" renders zero as an empty string, hence the explicit "0"; 1234
    /// becomes "1,234", with the current culture's group separator.
    /// </summary>
    public void SetPlayerCoin (int coinAmount) {
        if (playerCoinLabel != null) {
            if (coinAmount == 0) {
                playerCoinLabel.text = "0";
            } else {
                playerCoinLabel.text = coinAmount.ToString ("#,#");
            }
        }
    }

    /// <summary>
    /// If the handler reports a command, loading is hidden at once; otherwise it stays until the
    /// completion callback clears the flag and the loop exits on the next frame.
    /// </summary>
    IEnumerator RunProcessingServerCommand (string responseResult) {
        isProcessingServerCommand = true;
        bool hasCommand = ServerCommandHandler.Instance.HandleServerCommand (responseResult, OnProcessingServerCommandComplete);
        if (hasCommand) {
            loadingObject.SetActive (false);
        }

        while (isProcessingServerCommand) {
            yield return null;
        }
        loadingObject.SetActive (false);
    }

    private void OnProcessingServerCommandComplete () {
        isProcessingServerCommand = false;
    }

    /// <summary>
    /// Records the URL and headers and clears the backup flag first, so the failure branch of the
    /// completion handler can resend this GET to the backup domain.
    /// </summary>
    private void LoadSpaceshipData () {
        string domainName = GameSetting.DOMAIN_NAME + GET_SPACESHIP;
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode (WWWProcessor.RequestMethodType.GET);

        currentApiUrl = GET_SPACESHIP;
        currentApiHeaders = headers;
        isUsingBackupServer = false;
        WWWProcessorManager wwwManager = WWWProcessorManager.CallAPI (domainName, headers, OnLoadingSpaceshipDataComplete, null, processingTimeOut);
    }

    void OnLoadingSpaceshipDataComplete (WWWProcessor.ResponseStatusType statusType, string jsonString) {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS) {
            // Index 0 is used, so the first spaceship becomes the selected one; an empty spaceship
            // array throws here.
            currentSpaceshipResponse = JsonConvert.DeserializeObject<SpaceshipResponse> (jsonString);
            selectedSpaceshipID = currentSpaceshipResponse.data.spaceship[0].spaceship_id;

            int coinAmount = 0;
            // TryParse leaves coinAmount at 0 on failure, so a non-numeric coin shows "0" and the
            // cheat panel also receives 0.
            if (int.TryParse (currentSpaceshipResponse.data.profile.coin, out coinAmount)) {
                SetPlayerCoin (coinAmount);
            } else {
                SetPlayerCoin (0);
            }

            // The Spaceship component is set up before the pending replay starts, so it already
            // has the freshly loaded data.
            spaceshipRef.SetUp (this, selectedSpaceshipID);

            // Debug.isDebugBuild is true in the editor and in development builds; only then is the
            // cheat panel created under the UI root and given the coin amount.
            if (IsDebugMode ()) {
                GameObject cheatCodePanel = Instantiate (Resources.Load ("Prefabs/CoinRewardSystem_CheatCode")) as GameObject;
                cheatCodePanel.transform.SetParent (uiRootRef.transform, false);

                CoinRewardSystem_CheatCode cheatCodeScript = cheatCodePanel.GetComponent<CoinRewardSystem_CheatCode> ();
                cheatCodeScript.SetUp (this, coinAmount);
            }

            // When a replay request was started, the overlay stays visible until
            // OnUpdatingItemSelectionComplete hides it.
            bool hasUpdateItemSelection = UpdatePendingItemSelection ();
            if (!hasUpdateItemSelection) {
                loadingObject.SetActive (false);
            }
        } else {
            // A retry on the backup domain happens only in production, only once, and only when
            // the status is not FAILED_WITH_ERROR, which is an answer from the server rather than
            // a transport failure.
            if (GameSetting.IsProductionEnvironment () && isUsingBackupServer == false && statusType != WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR && statusType != WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR) {
                isUsingBackupServer = true;

                string domainName = GameSetting.BACKUP_DOMAIN_NAME + currentApiUrl;
                // The retry reuses this same handler; because the flag is now true, a second
                // failure falls to the error branch below.
                WWWProcessorManager wwwManager = WWWProcessorManager.CallAPI (domainName, currentApiHeaders, OnLoadingSpaceshipDataComplete, null, 60f);
            } else {
                string errorTitle = string.Empty;
                string errorMessage = string.Empty;
                WWWProcessorManager.GetErrorTitleAndMessage (statusType, out errorTitle, out errorMessage);

                // The message box's button leads back to the planet selection scene, since this
                // screen has no data to show.
                ZapRalbeMexUtility.ShowGameMessageBox (errorTitle, errorMessage, false, ClickToMainMenu);

                loadingObject.SetActive (false);
                isUsingBackupServer = false;
            }
        }
    }

    /// <summary>
    /// Destroys the box before loading the scene so it does not linger over the transition.
    /// </summary>
    private void ClickToMainMenu (GameMessageBox messageBox) {
        GameMessageBox.DestroyMessageBox (messageBox);
        SceneTransition.Instance.LoadScene ("PlanetSelectionMenuV3.1");
    }

    /// <summary>
    /// Scans the selected spaceship's floors in order and sends the first non-empty saved
    /// selection; returns whether an update request was started. Stored values have the form
    /// written by SaveLastFloorItemSelection: "2:17,18" sends floor "2" with items ["17","18"]. A
    /// value such as "2:" (an empty selection) is deleted, and the scan restarts recursively
    /// without sending anything. Each call overwrites the stored callback.
    /// </summary>
    public bool UpdatePendingItemSelection (System.Action<bool> onCompleteCallback = null) {
        onPendingItemSelectionUpdateCompleteCallback = onCompleteCallback;

        bool hasPendingItemSelection = false;
        // GetSpaceship returns null when the ID is absent, so selectedSpaceshipID must match a
        // spaceship in the current response before this runs.
        SpaceshipResponseData_Spaceship selectedSpaceshipResponse = currentSpaceshipResponse.data.GetSpaceship (selectedSpaceshipID);
        int floorCount = selectedSpaceshipResponse.floor.Length;
        for (int i = 0; i < floorCount; i++) {
            string floorID = selectedSpaceshipResponse.floor[i].floor_id;
            string keyName = GetCurrentProfileLastFloorItemSelectionKeyName (floorID);
            if (PlayerPrefs.HasKey (keyName) && PlayerPrefs.GetString (keyName) != string.Empty) {
                hasPendingItemSelection = true;
                pendingItemSelectionUpdateKeyName = keyName;
                break;
            }
        }

        if (hasPendingItemSelection) {
            string keyValueData = PlayerPrefs.GetString (pendingItemSelectionUpdateKeyName);
            // Values must contain ':', since element 1 is read directly; IDs themselves must not
            // contain ':' or ','.
            string[] valueArray = keyValueData.Split (':');
            string floorId = valueArray[0];
            string itemIdString = valueArray[1];

            if (!string.IsNullOrEmpty (itemIdString)) {
                string[] selectedItemIdArray = itemIdString.Split (',');
                PutToUpdateSelectedItems (floorId, selectedItemIdArray, OnUpdatingItemSelectionComplete);
            } else {
                PlayerPrefs.DeleteKey (pendingItemSelectionUpdateKeyName);
                pendingItemSelectionUpdateKeyName = string.Empty;
                hasPendingItemSelection = UpdatePendingItemSelection (onCompleteCallback);
            }
        }

        return hasPendingItemSelection;
    }

    /// <summary>
    /// Returns the saved item IDs for one floor, or an empty array when nothing is saved. A saved
    /// "5:" yields [""], because splitting an empty string gives one empty element.
    /// </summary>
    public string[] GetPendingSelectedItemIDs (string floorID) {
        string keyName = GetCurrentProfileLastFloorItemSelectionKeyName (floorID);
        if (PlayerPrefs.HasKey (keyName) && PlayerPrefs.GetString (keyName) != string.Empty) {
            string data = PlayerPrefs.GetString (keyName);
            string[] dataArr = data.Split (':');
            string floorId = dataArr[0];
            string[] itemIdArr = dataArr[1].Split (',');
            return itemIdArr;
        } else {
            return new string[]{ };
        }
    }

    /// <summary>
    /// Drops the saved selection so UpdatePendingItemSelection no longer replays it.
    /// </summary>
    public void DeletePendingSelectedItemIDs (string floorID) {
        string keyName = GetCurrentProfileLastFloorItemSelectionKeyName (floorID);
        PlayerPrefs.DeleteKey (keyName);
    }

    /// <summary>
    /// On success, the sent key is deleted and the next pending selection is started, so the chain
    /// runs floor by floor until none are left. Only then is the overlay hidden and the stored
    /// callback called with true. On failure the chain stops at once and the key is kept, so the
    /// same selection is tried again on the next load.
    /// </summary>
    void OnUpdatingItemSelectionComplete (bool success, SpaceshipResponse result) {
        bool isComplete = false;

        if (success) {
            if (PlayerPrefs.HasKey (pendingItemSelectionUpdateKeyName)) {
                PlayerPrefs.DeleteKey (pendingItemSelectionUpdateKeyName);
            }

            pendingItemSelectionUpdateKeyName = string.Empty;
            bool hasPendingItemSelection = UpdatePendingItemSelection (onPendingItemSelectionUpdateCompleteCallback);
            if (!hasPendingItemSelection) {
                isComplete = true;
            }
        } else {
            isComplete = true;
        }

        if (isComplete) {
            loadingObject.SetActive (false);
            if (onPendingItemSelectionUpdateCompleteCallback != null) {
                onPendingItemSelectionUpdateCompleteCallback (success);
            }
        }
    }

    /// <summary>
    /// Shows the processing overlay, records the request for a possible backup retry, and attaches
    /// the caller's callback to the request so OnPostingApiComplete can get it back.
    /// </summary>
    public void PostToUnlockFloor (string floorID, System.Action<bool, SpaceshipResponse> onCompleteCallback = null) {
        processingObject.SetActive (true);

        string domainName = GameSetting.DOMAIN_NAME + POST_TO_UNLOCK_FLOOR;
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode (WWWProcessor.RequestMethodType.POST);
        Dictionary<string, string> wwwFormFieldDic = new Dictionary<string, string> ();
        wwwFormFieldDic.Add ("spaceship_id", selectedSpaceshipID);
        wwwFormFieldDic.Add ("floor_id", floorID);

        currentApiUrl = POST_TO_UNLOCK_FLOOR;
        currentApiHeaders = headers;
        currentApiPostData = wwwFormFieldDic;
        isUsingBackupServer = false;
        WWWProcessorManager wwwManager = WWWProcessorManager.CallAPI (domainName, wwwFormFieldDic, headers, OnPostingApiComplete, null, processingTimeOut);
        wwwManager.SetParameterObject (onCompleteCallback);
    }

    /// <summary>
    /// Same flow as unlocking a floor, but the form carries floor_id and item_id and no spaceship
    /// ID.
    /// </summary>
    public void PostToUnlockItem (string floorID, string itemID, System.Action<bool, SpaceshipResponse> onCompleteCallback = null) {
        processingObject.SetActive (true);

        string domainName = GameSetting.DOMAIN_NAME + POST_TO_UNLOCK_ITEM;
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode (WWWProcessor.RequestMethodType.POST);
        Dictionary<string, string> wwwFormFieldDic = new Dictionary<string, string> ();
        wwwFormFieldDic.Add ("floor_id", floorID);
        wwwFormFieldDic.Add ("item_id", itemID);

        currentApiUrl = POST_TO_UNLOCK_ITEM;
        currentApiHeaders = headers;
        currentApiPostData = wwwFormFieldDic;
        isUsingBackupServer = false;
        WWWProcessorManager wwwManager = WWWProcessorManager.CallAPI (domainName, wwwFormFieldDic, headers, OnPostingApiComplete, null, processingTimeOut);
        wwwManager.SetParameterObject (onCompleteCallback);
    }

    /// <summary>
    /// For floor "3" and items ["33","35"], the URL becomes "game/spaceship/floor/3/items" with
    /// item_id "33,35"; an empty array sends an empty item_id.
    /// </summary>
    public void PutToUpdateSelectedItems (string floorID, string[] itemIdArray, System.Action<bool, SpaceshipResponse> onCompleteCallback = null) {
        processingObject.SetActive (true);

        string selectedItemIds = string.Join (",", itemIdArray);
        string apiUrl = PUT_TO_UPDATE_SELECTED_ITEMS.Replace ("{floor_id}", floorID);
        string domainName = GameSetting.DOMAIN_NAME + apiUrl;
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode (WWWProcessor.RequestMethodType.PUT);
        Dictionary<string, string> wwwFormFieldDic = new Dictionary<string, string> ();
        wwwFormFieldDic.Add ("item_id", selectedItemIds);

        currentApiUrl = apiUrl;
        currentApiHeaders = headers;
        currentApiPostData = wwwFormFieldDic;
        isUsingBackupServer = false;
        WWWProcessorManager wwwManager = WWWProcessorManager.CallAPI (domainName, wwwFormFieldDic, headers, OnPostingApiComplete, null, processingTimeOut);
        wwwManager.SetParameterObject (onCompleteCallback);
    }

    /// <summary>
    /// Sends the amount as a decimal string in the coin field; the returned profile then drives the
    /// coin label.
    /// </summary>
    public void PutToSetProfileCoins (int coinAmount, System.Action<bool, SpaceshipResponse> onCompleteCallback = null) {
        processingObject.SetActive (true);

        string domainName = GameSetting.DOMAIN_NAME + PUT_TO_SET_PROFILE_COINS;
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode (WWWProcessor.RequestMethodType.PUT);
        Dictionary<string, string> wwwFormFieldDic = new Dictionary<string, string> ();
        wwwFormFieldDic.Add ("coin", coinAmount.ToString ());

        currentApiUrl = PUT_TO_SET_PROFILE_COINS;
        currentApiHeaders = headers;
        currentApiPostData = wwwFormFieldDic;
        isUsingBackupServer = false;
        WWWProcessorManager wwwManager = WWWProcessorManager.CallAPI (domainName, wwwFormFieldDic, headers, OnPostingApiComplete, null, processingTimeOut);
        wwwManager.SetParameterObject (onCompleteCallback);
    }

    /// <summary>
    /// Common handler for every posted request and its backup retry; the callback comes back as the
    /// parameter object and is cast to its original type.
    /// </summary>
    void OnPostingApiComplete (WWWProcessor.ResponseStatusType statusType, string jsonString, System.Object parameterObject) {

        System.Action<bool, SpaceshipResponse> onCompleteCallback = (System.Action<bool, SpaceshipResponse>)parameterObject;
        bool isSuccess = false;
        SpaceshipResponse result = null;

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS) {
            result = JsonConvert.DeserializeObject<SpaceshipResponse> (jsonString);
            currentSpaceshipResponse = result;
            // int.Parse here throws on a non-numeric coin, unlike the TryParse used after loading.
            SetPlayerCoin (int.Parse (currentSpaceshipResponse.data.profile.coin));
            isSuccess = true;
        } else {
            // Fake to be success if the floor is already unlocked
            if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR) {
                // A server error still has a JSON body; the exact message "floor already unlocked"
                // is treated as success. The callback below then receives the previous
                // currentSpaceshipResponse, because this parsed result is not stored.
                result = JsonConvert.DeserializeObject<SpaceshipResponse> (jsonString);
                if (!string.IsNullOrEmpty (result.message) && result.message == "floor already unlocked") {
                    isSuccess = true;
                }
            }

            if (isSuccess == false) {
                // The error is shown outside production, after a backup attempt, or on a server
                // error; any other production failure gets one retry on the backup domain.
                if (!GameSetting.IsProductionEnvironment () || isUsingBackupServer || statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR || statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR) {
                    string errorTitle = string.Empty;
                    string errorMessage = string.Empty;

                    // Transport failures take their title and message from the shared lookup.
                    // Server errors keep an empty title and map the server's message to a
                    // friendlier text; if parsing fails, the exception is swallowed and the
                    // message stays empty.
                    if (statusType != WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR) {
                        WWWProcessorManager.GetErrorTitleAndMessage (statusType, out errorTitle, out errorMessage);
                    } else {
                        try {
                            result = JsonConvert.DeserializeObject<SpaceshipResponse> (jsonString);
                            errorMessage = PurchaseSubscription.GetFriendlyErrorMessage (result.message);
                        } catch (Exception) {
                        }
                    }

                    // Show the message box.
                    ZapRalbeMexUtility.ShowGameMessageBox (errorTitle, errorMessage, false, null);

                    isUsingBackupServer = false;
                } else {
                    isUsingBackupServer = true;

                    string domainName = GameSetting.BACKUP_DOMAIN_NAME + currentApiUrl;
                    // Resends with the stored form data and headers and reattaches the same
                    // callback; the early return keeps the overlay up and defers the callback to
                    // the retry's result.
                    WWWProcessorManager wwwManager = WWWProcessorManager.CallAPI (domainName, currentApiPostData, currentApiHeaders, OnPostingApiComplete, null, processingTimeOut);
                    wwwManager.SetParameterObject (onCompleteCallback);
                    return;
                }
            }
        }

        // Reached on success, on the already-unlocked case and after an error box. The callback
        // always gets currentSpaceshipResponse, which on failure is still the data from before the
        // request.
        processingObject.SetActive (false);
        if (onCompleteCallback != null) {
            onCompleteCallback (isSuccess, currentSpaceshipResponse);
        }
    }

    /// <summary>
    /// Both arguments are localization keys, not display text; the depth puts the box at the pop-up
    /// message layer.
    /// </summary>
    public void ShowMessage (string title, string message) {
        GameMessageBox messageBox = GameMessageBox.ShowSmartMessageBoxUniversal (GameSetting.GetLocalizedString (title), GameSetting.GetLocalizedString (message));
        messageBox.SetDepth (GameSetup.UI_PANEL_DEPTH_OF_POP_UP_MESSAGE_BOX);
    }

    /// <summary>
    /// Stored under a per-profile key, so each logged-in game code keeps its own copy.
    /// </summary>
    public void SaveAsLocalData (string jsonString) {
        PlayerPrefs.SetString (GetCurrentProfileCoinRewardSystemJsonKeyName (), jsonString);
    }

    /// <summary>
    /// The default JSON is built on every call, even when a saved value exists, and is returned
    /// only when the key is missing.
    /// </summary>
    public string GetLocalSavedData () {
        string defaultValue = GetDefaultLocalData ();

        string jsonString = PlayerPrefs.GetString (GetCurrentProfileCoinRewardSystemJsonKeyName (), defaultValue);
        return jsonString;
    }

    /// <summary>
    /// Builds a response in the same shape as the server's spaceship data, with every spaceship,
    /// floor and item locked. The coin comes from the logged-in user map, or "0" without one; a
    /// coin of "120" produces {"coin":"120"} inside the profile.
    /// </summary>
    string GetDefaultLocalData () {
        UserMap.JsonResponsePSM userMap = UserProfileManager.GetCurrentLoggedInUserMap ();
        string coin = "0";
        if (userMap != null) {
            UserMap.UserProfile profile = userMap.data.profile;
            coin = profile.coin;
        }

        string json = "{\"status\":\"success\",\"data\":{\"profile\":{";
        json += "\"coin\":\"" + coin + "\"}";
        json += ",\"spaceship\":[{\"spaceship_id\":\"1\",\"spaceship_name\":\"Noah\",\"locked\":\"1\",\"next_floor_coin\":\"500\",\"floor\":[{\"floor_id\":\"1\",\"floor_name\":\"Floor 1\",\"locked\":\"1\",\"next_item_coin\":\"0\",\"selected_items\":[],\"items\":[{\"item_id\":\"1\",\"item_name\":\"Indynumber Jones\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"2\",\"item_name\":\"Chief Intelligence Mathling\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"3\",\"item_name\":\"Commander Mathling\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"4\",\"item_name\":\"Nicholas Coordinatus\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"5\",\"item_name\":\"Clay urn\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"6\",\"item_name\":\"Conical conifer\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"7\",\"item_name\":\"Basic bonsai\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"8\",\"item_name\":\"Simple saguaro\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"9\",\"item_name\":\"Explorer\\u2019s Emporium\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"10\",\"item_name\":\"Surveillance Stash\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"11\",\"item_name\":\"Spacesuit Storage\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"12\",\"item_name\":\"Coordinated Cubicle\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"13\",\"item_name\":\"Mathship Portrait\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"14\",\"item_name\":\"Cuckoo Chick Clock Portrait\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"15\",\"item_name\":\"Measured Moose Portrait\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"16\",\"item_name\":\"Strongbot Portrait\",\"locked\":\"1\",\"selected\":\"0\"}]},{\"floor_id\":\"2\",\"floor_name\":\"Floor 2\",\"locked\":\"1\",\"next_item_coin\":\"0\",\"selected_items\":[],\"items\":[{\"item_id\":\"17\",\"item_name\":\"Algebra Einstein\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"18\",\"item_name\":\"Rational Radiation Worker\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"19\",\"item_name\":\"Math Lab Technician\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"20\",\"item_name\":\"Hazmat Worker\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"21\",\"item_name\":\"Crimson Trioculus\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"22\",\"item_name\":\"Cobalt Piranha\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"23\",\"item_name\":\"Violet Crawler\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"24\",\"item_name\":\"Viridescent Spinner\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"25\",\"item_name\":\"Microbird\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"26\",\"item_name\":\"Microcell\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"27\",\"item_name\":\"Microfrog\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"28\",\"item_name\":\"MicroJelly\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"29\",\"item_name\":\"Explorer Fun Station\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"30\",\"item_name\":\"Transparent Fun Station\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"31\",\"item_name\":\"Retro Fun Station\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"32\",\"item_name\":\"Vintage Fun Station\",\"locked\":\"1\",\"selected\":\"0\"}]},{\"floor_id\":\"3\",\"floor_name\":\"Floor 3\",\"locked\":\"1\",\"next_item_coin\":\"0\",\"selected_items\":[],\"items\":[{\"item_id\":\"33\",\"item_name\":\"Handymathling\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"34\",\"item_name\":\"Googol-Eyed Worker\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"35\",\"item_name\":\"Cardinal Welder\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"36\",\"item_name\":\"Robotic Trooper\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"37\",\"item_name\":\"Red Spacecraft\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"38\",\"item_name\":\"Yellow Spacebus\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"39\",\"item_name\":\"Blue Spacecraft\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"40\",\"item_name\":\"Green Spacecraft\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"41\",\"item_name\":\"Cardinal Workspace\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"42\",\"item_name\":\"Digital Workspace\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"43\",\"item_name\":\"Holographic Workspace\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"44\",\"item_name\":\"Cogwheel Workspace\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"45\",\"item_name\":\"Interlocking Chamber\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"46\",\"item_name\":\"Sawtooth Chamber\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"47\",\"item_name\":\"Electrocharged Chamber\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"48\",\"item_name\":\"Avant-Garde Chamber\",\"locked\":\"1\",\"selected\":\"0\"}]},{\"floor_id\":\"4\",\"floor_name\":\"Floor 4\",\"locked\":\"1\",\"next_item_coin\":\"0\",\"selected_items\":[],\"items\":[{\"item_id\":\"49\",\"item_name\":\"Geometric Gal\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"50\",\"item_name\":\"Slick Salaryman\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"51\",\"item_name\":\"Symmetrical Sheila\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"52\",\"item_name\":\"Jolly Judy\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"53\",\"item_name\":\"Burger Joint Chef Mathling\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"54\",\"item_name\":\"Pastry Chef Mathling\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"55\",\"item_name\":\"Candy Store Mathling\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"56\",\"item_name\":\"Sushi Chef Mathling\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"57\",\"item_name\":\"Sushi Conveyor Belt\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"58\",\"item_name\":\"Burger Countertop\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"59\",\"item_name\":\"Candy Store Countertop\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"60\",\"item_name\":\"Boulangerie Countertop\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"61\",\"item_name\":\"Sushi Plating Platform\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"62\",\"item_name\":\"Burger Grill\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"63\",\"item_name\":\"Candy Incubator\",\"locked\":\"1\",\"selected\":\"0\"},{\"item_id\":\"64\",\"item_name\":\"Cake Display Case\",\"locked\":\"1\",\"selected\":\"0\"}]}]}]}}";
        return json;
    }

    /// <summary>
    /// Writes the "floorId:id1,id2" value that UpdatePendingItemSelection and
    /// GetPendingSelectedItemIDs parse; floor "2" with ["17","18"] stores "2:17,18".
    /// </summary>
    public void SaveLastFloorItemSelection (string floorID, string[] itemIDs) {
        string keyValueString = floorID + ":" + string.Join (",", itemIDs);
        PlayerPrefs.SetString (GetCurrentProfileLastFloorItemSelectionKeyName (floorID), keyValueString);
    }

    public SpaceshipResponse GetCurrentSpaceshipResponse () {
        return currentSpaceshipResponse;
    }

    /// <summary>
    /// Returns null if the selected ID is not present in the current response.
    /// </summary>
    public SpaceshipResponseData_Spaceship GetSelectedSpaceshipData () {
        SpaceshipResponseData_Spaceship spaceship = currentSpaceshipResponse.data.GetSpaceship (selectedSpaceshipID);
        return spaceship;
    }

    public string GetSelectedSpaceshipID () {
        return selectedSpaceshipID;
    }

    /// <summary>
    /// For game code "ABC" this gives "CoinRewardSystemJSON_ABC".
    /// </summary>
    public string GetCurrentProfileCoinRewardSystemJsonKeyName () {
        return COIN_REWARD_SYSTEM_JSON + "_" + UserProfileManager.GetCurrentLoggedInGameCode ();
    }

    /// <summary>
    /// For game code "ABC" and floor "2" this gives
    /// "CoinRewardSystem_LastFloorItemSelection_ABC_2", one key per profile and floor.
    /// </summary>
    public string GetCurrentProfileLastFloorItemSelectionKeyName (string floorID) {
        return LAST_FLOOR_ITEM_SELECTION + "_" + UserProfileManager.GetCurrentLoggedInGameCode () + "_" + floorID;
    }

    public UIRoot GetUiRoot () {
        return uiRootRef;
    }

    private bool IsDebugMode () {
        return Debug.isDebugBuild;
    }

    public void ShowLoadingScreen () {
        loadingObject.SetActive (true);
    }

    /// <summary>
    /// The processing overlay is active from the start of a posted request until its final
    /// callback, including any backup retry.
    /// </summary>
    public bool IsProcessing () {
        return processingObject.activeSelf;
    }

    public bool IsShowingMessageBox () {
        return GameMessageBox.HasMessageBox ();
    }

    /// <summary>
    /// The key is "&lt;game code&gt;_FirstTimeToEnterCoinRewardSystem"; a missing key reads as 0,
    /// so this stays true until OnEnteringCoinRewardSystem stores 1.
    /// </summary>
    public static bool GetIsFirstTimeToEnterCoinRewardSystem () {
        int value = PlayerPrefs.GetInt (UserProfileManager.GetCurrentLoggedInGameCode () + "_" + FIRST_TIME_TO_ENTER_COIN_REWARD_SYSTEM_KEY, 0);
        return value == 0;
    }

    public static void OnEnteringCoinRewardSystem () {
        PlayerPrefs.SetInt (UserProfileManager.GetCurrentLoggedInGameCode () + "_" + FIRST_TIME_TO_ENTER_COIN_REWARD_SYSTEM_KEY, 1);
    }

    /// <summary>
    /// Json.NET fills these classes by matching property names to the JSON keys; every value,
    /// including flags such as locked "1", is kept as a string.
    /// </summary>
    public class SpaceshipResponse: WWWProcessor.ServerResponse {
        public SpaceshipResponseData data { get; set; }
    }

    public class SpaceshipResponseData {
        public UserMap.UserProfile profile { get; set; }
        public SpaceshipResponseData_Spaceship[] spaceship { get; set; }

        /// <summary>
        /// Linear search by ID that returns null when nothing matches; iterating a missing (null)
        /// spaceship array throws.
        /// </summary>
        public SpaceshipResponseData_Spaceship GetSpaceship (string spaceshipID) {
            foreach (SpaceshipResponseData_Spaceship s in spaceship) {
                if (s.spaceship_id == spaceshipID) {
                    return s;
                }
            }

            return null;
        }
    }

    public class SpaceshipResponseData_Spaceship {
        public string spaceship_id { get; set; }
        public string spaceship_name { get; set; }
        public string locked { get; set; }
        public string next_floor_coin { get; set; }
        public SpaceshipResponseData_Spaceship_Floor[] floor { get; set; }

        /// <summary>
        /// Same search over floors; returns null for an unknown floor ID.
        /// </summary>
        public SpaceshipResponseData_Spaceship_Floor GetFloor (string floorID) {
            foreach (SpaceshipResponseData_Spaceship_Floor f in floor) {
                if (f.floor_id == floorID) {
                    return f;
                }
            }

            return null;
        }
    }

    public class SpaceshipResponseData_Spaceship_Floor {
        public string floor_id { get; set; }
        public string floor_name { get; set; }
        public string locked { get; set; }
        public string next_item_coin { get; set; }
        public string[] selected_items { get; set; }
        public SpaceshipResponseData_Spaceship_Item[] items { get; set; }
    }

    public class SpaceshipResponseData_Spaceship_Item {
        public string item_id { get; set; }
        public string item_name { get; set; }
        public string locked { get; set; }
        public string selected { get; set; }

        /// <summary>
        /// Private fields, so Json.NET does not fill them from the response; they stay 0 until
        /// SetUp is called.
        /// </summary>
        private int itemIndex;
        private int groupId;
        private int indexInGroup;



        /// <summary>
        /// Lets display code attach layout positions to a deserialized item; the getters below
        /// return whatever was last set here.
        /// </summary>
        public void SetUp (int itemIndex, int groupId, int indexInGroup) {

            this.itemIndex = itemIndex;
            this.groupId = groupId;
            this.indexInGroup = indexInGroup;
        }



        public int GetItemIndex () {
            return itemIndex;
        }



        public int GetGroupId () {
            return groupId;
        }



        public int GetIndexInGroup () {
            return indexInGroup;
        }
    }
}
