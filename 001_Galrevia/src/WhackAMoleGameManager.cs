/*
 * Runs one round of a two-player arithmetic race over Photon, and dresses both players' characters
 * from part ids. Start asks the web API for the local player's outfit and builds the option and
 * electric-ball objects, and the ready step locates the two flag objects, swapping them on a
 * joining client so that flagPlayerScript is always this client's own flag. When both flags report
 * ready, Update sends a networked rundown, and the countdown coroutine starts a loop of generate,
 * answer, check and feedback that lasts until ten correct answers. Finishing sends ForceEndGame to
 * every client, where the winning client posts the ranking JSON and each client shows its result.
 * The coroutines share randomArrangementArray, answerValue, currentCombo and timerScore, so their
 * order matters.
 */
using Newtonsoft.Json;
using Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Drives a whole match from inspector-assigned references; PunBehaviour supplies photonView and
/// the Photon callbacks such as OnDisconnectedFromPhoton overridden below.
/// </summary>
public class WhackAMoleGameManager : PunBehaviour {

    /// <summary>
    /// Catalogue searched by id in the SetChar methods; it must be assigned before the API reply
    /// reaches t, because every part lookup iterates its lists.
    /// </summary>
    public Hub_PartsList partsList;

	//MatHub anim
	public GameObject LoadingScreen;

	// API
	[Header("API")]
	public Multi_Result resultJson = new Multi_Result();
	/// <summary>
	/// Body of the result POST; Json.NET uses these property names as JSON keys exactly as written,
	/// so renaming one changes the posted field name.
	/// </summary>
	public class Multi_Result
	{    
	  /// <summary>
	  /// Rebuilt on the winning client by ForceEndGame, holding one entry against a bot and two
	  /// against a person.
	  /// </summary>
	  public List<Player_Result> player_ranking { get; set; }
	}
	/// <summary>
	/// One ranking row; player_type is set to "Host" or "Guest" in ForceEndGame.
	/// </summary>
	public class Player_Result
	{
	  public string username { get; set; }
	  public int score { get; set; }
	  public string player_type { get; set; }
	}
	/// <summary>
	/// Last JSON string built by POSTResult and sent as the game_result form field.
	/// </summary>
	public string serializedData;

	/// <summary>
	/// Reply of the player-status request made in Start; t reads data.player_status.gender and the
	/// first four entries of current.
	/// </summary>
	public class JsonResponse
	{
	  public string status  { get; set; }
	  public jsondata data{ get; set; }
	}
	/// <summary>
	/// Only player_status is read in the code shown; coin_rewards and leaderboard are deserialized
	/// along with it.
	/// </summary>
	public class jsondata
	{
		public player_status player_status { get; set; }
		public coin_rewards coin_rewards { get; set; }
		public List<wholeleaderboard> leaderboard { get; set; }
	}
	public class player_status
	{
		public string gender { get; set; }
		public string coins { get; set; }
		/// <summary>
		/// Equipped part ids; SetCharSprites routes each by the prefix it contains.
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
		public int position { get; set; }
		public string name { get; set; }
		public int score { get; set; }
	}
	/// <summary>
	/// Reused rows; ForceEndGame overwrites their fields each time it runs on the winning client.
	/// </summary>
	public Player_Result playerDetail = new Player_Result();
	public Player_Result opponentDetail = new Player_Result();

	/// <summary>
	/// Sprite rigs for the two characters: playermathling is dressed from the API reply, and
	/// opponentmathling from the sendmathlingdetails RPC or, in a bot match, from the saved
	/// botsprite string.
	/// </summary>
	public ZapZapMulti_MathlingParts playermathling;
	public ZapZapMulti_MathlingParts opponentmathling;
	/// <summary>
	/// Cache of the local outfit and gender from the API reply; gender is also reused to dress the
	/// bot, so if the bot is dressed before the reply arrives, gender is still null and
	/// SetCharClothes falls back to the female list.
	/// </summary>
	string[] arr;
	string gender;
	/// <summary>
	/// Callback handed to CallAPI in Start. It deserializes the reply, copies current[0..3] into
	/// arr, dresses the local rig and then sends gender and ids to the other clients. statusType is
	/// not read, and a reply without data or with fewer than four ids throws before the RPC is
	/// sent.
	/// </summary>
	public void t(WWWProcessor.ResponseStatusType statusType, string jsonstring)
	{
		Debug.Log("deserial  " + jsonstring);
		JsonResponse jres = JsonConvert.DeserializeObject<JsonResponse>(jsonstring);

		gender = jres.data.player_status.gender;
		arr = new string[4] {jres.data.player_status.current[0],jres.data.player_status.current[1],jres.data.player_status.current[2],jres.data.player_status.current[3]};
		SetCharSprites(playermathling, arr, jres.data.player_status.gender);
		// PhotonTargets.Others skips the sender, whose own rig was already dressed on the line
		// above.
		photonView.RPC("sendmathlingdetails", PhotonTargets.Others, gender, arr);
	}
	/// <summary>
	/// Runs on the receiving client: the sender's own outfit becomes this client's opponent rig.
	/// </summary>
	[PunRPC]
		void sendmathlingdetails(string gender, string[] str)
		{
			Debug.Log("vg");

		SetCharSprites(opponentmathling, str, gender);
	}

	/// <summary>
	/// Linear scan applying every hat whose id matches; with duplicate ids the last match wins, and
	/// no match leaves the previous sprites in place.
	/// </summary>
	private void SetCharHat(ZapZapMulti_MathlingParts mathling, string id) {
		foreach(Hat hat in partsList.list_Hats) {
		    if(hat.id == id ) {
		        mathling.hat.sprite2D = hat.hat;
		        mathling.helmet.sprite2D = hat.helmet;
		    }
		}
	}
	/// <summary>
	/// Same scan as SetCharHat, setting the eye and eyebrow sprites from the matching entry.
	/// </summary>
	private void SetCharEye(ZapZapMulti_MathlingParts mathling, string id) {
		foreach(Eye eye in partsList.list_Eyes) {
		    if(eye.id == id ) {
		        mathling.eye.sprite2D = eye.eye;
		        mathling.eyeBrow.sprite2D = eye.eyeBrow;
		    }
		}
	}
	/// <summary>
	/// One skin entry supplies the body, and both arms and both legs share a single sprite each.
	/// </summary>
	private void SetCharSkin(ZapZapMulti_MathlingParts mathling, string id) {
		foreach(Skin skin in partsList.list_Skins) {
		    if(skin.id == id ) {
		        mathling.body.sprite2D = skin.body;
		        mathling.armR.sprite2D = mathling.armL.sprite2D = skin.arm;
		        mathling.legR.sprite2D = mathling.legL.sprite2D = skin.leg;
		    }
		}
	}
	/// <summary>
	/// Chooses the clothes list by gender: exactly "M" selects list_ClothesM, and anything else,
	/// including null or "F", selects list_ClothesF. The matching entry then sets back, shirt,
	/// pants and front, plus both shoes and both sleeves.
	/// </summary>
	private void SetCharClothes(ZapZapMulti_MathlingParts mathling, string id, string genderStr) {
	  List<Clothes> listClothes = new List<Clothes>();
	  
	  if (genderStr == "M") listClothes = partsList.list_ClothesM;
	  else listClothes = partsList.list_ClothesF;

	  foreach(Clothes clothes in listClothes) {  
		    if(clothes.id == id ) {
		        mathling.back.sprite2D = clothes.back;
		        mathling.shirt.sprite2D = clothes.shirt;
		        mathling.pants.sprite2D = clothes.pants;
		        mathling.front.sprite2D = clothes.front;
		        mathling.shoesR.sprite2D = mathling.shoesL.sprite2D = clothes.shoe;
		        mathling.sleeveR.sprite2D = mathling.sleeveL.sprite2D = clothes.sleeve;
		    }
	  }
	}
	/// <summary>
	/// Dispatches each id by substring test in the order hat, eye, skin, clothes; Contains matches
	/// anywhere, so "S_H_1" would go to hats. The log line reads indexes 0 to 3, so the array needs
	/// at least four entries, and ids matching no prefix are only logged.
	/// </summary>
	public void SetCharSprites(ZapZapMulti_MathlingParts mathling, string[] currClothesArr, string genderStr) {
	  Debug.Log("Changing mathling clothes: {" + currClothesArr[0] + ", " + currClothesArr[1] + ", " + currClothesArr[2] + ", " + currClothesArr[3] + "}" );
	  foreach(string currClothes in currClothesArr) {
	    if(currClothes.Contains("H_")) SetCharHat(mathling, currClothes);
	    else if(currClothes.Contains("E_")) SetCharEye(mathling,currClothes);
	    else if(currClothes.Contains("S_")) SetCharSkin(mathling,currClothes);
	    else if(currClothes.Contains("C_")) SetCharClothes(mathling,currClothes, genderStr);
	    else Debug.Log("Unknown Part ID: " + currClothes);
	  }
	}

