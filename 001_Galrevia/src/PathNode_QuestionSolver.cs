/*
 * Represents one node on the level map, which can be a game, a placeholder or a plain path point.
 * Start finds the Navigator_QuestionSolver, hides panels and particles for game and placeholder
 * nodes, and fills the labels. Locking shows a grey background and a lock sprite, and unlocking
 * tweens those away and plays a particle burst. A click on the node asks the navigator to walk
 * there, and the play button loads linkedGameSceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PathNode_QuestionSolver : MonoBehaviour
{
    public GameObject mainObject;
    public GameObject containerObject;
    public GameObject gameDescriptionPanel;
    public GameObject playButtonObject;
    public GameObject unlockedParticle;

    public GameObject lockSpriteObject;
    public UI2DSprite gameBGSpriteClass;

    public UILabel titleLabel;

    public UILabel panelTitleLabel;
    public UILabel panelContentLabel;
    public string titleLabelText;
    public string contentLabelText;
    public int pathIndex;
    public int zoneIndex;
    public bool isLockedZone;
    public bool isLocked;
    public bool isGame;
    public bool isPlaceHolder;
    public string linkedGameSceneName;

    public AudioClip descriptionAudio;

    AudioSource descriptionAudioSource;

    BoxCollider2D gameCollider;

    public Navigator_QuestionSolver navigatorScript;

    void Start()
    {
        // Uses the first Navigator_QuestionSolver found in the scene, overwriting any reference
        // assigned beforehand.
        navigatorScript = FindObjectOfType<Navigator_QuestionSolver>();

        if (isGame)
        {
            // The description voice plays through the navigator's AudioSource, which is fetched
            // only for game nodes.
            descriptionAudioSource = navigatorScript.gameObject.GetComponent<AudioSource>();
            unlockedParticle.SetActive(false);
            OnOffDescriptionPanel(false);
        }

        if (isPlaceHolder)
        {
            unlockedParticle.SetActive(false);
            OnOffDescriptionPanel(false);
        }

        if (titleLabel != null)
        {
            titleLabel.text = titleLabelText;
        }

        if (panelTitleLabel != null)
        {
            panelTitleLabel.text = titleLabelText;
        }

        if (panelContentLabel != null)
        {
            panelContentLabel.text = contentLabelText;
        }
    }

    /// <summary>
    /// The collider is fetched here, not in Start, so this can run before Start.
    /// </summary>
    public void SetIsLockedZone(int in_zoneIndex, bool in_isLockedZone)
    {
        if (isGame || isPlaceHolder)
        {
            gameCollider = containerObject.GetComponent<BoxCollider2D>();
        }

        isLockedZone = in_isLockedZone;

        // isLockedZone is stored on every node, but only game or placeholder nodes in the given
        // zone change their collider.
        if ((isGame || isPlaceHolder) && zoneIndex == in_zoneIndex)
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

        // The lock sprite is always active, and its scale decides whether it is visible.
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
        if (in_isOn)
        {
            StartCoroutine(RunOnDescriptionPanel());
        }
        else
        {
            // The panel is made active and then tweened to zero scale, so RunOnDescriptionPanel
            // needs only to scale it up.
            gameDescriptionPanel.SetActive(true);
            TweenScale.Begin(gameDescriptionPanel, 0.1f, Vector3.zero);
            TweenScale.Begin(playButtonObject, 0.1f, Vector3.zero);
        }
    }

    IEnumerator RunOnDescriptionPanel()
    {
        TweenScale.Begin(gameDescriptionPanel, 0.2f, Vector3.one);

        yield return new WaitForSeconds(0.2f);

        if (descriptionAudio != null)
        {
            descriptionAudioSource.PlayOneShot(descriptionAudio);
        }

        // The play button appears only on unlocked nodes, so a locked node shows its description
        // without any way to start the game.
        if (!isLocked)
        {
            TweenScale.Begin(playButtonObject, 0.1f, Vector3.one);
        }
    }

    /// <summary>
    /// The flags are cleared at once, before the animation. Colliders and isLockedZone effects are
    /// not reapplied here.
    /// </summary>
    public void PlayUnlockedAnimation()
    {
        isLockedZone = false;
        isLocked = false;
        StartCoroutine(RunUnlockedAnimation());
    }

    IEnumerator RunUnlockedAnimation()
    {
        // Only the lock sprite's scale and the background colour are tweened, which matches the
        // state SetIsLocked(false) would set instantly.
        TweenScale.Begin(lockSpriteObject, 0.3f, Vector3.zero).method = UITweener.Method.EaseOut;
        TweenColor.Begin(gameBGSpriteClass.gameObject, 0.3f, Color.white);

        yield return new WaitForSeconds(0.5f);

        unlockedParticle.SetActive(true);
        unlockedParticle.GetComponent<ParticleSystem>().Play();

        // The particle object stays active for 2 seconds of the burst and is then hidden again.
        yield return new WaitForSeconds(2f);

        unlockedParticle.SetActive(false);
    }
}
