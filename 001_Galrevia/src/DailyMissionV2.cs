/*
 * Drives the daily-mission popup, which shows two mission planets joined by route segments and a
 * reward marker for each stage of progress. SetPlanet runs first: it compares the completion flags
 * read from PlayerPrefs with the flags passed in, picks one of five display states, and sets
 * fillroute1 or fillroute2 when a mission has just been completed. openpanel then resolves both
 * planet IDs to sprites and scene names, plays the open tweens and, for a flagged route, the
 * segment fill animation. Open, close and next share the hub's static isAnimating flag as a lock,
 * and nextplanet loads the scene of the first unfinished mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class DailyMissionv2 : MonoBehaviour
{
    public GameObject blocker;
    public GameObject missionpanel;

    public Transform popUp;

    public UILabel planetgamename1;
    public UILabel planetgamename2;

    public UI2DSprite planetA;
    public UI2DSprite planetB;

    /// <summary>
    /// Start gives the move tween this tween's duration, so the open and close routines wait on
    /// this one duration for both.
    /// </summary>
    public TweenScale  wholepanelscale;
    public TweenScale reward1scale;
    public TweenScale reward2scale;
    public TweenScale reward3scale;
    public TweenScale tickscale;

    public GameObject planet1glow;
    public GameObject planet2glow;
    public GameObject planet3glow;

    public TweenPosition wholepanelmove;
    public BoxCollider2D nextbuttoncoll;
    public BoxCollider2D closebuttoncoll;

    public PlanetListing gradek;
    public PlanetListing grade1;
    public PlanetListing grade2;
    public PlanetListing grade3;
    public PlanetListing grade4;
    public PlanetListing grade5;
    public PlanetListing grade6;

    /// <summary>
    /// Segments from the first planet to the second; an x scale of 0 draws a segment empty and 1
    /// draws it full, and SetPlanet sets these scales before any fill animation runs.
    /// </summary>
    [SerializeField] public List<Animator> route1 = new List<Animator>();
    /// <summary>
    /// Segments from the second planet onward, scaled the same way.
    /// </summary>
    [SerializeField] public List<Animator> route2 = new List<Animator>();

    /// <summary>
    /// Planet IDs searched for in the grade lists; openpanel replaces any ID below 100 with a
    /// default before the search.
    /// </summary>
    public int pid1;
    public int pid2;


    /// <summary>
    /// Scene names found by setplanetA and setplanetB for nextplanet to load; each keeps its
    /// previous value when no planet matches.
    /// </summary>
    private string missionscene1;
    private string missionscene2;

    private string game1;
    private string game2;

    /// <summary>
    /// Set by SetPlanet when the matching mission has just been completed, and read by the open
    /// routine to choose which route to animate; no shown code clears them.
    /// </summary>
    private bool fillroute1;
    private bool fillroute2;

    public string game;

    /// <summary>
    /// Parent the popup returns to on close, since opening moves it under the hub's popup
    /// container.
    /// </summary>
    private Transform oldParent;
    /// <summary>
    /// Completion flags, 1 for done; SetPlanet loads them from PlayerPrefs, then overwrites them in
    /// memory with newly completed values without saving them.
    /// </summary>
    public  int iscompleted1;
    public  int iscompleted2;

    /// <summary>
    /// Counts accepted presses of the next button; the open routine also uses it as the segment
    /// index for its fill check.
    /// </summary>
    private int i = 0;

    private void Start()
    {
        blocker.SetActive(false);
        // Captured before opening reparents the popup, for closepanel to restore.
        oldParent = wholepanelscale.transform.parent;
        wholepanelscale.ResetToBeginning();
        wholepanelmove.ResetToBeginning();
        wholepanelmove.duration = wholepanelscale.duration;
        // The tick starts hidden; only SetPlanet's all-done state or the open routine's tick tween
        // shows it.
        tickscale.transform.localScale = new Vector3(0, 0, 1);

    }

    public void SetPlanet(int planetid1, int completed1, string gamename1, int planetid2, int completed2, string gamename2)
    {
        // A stored value ending in "1" counts as completed; a missing key reads back as not
        // completed because the default string does not end in "1".
        string missionCheck1 = PlayerPrefs.GetString("mission1_id&completed");

        if (missionCheck1.EndsWith("1") == true){
            iscompleted1 = 1;

        } else {
            iscompleted1 = 0;
        }

        missionCheck1 = PlayerPrefs.GetString("mission2_id&completed");

        if (missionCheck1.EndsWith("1") == true){
            iscompleted2 = 1;

        } else {
            iscompleted2 = 0;
        }



        pid1 = planetid1;
        pid2 = planetid2;

        planetgamename1.text = gamename1;
        planetgamename2.text = gamename2;

        // The branches are tested in order and only the first match runs, so a newly completed
        // mission (passed 1, stored 0) wins over the steady states. For example, stored 0 and 0
        // with passed 1 and 1 takes this branch: only route1 fills on this opening and fillroute2
        // stays unset.
        if (iscompleted1 != completed1 && completed1 == 1){

            // The first reward shows at full size and then shrinks away through its reverse tween,
            // while both routes start empty so the open routine can fill route1.
            reward1scale.transform.localScale = new Vector3(1f, 1f, 1f);
            reward2scale.transform.localScale = new Vector3(0f, 0f, 0f);
            reward3scale.transform.localScale = new Vector3(0f, 0f, 0f);

            reward1scale.PlayReverse();
            foreach (Animator anim in route1){
            anim.transform.localScale = new Vector3(0f, 1f, 1f);
            }

            foreach (Animator anim in route2){
            anim.transform.localScale = new Vector3(0f, 1f, 1f);
            }

            fillroute1 = true;
            planet1glow.SetActive(false);
            planet2glow.SetActive(true);
            planet3glow.SetActive(false);

            // Recording the new state in memory lets the open routine's tick and next-button
            // checks see it.
            iscompleted1 = completed1;


        }else if (iscompleted2 != completed2 && completed2 == 1){

            // Mission 2 is newly complete: route1 is drawn full at once, route2 starts empty for
            // the fill, and the second reward shrinks away.
            reward1scale.transform.localScale = new Vector3(0f, 0f, 0f);
            reward2scale.transform.localScale = new Vector3(1f, 1f, 1f);
            reward3scale.transform.localScale = new Vector3(0f, 0f, 0f);

            reward2scale.PlayReverse();

            foreach (Animator anim in route1){
            anim.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            foreach (Animator anim in route2){
            anim.transform.localScale = new Vector3(0f, 1f, 1f);
            }
 
            planet1glow.SetActive(false);
            planet2glow.SetActive(false);
            planet3glow.SetActive(true);
            fillroute2 = true;
            iscompleted2 = completed2;

            // With both missions done there is no next mission, so the next button stops taking
            // input; the open routine leaves it so once its animation ends.
            nextbuttoncoll.enabled = false;


        } else if (iscompleted1 == completed1 && iscompleted2 == completed2 && completed1 != 0 && completed2 != 0){

            // Both missions were already complete before this call, so everything is drawn in its
            // final state, with the third reward and the tick enlarged to 1.2, and no fill is
            // flagged.
            reward1scale.transform.localScale = new Vector3(0f, 0f, 0f);
            reward2scale.transform.localScale = new Vector3(0f, 0f, 0f);
            reward3scale.transform.localScale = new Vector3(1f, 1f, 1f);

            foreach (Animator anim in route1){
            anim.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            foreach (Animator anim in route2){
            anim.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            tickscale.transform.localScale = new Vector3(1.2f, 1.2f, 1);

            planet1glow.SetActive(false);
            planet2glow.SetActive(false);
            planet3glow.SetActive(true);

        } else if (iscompleted1 == completed1 && completed1 == 1 && iscompleted2 == 0){

            // Mission 1 was complete from an earlier session and mission 2 is not: route1 is full,
            // route2 empty, the second reward is the one shown, and no fill is flagged.
            reward1scale.transform.localScale = new Vector3(0f, 0f, 0f);
            reward2scale.transform.localScale = new Vector3(1f, 1f, 1f);
            reward3scale.transform.localScale = new Vector3(0f, 0f, 0f);

            reward1scale.PlayReverse();

            foreach (Animator anim in route1){
            anim.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            foreach (Animator anim in route2){
            anim.transform.localScale = new Vector3(0f, 1f, 1f);
            }

            planet1glow.SetActive(false);
            planet2glow.SetActive(true);
            planet3glow.SetActive(false);      

        }else {

            // Any other combination, such as nothing completed, shows the starting state: first
            // reward, both routes empty and the first planet glowing.
            reward1scale.transform.localScale = new Vector3(1f, 1f, 1f);
            reward2scale.transform.localScale = new Vector3(0f, 0f, 0f);
            reward3scale.transform.localScale = new Vector3(0f, 0f, 0f);

            foreach (Animator anim in route1){
            anim.transform.localScale = new Vector3(0f, 1f, 1f);
            }

            foreach (Animator anim in route2){
            anim.transform.localScale = new Vector3(0f, 1f, 1f);
            }

            planet1glow.SetActive(true);
            planet2glow.SetActive(false);
            planet3glow.SetActive(false);
        }

    }

    public void setplanetA()
    {
        Debug.Log("start search");
        // Clearing the sprite first means an ID found in no list leaves planetA blank rather than
        // showing the previous planet.
        planetA.sprite2D = null;
        if (planetA.sprite2D == null)
        {
            // Each grade list is searched in turn; break ends only the current list, so if an ID
            // appears in several lists the last one searched decides the sprite and scene.
            for (int i = 0; i < gradek.listPlanetData.Count; i++)
            {
                if (pid1 == gradek.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    // Sprites load from Resources under Sprites_Planet by file name;
                    // Resources.Load returns null when no asset has that name.
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + gradek.listPlanetData[i].planetSpriteFileName);
                    missionscene1 = gradek.listPlanetData[i].planetSceneName;
                    break;
                }
            }
               
            

            for (int x = 0; x < grade1.listPlanetData.Count; x++)
            {
                if (pid1 == grade1.listPlanetData[x].planetID)
                {
                    Debug.Log("found");

                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade1.listPlanetData[x].planetSpriteFileName);
                    missionscene1 = grade1.listPlanetData[x].planetSceneName;

                    break;

                }

            }

 

            for (int i = 0; i < grade2.listPlanetData.Count; i++)
            {
                if (pid1 == grade2.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade2.listPlanetData[i].planetSpriteFileName);
                    missionscene1 = grade2.listPlanetData[i].planetSceneName;

                    break;

                }

            }

  
            for (int i = 0; i < grade3.listPlanetData.Count; i++)
            {
                if (pid1 == grade3.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade3.listPlanetData[i].planetSpriteFileName);
                    missionscene1 = grade3.listPlanetData[i].planetSceneName;
                    break;
                }

            }

            for (int i = 0; i < grade4.listPlanetData.Count; i++)
            {
                if (pid1 == grade4.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade4.listPlanetData[i].planetSpriteFileName);
                    missionscene1 = grade4.listPlanetData[i].planetSceneName;

                    break;
                }

            }

            for (int i = 0; i < grade5.listPlanetData.Count; i++)
            {
                if (pid1 == grade5.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade5.listPlanetData[i].planetSpriteFileName);

                    missionscene1 = grade5.listPlanetData[i].planetSceneName;
                    break;
                }

            }

            for (int i = 0; i < grade6.listPlanetData.Count; i++)
            {
                if (pid1 == grade6.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade6.listPlanetData[i].planetSpriteFileName);
                    missionscene1 = grade6.listPlanetData[i].planetSceneName;
                    
                    break;
                }

            }

        }
    }

    /// <summary>
    /// Mirrors setplanetA for pid2, filling planetB and missionscene2 with the same list order and
    /// last-match-wins rule.
    /// </summary>
    public void setplanetB()
    {
        Debug.Log("start search");
        planetB.sprite2D = null;
        if (planetB.sprite2D == null)
        {
            for (int i = 0; i < gradek.listPlanetData.Count; i++)
            {
                if (pid2 == gradek.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + gradek.listPlanetData[i].planetSpriteFileName);
                    missionscene2 = gradek.listPlanetData[i].planetSceneName;
                    break;
                }
            }



            for (int x = 0; x < grade1.listPlanetData.Count; x++)
            {
                if (pid2 == grade1.listPlanetData[x].planetID)
                {
                    Debug.Log("found");

                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade1.listPlanetData[x].planetSpriteFileName);
                    missionscene2 = grade1.listPlanetData[x].planetSceneName;

                    break;
                }

            }



            for (int i = 0; i < grade2.listPlanetData.Count; i++)
            {
                if (pid2 == grade2.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade2.listPlanetData[i].planetSpriteFileName);
                    missionscene2 = grade2.listPlanetData[i].planetSceneName;

                    break;
                }

            }


            for (int i = 0; i < grade3.listPlanetData.Count; i++)
            {
                if (pid2 == grade3.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade3.listPlanetData[i].planetSpriteFileName);
                    missionscene2 = grade3.listPlanetData[i].planetSceneName;
                    break;
                }

            }

            for (int i = 0; i < grade4.listPlanetData.Count; i++)
            {
                if (pid2 == grade4.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade4.listPlanetData[i].planetSpriteFileName);
                    missionscene2 = grade4.listPlanetData[i].planetSceneName;

                    break;
                }

            }

            for (int i = 0; i < grade5.listPlanetData.Count; i++)
            {
                if (pid2 == grade5.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade5.listPlanetData[i].planetSpriteFileName);
                    missionscene2 = grade5.listPlanetData[i].planetSceneName;

                    break;
                }

            }

            for (int i = 0; i < grade6.listPlanetData.Count; i++)
            {
                if (pid2 == grade6.listPlanetData[i].planetID)
                {
                    Debug.Log("found");

                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade6.listPlanetData[i].planetSpriteFileName);
                    missionscene2 = grade6.listPlanetData[i].planetSceneName;

                    break;
                }

            }

        }
    }



    public void openpanel()
    {
        StartCoroutine(openpanel_IEnum());
    }

    IEnumerator openpanel_IEnum()
    {
        // IDs below 100 fall back to the fixed defaults 501 and 505 before the lookups.
        if (pid1 < 100) {
            pid1 = 501;
        }

        if (pid2 < 100) {
            pid2 = 505;
        }

        // The lookups run before the lock check, so sprites and scene names are refreshed even
        // when the panel is busy and does not open.
        setplanetA();
        setplanetB();

        Debug.Log(pid1);
        Debug.Log(pid2);

        // When another popup already holds the shared lock the call does nothing and the panel
        // stays closed.
        if (Hub_SceneManager.isAnimating == false)
        {
            Hub_SceneManager.isAnimating = true;
            blocker.SetActive(true);
            popUp.parent = Hub_SceneManager.GetForPopUpsObj;
            // Starting the move from the panel's current position keeps the tween from jumping.
            wholepanelmove.from = wholepanelmove.transform.localPosition;

            wholepanelmove.PlayForward();
            wholepanelscale.PlayForward();
            // One wait covers both tweens, since Start gave them the same duration.
            yield return new WaitForSeconds(wholepanelscale.duration);

            // Both buttons are off while routes fill, so a press cannot close the panel or load a
            // scene mid-animation.
            nextbuttoncoll.enabled = closebuttoncoll.enabled = false;

            yield return new WaitForSeconds(0.3f);

            if (fillroute1)
            {
                // Checks the segment at index i, which is 0 until nextplanet runs; an x scale
                // already at 1 skips the fill. Segments fill one after another, 0.5 s apart, so a
                // route of 4 segments takes 2 s before the next reward grows in.
                if (route1[i].transform.localScale.x != 1)
                {
                    for (int j = 0; j < route1.Count; j += 1)
                    {
                        route1[j].Play("FillRoute", 0, 0);

                        yield return new WaitForSeconds(0.5f);

                    }

                    reward2scale.PlayForward();

                }
            }

            // Same sequence for route2, ending with the third reward.
            if (fillroute2)
            {
                if (route2[i].transform.localScale.x != 1)
                {
                    for (int j = 0; j < route2.Count; j += 1)
                    {
                        route2[j].Play("FillRoute", 0, 0);

                        yield return new WaitForSeconds(0.5f);

                    }

                    reward3scale.PlayForward();

                }
            }

            if (iscompleted2 == 1) {
                tickscale.PlayForward();
            }

            closebuttoncoll.enabled = true;
            nextbuttoncoll.enabled = !(iscompleted1 == 1 && iscompleted2 == 1);
            Hub_SceneManager.isAnimating = false;
        }

    }

    public void closepanel()
    {
        StartCoroutine(closepanel_IEnum());
    }

    /// <summary>
    /// Reverses the open tweens under the same lock, waits their shared duration, then returns the
    /// popup to its original parent and hides the blocker.
    /// </summary>
    IEnumerator closepanel_IEnum()
    {
        if (Hub_SceneManager.isAnimating == false)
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
    /// Only presses made while the lock is free and i is 0 or 1 start the scene load, each raising
    /// i by one.
    /// </summary>
    public void nextplanet() {

        if (Hub_SceneManager.isAnimating == false) {
            Hub_SceneManager.isAnimating = true;
            if (i == 0) {

            i++;

            StartCoroutine(nextplanetroutine());

            }

            else if (i==1) {
                i++;
                StartCoroutine(nextplanetroutine());
            }
        }
    }

    /// <summary>
    /// Marks the hub as the scene the mission was entered from, then loads mission 2's scene once
    /// mission 1 is done and mission 1's scene otherwise; the load is requested before the
    /// coroutine's first yield.
    /// </summary>
    IEnumerator nextplanetroutine() {

        if (iscompleted1 == 1)
        {
            DataManager.SetFromSceneInDailyMission("Hub");
            SceneManager.LoadScene(missionscene2);
        }
        else
        {
            DataManager.SetFromSceneInDailyMission("Hub");
            SceneManager.LoadScene(missionscene1);
        }

        yield return null;
    }




}