	/// <summary>
	/// SetUpReadyPanel, the ready buttons, the countdown and EndGameAndShowResult switch these
	/// panels.
	/// </summary>
	[Header("Panels")]
	public GameObject readyPanel;
	public GameObject gamePanel;
	public GameObject resultPanel;
	public GameObject waitOpponentPanel;

	public Com.PelneLia.MyGame.networkmanager network;

	/// <summary>
	/// Set when a flag object cannot be found yet; Update consumes it on the next frame and calls
	/// OnClickReadyMultiplayerButton again, so the lookup retries once per frame until both flags
	/// exist.
	/// </summary>
	private bool setupagain;

	[Header("Game objects")]
	public UI2DSprite readyTimerSpriteClass;
	public UILabel readyTimerLabelClass;
	public UILabel question1LineLabelClass;

	public float readyTimer = 3f;

	/// <summary>
	/// Question text written by GenerateQuestionBasedGrade and put on screen by SetUpGame.
	/// </summary>
	private string generatedQuestion;
	private int questionType;
	/// <summary>
	/// Permutation of option slots from RandomizeOptionArrangement: option i is drawn at
	/// optionPositionArray[randomArrangementArray[i]], and OnClickOption uses the same mapped index
	/// to choose antenna points.
	/// </summary>
	private int[] randomArrangementArray;

	/// <summary>
	/// Grade from 1 to 6, derived from the profile in SetUpReadyPanel; it selects both the
	/// generator case and the answer check.
	/// </summary>
	public int currentGrade;
	public int value1;
	public int value2;
	/// <summary>
	/// Correct result of the current question; with grades 1 to 6, option 0 always carries it,
	/// while the other options are random nearby values that may repeat it.
	/// </summary>
	public int answerValue;

	/// <summary>
	/// Text of the clicked option, parsed with int.Parse when checking; selectedOptionIndex tells
	/// the feedback coroutine which option to animate.
	/// </summary>
	private string userAnswer1Line;
	private int selectedOptionIndex;
	/// <summary>
	/// Cleared by ResetObjectsBeforeQuestion and set by the answer check; RunFeedbackCoroutine
	/// branches on it.
	/// </summary>
	public bool isCorrect;

	// Score
	public List<GameObject> optionObjectList = new List<GameObject>();
	/// <summary>
	/// Start replaces this array with one sized to optionObjectList.Count but fills it in a loop
	/// over optionPositionArray's nine slots, so the inspector list must hold at least nine
	/// options.
	/// </summary>
	OptionScript_Multiplayer[] optionScriptArray = new OptionScript_Multiplayer[9];
	/// <summary>
	/// Home positions of the option objects captured in Start; the shuffled indexes from
	/// RandomizeOptionArrangement, which run up to Count - 1, index into these nine slots.
	/// </summary>
	Vector3[] optionPositionArray = new Vector3[9];

	/// <summary>
	/// While true, Update subtracts each frame's time from timerScore; it is turned on after GO and
	/// off when the game ends.
	/// </summary>
	bool isCalculateTimer;
	/// <summary>
	/// Run of consecutive correct answers: each correct answer scores 10 times the run, so three in
	/// a row give 10, 20 and 30, and a wrong answer resets it to 0.
	/// </summary>
	int currentCombo;
	/// <summary>
	/// Copied into timerScore by SetUpReadyPanel; timerScore counts down from 300 seconds without a
	/// floor and is passed to ForceEndGame as the remaining time.
	/// </summary>
	float timerPerGame = 300f;
	float timerScore;

	public bool isSinglePlayerMode;

	[Header("Flag objects")]
	public GameObject flagparent;
	public GameObject flagPlayerObject;
	public GameObject flag1Object;
	public GameObject flag2Object;
	public GameObject flag3Object;
	/// <summary>
	/// flagPlayerScript is this client's own flag and flag3Script the opponent's; both are assigned
	/// only in OnClickReadyMultiplayerButton.
	/// </summary>
	OptionAndFlagScript flagPlayerScript;
	OptionAndFlagScript flag1Script;
	OptionAndFlagScript flag2Script;
	OptionAndFlagScript flag3Script;
	OptionAndFlagScript[] flaglist;
	/// <summary>
	/// Guards the one-time flag lookup; Start sets it false and the first successful setup sets it
	/// true.
	/// </summary>
	bool firstsetup;
	public GameObject startflag;
	/// <summary>
	/// Start divides this by totalQuestionAmount using integer division, so 805 / 10 gives 80, and
	/// the result is passed to InitalizeFlags.
	/// </summary>
	public int flagBarWidth;
	float widthPerJump;
	/// <summary>
	/// Start forces this to 10 whatever the inspector holds; the game ends when
	/// currentUserCorrectCount reaches it, so wrong answers add more questions without counting
	/// toward the total.
	/// </summary>
	public int totalQuestionAmount;
	public int currentUserCorrectCount;
	bool postdone;

	// Tween
	public TweenScale circletweenscale;

	// Result
	[Header("Feedback objects")]

	public UILabel resultPlayerNameLabel;
	public UILabel resultOpponentNameLabel;
	public UILabel resultPlayerStatusLabel;
	public UILabel resultOpponentStatusLabel;
	public UILabel resultPlayerScoreLabel;
	public UILabel resultOpponentScoreLabel;
	public UILabel resultPlayerCoinLabel;
	public UILabel resultOpponentCoinLabel;

	/// <summary>
	/// Start caches these two local positions as the launch points of the left and right electric
	/// balls.
	/// </summary>
	public GameObject questionLeftTeslaPoint;
	public GameObject questionRightTeslaPoint;
	public GameObject eletricBallPrefab;
	public GameObject eletricBallParent;

	Vector3 leftTeslaPosition;
	Vector3 rightTeslaPosition;

