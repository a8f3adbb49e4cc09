using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Transition from the planet menu to the hub: the menu activates it and calls Execute, which plays
/// the transition and then loads the hub.
/// </summary>
public class TransitiionFromSystemMenuToHub : MonoBehaviour
{
    public UITweener transitionTween;
    public float transitionDuration = 1f;

    public void Execute()
    {
        StartCoroutine(RunTransition());
    }

    private IEnumerator RunTransition()
    {
        if (transitionTween != null)
        {
            transitionTween.ResetToBeginning();
            transitionTween.PlayForward();
        }

        yield return new WaitForSeconds(transitionDuration);

        SceneManager.LoadScene(GameSetting.SCENE_OF_HUB);
    }
}
