/*
 * Sends the player back to a set scene: GoToStart clears the shared resume flag and question index
 * on Prototype_Data, then loads levelName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndGame : MonoBehaviour
{
    public string levelName;

    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToStart()
    {
        Prototype_Data.instance.isResumeFromGame = false;
        Prototype_Data.instance.currentIndex = 0;
        SceneManager.LoadScene(levelName);
    }


}