	/// <summary>
	/// Antenna targets for the charging animation, set on each click from the antenna point lists
	/// or by RegisterAntennaTargetPosition.
	/// </summary>
	private Vector3 leftTargetAntennaPosition;
	private Vector3 rightTargetAntennaPosition;

	/// <summary>
	/// Ten pooled balls per side, created in Start and reused for every question.
	/// </summary>
	List<GameObject> leftElectricBallObjectList = new List<GameObject>();
	List<GameObject> rightElectricBallObjectList = new List<GameObject>();

	/// <summary>
	/// Indexed by the shuffled slot of the clicked option, so each list needs an entry for every
	/// option slot.
	/// </summary>
	public List<GameObject> leftAntennaPointList = new List<GameObject>();
	public List<GameObject> rightAntennaPointList = new List<GameObject>();

	// Sfx
	[Header("Sfx")]

	public AudioSource sfxAudioSource;
	public AudioClip readyCountdownAudio;

	public AudioClip yayAudio;
	public AudioClip booAudio;
	public AudioClip explosionAudio;
	public AudioClip farmerAngryAudio;
	public AudioClip optionInAudio;
	public AudioClip hittingAudio;

	public AudioClip victoryAudio;
	public AudioClip defeatedAudio;
    /// <summary>
    /// Candidate names for a bot opponent; the integer Random.Range(0, Length) excludes its upper
    /// bound, so any entry can be picked and none past the end.
    /// </summary>
    private string[] randomnames = {
"player001"
,"player002"
,"player003"
,"player004"
,"player005"
,"player006"
,"player007"
,"player008"
,"player009"
,"player010"
,"player011"
,"player012"
,"player013"
,"player014"
,"player015"
,"player016"
,"player017"
,"player018"
,"player019"
,"player020"
,"player021"
,"player022"
,"player023"
,"player024"
,"player025"
,"player026"
,"player027"
,"player028"
,"player029"
,"player030"
,"player031"
,"player032"
,"player033"
,"player009"
,"player035"
,"player036"
,"player037"
,"player038"
,"player039"
,"player013"
,"player041"
,"player042"
,"player043"
,"player044"
,"player045"
,"player046"
,"player047"
,"player048"
,"player049"
,"player050"
,"player051"
,"player052"
,"player053"
,"player054"
,"player055"
,"player056"
,"player057"
,"player058"
,"player059"
,"player060"
,"player061"
,"player062"
,"player063"
,"player064"
,"player065"
,"player066"
,"player067"
,"player068"
,"player069"
,"player070"
,"player071"
,"player072"
,"player073"
,"player074"
,"player075"
,"player076"
,"player077"
,"player078"
,"player079"
,"player080"
,"player081"
,"player082"
,"player083"
,"player084"
,"player085"
,"player086"
,"player087"
,"player088"
,"player089"
,"player090"
,"player091"
,"player092"
,"player093"
,"player094"
,"player095"
,"player096"
,"player097"
,"player098"
,"player099"
,"player100"
,"player101"
,"player102"
,"player103"
,"player104"
,"player105"
,"player106"
,"player107"
,"player108"
,"player109"
,"player110"
,"player111"
,"player112"
,"player113"
,"player114"
,"player115"
,"player116"
,"player117"
,"player118"
,"player119"
,"player120"
,"player121"
,"player122"
,"player123"
,"player124"
,"player125"
,"player126"
,"player127"
,"player128"
,"player129"
,"player130"
,"player131"
,"player132"
,"player133"
,"player134"
,"player135"
,"player136"
,"player137"
,"player138"
,"player139"
,"player140"
,"player141"
,"player142"
,"player143"
,"player144"
,"player145"
,"player146"
,"player147"
,"player148"
,"player149"
,"player150"
,"player151"
,"player152"
,"player153"
,"player154"
,"player155"
,"player156"
,"player157"
,"player158"
,"player159"
,"player160"
,"player161"
,"player162"
,"player163"
,"player164"
,"player165"
,"player166"
,"player167"
,"player168"
,"player169"
,"player170"
,"player171"
,"player172"
,"player173"
,"player174"
,"player175"
,"player176"
,"player177"
,"player178"
,"player179"
,"player180"
,"player181"
,"player182"
,"player183"
,"player184"
,"player185"
,"player186"
,"player187"
,"player188"
,"player189"
,"player190"
,"player191"
,"player192"
,"player193"
,"player194"
,"player195"
,"player196"
,"player197"
,"player198"
,"player199"
,"player200"
,"player201"
,"player202"
,"player203"
,"player204"
,"player205"
,"player206"
,"player207"
,"player208"
,"player209"
,"player210"
,"player211"
,"player212"
,"player213"
,"player214"
,"player215"
,"player216"
,"player217"
,"player218"
,"player219"
,"player220"
,"player221"
,"player222"
,"player223"
,"player224"
,"player225"
,"player226"
,"player227"
,"player228"
,"player229"
,"player230"
};
// Use this for initialization
void Start()
    {

        // Plays the intro tween; the master client then closes the room so that no further players
        // join the match in progress.
        circletweenscale.PlayForward();
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.IsOpen = false;
        }

        // Fetches the player status with the logged-in game code headers; the reply reaches t
        // asynchronously, so the local outfit may be applied after the rest of Start has run.
        string url = GameSetting.DOMAIN_NAME + "multi-player-game/player/" + "1";
        Dictionary<string, string> _headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
        WWWProcessorManager.CallAPI(url, _headers, t, null, 60f);

        // Initial settings
        readyTimerSpriteClass.fillAmount = 1;
        readyTimerLabelClass.text = string.Empty;
        readyTimerSpriteClass.gameObject.transform.localScale = Vector3.one;

        // Resizes the script array to the list, while the loop below stays bounded by the nine
        // position slots.
        optionScriptArray = new OptionScript_Multiplayer[optionObjectList.Count];
        for (int i = 0; i < optionPositionArray.Length; i++)
        {
            optionPositionArray[i] = optionObjectList[i].transform.localPosition;
            optionScriptArray[i] = optionObjectList[i].GetComponent<OptionScript_Multiplayer>();
            // Each option learns its own slot i, the same index that later arrives in
            // OnClickOption as in_optionIndex.
            optionScriptArray[i].optionIndex = i;
        }

        leftTeslaPosition = questionLeftTeslaPoint.transform.localPosition;
        rightTeslaPosition = questionRightTeslaPoint.transform.localPosition;
        // Builds ten ball pairs; reparenting through transform.parent keeps the world transform,
        // so the local scale is reset to one afterwards, and depth 50 draws the balls above
        // lower-depth NGUI widgets.
        for (int i = 0; i < 10; i++)
        {
            GameObject eletricBall = Instantiate(eletricBallPrefab);
            eletricBall.transform.parent = eletricBallParent.transform;
            eletricBall.transform.localScale = Vector3.one;
            eletricBall.GetComponent<OptionScript_Multiplayer>().SetInitialPosition(leftTeslaPosition);
            eletricBall.GetComponent<UI2DSprite>().depth = 50;
            leftElectricBallObjectList.Add(eletricBall);

            GameObject eletricBall2 = Instantiate(eletricBallPrefab);
            eletricBall2.transform.parent = eletricBallParent.transform;
            eletricBall2.transform.localScale = Vector3.one;
            eletricBall2.GetComponent<OptionScript_Multiplayer>().SetInitialPosition(rightTeslaPosition);
            eletricBall2.GetComponent<UI2DSprite>().depth = 50;
            rightElectricBallObjectList.Add(eletricBall2);
        }
        Debug.Log("current room player count: " + PhotonNetwork.room.PlayerCount.ToString());
        // Evaluation
        ResetObjectsBeforeQuestion();

