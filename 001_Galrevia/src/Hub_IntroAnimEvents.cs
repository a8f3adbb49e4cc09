/*
 * Public methods meant to be called from animation events. GoToScene closes the circle blocker and
 * loads "Hub" after the tween ends. PlaySound stops any current audio before playing the new clip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class Hub_IntroAnimEvents : MonoBehaviour
{
    public TweenScale circleBlocker;

    private AudioSource source;

    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    #region Scene Changes

    public void GoToScene()
    {
        StartCoroutine(GoToScene_IEnum("Hub"));
    }

    private IEnumerator GoToScene_IEnum(string sceneName)
    {
        circleBlocker.PlayReverse();
        yield return new WaitForSeconds(circleBlocker.duration);
        SceneManager.LoadScene(sceneName);
    }

    #endregion

    #region Sound Stuff
    public void PlaySound(AudioClip clip)
    {
        source.Stop();
        source.PlayOneShot(clip);
    }

    #endregion

}
