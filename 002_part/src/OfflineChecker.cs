/*
 * Polls connectivity on a repeating timer. For players in normal login mode, it shows an offline
 * notice prefab while offline and removes the notice once back online. Each check schedules the
 * next one with Invoke. Every scene load cancels the pending check and runs one at once, and that
 * check restarts the cycle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OfflineChecker : Singleton<OfflineChecker>
{
    private GameObject inGameOfflineMessageBoxObject;

    [SerializeField]
    private float checkingInterval = 5;

    // Start is called before the first frame update
    void Start()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
        InvokeToCheck();
    }

    private void InvokeToCheck()
    {
        // Invoke finds the method by its name, so renaming CheckForInternetConnection would stop
        // the polling without a compile error.
        Invoke("CheckForInternetConnection", checkingInterval);
    }

    private void CheckForInternetConnection()
    {
        if(UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
        {
            if (GameSetting.isOnline() == false)
            {
                // At most one notice exists at a time.
                if (inGameOfflineMessageBoxObject == null)
                {
                    inGameOfflineMessageBoxObject = Instantiate(Resources.Load("Prefabs/Panel_InGameOfflineMessageBox")) as GameObject;
                    // Parented under the message box UI root, keeping the prefab's local layout.
                    inGameOfflineMessageBoxObject.transform.SetParent(GameMessageBoxUiRoot.Instance.transform, false);
                }
            }
            else
            {
                DestroyInGameOfflineMessageBoxObject();
            }
        }                     

        // Reschedules in every login mode, so polling keeps running.
        InvokeToCheck();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Cancelling first stops a second chain of checks from starting alongside the one this
        // call begins.
        CancelInvoke("CheckForInternetConnection");
        CheckForInternetConnection();
    }

    public bool HasOfflineMessageObject()
    {
        return inGameOfflineMessageBoxObject != null;
    }

    public void DestroyInGameOfflineMessageBoxObject()
    {
        if (inGameOfflineMessageBoxObject != null)
        {
            Destroy(inGameOfflineMessageBoxObject);
            inGameOfflineMessageBoxObject = null;
        }
    }
}
