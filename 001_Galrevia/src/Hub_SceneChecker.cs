using UnityEngine;

/// <summary>
/// Kept alive across scene loads so it can record which scene was left. Only the first instance
/// survives; any later copy destroys itself.
/// </summary>
public class Hub_SceneChecker : MonoBehaviour
{
    private static Hub_SceneChecker _this;

    private void Awake()
    {
        if (_this == null)
        {
            // The handler is subscribed only here, so it is added once even though each hub visit
            // creates a new copy.
            _this = this;
            DontDestroyOnLoad(this.gameObject);

            //Call to check the scene so that it will save the last scene
            UnityEngine.SceneManagement.SceneManager.sceneUnloaded += SaveLastScene;
            Debug.Log("Added function to check between scenes");
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Runs on every scene unload. It reads the active scene, which by then is the scene being
    /// entered, not the one unloaded. Does nothing until user data has arrived.
    /// </summary>
    private void SaveLastScene<Scene>(Scene scene)
    {
        //Only set last scene if user data has been received
        if (UserMap.currentUserMapResponse != null)
        {
            if (PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "GuidedTutorialInt", 0) == 1)
            {
                //Set last scene if not in hub, only set last scene if not transition scene
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Hub")
                {
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "TransitionScene")
                    {
                        Hub_FastTravel.lastScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                        Debug.Log("////////// " + Hub_FastTravel.lastScene + " //////////");
                    }
                }
            }
            else
            {
                // Before the guided tutorial is finished, the last scene is always this planet
                // select name, whatever scene was really visited.
                Hub_FastTravel.lastScene = "PlanetSelectionMenuV3.2";
                Debug.Log("Forcing last scene to be planet select scene so hub will trigger return from planet select anim");
                Debug.Log("////////// " + Hub_FastTravel.lastScene + " //////////");
            }
        }
    }
}
