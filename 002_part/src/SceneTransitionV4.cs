using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The script for loading a new scene with transition animation.
/// </summary>
public class SceneTransitionV4 : MonoBehaviour
{
    /// <summary>
    /// The transition object instance.
    /// </summary>
    public static SceneTransitionV4 _transition;
    /// <summary>
    /// The transition object instance.
    /// </summary>
    public static SceneTransitionV4 transition {
        // The getter lazily loads the "SceneTransitionV4" prefab from Resources on first use, so
        // calls work even if no transition object was placed in the scene.
        get {
            if (_transition == null) {
                // Instantiate new transition object.
                GameObject _transitionObject = Instantiate(Resources.Load("SceneTransitionV4")) as GameObject;
                // Awake on the new instance has already run and set _transition, so this
                // assignment points at the same component.
                _transition = _transitionObject.GetComponent<SceneTransitionV4>();
            }
            return _transition;
        }
    }

    #region Transition Object
    /// <summary>
    /// The transition camera.
    /// </summary>
    public Camera cameraTransition;
    /// <summary>
    /// The name of the animation clip to play.
    /// </summary>
    public string[] stringAnimationClipName;
    /// <summary>
    /// List of the ship to be used to display the ship selection.
    /// </summary>
    public GameObject[] objectShipType;
    /// <summary>
    /// The animator of the transition.
    /// </summary>
    public Animator animatorTransitionShip;
    /// <summary>
    /// The animator of the transition (circular version).
    /// </summary>
    public Animator animatorTransitionCircle;
    /// <summary>
    /// The pause duration between playing the animation clip (for delay).
    /// </summary>
    public float[] floatAnimationClipPauseDuration = new float[]{3, 3};
    /// <summary>
    /// Whether to save data before loading a new scene.
    /// </summary>
    public bool saveDataOnLoadingNewScene = true;
    #endregion

    #region Scene Setting
    /// <summary>
    /// Load the desired scene.
    /// </summary>
    /// <param name="sceneName">Target scene name.</param>
    /// <param name="transitionType">Transition for circular style if 1, otherwise spaceship style.</param>
    public static void SceneLoad(string sceneName, int transitionType = 0)
    {
        // Going through the property creates the transition object if needed before the instance
        // method runs.
        transition._SceneLoad(sceneName, transitionType);
    }
    void _SceneLoad(string sceneName, int transitionType = 0)
    {
        // Without the ship animator the scene loads at once and synchronously, with no save and no
        // animation.
        if (animatorTransitionShip == null) {
            Debug.LogWarning("WARNING: Animation component not present. Loading the scene without animation...");
            SceneManager.LoadScene(sceneName);
            return;
        }
        // Save data.
        if (saveDataOnLoadingNewScene) {
            // Saving happens before the coroutine starts, so progress is written while the current
            // scene is still loaded.
            GameSystemDataManagement.Save();
        }
        // Start loading scene.
        StartCoroutine(cSceneLoad(sceneName, transitionType));
    }
    IEnumerator cSceneLoad(string sceneName, int transitionType)
    {
        // Waiting one frame lets the caller finish its current frame before the transition objects
        // turn on.
        yield return null;
        // Any value other than 1, including 0 and negatives, selects the ship transition.
        if (transitionType != 1) {
            ChangeToShip(GameSystemDataManagement_Data.data.playerShipType);

            cameraTransition.gameObject.SetActive(true);
            animatorTransitionShip.gameObject.SetActive(true);
            // One frame passes so the newly activated animator is running before a clip is played
            // on it.
            yield return null;

            AnimateClip(0);
            // A pause array that is too short simply skips the wait, so the next step follows at
            // once.
            if (floatAnimationClipPauseDuration.Length > 0) {
                yield return new WaitForSeconds(floatAnimationClipPauseDuration[0]);
            }
            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
            // The old scene stays behind the covering animation until the async load has fully
            // finished and activated the new scene.
            yield return new WaitUntil(() => op.isDone);
            AnimateClip(1);
            if (floatAnimationClipPauseDuration.Length > 1) {
                yield return new WaitForSeconds(floatAnimationClipPauseDuration[1]);
            }
            // The transition objects survive the scene change because the root is kept with
            // DontDestroyOnLoad.
            cameraTransition.gameObject.SetActive(false);
            animatorTransitionShip.gameObject.SetActive(false);
        }
        else {
            cameraTransition.gameObject.SetActive(true);
            animatorTransitionCircle.gameObject.SetActive(true);
            yield return null;
            // The circle clip names are fixed here, and both waits last 1 second, independent of
            // floatAnimationClipPauseDuration.
            animatorTransitionCircle.Play("IntoScene_Close");
            yield return new WaitForSeconds(1f);
            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
            yield return new WaitUntil(() => op.isDone);
            animatorTransitionCircle.Play("IntoScene_Open");
            yield return new WaitForSeconds(1f);
            cameraTransition.gameObject.SetActive(false);
            animatorTransitionCircle.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Transition Animation
    /// <summary>
    /// Show certain ship design on screen.
    /// </summary>
    /// <param name="id">ID of which ship to appear on screen, according to the index on the object list.</param>
    public void ChangeToShip(int id)
    {
        // An id past the end leaves the current ship selection unchanged. A negative id hides
        // every ship.
        if (objectShipType.Length > id) {
            Debug.Log("Change loading screen ship to ID " + id + ".");
            for (int i = 0; i < objectShipType.Length; i++) {
                objectShipType[i].SetActive(i == id);
            }
        }
        else {
            Debug.Log("Failed to change loading screen ship to ID " + id + " (is equal or more than " + objectShipType.Length + ").");
        }
    }
    void AnimateClip(int id)
    {
        // A missing clip name for this index skips the call, so the animator keeps its current
        // state.
        if (stringAnimationClipName.Length > id) {
            animatorTransitionShip.Play(stringAnimationClipName[id]);
        }
    }
    #endregion

    #region Initialize
    void Awake()
    {
        // Everything is hidden at startup, so the transition only appears once cSceneLoad enables
        // it.
        cameraTransition.gameObject.SetActive(false);
        animatorTransitionShip.gameObject.SetActive(false);
        animatorTransitionCircle.gameObject.SetActive(false);
        // Apply transition as a program singleton.
        if (_transition == null) {
            // The first instance becomes the persistent singleton. Later copies, such as a
            // scene-placed duplicate, destroy themselves.
            _transition = this;
            DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
        }
    }
    #endregion
}
