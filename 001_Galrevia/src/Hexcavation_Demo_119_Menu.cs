/*
 * Two button handlers load either the online or the offline demo scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hexcavation_Demo_119_Menu : MonoBehaviour {

	public void GoOnline()
    {
        SceneManager.LoadScene("Hexcavation_Demo_119_NewURL");
    }

    public void GoOffline()
    {
        SceneManager.LoadScene("Hexcavation_Demo_119_Offline");
    }
}
