/*
 * Shows a daily login chest panel and grants the pending reward stored in PlayerPrefs. The static
 * OpenDailyLogin reads a day index and a reward amount from keys built from the stored
 * "X-game-code" string. It lays out the chests and ticks for earlier days, then either adds energy
 * or shows a coin amount, and zeroes the reward key so the reward is granted once. Static fields
 * carry that state to the instance through _this. After that, openchest is tapped twice: the first
 * tap runs the opening animation and the second closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;

public class DailyLoginRewardSystem : MonoBehaviour
{
    public List<Animator> chestanim = new List<Animator>();
    public List<Animator> energyandcoinanim = new List<Animator>();

    public List<GameObject> chesttop = new List<GameObject>();
    public List<GameObject> chestbody = new List<GameObject>();

    public List<TweenScale> tick = new List<TweenScale>();

    public List<GameObject> particle = new List<GameObject>();

    public GameObject todaycoin;
    public GameObject todayenergybooster;

    public UILabel todaycoinlabel;

    public UILabel daylabel;
    public UILabel daystoreachlabel;
    public UILabel fakecoinlabel;

    public TweenScale selftweenscale;

    public Transform popUp;

    public GameObject dupenergy;
    public GameObject dupcoin;

    public GameObject mainpanel;




    public BoxCollider2D tapcoll;

    public AudioSource audiosource;

    public AudioClip openchestaudio;

    public AudioClip rewardappearaudio;

    /// <summary>
    /// Set in Awake; OpenDailyLogin is static and reaches every scene object through it, so an
    /// instance must have run Awake before that call.
    /// </summary>
    private static DailyLoginRewardSystem _this;
    void Awake()
    {
        _this = this;
        first = false;
        // Particles start hidden; OpenDailyLogin turns them on only when it grants a reward.
        foreach (var item in particle)
        {
            item.SetActive(false);
        }
    }
    void Start()
    {
        FirebaseRemoteConfig.FetchAsync();
        popUp.parent = Hub_SceneManager.GetForPopUpsObj;
        popUp.localPosition = new Vector3(0, 0, 0);
        // Zero scale keeps the panel invisible until OpenDailyLogin scales it up.
        mainpanel.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// The obj argument is not used; every particle object is hidden.
    /// </summary>
    public void deactive(GameObject obj)
    {
        foreach (var item in particle)
        {
            item.SetActive(false);
        }
    }

    public bool notification;
    /// <summary>
    /// Timing: about 0.5 s to the opening sound, 1 s more to the reward animations, then 1.5 s more
    /// to the tick and the final coin count. The tap collider is off for the whole run, so a tap
    /// cannot close the panel mid-animation. chestopen is set at the start, so the next openchest
    /// call closes instead of replaying.
    /// </summary>
    System.Collections.IEnumerator openchestcorr(GameObject tapanywherelabel)
    {
        tapanywherelabel.SetActive(false);
        chestopen = true;
        chestanim[logindaynumber].Play("ChestOpen", 0, 0);
        tapcoll.enabled = false;
        yield return new WaitForSeconds(0.5f);
        audiosource.PlayOneShot(openchestaudio);
        yield return new WaitForSeconds(1f);
        Debug.Log("EnergyInPosition" + logindaynumber.ToString());
        // Both state names end with the day index, so the Animator at logindaynumber needs states
        // named that way for each day.
        energyandcoinanim[logindaynumber].Play("EnergyInPosition" + logindaynumber.ToString());
        energyandcoinanim[logindaynumber].Play("CoinInPosition" + logindaynumber.ToString());
        yield return new WaitForSeconds(1.5f);
        tick[logindaynumber].PlayForward();
        // Shows the full coin count; openpanel and Update showed realcoinvalue minus the reward,
        // so the label appears to rise by the reward.
        fakecoinlabel.text = realcoinvalue.ToString();
        audiosource.PlayOneShot(rewardappearaudio);

        tapcoll.enabled = true;
    }
    /// <summary>
    /// While chestopen is false a tap starts openchestcorr; otherwise it logs the collection event
    /// and plays the self tween forward.
    /// </summary>
    public void openchest(GameObject tapanywherelabel)
    {
        if (chestopen == false)
            StartCoroutine(openchestcorr(tapanywherelabel));
        else
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "Collected Daily login reward", "Collected Daily login reward");
            selftweenscale.PlayForward();
        }
    }

    public static int realcoinvalue;
    /// <summary>
    /// Sets the value the coin label ends on; OpenDailyLogin overwrites it from the user profile.
    /// </summary>
    public static void setcoin(int coin)
    {
        realcoinvalue = coin;
    }

    public void openpanel()
    {
        // Pre-reward value: with 500 coins and a pending 100, the label reads 400 until the chest
        // opens.
        fakecoinlabel.text = (realcoinvalue - difference).ToString();
        selftweenscale.PlayReverse();
    }

    private static bool first;
    /// <summary>
    /// Applies the pre-reward coin count once, on the frame after OpenDailyLogin sets first for a
    /// pending reward.
    /// </summary>
    void Update()
    {
        if (first == true)
        {
            fakecoinlabel.text = (realcoinvalue - difference).ToString();
            first = false;
        }
    }
    private static string str;

    private static int loginstreak;
    private static int difference;
    private static int logindaynumber;
    private static bool chestopen;

    public static void OpenDailyLogin()
    {
        // int.Parse throws if the profile coin string is not a plain integer.
        realcoinvalue = int.Parse(Hub_GetAPI.user_Profile.coins);

        Debug.Log("Trying to open daily login!");



        // Stays true, so a tap just closes the panel, unless one of the reward branches below
        // clears it.
        chestopen = true;


        str = PlayerPrefs.GetString("X-game-code");
        str += "loginday";
        Debug.Log(PlayerPrefs.GetInt(str));
        // Per-game day counter; with a pending reward it is lowered by one so it indexes the chest
        // being rewarded, e.g. stored 3 with reward 100 becomes index 2.
        logindaynumber = PlayerPrefs.GetInt(str);
        Debug.Log(logindaynumber);


        Debug.Log(logindaynumber);
        str = PlayerPrefs.GetString("X-game-code");
        str += "loginreward";

        if (PlayerPrefs.GetInt(str) != 0)
            logindaynumber--;
        Debug.Log(str + PlayerPrefs.GetString(str));

        // Any positive pending reward shows the panel at full size and lets Update set the
        // pre-reward coin label.
        if (PlayerPrefs.GetInt(str) > 0)
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "Daily Login panel appear", "Daily Login panel appear");
            _this.gameObject.SetActive(true);
            _this.mainpanel.transform.localScale = new Vector3(1f, 1f, 1f);
            first = true;
        }
        else
        {
            _this.mainpanel.transform.localScale = new Vector3(1f, 0f, 1f);
        }
        foreach (var item in _this.tick)
        {
            item.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        // Every chest before today's index is hidden and gets its tick, so index 2 hides chests 0
        // and 1 and shows their ticks; the chest at the index stays.
        for (int i = 0; i <= logindaynumber - 1; i++)
        {
            _this.chestbody[i].SetActive(false);
            _this.chesttop[i].SetActive(false);
            _this.tick[i].transform.localScale = new Vector3(1f, 1f, 1f);
        }
        // Index 0 has no earlier day, so the first chest is shown without a tick.
        if (logindaynumber == 0)
        {
            _this.chestbody[0].SetActive(true);
            _this.chesttop[0].SetActive(true);
            _this.tick[0].transform.localScale = new Vector3(0f, 0f, 0f);
        }

        str = PlayerPrefs.GetString("X-game-code");
        str += "loginreward";
        // Read before the key is zeroed below, for the label arithmetic in openpanel and Update.
        difference = PlayerPrefs.GetInt(str);
        // Values 1 to 49 grant an energy booster instead of coins; 50 or more is a coin amount.
        if (PlayerPrefs.GetInt(str) < 50 && PlayerPrefs.GetInt(str) > 0)
        {
            _this.gameObject.SetActive(true);
            chestopen = false;
            _this.chestanim[logindaynumber].Play("ChestWantingtobeOpen", 0, 0);
            _this.dupcoin.SetActive(false);
            _this.dupenergy.SetActive(true);

            _this.todaycoin.SetActive(false);
            _this.todaycoinlabel.text = string.Empty;
            _this.todayenergybooster.GetComponent<UI2DSprite>().enabled = true;


            str = PlayerPrefs.GetString("X-game-code");
            str += "maxenergybooster";
            PlayerPrefs.SetInt(str, PlayerPrefs.GetInt(str) + 1);

            _this.notification = true;
            str = PlayerPrefs.GetString("X-game-code");
            str += "loginreward";
            foreach (var item in _this.particle)
            {
                item.SetActive(true);
            }
            // With the key zeroed, the next OpenDailyLogin call finds nothing pending and leaves
            // the panel flat.
            PlayerPrefs.SetInt(str, 0);
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "Receveied Daily login reward", "1 Max Energy Booster");
            // Adds the remote-config default energy to current energy; int.Parse throws if that
            // value is not an integer.
            PlayerPrefs.SetInt("energyCurrent", PlayerPrefs.GetInt("energyCurrent") + int.Parse(FirebaseRemoteConfig.GetValue("Paywall_Default_Energy_int").StringValue));
            PlayerPrefs.SetInt("energyexcess", 1);
            Debug.Log(PlayerPrefs.GetInt("energyCurrent"));
        }
        else if (PlayerPrefs.GetInt(str) >= 50)
        {
            _this.gameObject.SetActive(true);
            chestopen = false;
            _this.chestanim[logindaynumber].Play("ChestWantingtobeOpen", 0, 0);
            _this.dupcoin.SetActive(true);
            _this.dupenergy.SetActive(false);

            _this.todaycoin.SetActive(true);
            // The label shows the stored reward number; this branch changes no coin balance.
            _this.todaycoinlabel.text = PlayerPrefs.GetInt(str).ToString();
            _this.todayenergybooster.GetComponent<UI2DSprite>().enabled = false;
            _this.notification = true;
            str = PlayerPrefs.GetString("X-game-code");
            str += "loginreward";
            foreach (var item in _this.particle)
            {
                item.SetActive(true);
            }
            PlayerPrefs.SetInt(str, 0);
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "Receveied Daily login reward", _this.todaycoinlabel.text + "coins");
        }
        else
        {
            // Zero or negative reward: the panel is flattened and the particles stay off.
            _this.mainpanel.transform.localScale = new Vector3(1, 0f, 1);
            foreach (var item in _this.particle)
            {
                item.SetActive(false);
            }
        }
    }

}
