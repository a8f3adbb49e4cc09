/*
 * Handles the back action on a menu screen, triggered by a click (which plays the sub-button
 * sound) or by holding Escape. It saves sceneToLoad under two PlayerPrefs keys, hides the planets
 * ring if it is showing, and loads "TransitionScene". Awake must first find the tagged UI
 * manager's ObjectRecorder and UI2SFX.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackBtnUI2 : MonoBehaviour {

	public string sceneToLoad;
	private Transform uImanager;
	private ObjectRecorder objr;
    public GameObject sceneLoader;

    private UI2SFX sfx;

    private void Awake() {
		uImanager = GameObject.FindGameObjectWithTag (Tagger.uImanager).transform;
		objr = uImanager.GetComponent <ObjectRecorder> ();
        sfx = uImanager.GetComponent<UI2SFX>();
    }
	private void OnClick(){
        sfx.PlaySubButtonClip();
        LoadScene ();
	}
    private void Update()
    {
        // GetKey stays true on every frame while Escape is held, so LoadScene can run on several
        // frames before the scene actually switches.
        if(Input.GetKey(KeyCode.Escape))
        {
            LoadScene();
        }
    }

    private void LoadScene()
    {
        PlayerPrefs.SetString("SceneToLoad", sceneToLoad);

        PlayerPrefs.SetString("LoadLevel", sceneToLoad);
        if (objr.PlanetsRing.gameObject.activeSelf)
        {
            objr.PlanetsRing.gameObject.SetActive(false);
        }
        SceneManager.LoadScene("TransitionScene");
        try
        {
            // If the object has no grandparent, the chained parent access throws, and the catch
            // only prints a message.
            transform.parent.parent.gameObject.SetActive(false);
        }
        catch
        {
            print("Ayoooooh, Cannot La " + gameObject.name);
        }

    }

}
