/*
 * Holds one node on the Navigator's path: its lock state, zone lock, description panel and linked
 * game scene. Navigator sets the locks in its Start, opens or closes the panel when the character
 * arrives or leaves, and receives this node's pathIndex when its game button is clicked. A locked
 * node is greyed with a visible lock sprite and shows no play button. A zone-locked game node has
 * its collider disabled, so it cannot be clicked. The play button loads the scene named in
 * linkedGameSceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PathNode_YN : MonoBehaviour
{
    public GameObject mainObject;
    public GameObject containerObject;
    public GameObject gameDescriptionPanel;
    public GameObject playButtonObject;
    public GameObject unlockedParticle;
    public GameObject lockSpriteObject;
    public UI2DSprite gameBGSpriteClass;
    public int pathIndex;
    public int zoneIndex;
    public bool isLockedZone;
    public bool isLocked;
    public bool isGame;
    public string linkedGameSceneName;
    public AudioClip descriptionAudio;
    public Navigator navigatorScript;

    private AudioSource descriptionAudioSource;
    BoxCollider2D gameCollider;

    // Start is called before the first frame update
    void Start()
    {
        if (isGame) {
            // Description audio plays through the Navigator's AudioSource. Only game nodes fetch
            // it, which is also the only case where the panel opens.
            descriptionAudioSource = navigatorScript.gameObject.GetComponent<AudioSource>();
            unlockedParticle.SetActive(false);
            OnOffDescriptionPanel(false);
        }
    }

    public void SetIsLockedZone(int in_zoneIndex, bool in_isLockedZone)
    {
       if(isGame)
       {
            // Looked up on every call, because Navigator may call this before this node's own
            // Start has run.
            gameCollider = containerObject.GetComponent<BoxCollider2D>();
       }
      
        isLockedZone = in_isLockedZone;

        // The flag is always stored, but the collider only changes for a game node whose own zoneIndex
        // matches the requested zone.
        if (isGame && zoneIndex == in_zoneIndex)
        {
            if (isLockedZone)
            {
                gameCollider.enabled = false;
            }
            else
            {
                gameCollider.enabled = true;
            }
        }
    }

    public void SetIsLocked(bool in_isLocked)
    {
        isLocked = in_isLocked;

        // The lock sprite always stays active; whether it shows depends on its scale, 1 when
        // locked and 0 when unlocked.
        lockSpriteObject.SetActive(true);

        if (isLocked)
        {
            gameBGSpriteClass.color = Color.gray;
            lockSpriteObject.transform.localScale = Vector3.one;
        }
        else
        {
            gameBGSpriteClass.color = Color.white;
            lockSpriteObject.transform.localScale = Vector3.zero;
        }
    }

    public void OnClickPlayButton()
    {
        SceneManager.LoadScene(linkedGameSceneName);
    }

    public void OnClickGameButton()
    {
        navigatorScript.MoveToSelectedGame(pathIndex);
    }

    public void OnOffDescriptionPanel(bool in_isOn)
    {
        if(in_isOn)
        {
            StartCoroutine(RunOnDescriptionPanel());
        }
        else
        {
            // Activated first so the scale-down tween runs. Later scale-up tweens can then show it
            // without reactivating it.
            gameDescriptionPanel.SetActive(true);
            TweenScale.Begin(gameDescriptionPanel, 0.1f, Vector3.zero);
            TweenScale.Begin(playButtonObject, 0.1f, Vector3.zero);
        }
    }

    IEnumerator RunOnDescriptionPanel()
    {

        TweenScale.Begin(gameDescriptionPanel, 0.2f, Vector3.one);
        yield return new WaitForSeconds(0.2f);

        if(descriptionAudio != null)
        {
            descriptionAudioSource.PlayOneShot(descriptionAudio);
        }
        // A locked node shows its description but never its play button.
        if (!isLocked)
        {
            TweenScale.Begin(playButtonObject, 0.1f, Vector3.one);
        }
    }

    public void PlayUnlockedAnimation()
    {
        // Sets the flags only; the collider and colours change through the tweens below, not
        // through SetIsLocked.
        isLockedZone = false;
        isLocked = false;
        StartCoroutine(RunUnlockedAnimation());
    }

    IEnumerator RunUnlockedAnimation()
    {
        // The lock sprite shrinks with a bounce while the background tints from grey to white.
        TweenScale.Begin(lockSpriteObject, 0.3f, Vector3.zero).method = UITweener.Method.BounceOut;
        TweenColor.Begin(gameBGSpriteClass.gameObject, 0.3f, Color.white);
        yield return new WaitForSeconds(0.5f);
        unlockedParticle.SetActive(true);
        unlockedParticle.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(2f);
        unlockedParticle.SetActive(false);
    }
}