        totalQuestionAmount = 10;
        currentUserCorrectCount = 0;

        // For example, a 600-wide bar gives 60 per jump; the result is truncated because both
        // operands are ints.
        widthPerJump = flagBarWidth/totalQuestionAmount;
        firstsetup = false;

        Debug.Log("callsetuppanel");
        // Parses the grade and resets the timer and combo; the match itself starts only after a
        // ready button is pressed.
        SetUpReadyPanel();

	}
	// Update is called once per frame
	void Update()
    {
        // Both scripts exist only after the first multiplayer setup. When both readytostart flags
        // are true, the local flag clears its own flag before calling rundown on every client, so
        // the next frame does not send the RPC again.
        if (flagPlayerScript != null && flag3Script != null)
        {
            if (flagPlayerScript.readytostart == true && flag3Script.readytostart == true)
            {
                Debug.Log("both ready");

                flagPlayerScript.readytostart = false;
                flagPlayerScript.GetComponent<PhotonView>().RPC("rundown", PhotonTargets.All);
            }
        }
        // Retry of the flag lookup requested by OnClickReadyMultiplayerButton when a flag object
        // was missing.
        if (setupagain == true)
        {
            setupagain = false;
            OnClickReadyMultiplayerButton();
        }

        if (isCalculateTimer == true)
        {
            timerScore -= Time.deltaTime;
        }

    }


    /// <summary>
    /// Runs on every client with the finisher's remaining time and username. Both flags total their
    /// score and coins. The client whose own username equals the winner builds and posts the
    /// ranking, shows a win and adds 100 to AccumulatedScore, while any other client shows a loss
    /// and adds 50; PlayerPrefs.GetInt returns 0 for a missing key, so a first game stores 100 or
    /// 50.
    /// </summary>
    [PunRPC]
    void ForceEndGame(float scoretime, string winnerusername) {
        Debug.Log(winnerusername);
        Debug.Log(flagPlayerScript.playerusername);
        flagPlayerScript.CalculateTotalScoreAndCoin(scoretime, winnerusername);
        flag3Script.CalculateTotalScoreAndCoin(scoretime, winnerusername);

        if (flagPlayerScript.playerusername == winnerusername)
        {
            // A fresh list each call, so repeated calls do not append rows twice.
            resultJson.player_ranking = new List<Player_Result>();
            Debug.Log("setusernameandscore");
            playerDetail.username = flagPlayerScript.playerusername;
            playerDetail.score = flagPlayerScript.totalScore;
            opponentDetail.username = flag3Script.playerusername;
            opponentDetail.score = flag3Script.totalScore;

            Debug.Log("checkclient&master");
            // The master client, or a lone player in a bot match, reports as Host and the other
            // side as Guest.
            if (PhotonNetwork.isMasterClient || PhotonNetwork.room.PlayerCount == 1)
            {
                playerDetail.player_type = "Host";
                opponentDetail.player_type = "Guest";
            }
            else
            {
                playerDetail.player_type = "Guest";
                opponentDetail.player_type = "Host";
            }
            Debug.Log(playerDetail.username);
            Debug.Log(opponentDetail.username);
            Debug.Log(playerDetail.score);
            Debug.Log(opponentDetail.score);

            // A bot match posts only the local row; a two-player match posts both rows.
            if (PhotonNetwork.room.PlayerCount == 1)
            {
                resultJson.player_ranking.Add(playerDetail);
            }
            else
            {
                resultJson.player_ranking.Add(playerDetail);
                resultJson.player_ranking.Add(opponentDetail);
            }
            Debug.Log("post");
            // The request continues through its callback while the result panel opens.
            StartCoroutine(POSTResult());
            EndGameAndShowResult(true);
            int newscore = PlayerPrefs.GetInt("AccumulatedScore");
            PlayerPrefs.SetInt("AccumulatedScore", newscore + 100);
        }
        else
        {
            Debug.Log("lost");
            EndGameAndShowResult(false);
            int newscore = PlayerPrefs.GetInt("AccumulatedScore");
            PlayerPrefs.SetInt("AccumulatedScore", newscore + 50);
        }
    }

    /// <summary>
    /// Used when the bot finishes first: it stops this component's coroutines, which halts the
    /// question and feedback loop, marks both flags ended and sends ForceEndGame with the bot's
    /// name, so the local player takes the losing branch.
    /// </summary>
    public void EndGameFromAIBot(string in_botName) {
        StopAllCoroutines();
        flagPlayerScript.isEndGame = true;
        flag3Script.isEndGame = true;
        isCalculateTimer = false;
        GetComponent<PhotonView>().RPC("ForceEndGame", PhotonTargets.All, timerScore, in_botName);
    }

    /// <summary>
    /// Serializes resultJson, for example
    /// {"player_ranking":[{"username":…,"score":120,"player_type":"Host"}]}, and posts it as the
    /// game_result form field. The headers override the method to POST and carry the game code, and
    /// the coroutine ends after one yield while the request continues.
    /// </summary>
    IEnumerator POSTResult()
    {
        serializedData = JsonConvert.SerializeObject(resultJson);
        Debug.Log("serializedData: " + serializedData);

        Dictionary<string, string> postDic = new Dictionary<string, string>();
        postDic.Add("game_result", serializedData);
        Dictionary<string, string> _headers = new Dictionary<string, string>();
        _headers.Add("X-HTTP-Method-Override", "POST");
        _headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(),UserProfileManager.GetCurrentLoggedInGameCode());
        _headers.Add("Content-Type", "application/x-www-form-urlencoded");
        string url = GameSetting.DOMAIN_NAME + "multi-player-game/result";
        WWWProcessorManager.CallAPI(url, postDic, _headers, OnCompletePOSTCallback, LoadingScreen, 60f);

        yield return null;

    }
    /// <summary>
    /// Treats a reply as successful if it contains "success" anywhere; either way it only logs the
    /// reply.
    /// </summary>
    private void OnCompletePOSTCallback(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (jsonString.Contains("success"))
            Debug.Log("post Ok!: " + jsonString);
        else Debug.Log("post Error: " + jsonString);
    }



    /// <summary>
    /// Maps the profile grade: "6+" becomes 6, "K" becomes 1 and anything else goes through
    /// int.Parse, so "3" gives 3 and non-numeric text throws. Parsed grades outside 1 to 6 reach
    /// the default branches of the generator and checker.
    /// </summary>
    void SetUpReadyPanel()
    {
        // Panel Toggle
        Debug.Log("getapi");
        UserMap.JsonResponsePSM jsonResponsePSM = UserProfileManager.GetCurrentLoggedInUserMap();
        Debug.Log("user map json: " + jsonResponsePSM);
        Debug.Log("current grade: " + jsonResponsePSM.data.profile.grade);
        if (jsonResponsePSM.data.profile.grade == "6+")
        {
            currentGrade = 6;
        }
        else if(jsonResponsePSM.data.profile.grade == "K")
        {
            currentGrade = 1;
        }
        else
        {
            currentGrade = int.Parse(jsonResponsePSM.data.profile.grade);
        }
        // Stops the countdown, refills it to 300 seconds and clears the combo for a new match.
        isCalculateTimer = false;
        timerScore = timerPerGame;
        currentCombo = 0;
        Debug.Log("panelactive");
        readyPanel.SetActive(true);
        gamePanel.SetActive(true);
        resultPanel.SetActive(false);
    }

    // Callback

    public void OnClickReadySinglePlayerButton()
    {
        // Starts the countdown directly; RunCountdownCoroutine dereferences flagPlayerScript and
        // flag3Script, which only OnClickReadyMultiplayerButton assigns.
        isSinglePlayerMode = true;
        readyPanel.SetActive(false);
        StartCoroutine(RunCountdownCoroutine());
    }
    public void OnClickReadyMultiplayerButton()
    {

        isSinglePlayerMode = false;

        readyPanel.SetActive(false);

        // Keeps this client from following the master's scene loads while the match runs.
        PhotonNetwork.automaticallySyncScene = false;
        if (firstsetup == false)
        {
            Debug.Log("firstsetup");

            // Finds the flags by object name, "Player1" and "Player2". If either is missing, it
            // sets setupagain and returns with firstsetup still false, so the next frame repeats
            // the search.
            flaglist = FindObjectsOfType<OptionAndFlagScript>();
            foreach (OptionAndFlagScript op in flaglist)
            {
                if (op.name.Contains("Player1"))
                    flagPlayerObject = op.gameObject;
                if (op.name.Contains("Player2"))
                    flag3Object = op.gameObject;
            }
		if(flagPlayerObject == null || flag3Object == null)
		{
			setupagain = true;
			return;
		}
            // On the joining client the flags are swapped, so flagPlayerObject is always this
            // client's own flag; the labels become "2" for the other player and the localized
            // "You" for self.
            if (PhotonNetwork.isNonMasterClientInRoom)
            {

                GameObject temp;
                temp = flag3Object;
                flag3Object = flagPlayerObject;
                flagPlayerObject = temp;
                flag3Object.GetComponentInChildren<UILabel>().text = "2"; flagPlayerObject.GetComponentInChildren<UILabel>().text = GameSetting.GetLocalizedString("You");

            }
            waitOpponentPanel.SetActive(true);
            // Both flags are moved under the bar with unit scale and placed at the same start
            // point, x = -345.
            flagPlayerObject.transform.SetParent(flagparent.transform);
            flag3Object.transform.SetParent(flagparent.transform);
            flagPlayerObject.transform.localScale = new Vector3(1,1,1);
            flag3Object.transform.localScale = new Vector3(1, 1, 1);
            flagPlayerObject.transform.localPosition = new Vector3(-345, 0, 0);
            flag3Object.transform.localPosition = new Vector3(-345, 0, 0);

            flagPlayerScript = flagPlayerObject.GetComponent<OptionAndFlagScript>();
            flag1Script = flag1Object.GetComponent<OptionAndFlagScript>();
            flag2Script = flag2Object.GetComponent<OptionAndFlagScript>();
            flag3Script = flag3Object.GetComponent<OptionAndFlagScript>();

            flagPlayerScript.isEndGame = false;
            flag3Script.isEndGame = false;

            firstsetup = true;

            // Marks the local side ready; Update starts the rundown once flag3Script is ready too.
            flagPlayerScript.readytostart = true;

            // The stored game code doubles as username, and ForceEndGame compares it with the
            // winner's name.
            flagPlayerScript.playerusername = PlayerPrefs.GetString("X-game-code");
            // Alone in the room means a bot match: bot mode is turned on, the bot is marked ready
            // at once, named at random and dressed from the space-separated botsprite preference,
            // which must hold at least four ids.
            if (PhotonNetwork.room.PlayerCount == 1)
            {
                isSinglePlayerMode = true;
                flag3Script.readytostart = true;

                flag3Script.playerusername = randomnames[Random.Range(0, randomnames.Length)];
           
		string[] botsprites = PlayerPrefs.GetString("botsprite").Split(' ');
		Debug.Log(botsprites[0].ToString());
		string[] temparr = new string[4] {botsprites[0].ToString() ,botsprites[1].ToString() ,botsprites[2].ToString() ,botsprites[3].ToString()};
		SetCharSprites(opponentmathling, temparr, gender);
            }
        }
    }

    /// <summary>
    /// Runs the countdown. In bot mode the grade is also passed to the opponent flag. The first
    /// question is generated in parallel and its options are filled 0.1 seconds in, well before GO,
    /// then 3, 2 and 1 tick one second apart while the ring drains over 3 seconds.
    /// </summary>
    public IEnumerator RunCountdownCoroutine()
    {
        Debug.Log("running countdown coroutine: " + isSinglePlayerMode.ToString());
        if (isSinglePlayerMode == true)
        {
            flagPlayerScript.InitalizeFlags(widthPerJump,totalQuestionAmount);
            flag3Script.InitalizeFlags(widthPerJump,totalQuestionAmount,currentGrade.ToString());
        }
        else
        {
            flagPlayerScript.InitalizeFlags(widthPerJump, totalQuestionAmount);
            flag3Script.InitalizeFlags(widthPerJump, totalQuestionAmount);
        }
        waitOpponentPanel.SetActive(false);
        StartCoroutine(RunGenerateQuestionCoroutine());

        readyTimerSpriteClass.gameObject.SetActive(true);

        sfxAudioSource.PlayOneShot(readyCountdownAudio);
        readyTimerLabelClass.text = "3";
        TweenFill.Begin(readyTimerSpriteClass.gameObject, 3f, 0f);
        yield return new WaitForSeconds(1f);

        sfxAudioSource.PlayOneShot(readyCountdownAudio);
        readyTimerLabelClass.text = "2";
        readyTimerLabelClass.GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(1f);

        sfxAudioSource.PlayOneShot(readyCountdownAudio);
        readyTimerLabelClass.text = "1";
        readyTimerLabelClass.GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(1f);

        sfxAudioSource.PlayOneShot(hittingAudio);
        readyTimerLabelClass.text = GameSetting.GetLocalizedString("GO!!");
        readyTimerLabelClass.GetComponent<TweenScale>().PlayForward();

        // Reveals the question and moves the prepared options on screen at GO.
        SetUpGame();

        yield return new WaitForSeconds(0.3f);
        // 0.3 seconds after GO the ring shrinks away, the opponent flag starts calculating jumps
        // and the score timer starts running.
        TweenScale.Begin(readyTimerSpriteClass.gameObject, 0.1f, Vector3.zero);
        if (isSinglePlayerMode == true)
        {
            flag3Script.OnOffIsCalculatingJump(true);
        }
        else
        {
            flag3Script.OnOffIsCalculatingJump(true);
        }
        isCalculateTimer = true;
    }

    /// <summary>
    /// Records the choice, aims the balls at the antenna points of the slot where that option is
    /// drawn, and disables every option collider so a second click cannot land during feedback. For
    /// example, if option 4 is clicked and randomArrangementArray[4] is 7, both sides aim at
    /// antenna point 7.
    /// </summary>
    public void OnClickOption(string in_optionValue, int in_optionIndex)
    {
        sfxAudioSource.PlayOneShot(hittingAudio);
        userAnswer1Line = in_optionValue;
        selectedOptionIndex = in_optionIndex;

        leftTargetAntennaPosition = leftAntennaPointList[randomArrangementArray[in_optionIndex]].transform.localPosition;
        rightTargetAntennaPosition = rightAntennaPointList[randomArrangementArray[in_optionIndex]].transform.localPosition;

        foreach (OptionScript_Multiplayer opsm in optionScriptArray)
        {
            opsm.OnOffCollider(false);
        }

        CheckAnswerBasedGrade(currentGrade);
    }

    /// <summary>
    /// Overrides the antenna targets; the charging animation reads them as each ball pair launches.
    /// </summary>
    public void RegisterAntennaTargetPosition(Vector3 in_left, Vector3 in_right)
    {
        leftTargetAntennaPosition = in_left;
        rightTargetAntennaPosition = in_right;
    }

    /// <summary>
    /// Fills both columns from the flag scripts, sets WON or LOST and its sound, then scales the
    /// result panel from zero to full size over 0.3 seconds with ease-in.
    /// </summary>
    public void EndGameAndShowResult(bool in_isWin)
    {
        resultPlayerNameLabel.text = flagPlayerScript.playerusername;
        resultOpponentNameLabel.text = flag3Script.playerusername;
        resultPlayerScoreLabel.text = flagPlayerScript.totalScore.ToString();
        resultPlayerCoinLabel.text = flagPlayerScript.totalCoin.ToString();
        resultOpponentScoreLabel.text = flag3Script.totalScore.ToString();
        resultOpponentCoinLabel.text = flag3Script.totalCoin.ToString();

        if (in_isWin)
        {
            resultPlayerStatusLabel.text = GameSetting.GetLocalizedString("WON");
            resultOpponentStatusLabel.text = GameSetting.GetLocalizedString("LOST");
            sfxAudioSource.PlayOneShot(victoryAudio);
        }
        else
        {
            resultPlayerStatusLabel.text = GameSetting.GetLocalizedString("LOST");
            resultOpponentStatusLabel.text = GameSetting.GetLocalizedString("WON");
            sfxAudioSource.PlayOneShot(defeatedAudio);
        }
        resultPanel.transform.localScale = Vector3.zero;
        resultPanel.SetActive(true);
        TweenScale tw = TweenScale.Begin(resultPanel, 0.3f, Vector3.one);
        tw.method = UITweener.Method.EaseIn;
    }

	/// <summary>
	/// Reverses the intro tween and stores PlayedMulti as 2. If this client is master and
	/// countOfPlayersInRooms is above 1, it hands master to the next player before disconnecting;
	/// the scene change waits for OnDisconnectedFromPhoton.
	/// </summary>
	public void OnClickBackLobbyButton() {
		circletweenscale.PlayReverse();
		PlayerPrefs.SetInt("PlayedMulti", 2);
		if(PhotonNetwork.isMasterClient == true && PhotonNetwork.countOfPlayersInRooms > 1)
		{
			PhotonNetwork.SetMasterClient(PhotonNetwork.masterClient.GetNext());
		}
		PhotonNetwork.Disconnect();	
		Debug.Log("loadmain");
	}

	/// <summary>
	/// Loads the main menu whenever the Photon connection ends, whatever the cause.
	/// </summary>
	public override void OnDisconnectedFromPhoton()
	{
		Debug.Log("dc");
		SceneManager.LoadScene("ZapZapMulti_MainMenu");
	}
	void SetUpQuestionLabels(string in_questionString)
    {
        question1LineLabelClass.gameObject.SetActive(true);
        question1LineLabelClass.text = in_questionString;
    }

    /// <summary>
    /// Prepares a question: a new slot permutation, an empty question label, isCorrect false, all
    /// options scaled to zero and both ball pools sent back to their launch points.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        RandomizeOptionArrangement();

        question1LineLabelClass.text = string.Empty;
        isCorrect = false;
        foreach(GameObject op in optionObjectList)
        {
            op.transform.localScale = Vector3.zero;
        }
        StartCoroutine(RunEletricBallChargingAnimation(false));
    }

    /// <summary>
    /// Rejection sampling. Every slot starts at -1, which no draw between 0 and n-1 can match, and
    /// each draw is kept only if it is not present yet. With n = 3, draws 2, 2, 0, 1 give [2, 0,
    /// 1]. About n·Hn draws are needed on average, roughly 25 for nine options.
    /// </summary>
    void RandomizeOptionArrangement()
    {
        randomArrangementArray = new int[optionObjectList.Count];
        for(int i = 0; i < randomArrangementArray.Length; i++)
        {
            randomArrangementArray[i] = -1;
        }

        int _index = 0;
        bool isDuplicate = false;
        do
        {
            isDuplicate = false;
            int random = Random.Range(0, randomArrangementArray.Length);
            for (int j = 0; j < randomArrangementArray.Length; j++)
            {
                if (random == randomArrangementArray[j])
                {
                    isDuplicate = true;
                    break;
                }
            }
            if (!isDuplicate)
            {
                randomArrangementArray[_index] = random;
                _index++;
            }

        } while (_index < randomArrangementArray.Length);
    }

    /// <summary>
    /// Shows the generated question and sends every option on screen with one sound.
    /// </summary>
    void SetUpGame()
    {
        question1LineLabelClass.text = generatedQuestion;
        for(int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].PutOptionInScreen();
        }
        sfxAudioSource.PlayOneShot(optionInAudio);
    }

    /// <summary>
    /// Fills answerValue and all option labels for one grade. Integer Random.Range excludes its
    /// maximum. Distractors come from Mathf.Abs(Random.Range(a - 10, a + 10)), so for a = 3 the
    /// draw is -7 to 12, and negatives fold back to positive values.
    /// </summary>
    void GenerateQuestionBasedGrade(int in_grade)
    {
        generatedQuestion = string.Empty;
        questionType = -1;
        value1 = 0;
        value2 = 0;
        answerValue = 0;
        bool isValueFine = false;

        switch (in_grade)
        {
            // value1 is 10 to 14 and value2 is 1 to value1 - 1, and sums above 20 are redrawn: 12
            // + 7 = 19 is kept, while 14 + 9 = 23 is drawn again.
            case 1:
                do
                {
                    value1 = Random.Range(10, 15);
                    value2 = Random.Range(1, value1);
                    answerValue = value1 + value2;
                    if (answerValue <= 20)
                    {
                        isValueFine = true;
                    }

                } while (isValueFine == false);


                generatedQuestion = value1.ToString() + "+" + value2.ToString() + "=?";
                questionType = 1;
                optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                for (int i = 1; i < optionScriptArray.Length; i++)
                {
                    int randomOption = Mathf.Abs(Random.Range(answerValue - 10, answerValue + 10));
                    optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                }

                Debug.Log("generate add grade 1: " + value1.ToString() + "+" + value2.ToString() + "=?, answer: " + answerValue.ToString());
                break;


            // value1 is 21 to 59 and value2 is 1 to 39, so the largest sum is 98 and the 100 check
            // passes on the first draw.
            case 2:
                do
                {
                    value1 = Random.Range(21, 60);
                    value2 = Random.Range(1, 40);
                    answerValue = value1 + value2;
                    if (answerValue <= 100)
                    {
                        isValueFine = true;
                    }

                } while (isValueFine == false);

                generatedQuestion = value1.ToString() + "+" + value2.ToString() + "=?";
                questionType = 2;
                optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                for (int i = 1; i < optionScriptArray.Length; i++)
                {
                    int randomOption = Mathf.Abs(Random.Range(answerValue - 10, answerValue + 10));
                    optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                }

                Debug.Log("generate add grade 2: " + value1.ToString() + "+" + value2.ToString() + "=?, answer: " + answerValue.ToString());
                break;

            // Products above 100 are redrawn: 7 × 15 = 105 is drawn again, while 7 × 14 = 98 is
            // kept.
            case 3:
                do
                {
                    value1 = Random.Range(2, 25);
                    value2 = Random.Range(1, 20);
                    answerValue = value1 * value2;
                    if (answerValue <= 100)
                    {
                        isValueFine = true;
                    }

                } while (isValueFine == false);

                generatedQuestion = value1.ToString() + "X" + value2.ToString() + "=?";
                questionType = 3;
                optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                for (int i = 1; i < optionScriptArray.Length; i++)
                {
                    int randomOption = Mathf.Abs(Random.Range(answerValue - 10, answerValue + 10));
                    optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                }

                Debug.Log("generate multiply grade 3: " + value1.ToString() + "X" + value2.ToString() + "=?, answer: " + answerValue.ToString());
                break;

            // Keeps only divisors that leave no remainder, so the answer is an exact quotient, for
            // example 84 ÷ 12 = 7; a divisor of 1 always passes, which makes the answer equal
            // value1.
            case 4:
                do
                {
                    value1 = Random.Range(2, 101);
                    value2 = Random.Range(1, 20);
                    float remainder = value1 % value2;
                    answerValue = value1 / value2;
                    if (remainder == 0)
                    {
                        isValueFine = true;
                    }

                } while (isValueFine == false);

                generatedQuestion = value1.ToString() + "÷" + value2.ToString() + "=?";
                questionType = 3;
                optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                for (int i = 1; i < optionScriptArray.Length; i++)
                {
                    int randomOption = Mathf.Abs(Random.Range(answerValue - 10, answerValue + 10));
                    optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                }

                Debug.Log("generate division grade 4: " + value1.ToString() + "÷" + value2.ToString() + "=?, answer: " + answerValue.ToString());
                break;

            case 5:
                // Picks one of six unit conversions, since Random.Range(0, 6) yields 0 to 5.
                int convertionRandom = Random.Range(0, 6);
                if(convertionRandom == 0)
                {
                    value1 = Random.Range(1, 51);
                    answerValue = value1 * 10;
                
                    generatedQuestion = value1.ToString() + "cm = ?mm";
                    questionType = 50;
                    optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                    for (int i = 1; i < optionScriptArray.Length; i++)
                    {
                        // When converting to a smaller unit, distractors are built from value1 and
                        // then scaled, so they stay multiples of 10 like the answer: for 7 cm the
                        // choices lie in 0 to 160 mm.
                        int randomOption = Mathf.Abs(Random.Range(value1 - 10, value1 + 10))*10;
                        optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                    }

                    Debug.Log("generate convertion grade 5: " + value1.ToString() + "cm = ?mm, answer: " + answerValue.ToString());
                }
                else if(convertionRandom == 1)
                {
                    // Drawing the answer first and multiplying it up keeps the question exact: an
                    // answer of 4 gives "40mm = ?cm".
                    answerValue = Random.Range(1, 51);
                    value1 = answerValue * 10;

                    generatedQuestion = value1.ToString() + "mm = ?cm";
                    questionType = 51;
                    optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                    for (int i = 1; i < optionScriptArray.Length; i++)
                    {
                        int randomOption = Mathf.Abs(Random.Range(answerValue - 10, answerValue + 10));
                        optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                    }

                    Debug.Log("generate convertion grade 5: " + value1.ToString() + "mm = ?cm, answer: " + answerValue.ToString());

                }


                else if (convertionRandom == 2)
                {
                    answerValue = Random.Range(1, 31);
                    value1 = answerValue * 100;

                    generatedQuestion = value1.ToString() + "cm = ?m";
                    questionType = 52;
                    optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                    for (int i = 1; i < optionScriptArray.Length; i++)
                    {
                        int randomOption = Mathf.Abs(Random.Range(answerValue - 10, answerValue + 10));
                        optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                    }

                    Debug.Log("generate convertion grade 5: " + value1.ToString() + "cm = ?m, answer: " + answerValue.ToString());
                }
                else if (convertionRandom == 3)
                {
                    value1 = Random.Range(1, 31);
                    answerValue = value1 * 100;

                    generatedQuestion = value1.ToString() + "m = ?cm";
                    questionType = 53;
                    optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                    for (int i = 1; i < optionScriptArray.Length; i++)
                    {
                        int randomOption = Mathf.Abs(Random.Range(value1 - 10, value1 + 10))*100;
                        optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                    }

                    Debug.Log("generate convertion grade 5: " + value1.ToString() + "m = ?cm, answer: " + answerValue.ToString());
                }


                else if (convertionRandom == 4)
                {
                    answerValue = Random.Range(1, 11);
                    value1 = answerValue * 1000;

                    generatedQuestion = value1.ToString() + "m = ?km";
                    questionType = 52;
                    optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                    for (int i = 1; i < optionScriptArray.Length; i++)
                    {
                        int randomOption = Mathf.Abs(Random.Range(answerValue - 10, answerValue + 10));
                        optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                    }

                    Debug.Log("generate convertion grade 5: " + value1.ToString() + "m = ?km, answer: " + answerValue.ToString());

                }
                else if (convertionRandom == 5)
                {
                    value1 = Random.Range(1, 11);
                    answerValue = value1 * 1000;

                    generatedQuestion = value1.ToString() + "km = ?m";
                    questionType = 55;
                    optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                    for (int i = 1; i < optionScriptArray.Length; i++)
                    {
                        int randomOption = Mathf.Abs(Random.Range(value1 - 10, value1 + 10))*1000;
                        optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                    }

                    Debug.Log("generate convertion grade 5: " + value1.ToString() + "km = ?m, answer: " + answerValue.ToString());
                }
                break;

            // value2 from Random.Range(1, 3) is 1 or 2, so only first powers and squares appear;
            // the largest is 9² = 81, which passes the 1000 check at once, and 7² is returned from
            // Mathf.Pow as 49.0 and cast to 49.
            case 6:
                do
                {
                    value1 = Random.Range(2, 10);
                    value2 = Random.Range(1, 3);
                    answerValue = (int)Mathf.Pow(value1, value2);
                    if (answerValue <= 1000)
                    {
                        isValueFine = true;
                    }

                } while (isValueFine == false);

                generatedQuestion = value1.ToString() + "^" + value2.ToString() + "=?";
                questionType = 6;
                optionScriptArray[0].SetUpOption(answerValue.ToString(), optionPositionArray[randomArrangementArray[0]]);
                for (int i = 1; i < optionScriptArray.Length; i++)
                {
                    int randomOption = Mathf.Abs(Random.Range(answerValue - 10, answerValue + 10));
                    optionScriptArray[i].SetUpOption(randomOption.ToString(), optionPositionArray[randomArrangementArray[i]]);
                }

                Debug.Log("generate exponentiation grade 6: " + value1.ToString() + "^" + value2.ToString() + "=?, answer: " + answerValue.ToString());
                break;

            // A grade outside 1 to 6 leaves the question empty and the options unchanged from the
            // previous round.
            default:
                Debug.Log("error generate question based grade");
                break;
        }
    }

    /// <summary>
    /// Judges by questionType rather than by grade. Type 1 needs the exact answer, type 2 an answer
    /// below value1 (for value1 30, 25 passes), type 3 one above it, and type 4 one equal to it.
    /// Types 5 and 6 test odd and even, type 7 accepts only the listed values, and any other type
    /// leaves isCorrect unchanged. int.Parse throws on non-integer text.
    /// </summary>
    void CheckAnswer()
    {
        int _userAnswer1 = int.Parse(userAnswer1Line);
        switch (questionType)
        {
            case 0:
            case 1:
                if (_userAnswer1 == answerValue)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
                break;

            case 2:
                if (_userAnswer1 - value1 < 0)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
                break;

            case 3:
                if (_userAnswer1 - value1 > 0)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
                break;

            case 4:
                if (_userAnswer1 - value1 == 0)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
                break;

            case 5:
                // value1 as X, see with is odd
                if (_userAnswer1 % 2 != 0)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
                break;

            case 6:
                // value1 as X, see with is even
                if (_userAnswer1 % 2 == 0)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
                break;

            case 7:
                // value1 as X, see with is prime
                if (_userAnswer1 == 1 || _userAnswer1 == 3 || _userAnswer1 == 5 || _userAnswer1 == 7 || _userAnswer1 == 11 || _userAnswer1 == 13 || _userAnswer1 == 17 || _userAnswer1 == 19)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
                break;

            default:
                Debug.Log("error checking question");
                break;
        }

        StartCoroutine(RunFeedbackCoroutine());
    }

    /// <summary>
    /// For grades 1 to 6 the check is integer equality with answerValue, so any option showing the
    /// same number counts as correct, including a distractor that happens to equal it. Feedback
    /// starts even for an unknown grade, with isCorrect still false from the reset.
    /// </summary>
    void CheckAnswerBasedGrade(int in_grade)
    {
        switch (in_grade)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                int _userAnswer1 = int.Parse(userAnswer1Line);
                if (_userAnswer1 == answerValue)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
                Debug.Log("checking answer for " + in_grade.ToString() + " : " + answerValue.ToString() + ", user answer: " + _userAnswer1.ToString());
                break;

            default:
                Debug.Log("error checking question based grade");
                break;
        }

        StartCoroutine(RunFeedbackCoroutine());
    }

    /// <summary>
    /// Options are filled 0.1 seconds after being hidden and the balls reset; callers that show
    /// them wait longer than that first.
    /// </summary>
    IEnumerator RunGenerateQuestionCoroutine()
    {
        ResetObjectsBeforeQuestion();
        yield return new WaitForSeconds(0.1f);
        GenerateQuestionBasedGrade(currentGrade);
    }

    /// <summary>
    /// Feedback timeline: the question clears and the balls charge, then after 1.5 seconds a
    /// correct answer raises the combo, adds 10 × combo, plays the option animation, counts the
    /// answer and jumps the flag. A wrong answer resets the combo, plays explosion then boo, and
    /// highlights the correct option.
    /// </summary>
    IEnumerator RunFeedbackCoroutine()
    {
        question1LineLabelClass.text = string.Empty;
        StartCoroutine(RunEletricBallChargingAnimation(true));
        yield return new WaitForSeconds(1.5f);

        if (isCorrect)
        {
            currentCombo++;
            flagPlayerScript.AddScore(10 * currentCombo);
            Debug.Log("question score: " + flagPlayerScript.totalScore.ToString() + ", current combo: " + currentCombo.ToString());
            optionScriptArray[selectedOptionIndex].FeedbackOption(isCorrect);
            yield return new WaitForSeconds(0.5f);
            currentUserCorrectCount++;
            sfxAudioSource.PlayOneShot(yayAudio);
            flagPlayerScript.StartPlayerFlagJump();
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            currentCombo = 0;
            optionScriptArray[selectedOptionIndex].FeedbackOption(isCorrect);
            yield return new WaitForSeconds(0.1f);
            sfxAudioSource.PlayOneShot(explosionAudio);
            yield return new WaitForSeconds(1f);
            sfxAudioSource.PlayOneShot(booAudio);

            // Option 0 always carries answerValue for grades 1 to 6, so highlighting it reveals
            // the right answer.
            optionScriptArray[0].OnOffAnswerTColor(true);

            yield return new WaitForSeconds(2.0f);
        }

        // All options leave the screen and the highlight is cleared before the next question or
        // the end check.
        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].PutOptionOutScreen();
        }
        sfxAudioSource.PlayOneShot(optionInAudio);
        optionScriptArray[0].OnOffAnswerTColor(false);

        yield return new WaitForSeconds(1f);
        // With fewer correct answers than the total, the next question is generated and shown 0.5
        // seconds later; on the tenth correct answer the game ends instead.
        if(currentUserCorrectCount < totalQuestionAmount)
        {
            StartCoroutine(RunGenerateQuestionCoroutine());
            yield return new WaitForSeconds(0.5f);
            SetUpGame();
        }
        else
        {
            Debug.Log("end game");
            // In multiplayer the end is declared only if neither flag has ended yet, meaning the
            // opponent has not finished first; the local finisher then names itself winner with
            // its remaining time. The bot branch sends the same RPC unconditionally.
            if (isSinglePlayerMode == false && !(flagPlayerScript.isEndGame || flag3Script.isEndGame)) {
                flagPlayerScript.isEndGame = true; 
                flag3Script.isEndGame = true;
                isCalculateTimer = false;
                GetComponent<PhotonView>().RPC("ForceEndGame", PhotonTargets.All, timerScore, flagPlayerScript.playerusername);
                yield return new WaitForSeconds(0.5f);
            } else if (isSinglePlayerMode == true) {
                flagPlayerScript.isEndGame = true;
                flag3Script.isEndGame = true;
                isCalculateTimer = false;
                GetComponent<PhotonView>().RPC("ForceEndGame", PhotonTargets.All, timerScore, flagPlayerScript.playerusername);
            }
        }

    }

    /// <summary>
    /// When charging, it launches the ten ball pairs toward the antenna targets one pair every 0.05
    /// seconds, about 0.5 seconds in all; when resetting, it returns every ball at once. The final
    /// 0.7-second wait has no step after it.
    /// </summary>
    IEnumerator RunEletricBallChargingAnimation(bool in_isCharging)
    {
        if (in_isCharging)
        {
            for(int i = 0; i < leftElectricBallObjectList.Count; i++)
            {
                leftElectricBallObjectList[i].GetComponent<OptionScript_Multiplayer>().SetTargetPositionAndMoveToIt(leftTargetAntennaPosition);
                rightElectricBallObjectList[i].GetComponent<OptionScript_Multiplayer>().SetTargetPositionAndMoveToIt(rightTargetAntennaPosition);
                yield return new WaitForSeconds(0.05f);
            }
        }
        else
        {
            for (int i = 0; i < leftElectricBallObjectList.Count; i++)
            {
                leftElectricBallObjectList[i].GetComponent<OptionScript_Multiplayer>().ResetElectricBall();
                rightElectricBallObjectList[i].GetComponent<OptionScript_Multiplayer>().ResetElectricBall();
            }
        }
        yield return new WaitForSeconds(0.7f);
    }


}
