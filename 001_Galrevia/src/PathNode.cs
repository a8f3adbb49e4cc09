/*
 * Handles a clickable node that drives Navigator directly. OpenUpPanel swaps the title for the
 * enter panel and plays this node's clip through the navigator's audio source. A press stops that
 * audio, closes every description panel and clears isOnGameLevel. On a station node it also sets
 * the navigator's target and takes the first step up or down. This matches MoveToSelectedGame,
 * except that no run animation is started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PathNode : MonoBehaviour
{
    public GameObject enterGamePanel;
    public GameObject titleText;
    public UIButton button;
    public AudioClip clip;
    public string gameLevelName;
    public bool isLevel;
    public bool isStation;
    public int index;
    public static bool isPress;

    public Navigator nav;

    // Start is called before the first frame update
    void Start()
    {
        if (enterGamePanel != null)
        {
            enterGamePanel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OpenUpPanel()
    {
        StartCoroutine(OpenPanel());
    }

    IEnumerator OpenPanel()
    {
        titleText.SetActive(false);
        enterGamePanel.SetActive(true);
        nav.audioSource.clip = clip;
        nav.audioSource.Play();

        // Only waits out the clip; nothing runs after it.
        yield return new WaitForSeconds(clip.length);
    }

    void OnPress( bool isPressed)
    {
        if (isPressed)
        {
            nav.audioSource.Stop();
            nav.OffAllGameDescriptionPanels();
            nav.isOnGameLevel = false;
            if (isStation)
            {
                nav.targetLocationIndex = index;
                nav.isMoving = true;

                if (nav.targetLocationIndex > nav.currentLocationIndex)
                {
                    nav.currentLocationIndex++;
                    nav.isGoUp = true;
                }
                else if (nav.targetLocationIndex < nav.currentLocationIndex && nav.currentLocationIndex != 0)
                {
                    nav.currentLocationIndex--;
                    nav.isGoUp = false;
                }
            }
        }
    }
}
