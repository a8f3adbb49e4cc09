/*
 * Runs a daily-mission popup with two planet missions and a final reward. SetPlanet compares the
 * completion values passed in with those saved in PlayerPrefs under the current game code. From
 * that it picks one of six display states, may grant the 500-coin bonus, and records which routes
 * still need their fill animation. openpanel then looks up planet sprites and scene names, slides
 * the panel in, and plays the pending star, coin and route animations, saving each completion as
 * it goes. nextplanet loads the scene of the first unfinished mission, and Update reopens the
 * panel when DataManager reports a return from a mission result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DailyMission : MonoBehaviour
{
    public GameObject blocker, missionpanel, NoMission, Display;
    public Transform popUp;
    public UILabel planetgamename1, planetgamename2, planet1progressnum, planet2progressnum;
    public UI2DSprite planetA, planetB;
    /// <summary>
    /// wholepanelscale and wholepanelmove always play together in the same direction; Start gives
    /// the move tween the scale tween's duration so both finish at the same moment.
    /// </summary>
    public TweenScale wholepanelscale, reward1scale, reward2scale, reward3scale, planet1tickscale, planet2tickscale, planet3tickscale, planet1progressscale, planet2progressscale, planet1starpanelscale, planet2starpanelscale;
    public GameObject planet1glow, planet2glow, planet3glow, hint;
    public TweenPosition wholepanelmove;
    public Animator planet1staranim, planet2staranim, coinanim;
    public BoxCollider2D nextbuttoncoll, closebuttoncoll;
    /// <summary>
    /// Each entry is one piece of a route drawing. SetPlanet sets x scale 0 while that route's fill
    /// animation is still due and 1 when it should already show as drawn; openpanel reads the first
    /// piece's x scale to decide whether to play the fill.
    /// </summary>
    public List<Animator> route1 = new List<Animator>();
    public List<Animator> route2 = new List<Animator>();
    /// <summary>
    /// setplanetA and setplanetB search these listings in this order, kindergarten first, to
    /// resolve a planet id into a sprite and a scene name.
    /// </summary>
    public PlanetListing gradek, grade1, grade2, grade3, grade4, grade5, grade6;
    /// <summary>
    /// Planet ids of the two missions; SetPlanet treats a pair as a real mission only when both are
    /// above 99.
    /// </summary>
    public int pid1, pid2;
    /// <summary>
    /// Filled by setplanetA and setplanetB and read by nextplanetroutine when a scene is loaded;
    /// they keep their previous value if no listing contains the id.
    /// </summary>
    string missionscene1, missionscene2;
    string game1, game2;

    /// <summary>
    /// Set by SetPlanet when a mission has just been completed, so openpanel plays that route's
    /// star, coin and fill sequence; nothing shown here clears them.
    /// </summary>
    bool fillroute1, fillroute2;
    public string game;
    /// <summary>
    /// Saved completion states, always 0 or 1, taken from the last character of the stored mission
    /// strings.
    /// </summary>
    public int iscompleted1, iscompleted2;
    bool oneshotcomplete;

    Transform oldParent;
    /// <summary>
    /// Shared between the route-fill loops in openpanel_IEnum and the tap logic in nextplanet: it
    /// indexes route pieces during a fill and otherwise counts accepted next taps. The fills reset
    /// it to 0 when they finish.
    /// </summary>
    int i;

    // Start is called before the first frame update
    void Start()
    {
        blocker.SetActive(false);
        // Saved so closepanel_IEnum can move popUp back here after openpanel has reparented it
        // under the hub's popup container.
        oldParent = wholepanelscale.transform.parent;
        wholepanelscale.ResetToBeginning();
        wholepanelmove.ResetToBeginning();
        wholepanelmove.duration = wholepanelscale.duration;
        // The tick marks start hidden; SetPlanet or openpanel later play them forward once a
        // planet is done.
        planet1tickscale.transform.localScale = new Vector3(0, 0, 1);
        planet2tickscale.transform.localScale = new Vector3(0, 0, 1);
        planet3tickscale.transform.localScale = new Vector3(0, 0, 1);

        // Every key in this class is prefixed with the string stored under "X-game-code", so each
        // game code keeps separate mission progress. PlayerPrefs.GetInt returns 0 for a missing
        // key, which hides the hint.
        string gridName = PlayerPrefs.GetString("X-game-code"); ;
        gridName += "loginreward";
        Debug.Log(gridName + PlayerPrefs.GetString(gridName));

        if (PlayerPrefs.GetInt(gridName) > 0)
        {
            hint.SetActive(true);
        }
        else
        {
            hint.SetActive(false);
        }

    }
    /// <summary>
    /// Chooses the panel state by comparing the incoming completed1/completed2 values with the
    /// saved ones; a branch fires only on the value 1. Example: mission1 saved ending in "1",
    /// mission2 saved ending in "0", and both arguments 1 gives iscompleted1 == completed1 and
    /// iscompleted2 != completed2, so the third branch runs.
    /// </summary>
    public void SetPlanet(int planetid1, int completed1, string gamename1, int planetid2, int completed2, string gamename2)
    {
        Debug.Log(completed1);
        Debug.Log(completed2);

        // An id of 99 or below on either side means there is no mission, and the else branch at
        // the end shows the empty state.
        if (planetid1 > 99 && planetid2 > 99)
        {
            NoMission.SetActive(false);
            Display.SetActive(true);

            string gridName = PlayerPrefs.GetString("X-game-code") + "mission1_id&completed";
            string data = PlayerPrefs.GetString(gridName);

            // Only the last character is checked, so any saved value ending in "1" counts as
            // complete and a missing key, read as an empty string, counts as not complete.
            if (data.EndsWith("1"))
            {
                iscompleted1 = 1;
            }
            else
            {
                iscompleted1 = 0;
            }

            gridName = PlayerPrefs.GetString("X-game-code") + "mission2_id&completed";
            data = PlayerPrefs.GetString(gridName);

            if (data.EndsWith("1"))
            {
                iscompleted2 = 1;
            }
            else
            {
                iscompleted2 = 0;
            }

            pid1 = planetid1;
            pid2 = planetid2;
            planetgamename1.text = gamename1;
            planetgamename2.text = gamename2;

            // Both missions finished since the last save. Routes are collapsed and both fill flags
            // are set, so openpanel animates the whole path in one go.
            if (iscompleted2 != completed2 && completed2 == 1 && iscompleted1 != completed1 && completed1 == 1)
            {
                // The bonus is skipped once the all-completed flag is 1. This branch does not set
                // that flag itself; openpanel_IEnum sets it when it plays the final reward because
                // iscompleted2 is now 1.
                if (PlayerPrefs.GetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompleted") != 1)
                {
                    #region Add 500 Coins
                    Hub_GetAPI.SetCoins(int.Parse(Hub_GetAPI.user_Profile.coins) + 500);
                    Hub_SceneManager.SetUpCoinLabels();
                    #endregion
                }
                oneshotcomplete = true;
                reward1scale.transform.localScale = new Vector3(1, 1, 1);
                reward2scale.transform.localScale = new Vector3(0, 0, 0);
                reward3scale.transform.localScale = new Vector3(0, 0, 0);
                foreach (Animator obstacles in route1)
                {
                    obstacles.transform.localScale = new Vector3(0, 1, 1);
                }
                foreach (Animator obstacles in route2)
                {
                    obstacles.transform.localScale = new Vector3(0, 1, 1);
                }
                fillroute1 = true;
                fillroute2 = true;
                planet1glow.SetActive(false);
                planet2glow.SetActive(false);
                planet3glow.SetActive(true);
                // Both completions are saved here, unlike the mission-1-only branch, which leaves
                // saving to openpanel_IEnum.
                PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission1_id&completed", "1");
                PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission2_id&completed", "1");
                iscompleted1 = 1;
                iscompleted2 = 1;
                Debug.Log("vfvfvf");
            }
            else if (iscompleted1 != completed1 && completed1 == 1)
            {
                reward1scale.transform.localScale = new Vector3(1, 1, 1);
                reward2scale.transform.localScale = new Vector3(0, 0, 0);
                reward3scale.transform.localScale = new Vector3(0, 0, 0);
                foreach (Animator obstacles in route1)
                {
                    obstacles.transform.localScale = new Vector3(0, 1, 1);
                }
                foreach (Animator obstacles in route2)
                {
                    obstacles.transform.localScale = new Vector3(0, 1, 1);
                }
                fillroute1 = true;
                planet1glow.SetActive(false);
                planet2glow.SetActive(true);
                planet3glow.SetActive(false);

                iscompleted1 = completed1;
            }
            else if (iscompleted2 != completed2 && completed2 == 1 && iscompleted1 == completed1 && completed1 == 1)
            {
                // The next button is hidden because no mission is left to launch; its collider is
                // also disabled further down.
                nextbuttoncoll.gameObject.SetActive(false);
                if (PlayerPrefs.GetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompleted") != 1)
                {
                    #region Add 500 Coins
                    Hub_GetAPI.SetCoins(int.Parse(Hub_GetAPI.user_Profile.coins) + 500);
                    Hub_SceneManager.SetUpCoinLabels();
                    #endregion
                }
                reward1scale.transform.localScale = new Vector3(0, 0, 0);
                reward2scale.transform.localScale = new Vector3(1, 1, 1);
                reward3scale.transform.localScale = new Vector3(0, 0, 0);
                foreach (Animator obstacles in route1)
                {
                    obstacles.transform.localScale = new Vector3(1, 1, 1);
                }
                foreach (Animator obstacles in route2)
                {
                    obstacles.transform.localScale = new Vector3(0, 1, 1);
                }
                planet1glow.SetActive(false);
                planet2glow.SetActive(false);
                planet3glow.SetActive(true);
                fillroute2 = true;
                iscompleted2 = completed2;
                nextbuttoncoll.enabled = false;
                planet1starpanelscale.transform.localScale = new Vector3(0, 0, 0);
                planet1tickscale.PlayForward();

            }
            else if (iscompleted1 == completed1 && iscompleted2 == completed2 && completed1 != 0 && completed2 != 0)
            {
                nextbuttoncoll.gameObject.SetActive(false);

                if (PlayerPrefs.GetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompleted") != 1)
                {
                    #region Add 500 Coins
                    Hub_GetAPI.SetCoins(int.Parse(Hub_GetAPI.user_Profile.coins) + 500);
                    Hub_SceneManager.SetUpCoinLabels();
                    #endregion
                }
                reward1scale.transform.localScale = new Vector3(0, 0, 0);
                reward2scale.transform.localScale = new Vector3(0, 0, 0);
                reward3scale.transform.localScale = new Vector3(1, 1, 1);
                foreach (Animator obstacles in route1)
                {
                    obstacles.transform.localScale = new Vector3(1, 1, 1);
                }
                foreach (Animator obstacles in route2)
                {
                    obstacles.transform.localScale = new Vector3(1, 1, 1);
                }
                // The third tick starts at 1.2 scale here, not 0 as in Start.
                planet3tickscale.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                planet1glow.SetActive(false);
                planet2glow.SetActive(false);
                planet3glow.SetActive(true);
                planet1starpanelscale.transform.localScale = new Vector3(0, 0, 0);
                planet2starpanelscale.transform.localScale = new Vector3(0, 0, 0);
                planet1tickscale.PlayForward();
                planet2tickscale.PlayForward();
                planet3tickscale.PlayForward();

                // Setting the flag here stops later calls from granting the 500 coins again.
                PlayerPrefs.SetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompleted", 1);
            }
            else if (iscompleted1 == completed1 && completed1 == 1 && iscompleted2 == 0)
            {
                reward1scale.transform.localScale = new Vector3(0, 0, 0);
                reward2scale.transform.localScale = new Vector3(1, 1, 1);
                reward3scale.transform.localScale = new Vector3(0, 0, 0);
                reward1scale.PlayReverse();

                foreach (Animator obstacles in route1)
                {
                    obstacles.transform.localScale = new Vector3(1, 1, 1);
                }
                foreach (Animator obstacles in route2)
                {
                    obstacles.transform.localScale = new Vector3(0, 1, 1);
                }
                Debug.Log("FSAF");
                planet1glow.SetActive(false);
                planet2glow.SetActive(true);
                planet3glow.SetActive(false);
                planet1tickscale.PlayForward();
                planet1starpanelscale.transform.localScale = new Vector3(0, 0, 0);
            }
            else
            {
                reward1scale.transform.localScale = new Vector3(1, 1, 1);
                reward2scale.transform.localScale = new Vector3(0, 0, 0);
                reward3scale.transform.localScale = new Vector3(0, 0, 0);
                foreach (Animator obstacles in route1)
                {
                    obstacles.transform.localScale = new Vector3(0, 1, 1);
                }
                foreach (Animator obstacles in route2)
                {
                    obstacles.transform.localScale = new Vector3(0, 1, 1);
                }
                planet1glow.SetActive(true);
                planet2glow.SetActive(false);
                planet3glow.SetActive(false);
            }
        }
        else
        {
            // With no mission, both states are forced to 1 so nextplanet returns without loading a
            // scene.
            NoMission.SetActive(true);
            Display.SetActive(false);
            iscompleted1 = 1;
            iscompleted2 = 1;
            nextbuttoncoll.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Clearing the sprite first means the search always runs and the sprite stays empty if no
    /// listing has pid1. The break only ends the current listing's loop, so if the id appears in
    /// several listings the last one searched wins, for both sprite and scene.
    /// </summary>
    public void setplanetA()
    {
        planetA.sprite2D = null;
        if (planetA.sprite2D == null)
        {
            for (int j = 0; j < gradek.listPlanetData.Count; j++)
            {
                if (pid1 == gradek.listPlanetData[j].planetID)
                {
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + gradek.listPlanetData[j].planetSpriteFileName);
                    missionscene1 = gradek.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade1.listPlanetData.Count; j++)
            {
                if (pid1 == grade1.listPlanetData[j].planetID)
                {
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade1.listPlanetData[j].planetSpriteFileName);
                    missionscene1 = grade1.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade2.listPlanetData.Count; j++)
            {
                if (pid1 == grade2.listPlanetData[j].planetID)
                {
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade2.listPlanetData[j].planetSpriteFileName);
                    missionscene1 = grade2.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade3.listPlanetData.Count; j++)
            {
                if (pid1 == grade3.listPlanetData[j].planetID)
                {
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade3.listPlanetData[j].planetSpriteFileName);
                    missionscene1 = grade3.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade4.listPlanetData.Count; j++)
            {
                if (pid1 == grade4.listPlanetData[j].planetID)
                {
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade4.listPlanetData[j].planetSpriteFileName);
                    missionscene1 = grade4.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade5.listPlanetData.Count; j++)
            {
                if (pid1 == grade5.listPlanetData[j].planetID)
                {
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade5.listPlanetData[j].planetSpriteFileName);
                    missionscene1 = grade5.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade6.listPlanetData.Count; j++)
            {
                if (pid1 == grade6.listPlanetData[j].planetID)
                {
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade6.listPlanetData[j].planetSpriteFileName);
                    missionscene1 = grade6.listPlanetData[j].planetSceneName;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Same lookup as setplanetA, applied to pid2, planetB and missionscene2.
    /// </summary>
    public void setplanetB()
    {
        planetB.sprite2D = null;
        if (planetB.sprite2D == null)
        {
            for (int j = 0; j < gradek.listPlanetData.Count; j++)
            {
                if (pid2 == gradek.listPlanetData[j].planetID)
                {
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + gradek.listPlanetData[j].planetSpriteFileName);
                    missionscene2 = gradek.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade1.listPlanetData.Count; j++)
            {
                if (pid2 == grade1.listPlanetData[j].planetID)
                {
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade1.listPlanetData[j].planetSpriteFileName);
                    missionscene2 = grade1.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade2.listPlanetData.Count; j++)
            {
                if (pid2 == grade2.listPlanetData[j].planetID)
                {
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade2.listPlanetData[j].planetSpriteFileName);
                    missionscene2 = grade2.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade3.listPlanetData.Count; j++)
            {
                if (pid2 == grade3.listPlanetData[j].planetID)
                {
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade3.listPlanetData[j].planetSpriteFileName);
                    missionscene2 = grade3.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade4.listPlanetData.Count; j++)
            {
                if (pid2 == grade4.listPlanetData[j].planetID)
                {
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade4.listPlanetData[j].planetSpriteFileName);
                    missionscene2 = grade4.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade5.listPlanetData.Count; j++)
            {
                if (pid2 == grade5.listPlanetData[j].planetID)
                {
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade5.listPlanetData[j].planetSpriteFileName);
                    missionscene2 = grade5.listPlanetData[j].planetSceneName;
                    break;
                }
            }
            for (int j = 0; j < grade6.listPlanetData.Count; j++)
            {
                if (pid2 == grade6.listPlanetData[j].planetID)
                {
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade6.listPlanetData[j].planetSpriteFileName);
                    missionscene2 = grade6.listPlanetData[j].planetSceneName;
                    break;
                }
            }
        }
    }

    public void openpanel()
    {
        StartCoroutine(openpanel_IEnum());
    }
    /// <summary>
    /// Ids below 100 are replaced with fixed defaults so the sprite lookups have something to find.
    /// The sprites are loaded even when the lock below is held.
    /// </summary>
    IEnumerator openpanel_IEnum()
    {
        Debug.Log("open mission panel");


        if (pid1 < 100)
        {
            pid1 = 501;
        }
        if (pid2 < 100)
        {
            pid2 = 505;
        }
        setplanetA();
        setplanetB();
        // The reset of the DataManager return flag sits inside this guard. While another animation
        // holds the lock, Update keeps calling openpanel every frame until the lock is free and
        // the flag is cleared.
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            blocker.SetActive(true);
            DataManager.ResetComingOutFromDailyMissionGameResultToHub();


            // The popup is moved under the hub's popup container for display; closepanel_IEnum
            // puts it back under oldParent.
            popUp.parent = Hub_SceneManager.GetForPopUpsObj;
            // The move tween starts from wherever the panel is now, so an earlier move does not
            // make it jump.
            wholepanelmove.from = wholepanelmove.transform.localPosition;
            wholepanelmove.PlayForward();
            wholepanelscale.PlayForward();
            yield return new WaitForSeconds(wholepanelscale.duration);
            // Both buttons stay disabled during the reward sequences and are enabled again only at
            // the end.
            nextbuttoncoll.enabled = closebuttoncoll.enabled = false;
            yield return new WaitForSeconds(0.3f);

            if (fillroute1)
            {

                // Needs route1 to have at least one entry. A first piece at x scale 1 means the
                // route is already drawn, so the sequence is skipped even when fillroute1 is set.
                if (route1[i].transform.localScale.x != 1f)
                {
                    planet1staranim.Play("StarAnimation");
                    yield return new WaitForSeconds(1.2f);
                    planet1progressscale.PlayForward();
                    yield return new WaitForSeconds(0.5f);
                    planet1progressnum.text ="5";
                    yield return new WaitForSeconds(0.2f);
                    planet1starpanelscale.PlayForward();
                    yield return new WaitForSeconds(0.4f);
                    coinanim.Play("FirstWinReward",0,0);
                    yield return new WaitForSeconds(1.5f);
                    // Mission 1 is saved as complete only after the coin animation has played.
                    // Leaving the panel earlier leaves the saved state unchanged.
                    PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") +"mission1_id&completed", "1");
                    Hub_SceneManager.SetUpCoinLabels();
                    planet1tickscale.PlayForward();
                    yield return new WaitForSeconds(0.4f);
                    reward1scale.PlayReverse();
                    yield return new WaitForSeconds(0.4f);
                    // The loop steps the shared field i through route1, playing each piece 0.15 s
                    // after the previous one. A route of 6 pieces takes 0.9 s; i is then reset to
                    // 0 for the route 2 check and for nextplanet.
                    for (int j = 0; i < route1.Count; i++)
                    {
                        route1[i].Play("FillRoute", 0, 0);
                        yield return new WaitForSeconds(0.15f);
                    }
                    i = 0;
                    reward2scale.PlayForward();

                }
            }
            // Same sequence as route 1, for mission 2; because i was reset above, route2[0] is the
            // piece checked.
            if (fillroute2)
            {
                if (route2[i].transform.localScale.x != 1)
                {
                    reward2scale.PlayReverse();
                    planet2staranim.Play("StarAnimation");
                    yield return new WaitForSeconds(1.2f);
                    planet2progressscale.PlayForward();
                    yield return new WaitForSeconds(0.5f);
                    planet2progressnum.text = "5";
                    yield return new WaitForSeconds(0.2f);
                    planet2starpanelscale.PlayForward();
                    yield return new WaitForSeconds(0.4f);
                    coinanim.Play("SecondWinReward", 0, 0);
                    yield return new WaitForSeconds(1.5f);
                    PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission2_id&completed", "1");
                    Hub_SceneManager.SetUpCoinLabels();
                    planet2tickscale.PlayForward();
                    yield return new WaitForSeconds(0.4f);
                    reward2scale.PlayReverse();
                    yield return new WaitForSeconds(0.4f);
                    for (int j = 0; i < route2.Count; i++)
                    {
                        route2[i].Play("FillRoute", 0, 0);
                        yield return new WaitForSeconds(0.15f);
                    }
                    i = 0;
                    reward3scale.PlayForward();

                }
            }
            // The final reward plays once per game code: the flag is set before the animation. The
            // coins themselves were added in SetPlanet, so this step only refreshes the labels.
            if (iscompleted2 == 1 &&  PlayerPrefs.GetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompleted")!=1)
            {
                Debug.Log("Complete");
                PlayerPrefs.SetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompleted", 1);

                coinanim.Play("FinalWinReward", 0, 0);
                yield return new WaitForSeconds(1.2f);
                Hub_SceneManager.SetUpCoinLabels();
                planet3tickscale.PlayForward();
            }

            nextbuttoncoll.enabled = closebuttoncoll.enabled = true;

            Hub_SceneManager.isAnimating = false;
        }
    }
    public void closepanel()
    {
        StartCoroutine(closepanel_IEnum());
    }
    /// <summary>
    /// Reverses both panel tweens, waits the scale duration, then restores the parent and hides the
    /// blocker; it does nothing while another animation holds the lock.
    /// </summary>
    IEnumerator closepanel_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            wholepanelmove.PlayReverse();
            wholepanelscale.PlayReverse();
            yield return new WaitForSeconds(wholepanelscale.duration);
            popUp.parent = oldParent;
            blocker.SetActive(false);
            Hub_SceneManager.isAnimating = false;
        }
    }
    /// <summary>
    /// Starts a mission launch at most at two values of i. Example with route1.Count 3: i 0 becomes
    /// 1 and a scene loads; a later tap with i 1 matches neither 0 nor 3, so it only releases the
    /// lock.
    /// </summary>
    public void nextplanet()
    {
        Debug.Log(Hub_SceneManager.isAnimating);
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            // When both missions are done there is nothing to launch, so the lock is released at
            // once.
            if (iscompleted1 == 1 && iscompleted2 == 1)
            {
                Hub_SceneManager.isAnimating = false;
                return;
            }
            else if (i == 0)
            {
                i = i + 1;
                StartCoroutine(nextplanetroutine());
            }
            else if (i == route1.Count)
            {
                i = i + 1;
                StartCoroutine(nextplanetroutine());
            }
            else
            {
                Hub_SceneManager.isAnimating = false;
            }
        }
    }
    /// <summary>
    /// Loads the first unfinished mission's scene and records "Hub" as the source scene for
    /// DataManager. When only mission 2 is done, neither branch matches and no scene loads. The
    /// lock is released in every case.
    /// </summary>
    IEnumerator nextplanetroutine()
    {
        if (iscompleted1 == 1 && iscompleted2 == 0)
        {
            Debug.Log("aaaaaa");
            DataManager.SetFromSceneInDailyMission("Hub");
            SceneManager.LoadScene(missionscene2);
        }
        else if (iscompleted1 == 0 && iscompleted2 == 0)
        {
            DataManager.SetFromSceneInDailyMission("Hub");
            SceneManager.LoadScene(missionscene1);
        }
        Hub_SceneManager.isAnimating = false;
        yield return null;
    }
    // Update is called once per frame
    void Update()
    {
        // Polled each frame; openpanel_IEnum clears this flag once it gets the lock, which stops
        // the panel reopening on the next frame.
        if (DataManager.IsComingOutFromDailyMissionGameResultToHub())
        {
            openpanel();
        }
    }
}
