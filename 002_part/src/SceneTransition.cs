using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene transition under the name most scripts call: the SceneTransitionV4 object, used
/// through its instance, that also tells when a transition starts and ends and remembers the
/// scene it left.
/// </summary>
public class SceneTransition : SceneTransitionV4
{
    /// <summary>
    /// The scene that was active when the last transition began.
    /// </summary>
    public static string lastScene;

    /// <summary>
    /// Called when a transition begins, before the old scene goes.
    /// </summary>
    public Action OnTransitionStarted;
    /// <summary>
    /// Called once the new scene is loaded.
    /// </summary>
    public Action OnTransitionEnded;

    /// <summary>
    /// The transition object; made when first needed and kept across scenes.
    /// </summary>
    public static SceneTransition Instance {
        get {
            SceneTransition instance = _transition as SceneTransition;
            if (instance == null) {
                instance = new GameObject("SceneTransition").AddComponent<SceneTransition>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Load the desired scene with the transition.
    /// </summary>
    /// <param name="sceneName">Target scene name.</param>
    public void LoadScene(string sceneName)
    {
        lastScene = SceneManager.GetActiveScene().name;
        // The object may have been hidden while idle; the transition runs on it.
        gameObject.SetActive(true);
        StartCoroutine(cLoadScene(sceneName));
    }

    IEnumerator cLoadScene(string sceneName)
    {
        if (OnTransitionStarted != null) {
            OnTransitionStarted();
        }
        bool isSceneLoaded = false;
        UnityAction<Scene, LoadSceneMode> onSceneLoaded = (scene, mode) => isSceneLoaded = true;
        SceneManager.sceneLoaded += onSceneLoaded;
        // One frame passes so the caller finishes its frame (and sets its callbacks) first.
        yield return null;
        SceneLoad(sceneName);
        yield return new WaitUntil(() => isSceneLoaded);
        SceneManager.sceneLoaded -= onSceneLoaded;
        if (OnTransitionEnded != null) {
            OnTransitionEnded();
        }
    }

    void Awake()
    {
        // As SceneTransitionV4's Awake, but the camera and animators may be missing when the
        // object is made in code: then the scene loads without animation.
        if (cameraTransition != null) {
            cameraTransition.gameObject.SetActive(false);
        }
        if (animatorTransitionShip != null) {
            animatorTransitionShip.gameObject.SetActive(false);
        }
        if (animatorTransitionCircle != null) {
            animatorTransitionCircle.gameObject.SetActive(false);
        }
        if (_transition != null && _transition != this && _transition is SceneTransition) {
            Destroy(gameObject);
            return;
        }
        _transition = this;
        DontDestroyOnLoad(gameObject);
    }
}
