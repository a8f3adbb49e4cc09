/*
 * Shows a daily-mission popup with two planets joined by a chain, moves the chain toward whichever
 * mission has just been completed, and loads the scene of the mission still to play. SetPlanet has
 * to run first: it reads the stored completion flags, keeps the planet ids and game names, and
 * picks the chain's start and end positions. openpanel then looks up both planet sprites and scene
 * names through setplanetA and setplanetB, plays the opening tweens and, if a chain move was
 * chosen, plays it. closepanel reverses the opening, and nextplanet loads a mission scene. Each
 * animated step is guarded by the static Hub_SceneManager.isAnimating flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DailyMissiondup : MonoBehaviour
{
    public GameObject blocker;
    public GameObject missionpanel;

    /// <summary>
    /// Root of the popup. It is reparented under the hub's popup object while open and returned to
    /// oldParent when closed.
    /// </summary>
    public Transform popUp;
    public UILabel planetgamename;
    public UI2DSprite planetA;
    public UI2DSprite planetB;
    public TweenPosition planetchainmove;
    public TweenScale missionpanelscale;
    public TweenScale wholepanelscale;
    public TweenScale completedpanelscale;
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
    /// Scene names filled in by setplanetA and setplanetB. They stay null until a matching planet
    /// id is found in one of the grade lists.
    /// </summary>
    string missionscene1;
    string missionscene2;
    string game1;
    string game2;
    public int pid1;
    public int pid2;
    private Transform oldParent;
    /// <summary>
    /// 1 when that mission counts as completed, otherwise 0. SetPlanet sets these and later steps
    /// read them to choose the label, the end panel and the scene to load.
    /// </summary>
    public int iscompleted1;
    public int iscompleted2;
    /// <summary>
    /// Step counter for nextplanet: 0 gives the first chain leg, 1 gives the second, and any higher
    /// value does nothing.
    /// </summary>
    int i = 0;
    private void Start()
    {
        blocker.SetActive(false);
        // The parent is saved here so that closepanel_IEnum can put popUp back after
        // openpanel_IEnum has moved it.
        oldParent = wholepanelscale.transform.parent;
        wholepanelscale.ResetToBeginning();
        wholepanelmove.ResetToBeginning();
        // Giving the move tween the scale tween's duration makes both finish together. The
        // coroutines wait only for wholepanelscale.duration.
        wholepanelmove.duration = wholepanelscale.duration;
    }
    public string game;
    public void SetPlanet(int planetid1, int completed1, string gamename1, int planetid2, int completed2, string gamename2)
    {
        // The stored value is treated as completed when it ends with the character 1. A missing
        // key yields an empty string and therefore 0.
        string mission1 = PlayerPrefs.GetString("mission1_id&completed");
        if (mission1.EndsWith("1"))
        {
            iscompleted1 = 1;
        }
        else
        {
            iscompleted1 = 0;
        }
        // The same local is reused for the second mission's key.
        mission1 = PlayerPrefs.GetString("mission2_id&completed");
        if (mission1.EndsWith("1"))
        {
            iscompleted2 = 1;
        }
        else
        {
            iscompleted2 = 0;
        }
        this.pid1 = planetid1;
        this.pid2 = planetid2;
        this.game1 = gamename1;
        this.game2 = gamename2;
        // Mission 1 has just become complete: the stored flag is not 1 but the caller passes 1.
        // Example: stored "…0" with completed1 = 1 sets up the first leg, from 860 to 140.
        if (iscompleted1 != completed1 && completed1 == 1)
        {
            planetchainmove.transform.localPosition = new Vector3(0, 860, 0);
            planetchainmove.from = new Vector3(0, 860, 0);
            planetchainmove.to = new Vector3(0, 140, 0);
            // Only the field takes the new value here.
            iscompleted1 = completed1;
            planetgamename.text = game1;
        }
        else if (iscompleted2 != completed2 && completed2 == 1)
        {
            planetchainmove.transform.localPosition = new Vector3(0, 140, 0);
            planetchainmove.from = new Vector3(0, 140, 0);
            planetchainmove.to = new Vector3(0, -444, 0);
            iscompleted2 = completed2;
            planetgamename.text = game2;
            nextbuttoncoll.enabled = false;
        }
        else if (iscompleted1 == completed1 && iscompleted2 == completed2 && completed1 != 0 && completed2 != 0)
        {
            planetchainmove.transform.localPosition = new Vector3(0, -444, 0);
            planetchainmove.from = new Vector3(0, -444, 0);
            planetchainmove.to = new Vector3(0, -444, 0);
        }
        else
        {
            planetchainmove.transform.localPosition = new Vector3(0, 860, 0);
            planetchainmove.from = new Vector3(0, 860, 0);
            planetchainmove.to = new Vector3(0, 860, 0);
            planetgamename.text = game1;
        }
    }

    public void setplanetA()
    {
        Debug.Log("start search");
        // The sprite is cleared first, so the null check below always passes and a planet whose id
        // is not found ends up with no sprite.
        planetA.sprite2D = null;
        if (planetA.sprite2D == null)
        {
            // Each grade list is searched in turn, and break leaves only the current loop. If the
            // same id appears in several lists, the match in the last list searched wins for both
            // the sprite and the scene name.
            for (int i = 0; i < gradek.listPlanetData.Count; i++)
            {
                if (pid1 == gradek.listPlanetData[i].planetID)
                {
                    Debug.Log("found");
                    // The sprite is loaded from a Resources folder by its file name under
                    // Sprites_Planet.
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + gradek.listPlanetData[i].planetSpriteFileName);
                    missionscene1 = gradek.listPlanetData[i].planetSceneName;

                    break;
                }
                else continue;

            }

            for (int j = 0; j < grade1.listPlanetData.Count; j++)
            {
                if (pid1 == grade1.listPlanetData[j].planetID)
                {
                    Debug.Log("found");
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade1.listPlanetData[j].planetSpriteFileName);
                    missionscene1 = grade1.listPlanetData[j].planetSceneName;

                    break;
                }
                else continue;

            }
            for (int k = 0; k < grade2.listPlanetData.Count; k++)
            {
                if (pid1 == grade2.listPlanetData[k].planetID)
                {
                    Debug.Log("found");
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade2.listPlanetData[k].planetSpriteFileName);
                    missionscene1 = grade2.listPlanetData[k].planetSceneName;

                    break;
                }
                else continue;

            }
            for (int l = 0; l < grade3.listPlanetData.Count; l++)
            {
                if (pid1 == grade3.listPlanetData[l].planetID)
                {
                    Debug.Log("found");
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade3.listPlanetData[l].planetSpriteFileName);
                    missionscene1 = grade3.listPlanetData[l].planetSceneName;

                    break;
                }
                else continue;

            }
            for (int m = 0; m < grade4.listPlanetData.Count; m++)
            {
                if (pid1 == grade4.listPlanetData[m].planetID)
                {
                    Debug.Log("found");
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade4.listPlanetData[m].planetSpriteFileName);
                    missionscene1 = grade4.listPlanetData[m].planetSceneName;

                    break;
                }
                else continue;

            }
            for (int n = 0; n < grade5.listPlanetData.Count; n++)
            {
                if (pid1 == grade5.listPlanetData[n].planetID)
                {
                    Debug.Log("found");
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade5.listPlanetData[n].planetSpriteFileName);
                    missionscene1 = grade5.listPlanetData[n].planetSceneName;

                    break;
                }
                else continue;
            }
            for (int o = 0; o < grade6.listPlanetData.Count; o++)
            {
                if (pid1 == grade6.listPlanetData[o].planetID)
                {
                    Debug.Log("found");
                    planetA.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade6.listPlanetData[o].planetSpriteFileName);
                    missionscene1 = grade6.listPlanetData[o].planetSceneName;

                    break;
                }
                else continue;

            }
        }
    }

    /// <summary>
    /// Same search as setplanetA, but for pid2, planetB and missionscene2.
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
                else continue;

            }

            for (int j = 0; j < grade1.listPlanetData.Count; j++)
            {
                if (pid2 == grade1.listPlanetData[j].planetID)
                {
                    Debug.Log("found");
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade1.listPlanetData[j].planetSpriteFileName);
                    missionscene2 = grade1.listPlanetData[j].planetSceneName;

                    break;
                }
                else continue;

            }
            for (int k = 0; k < grade2.listPlanetData.Count; k++)
            {
                if (pid2 == grade2.listPlanetData[k].planetID)
                {
                    Debug.Log("found");
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade2.listPlanetData[k].planetSpriteFileName);
                    missionscene2 = grade2.listPlanetData[k].planetSceneName;

                    break;
                }
                else continue;

            }
            for (int l = 0; l < grade3.listPlanetData.Count; l++)
            {
                if (pid2 == grade3.listPlanetData[l].planetID)
                {
                    Debug.Log("found");
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade3.listPlanetData[l].planetSpriteFileName);
                    missionscene2 = grade3.listPlanetData[l].planetSceneName;

                    break;
                }
                else continue;

            }
            for (int m = 0; m < grade4.listPlanetData.Count; m++)
            {
                if (pid2 == grade4.listPlanetData[m].planetID)
                {
                    Debug.Log("found");
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade4.listPlanetData[m].planetSpriteFileName);
                    missionscene2 = grade4.listPlanetData[m].planetSceneName;

                    break;
                }
                else continue;

            }
            for (int n = 0; n < grade5.listPlanetData.Count; n++)
            {
                if (pid2 == grade5.listPlanetData[n].planetID)
                {
                    Debug.Log("found");
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade5.listPlanetData[n].planetSpriteFileName);
                    missionscene2 = grade5.listPlanetData[n].planetSceneName;

                    break;
                }
                else continue;
            }
            for (int o = 0; o < grade6.listPlanetData.Count; o++)
            {
                if (pid2 == grade6.listPlanetData[o].planetID)
                {
                    Debug.Log("found");
                    planetB.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + grade6.listPlanetData[o].planetSpriteFileName);
                    missionscene2 = grade6.listPlanetData[o].planetSceneName;

                    break;
                }
                else continue;

            }
        }
    }
    public void openpanel()
    {
        StartCoroutine(openpanel_IEnum());
    }
    /// <summary>
    /// Opens the popup and, when SetPlanet chose a chain move, plays it and then swaps the mission
    /// panel back out.
    /// </summary>
    IEnumerator openpanel_IEnum()
    {

        // Ids below 100 are replaced by the fixed ids 501 and 505 before the lookups.
        if (pid1 < 100)
        {
            pid1 = 501;
        }
        if (pid2 < 100)
        {
            pid2 = 505;
        }
        // The sprites and scene names are resolved even when the popup does not open because
        // another animation is running.
        setplanetA();
        setplanetB();
        Debug.Log(pid1);
        Debug.Log(pid2);
        // While isAnimating is true, the open, close and next actions are ignored, so tweens from
        // two actions never overlap.
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            blocker.SetActive(true);

            popUp.parent = Hub_SceneManager.GetForPopUpsObj;
            // The move starts from wherever the panel currently sits, so reopening after a close
            // tweens from the actual position.
            wholepanelmove.from = wholepanelmove.transform.localPosition;
            wholepanelmove.PlayForward();
            wholepanelscale.PlayForward();
            yield return new WaitForSeconds(wholepanelscale.duration);
            // Both buttons stay inactive for the whole chain sequence so it cannot be interrupted.
            nextbuttoncoll.enabled = closebuttoncoll.enabled = false;
            // Chain animation runs only when from and to differ and the chain is not already at
            // its target; otherwise the panel just opens and the buttons are re-enabled (next only
            // while a mission remains).
            if (planetchainmove.from != planetchainmove.to && planetchainmove.to != planetchainmove.transform.localPosition)
            {
                missionpanelscale.PlayForward();
                yield return new WaitForSeconds(0.5f);
                // On the first leg, the label switches to the second game before the chain moves,
                // so it names the mission that is next.
                if(planetchainmove.to == new Vector3(0,140,0))
                {
                    planetgamename.text = game2;
                }
                planetchainmove.PlayForward();
                // This fixed wait has to cover the chain tween's length; it does not read
                // planetchainmove.duration.
                yield return new WaitForSeconds(2.2f);
                // With both missions complete, the completed panel is shown instead of returning
                // to the mission panel.
                if (iscompleted1 == 1 && iscompleted2 == 1)
                {
                    completedpanelscale.gameObject.SetActive(true);
                    completedpanelscale.PlayReverse();
                }
                else
                {
                    missionpanelscale.PlayReverse();
                }
            }
            closebuttoncoll.enabled = true;
            // The next button is usable only while at least one mission remains incomplete.
            nextbuttoncoll.enabled = !(iscompleted1 == 1 && iscompleted2 == 1);
            Hub_SceneManager.isAnimating = false;

        }
    }

    public void closepanel()
    {
        StartCoroutine(closepanel_IEnum());
    }
    /// <summary>
    /// Reverses the opening tweens, then reparents popUp and hides the blocker only after
    /// wholepanelscale.duration has passed.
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
    /// Sets the chain leg for the current step and starts loading a mission scene. i advances
    /// before the coroutine starts, so a second call takes the next leg.
    /// </summary>
    public void nextplanet()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            if (i == 0)
            {
                i += 1;
                planetchainmove.from = new Vector3(0, 860, 0);
                planetchainmove.to = new Vector3(0, 140, 0);
                StartCoroutine(nextplanetroutine());

            }
            else if (i == 1)
            {
                i += 1;
                planetchainmove.from = new Vector3(0, 140, 0);
                planetchainmove.to = new Vector3(0, -444, 0);
                StartCoroutine(nextplanetroutine());
            }
        }

    }
    /// <summary>
    /// Picks the first mission's scene unless mission 1 is already complete, in which case it picks
    /// the second. "Hub" is recorded through DataManager before the load.
    /// </summary>
    private IEnumerator nextplanetroutine()
    {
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
