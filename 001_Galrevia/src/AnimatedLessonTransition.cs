/*
 * Persistent scene-transition overlay. Instance creates it from a Resources prefab on first use,
 * and Awake marks it DontDestroyOnLoad so it survives scene changes; any later copy destroys
 * itself. LoadScene runs one coroutine that shows the blocker and curtain, plays the closing
 * animation and waits out its length. It then sets the screen orientation, waits one second, loads
 * the scene asynchronously and calls the optional callback. Finally it plays the opening animation
 * and hides both objects again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimatedLessonTransition : MonoBehaviour
{
    private static AnimatedLessonTransition _instance;
    public static AnimatedLessonTransition Instance
	{
		get
		{
			if( _instance == null )
			{
				// Instantiating runs Awake at once, which already stores _instance, so the next
				// line assigns the same component again.
				GameObject transitionGameObject = (GameObject)Instantiate( Resources.Load("Prefabs/AnimatedLessonTransition") );

				_instance = transitionGameObject.GetComponent<AnimatedLessonTransition>();
            }
			return _instance;
		}
    }

    public GameObject blocker;
    public GameObject curtain;

    public Animator animator;

    private GameObject thisGameObject;

    #region Unity Function

    private void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(this.transform.gameObject);
            _instance = this;
        }
        else
        {
            // The rest of Awake still runs on the copy being destroyed, since Destroy takes effect
            // at the end of the frame.
            Destroy(this.transform.gameObject);
        }

        thisGameObject = base.gameObject;

        blocker.SetActive(false);
        curtain.SetActive(false);
    }

    #endregion

    public static void LoadScene(string sceneName, int screenType = 0, System.Action onSceneLoadCompleteCallback = null)
    {
        Instance._LoadScene(sceneName, screenType, onSceneLoadCompleteCallback);
    }

    void _LoadScene(string sceneName, int screenType, System.Action onSceneLoadCompleteCallback)
    {
        StartCoroutine(RunLoadScene(sceneName, screenType, onSceneLoadCompleteCallback));
    }

    IEnumerator RunLoadScene(string sceneName, int screenType, System.Action onSceneLoadCompleteCallback)
    {
        blocker.SetActive(true);
        curtain.SetActive(true);

        yield return null;
        animator.Play("CurtainClose");

        // Waiting one frame lets the animator enter CurtainClose, so the length read next belongs
        // to that state and not to the previous one.
        yield return null;
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

        // A value of 0 forces landscape and 1 forces portrait; any other value leaves the
        // orientation unchanged.
        if (screenType == 0)
        {
            ChangeToLandscape();
        }
        else if (screenType == 1)
        {
            ChangeToPortrait();
        }

        yield return new WaitForSeconds(1);

        // A single-mode load replaces the current scene; this object remains because of
        // DontDestroyOnLoad.
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
        yield return new WaitUntil(() => op.isDone);

        // Runs after the new scene has loaded but while the curtain is still closed.
        if (onSceneLoadCompleteCallback != null)
        {
            onSceneLoadCompleteCallback();
        }

        yield return null;
        animator.Play("CurtainOpen");

        yield return null;
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

        blocker.SetActive(false);
        curtain.SetActive(false);
    }

    public void ChangeToLandscape()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    public void ChangeToPortrait()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = false;
    }
}
