/*
 * Runs the multiplayer lobby scene. On Start it hides the UI, plays an intro animation and asks
 * the game server for the player's mathling outfit and the leaderboard. getcharapi dresses the
 * lobby and player mathlings, fills the leaderboard and unlocks the menu buttons. Connect drives
 * matchmaking through the PUN callbacks: join a random room, or create one, then exchange outfits
 * with the other client over the sendmathlingdetails RPC. Update runs a 30-second search timer
 * that falls back to a bot match, and it turns the one-shot readytostart flag into the
 * readytostartgame coroutine, which loads the game level. isAnimating is shared by the button
 * coroutines so that only one panel animation runs at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json;

namespace Com.PelneLia.MyGam
{
    public class Hub_Multiplayer : Photon.PunBehaviour
    {

        #region Public Variables

        // Log level applied to PhotonNetwork
        public PhotonLogLevel Loglevel = PhotonLogLevel.Informational;

        // The maximum number of players per rooms
        public byte MaxPlayersPerRoom = 2;


        #endregion

        #region Private Variables

        // This client's version number. Users are seperated from each other by gameversion(which allows you to make breaking changes)
        string _gameVersion = "1";

        /// <summary>
        /// Guard shared by Anim_Start and the button coroutines. Start sets it to true, so no
        /// button action runs until the intro animation clears it.
        /// </summary>
        private bool isAnimating;
        private bool isAccepted;

        /// <summary>
        /// Size of the mathling area, read from its UIWidget in Start.
        /// </summary>
        private float maxWidth;
        private float maxHeight;
        /// <summary>
        /// Footprint of one mathling prefab: its base size times its scale times 1.25. For a scale
        /// of 0.5 the width is 480 × 0.5 × 1.25 = 300.
        /// </summary>
        private float mathlingWidth;
        private float mathlingHeight;

        public GameObject mathling_Parent;
        public Transform button_Parent;
        public Transform slot_Parent;

        public TweenScale circle_TweenScale;
        private TweenScale leaderboard_Panel_TweenScale;
        public TweenAlpha leaderboard_TweenAlpha;
        public TweenScale findplayerscale;
        public TweenScale covercircle;

        public GameObject findplayerloading;
        public GameObject loadingscreenship;

        /// <summary>
        /// Three mathling views: lobbymathling and playermathling wear the player's outfit from the
        /// API, and opponentmathling wears the outfit from the RPC or the random bot outfit.
        /// </summary>
        public ZapZapMulti_MathlingParts lobbymathling;
        public ZapZapMulti_MathlingParts playermathling;
        public ZapZapMulti_MathlingParts opponentmathling;

        public Animator playermathlinganim;
        public Hub_PartsList partsList;
        public List<Sprite> list_CharPortrait;
        public List<GameObject> list_Mathling;
        public GameObject leaderboardhighlight;

        //disconnectfindplayerpanel
        public TweenScale searchplayertimeoutpanel;
        public TweenScale sameusernameerrorpanel;
        /// <summary>
        /// Parallel row labels, indexed 0–9 from the top. getcharapi and
        /// Button_LeaderboardOpen_IEnum both index all three lists together.
        /// </summary>
        public List<UILabel> leaderboardname = new List<UILabel>();
        public List<UILabel> leaderboardscore = new List<UILabel>();
        public List<UILabel> leaderboardrank = new List<UILabel>();
        private string lastnameinput;

        private Transform lastchildtransform;
        private AudioSource soundManager;
        public AudioClip rewardsound;
        public AudioClip popoutsound;
        public UIButton backbutton;
        public UIButton leaderboardbutton;
        public UIButton wardrobebutton;

        /// <summary>
        /// Seconds spent waiting alone in a room. Update adds to it only while searchingroom is
        /// true.
        /// </summary>
        public float roomsearchtime;
        public bool searchingroom;
        bool isConnecting;
        public GameObject loadingleaderboard;
        public GameObject noleaderboard;
        public GameObject failgetapipanel;
        bool readyleaderboard;
        /// <summary>
        /// Set by sendmathlingdetails when the other client sends the same game code as this one.
        /// readytostartgame checks it, and OnConnectedToMaster clears it.
        /// </summary>
        bool usernameconflict;
        /// <summary>
        /// One-shot flag set by the PUN callbacks. Update clears it and starts readytostartgame, so
        /// the game start runs on the main loop.
        /// </summary>
        bool readytostart;
        /// <summary>
        /// True once matchmaking has switched to a solo bot match. The PUN callbacks read it to
        /// choose a one-player room.
        /// </summary>
        private bool playwithbot;
        /// <summary>
        /// The player's four outfit part ids from the API response. They are sent to the opponent
        /// by RPC.
        /// </summary>
        string[] arr;
        string gender;
        #endregion

        #region APICall
        /// <summary>
        /// Callback for the player-status request started in Start. A failure shows a panel whose
        /// close handler returns to the Hub scene. On success the outfit is applied, the
        /// leaderboard is filled and the menu buttons are enabled again.
        /// </summary>
        public void getcharapi(WWWProcessor.ResponseStatusType statusType, string jsonstring)
        {
            if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR ||
                    statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE ||
                    statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
            {
                failgetapipanel.SetActive(true);

            }
            else if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
            {
                Debug.Log("deserial  " + jsonstring);
                // The JSON is mapped onto the nested JsonResponse classes below. The outfit step
                // that follows reads current[0] to current[3], so the list must hold at least four
                // ids.
                JsonResponse jsonResponse = JsonConvert.DeserializeObject<JsonResponse>(jsonstring);
                gender = jsonResponse.data.player_status.gender;
                arr = new string[] { jsonResponse.data.player_status.current[0], jsonResponse.data.player_status.current[1], jsonResponse.data.player_status.current[2], jsonResponse.data.player_status.current[3]  };
                SetCharSprites(lobbymathling, arr, jsonResponse.data.player_status.gender);
                SetCharSprites(playermathling, arr, jsonResponse.data.player_status.gender);
                lobbymathling.gameObject.SetActive(true);
                playermathlinganim.Play("Idle01_ZapMulti_Player", 0, 0);
                if (jsonResponse.data.leaderboard.Count>0)
                {
                    Debug.Log(" got leaderboard");
                    // Parks the highlight far off-screen. It stays there unless the player's own
                    // game code matches a leaderboard name.
                    leaderboardhighlight.transform.localPosition = new Vector3(0, 5000, 0);
                    // Assumes exactly 10 label rows. A shorter list fills only as many rows as
                    // it has entries.
                    for (int i = 0; i < 10 && i < jsonResponse.data.leaderboard.Count; i++)
                    {
                        leaderboardname[i].text = jsonResponse.data.leaderboard[i].name;
                        leaderboardscore[i].text = jsonResponse.data.leaderboard[i].score.ToString();
                        leaderboardrank[i].text = jsonResponse.data.leaderboard[i].position.ToString();
                        if (jsonResponse.data.leaderboard[i].name ==PlayerPrefs.GetString("X-game-code")){
                            // Rows are 90 units apart, starting at 345 for the top row. The player
                            // in row 3 puts the highlight at 345 − 270 = 75.
                            leaderboardhighlight.transform.localPosition = new Vector3(0,345-i*90, 0);
                        }
                    }
                    readyleaderboard = true;
                }else{
                    Debug.Log("No Leaderboard");
                    readyleaderboard = false;
                }
                // A stored PlayedMulti of 2 opens the leaderboard as soon as it has loaded.
                // readytostartgame stores 1.
                if(PlayerPrefs.GetInt("PlayedMulti")== 2)
                {
                if(readyleaderboard)
                {
                    StartCoroutine(Button_LeaderboardOpen_IEnum());
                }else{
                    noleaderboard.SetActive(true);
                }
                    
                }

                // The buttons were disabled in Start until this response arrived.
                backbutton.enabled = true;
                leaderboardbutton.enabled = true;
                wardrobebutton.enabled = true;
            }
        }
        #endregion
        /// <summary>
        /// The API call is started before the UI reset below. Its callback re-enables the three
        /// buttons that are disabled here, with a 60-second timeout and the loadingleaderboard
        /// object passed along.
        /// </summary>
        void Start()
        {
            AudioSettingManager.SetUpAllToFollowAudioSettings();
            playwithbot = false;
            lobbymathling.gameObject.SetActive(false);
            string url = GameSetting.DOMAIN_NAME + "multi-player-game/player/" + "1";

            backbutton.enabled = false;
            leaderboardbutton.enabled = false;
            wardrobebutton.enabled = false;
            readyleaderboard = false;
            WWWProcessorManager.CallAPI(url, WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET),
            getcharapi, loadingleaderboard, 60f);
            searchingroom = false;
            roomsearchtime = 0f;
            // Locks the buttons until Anim_Start has played the intro.
            isAnimating = isAccepted = true;
            findplayerscale.transform.localScale = new Vector3(0,0,0);
            leaderboardhighlight.transform.localPosition = new Vector3(0,-465,0);
            soundManager = transform.GetChild (0).GetComponent<AudioSource> ();

            maxWidth = mathling_Parent.GetComponent<UIWidget>().width;
            maxHeight = mathling_Parent.GetComponent<UIWidget>().height;
            // mathlingWidth and mathlingHeight are taken from the first prefab's scale, so
            // list_Mathling must not be empty.
            mathlingWidth = 480 * list_Mathling[0].transform.localScale.x * 1.25f;
            mathlingHeight = 620 * list_Mathling[0].transform.localScale.y * 1.25f;

            NGUITools.DestroyChildren(mathling_Parent.transform);

            // Hide all UIs first
            for (int i = 0; i < button_Parent.transform.childCount; i++)
            {
                var currChild = button_Parent.GetChild(i);
                currChild.GetComponent<BoxCollider2D>().enabled = false;
                currChild.GetComponent<TweenPosition>().ResetToBeginning();
            }

            for (int i = 0; i < slot_Parent.childCount; i++)
            {
                var currChild = slot_Parent.GetChild(i);
                // Each slot holds its portrait fade tween two children deep. Button_Play_IEnum
                // fades in slot 0 and readytostartgame fades in slot 1.
                currChild.GetChild(0).GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
            }

            circle_TweenScale.ResetToBeginning();

            leaderboard_TweenAlpha.ResetToBeginning();
            // The leaderboard panel's scale tween sits on the second child of the fade object. It
            // is cached so that opening and closing can chain the fade and the scale.
            leaderboard_Panel_TweenScale = leaderboard_TweenAlpha.transform.GetChild(1).GetComponent<TweenScale>();
            leaderboard_Panel_TweenScale.ResetToBeginning();

            StartCoroutine(Anim_Start());
        }

        #region PUN LAUNCHER

        /// <summary>
        /// Called by PUN when the client is connected to the master server
        /// </summary>
        public override void OnConnectedToMaster()
        {
            // Cleared on every master connection, so a game-code clash from an earlier room does
            // not block a new match.
            usernameconflict=false;
            Debug.Log("DemoAnimator/Launcher: OnConnectedToMaster() was called by PUN");

            // we don't want to do anything if we are not attempting to join a room. 
            // this case where isConnecting is false is typically when you lost or quit the game, when this level is loaded, OnConnectedToMaster will be called, in that case
            // we don't want to do anything.
            if (isConnecting && !playwithbot)
            {

                // Joining Random room on connected
                PhotonNetwork.JoinRandomRoom();

            }
            else if (playwithbot)
            {
                var roomOptions = new RoomOptions();
                roomOptions.MaxPlayers = 1;
                PhotonNetwork.CreateRoom(null, roomOptions, null);
            }
            PhotonNetwork.automaticallySyncScene = true;
        }


        /// <summary>
        /// Called by PUN after the client has disconnected from Photon
        /// </summary>
        public override void OnDisconnectedFromPhoton()
        {
            Debug.LogWarning("DemoAnimator/Launcher: OnDisconnectedFromPhoton() was called by PUN");
        }


        /// <summary>
        /// Called by PUN when joining a random room failed; a new room is created instead
        /// </summary>       
        public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            Debug.Log("DemoAnimator/Launcher:OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one.\nCalling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
            // A bot match needs a one-player room. A normal search opens a two-player room and
            // waits for an opponent to join it.
            if (playwithbot)
            { var roomOptions = new RoomOptions();
                roomOptions.MaxPlayers = 1;
                PhotonNetwork.CreateRoom(null, roomOptions, null);
            }
            else{
                var roomOptions = new RoomOptions();
                roomOptions.MaxPlayers = 2;
                PhotonNetwork.CreateRoom(null, roomOptions, null);
            }
        }


        /// <summary>
        /// Called by PUN when this client has entered a room
        /// </summary>
        public override void OnJoinedRoom()
        {
            Debug.Log("DemoAnimator/Launcher: OnJoinedRoom() called by PUN. Now this client is in a room.");
            Debug.Log(PhotonNetwork.room.PlayerCount);
            // The outfit is sent to the others at once. If this client is the first in the room
            // there is no receiver yet, and OnPhotonPlayerConnected sends it again when the second
            // player arrives.
            GetComponent<PhotonView>().RPC("sendmathlingdetails", PhotonTargets.Others,gender,arr,PlayerPrefs.GetString("X-game-code"));
            // Alone in the room, the 30-second bot fallback timer in Update starts. With two
            // players, the client that joined second stops searching here. Only
            // OnPhotonPlayerConnected sets readytostart, and only on the client already in the
            // room.
            if (PhotonNetwork.room.PlayerCount == 1)
            {
                Debug.Log("Wait for 2nd player ");
                roomsearchtime = 0f;
                searchingroom = true;
            }
            if (PhotonNetwork.room.PlayerCount == 2)
            {
                Debug.Log("players : " + PhotonNetwork.room.PlayerCount.ToString());

                findplayerloading.SetActive(false);
                searchingroom = false;
                roomsearchtime = 0f;
            }

        }

        public override void OnPhotonPlayerConnected(PhotonPlayer other)
        {
            Debug.Log("OnPhotonPlayerConnected() " + other.NickName);
            // The newcomer missed the first RPC, so the outfit is sent again for it.
            GetComponent<PhotonView>().RPC("sendmathlingdetails", PhotonTargets.Others,gender,arr,PlayerPrefs.GetString("X-game-code"));
            if (PhotonNetwork.isMasterClient)
            {
                Debug.Log("OnPhotonPlayerConnected isMasterClient " + PhotonNetwork.isMasterClient);
            }

            findplayerloading.SetActive(false);
            searchingroom = false;
            roomsearchtime = 0f;
                // Only the client that was already waiting gets this callback. That client starts
                // the game, and the level load is synced to the other client.
                readytostart = true;

        }

        public override void OnCreatedRoom()
        {
            // Only a bot match starts the game from here. A normal created room waits for
            // OnPhotonPlayerConnected.
            if (playwithbot)
            {
            readytostart = true;
            }
        }



        #endregion

        void Awake()
        {
 
            PhotonNetwork.logLevel = Loglevel;
            // With lobby auto-join off, OnConnectedToMaster fires on the master server and
            // JoinRandomRoom can be called straight from it.
            PhotonNetwork.autoJoinLobby = false;
            PhotonNetwork.automaticallySyncScene = true;
        }
   /// <summary>
   /// Entry point for the play button. isConnecting tells OnConnectedToMaster to join a room. When
   /// not yet connected, the join happens in that callback once ConnectUsingSettings finishes.
   /// </summary>
   public void Connect()
        {
            // keep track of the will to join a room, because when we come back from the game we will get a callback that we are connected, so we need to know what to do then
            isConnecting = true;
            playwithbot = false;
            backbutton.enabled = false;
            leaderboardbutton.enabled = false;
            wardrobebutton.enabled = false;
            StartCoroutine(Button_Play_IEnum());
            // we check if we are connected or not, we join if we are , else we initiate the connection to the server.
            if (PhotonNetwork.connected)
            {
                // #Critical we need at this point to attempt joining a Random Room. If it fails, we'll get notified in OnPhotonRandomJoinFailed() and we'll create one.
                PhotonNetwork.JoinRandomRoom();
            }
            else
            {

                // #Critical, we must first and foremost connect to Photon Online Server.
                PhotonNetwork.ConnectUsingSettings(_gameVersion);
            }
        }

[PunRPC]
        private void sendmathlingdetails(string gender,string[] str,string senderusername)
        {
            Debug.Log("vg");

            SetCharSprites(opponentmathling, str, gender);
            if (senderusername==PlayerPrefs.GetString("X-game-code")){
                usernameconflict=true;
            }
            Debug.Log(usernameconflict);
        }
        void Update()
        {
        
            // After 30 seconds alone in a room, the search gives up on a human opponent. It leaves
            // the room and sets up a bot with a random outfit.
            if (searchingroom)
            {
                roomsearchtime += Time.deltaTime;
                if (roomsearchtime >= 30f)
                {
                    searchingroom = false;
                    roomsearchtime = 0f;
                    playwithbot = true;

                    PhotonNetwork.LeaveRoom();
                    string[] arrbot = new string[4];
                    // Random.Range with ints excludes its upper bound, so each pick is a valid
                    // list index, and Range(0,2) gives 0 or 1 for choosing the male or female
                    // clothes list.
                    arrbot[0] = partsList.list_Hats[Random.Range(0,partsList.list_Hats.Count)].id;
                    arrbot[1] = partsList.list_Eyes[Random.Range(0,partsList.list_Eyes.Count)].id;
                    arrbot[2] = partsList.list_Skins[Random.Range(0,partsList.list_Skins.Count)].id;
                    if (Random.Range(0,2)==0){
                        arrbot[3] = partsList.list_ClothesM[Random.Range(0,partsList.list_ClothesM.Count)].id;
                    }
                    else{
                        arrbot[3] = partsList.list_ClothesF[Random.Range(0,partsList.list_ClothesF.Count)].id;
                    }
                    // The bot outfit is stored as the four ids joined by single spaces, in hat,
                    // eye, skin, clothes order.
                    PlayerPrefs.SetString("botsprite",arrbot[0]+" "+arrbot[1]+" "+arrbot[2]+" "+arrbot[3]);
                    // The bot is dressed with the player's own gender string, which selects the
                    // list SetCharClothes searches.
                    SetCharSprites(opponentmathling, arrbot, gender);
                    //initiate bot

                    for (int i = 0; i < button_Parent.transform.childCount; i++)
            {
                var currChild = button_Parent.GetChild(i);
                currChild.GetComponent<BoxCollider2D>().enabled = false;
            }
                }
            }
// Checked every frame, apart from the search timer. Clearing the flag first makes sure
// readytostartgame starts only once per trigger.
if (readytostart)
                {
                    readytostart = false;
                    StartCoroutine(readytostartgame());

                }


        }

        #region Animations

        /// <summary>
        /// Intro sequence started from Start. It waits one second, grows the circle, slides the
        /// buttons in 0.1 s apart, then waits out the first button's tween before it enables all
        /// colliders and clears isAnimating.
        /// </summary>
        IEnumerator Anim_Start()
        {
            Debug.Log("Anim Start");
            yield return new WaitForSeconds(1f);
            circle_TweenScale.PlayForward();
            foreach (Transform child in button_Parent)
            {
                child.GetComponent<TweenPosition>().PlayForward();
                yield return new WaitForSeconds(.1f);
            }

            yield return new WaitForSeconds(button_Parent.GetChild(0).GetComponent<TweenPosition>().duration);
            foreach (Transform child in button_Parent)
            {
                child.GetComponent<BoxCollider2D>().enabled = true;
            }

            isAnimating = false;

            // Starts each mathling's animator after a random delay of 0.1–0.8 s, so they do not
            // move in step.
            foreach (Transform child in mathling_Parent.transform)
            {
                child.GetChild(0).GetComponent<Animator>().enabled = true;
                yield return new WaitForSeconds(Random.Range(0.1f, 0.8f));
            }

            // Drops any Photon connection still open on entering this scene, such as one from a
            // finished match. Connect then begins from a fresh connection.
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
            }

            var played = PlayerPrefs.GetInt("PlayedMulti", 1);
        }

        // For Opening Leaderboard Panel (Button)
        public void Button_LeaderboardOpen()
        {
            StartCoroutine(Button_LeaderboardOpen_IEnum());
        }

        // For Closing Leaderboard Panel (Button)
        public void Button_LeaderboardClose()
        {
            StartCoroutine(Button_LeaderboardClose_IEnum());
        }

        IEnumerator Button_LeaderboardOpen_IEnum()
        {
            // Opens only when no other panel animation is running and getcharapi has loaded a
            // leaderboard. When nothing has loaded, the no-leaderboard notice is shown instead.
            if (!isAnimating &&readyleaderboard)
            {
                for (int i=0; i<10; i++)
                {
                    // A row named "You" gets the locally stored AccumulatedScore before the rows
                    // are ordered.
                    if(leaderboardname[i].text == "You")
                    {
                        Debug.Log(PlayerPrefs.GetInt("AccumulatedScore").ToString()+ "   "+ i);
                        leaderboardscore[i].text = PlayerPrefs.GetInt("AccumulatedScore").ToString();
                    }
                }

                // A single pass from the bottom row up that swaps neighbours whose lower row has
                // the higher score. Because it walks upward, a high score in row 9 can rise to row
                // 0 in one pass. The scores are parsed with int.Parse. Names and scores move, rank
                // labels stay, and every swap raises the highlight by one 90-unit row.
                for (int i=9; i>0; i--)
                {
                    if(int.Parse(leaderboardscore[i].text) >  int.Parse(leaderboardscore[i-1].text))
                    {
                        string tempstring = leaderboardscore[i].text;
                        
                        leaderboardscore[i].text = leaderboardscore[i-1].text;
                        leaderboardscore[i-1].text = tempstring;
                        tempstring = leaderboardname[i].text;
                        leaderboardname[i].text = leaderboardname[i-1].text;
                        leaderboardname[i-1].text = tempstring;

                        leaderboardhighlight.transform.localPosition = new Vector3(0, leaderboardhighlight.transform.localPosition.y+90, 0);
                    }
                }




                // Menu colliders stay off while the panel is open. Button_LeaderboardClose_IEnum
                // turns them back on.
                isAnimating = true;
                Debug.Log("Leaderboard Opening");

                foreach (Transform child in button_Parent)
                {
                    child.GetComponent<BoxCollider2D>().enabled = false;
                }

                // The background fades in first, then the panel scales up. Closing plays the same
                // two steps in reverse order.
                leaderboard_TweenAlpha.PlayForward();
                yield return new WaitForSeconds(leaderboard_TweenAlpha.duration);
                leaderboard_Panel_TweenScale.PlayForward();
                yield return new WaitForSeconds(leaderboard_Panel_TweenScale.duration);

                isAnimating = false;
            }else if (!readyleaderboard)
            {
                noleaderboard.SetActive(true);
            }
        }

        IEnumerator Button_LeaderboardClose_IEnum()
        {
            Debug.Log("ffff");
            if (!isAnimating)
            {
                isAnimating = true;
                Debug.Log("Leaderboard Closing");

                leaderboard_Panel_TweenScale.PlayReverse();
                yield return new WaitForSeconds(leaderboard_Panel_TweenScale.duration);
                leaderboard_TweenAlpha.PlayReverse();
                yield return new WaitForSeconds(leaderboard_TweenAlpha.duration);

                foreach (Transform child in button_Parent)
                {
                    child.GetComponent<BoxCollider2D>().enabled = true;
                }

                isAnimating = false;
            }
        }

        public void Button_Play()
        {
            StartCoroutine(Button_Play_IEnum());
        }

        /// <summary>
        /// Starts the search visuals: the find-player panel, the loading indicator and the player's
        /// portrait in slot 0. All menu colliders are turned off until the search is cancelled or
        /// the scene changes.
        /// </summary>
        IEnumerator Button_Play_IEnum()
        {
            if (!isAnimating)
            {
                isAnimating = true;
                findplayerscale.PlayForward();
                findplayerloading.SetActive(true);
                foreach (Transform child in button_Parent)
                {
                    child.GetComponent<BoxCollider2D>().enabled = false;
                }
                Debug.Log("Play Button Pressed");

                var currChild = slot_Parent.GetChild(0).GetChild(0).GetChild(0);
                currChild.GetComponent<TweenAlpha>().PlayForward();
                yield return null;

                isAnimating = false;

            }
        }

        /// <summary>
        /// Run once per readytostart. A game-code clash cancels the search and shows the error
        /// panel. Otherwise it fades in the opponent's portrait in slot 1, waits its tween duration
        /// plus one second, shrinks the circle, records PlayedMulti = 1 and loads the game level
        /// through PhotonNetwork so the other client follows.
        /// </summary>
        IEnumerator readytostartgame()
            {
            if (usernameconflict){
                cancelsearch();
                sameusernameerrorpanel.PlayForward();
            }else{
            Debug.Log("2nd protrait");
                
                findplayerloading.SetActive(false);
                var currChild = slot_Parent.GetChild(1).GetChild(0).GetChild(0);
                currChild.GetComponent<TweenAlpha>().PlayForward();
                yield return new WaitForSeconds(currChild.GetComponent<TweenAlpha>().duration + 1);
                circle_TweenScale.PlayReverse();
                yield return new WaitForSeconds(circle_TweenScale.duration);
                Debug.Log("To Game!");
                PlayerPrefs.SetInt("PlayedMulti", 1);

                PhotonNetwork.LoadLevel("WhackAMole_Demo");
            }
        }

        IEnumerator loadwardrobeenum()
        {
            // Plays the circle closing before the wardrobe scene loads.
            circle_TweenScale.PlayReverse();
            yield return new WaitForSeconds(1f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("CustomizeMathling");
        }

        IEnumerator quitmultienum()
        {
            
            loadingscreenship.SetActive(true);
            yield return new WaitForSeconds(1f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Hub");
        }

        public void loadwardrobe()
        {
        StartCoroutine(loadwardrobeenum());
        }


        public void quitmulti()
        {
        StartCoroutine(quitmultienum());
        }

        public void cancelsearch()
        {
            // Disconnecting ends any room and search. The next Connect call starts again with
            // ConnectUsingSettings.
            PhotonNetwork.Disconnect();
            findplayerscale.PlayReverse();
            backbutton.enabled = true;
            leaderboardbutton.enabled = true;
            wardrobebutton.enabled = true;
        }
        public void closenoleaderboard()
        {
            noleaderboard.SetActive(false);
        }

        public void closescalepanel(TweenScale panelself)
        {
            panelself.PlayReverse();
        }

        public void closefailgetapipanel(TweenScale panelself)
        {
             
            UnityEngine.SceneManagement.SceneManager.LoadScene("Hub");
        }

        #endregion

        /**
         * 
         * MATHLING PART
         * 
         **/

        private void SetCharHat(ZapZapMulti_MathlingParts mathling, string id)
        {
            // Every matching entry is applied, so with duplicate ids the last one wins. An id with
            // no match leaves the current sprites unchanged. The eye, skin and clothes setters
            // below follow the same rule.
            foreach (var item in partsList.list_Hats)
            {
                if (item.id == id)
                {
                    mathling.hat.sprite2D = item.hat;
                    mathling.helmet.sprite2D = item.helmet;
                }
            }
        }

        private void SetCharEye(ZapZapMulti_MathlingParts mathling, string id)
        {
            foreach (var item in partsList.list_Eyes)
            {
                if (item.id == id)
                {
                    mathling.eye.sprite2D = item.eye;
                    mathling.eyeBrow.sprite2D = item.eyeBrow;
                }
            }
        }

        private void SetCharSkin(ZapZapMulti_MathlingParts mathling, string id)
        {
            foreach (var item in partsList.list_Skins)
            {
                if (item.id == id)
                {
                    mathling.body.sprite2D = item.body;
                    // One skin sprite is used for both arms, and one for both legs.
                    mathling.armL.sprite2D = mathling.armR.sprite2D = item.arm;
                    mathling.legL.sprite2D = mathling.legR.sprite2D = item.leg;
                }
            }
        }

        private void SetCharClothes(ZapZapMulti_MathlingParts mathling, string id, string genderStr)
        {
            // A gender string of exactly "M" selects the male clothes. Any other value, including
            // null, selects the female list.
            var genderClothesList = new List<Clothes>();

            if (genderStr == "M")
            {
                genderClothesList = partsList.list_ClothesM;
            }
            else
            {
                genderClothesList = partsList.list_ClothesF;
            }

            foreach (var item in genderClothesList)
            {
                if (item.id == id)
                {
                    mathling.back.sprite2D = item.back;
                    mathling.shirt.sprite2D = item.shirt;
                    mathling.pants.sprite2D = item.pants;
                    mathling.front.sprite2D = item.front;
                    mathling.shoesL.sprite2D = mathling.shoesR.sprite2D = item.shoe;
                    mathling.sleeveL.sprite2D = mathling.sleeveR.sprite2D = item.sleeve;
                }
            }
        }




        /// <summary>
        /// Sends each part id to its setter by substring, tested in the order H_, E_, S_, C_. An id
        /// containing more than one marker goes to the first setter that matches, and an id with
        /// none is only logged. The log line reads entries 0–3, so the array needs at least four of
        /// them.
        /// </summary>
        public void SetCharSprites(ZapZapMulti_MathlingParts mathling, string[] currClothesArr,string genderStr)
        {
            Debug.Log("Changing mathling clothes: " +
                "{" + currClothesArr[0] +
                ", " + currClothesArr[1] +
                ", " + currClothesArr[2] +
                ", " + currClothesArr[3] +
                "}"
            );

            foreach (var item in currClothesArr)
            {
                if (item.Contains("H_"))
                {
                    SetCharHat(mathling, item);
                }
                else if (item.Contains("E_"))
                {
                    SetCharEye(mathling, item);
                }
                else if (item.Contains("S_"))
                {
                    SetCharSkin(mathling, item);
                }
                else if (item.Contains("C_"))
                {
                    SetCharClothes(mathling, item,genderStr);
                }
                else
                {
                    Debug.Log("Unknown Part ID: " + item);
                }        
            }
        }

        /// <summary>
        /// Shape of the player-status response. Newtonsoft maps each property by name to the
        /// matching JSON key.
        /// </summary>
        public class JsonResponse
        {
            public string status { get; set; }
            public jsondata data { get; set; }
        }
        public class jsondata
        {
            public player_status player_status{ get; set; }
            public coin_rewards coin_rewards { get; set; }
            public List<wholeleaderboard> leaderboard { get; set; }
        }
        public class player_status
        {
            public string gender { get; set; }
            public string coins { get; set; }
            /// <summary>
            /// Outfit part ids. getcharapi reads the first four of them.
            /// </summary>
            public List<string> current { get; set; }
            public List<string> unlocked_items { get; set; }
            public string total_score { get; set; }
        }
        public class coin_rewards
        {
            public int winner { get; set; }
            public int loser { get; set; }
        }
        public class wholeleaderboard
        {
            /// <summary>
            /// Shown in the rank label of the row this entry fills.
            /// </summary>
            public int position { get; set; }
            public string name { get; set; }
            public int score { get; set; }
        }
    }
}
