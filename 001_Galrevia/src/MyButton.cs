/*
 * Confirm button that plays the confirm clip. It loads at once if no clip is reported playing;
 * otherwise it starts a 0.3 second Wait coroutine that loads afterwards. LoadScene saves the
 * ring's y rotation through the current scroll button, writes SceneToLoadStr under two PlayerPrefs
 * keys and opens "TransitionScene". While the button is held, ring rotation is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyButton : MonoBehaviour {

	private Transform uImanager;
	private ObjectRecorder objr;
    public GameObject sceneLoader;

    private UI2SFX sfx;

    private void Awake() {
		uImanager = GameObject.FindGameObjectWithTag (Tagger.uImanager).transform;
		objr = uImanager.GetComponent <ObjectRecorder> ();
        sfx = uImanager.GetComponent<UI2SFX>();
    }
	private void OnClick() {

        sfx.PlayConfirmClip();
        if(!sfx.isPlayingClip())
        {
            LoadScene();
        }
        else
        {
            StopCoroutine(Wait());
            StartCoroutine(Wait());
        }
	}



    public void LoadScene()
    {
        try
        {
            // A missing CurrentT2Btn or ScrollButtonUI2 throws here; the exception is caught and
            // printed, so the scene still loads.
            objr.CurrentT2Btn.GetComponent<ScrollButtonUI2>().SavePlanetRotationVal(objr.PlanetsRing.eulerAngles.y);
        }
        catch (System.Exception e)
        {
            print(e.Message);
        }


        PlayerPrefs.SetString("SceneToLoad", objr.SceneToLoadStr);
        PlayerPrefs.SetString("LoadLevel", objr.SceneToLoadStr);

        SceneManager.LoadScene("TransitionScene");
    }

	void OnPress(bool isPressed) {

		objr.PlanetsRing.GetComponent <SmoothTouchRotation> ().enabled = !isPressed;

	}

    /// <summary>
    /// Waits 0.3 seconds of scaled time and then runs the same LoadScene as a direct click.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.3f);

        LoadScene();
    }
}
