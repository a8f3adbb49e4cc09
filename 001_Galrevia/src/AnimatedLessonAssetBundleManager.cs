/*
 * Downloads the animated-lesson asset bundle through AssetBundleDownloaderV2, then loads a
 * reference scene additively and passes the AnimatedLessonMenuData found there to the caller.
 * DownloadAssetBundle stores the loading object and the completion callback in fields, then starts
 * a coroutine. That coroutine wires progress-bar callbacks on the downloader, waits for its result
 * and keeps the bundle only on success. The two early failure points stop with an error box whose
 * buttons run the public retry and home actions, so assign those before starting a download.
 * UnloadAssetBundle releases the kept bundle afterwards.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Galrevia;
using PelvivelAssetBundle;
using UnityEngine.SceneManagement;

public class AnimatedLessonAssetBundleManager : Singleton<AnimatedLessonAssetBundleManager>
{
    /// <summary>
    /// Set only when the downloader reports success, and reset to null at the start of each
    /// download run.
    /// </summary>
    private AssetBundle assetBundle;
    private GameObject loadingObject;

    /// <summary>
    /// Held in a field because the coroutine invokes it only after the scene lookup finishes, and a
    /// second DownloadAssetBundle call before then replaces it.
    /// </summary>
    private System.Action<AnimatedLessonMenuData> onGetDataCompleteCallback;

    /// <summary>
    /// Scene loaded additively after a successful download; it must contain an
    /// AnimatedLessonMenuDataReference for the data lookup to succeed.
    /// </summary>
    private const string ANIMATED_LESSON_REFERENCE_SCENE = "AnimatedLessonMenuDataReferenceScene";

    #region Public Method

    public System.Action OnErrorMessageRetryButtonCallback;

    public System.Action OnErrorMessageHomeButtonCallback;

    public void DownloadAssetBundle(System.Action<AnimatedLessonMenuData> onCompleteCallback, GameObject loadingObject = null)
    {
        this.loadingObject = loadingObject;
        onGetDataCompleteCallback = onCompleteCallback;
        StartCoroutine(runDownloadAssetBundle());
    }

    public void UnloadAssetBundle()
    {
        if (assetBundle != null)
        {
            // Passing false frees the bundle's own data but keeps objects already loaded from it
            // alive, such as the menu data handed to the caller.
            assetBundle.Unload(false);
        }
    }

    private IEnumerator runDownloadAssetBundle()
    {
        // Written by the downloader's result callback, which can arrive on a later frame, and
        // polled by the WaitUntil below.
        bool _isProcessDone = false;
        bool _isProcessSuccess = false;

        AnimatedLessonMessage.Type _messageType = AnimatedLessonMessage.Type.NONE;
        AnimatedLessonMenuData _data = null;

        assetBundle = null;
        AnimatedLessonLoadingProgressBar _loadingProgressBar = null;
        // The progress bar is created when the download begins, updated for each progress value
        // and destroyed on completion; the null checks cover progress or completion arriving
        // without a begin.
        AssetBundleDownloaderV2.Instance.OnAnimatedLessonDownloadBeginCallback = () =>
        {
            _loadingProgressBar = AnimatedLessonLoadingProgressBar.CreateProgressBar(100);
        };
        AssetBundleDownloaderV2.Instance.OnAnimatedLessonDuringDownloadCallback = (value) =>
        {
            if (_loadingProgressBar != null)
            {
                _loadingProgressBar.SetProgress(value);
            }
        };
        AssetBundleDownloaderV2.Instance.OnAnimatedLessonDownloadCompleteCallback = () =>
        {
            if (_loadingProgressBar != null)
            {
                _loadingProgressBar.DestroyProgressBar();
            }
        };
        AssetBundleDownloaderV2.Instance.DownloadAnimatedLessonContent((status, messageType, assetBundle) =>
        {            
            Debug.Log("[Asset Bundle Status]: " + status);
            Debug.Log("[Asset Bundle Message Type]: " + messageType);

            if (status)
            {
                // this.assetBundle names the field, because the lambda parameter has the same
                // name.
                this.assetBundle = assetBundle;            
            }
            _messageType = messageType;

            _isProcessSuccess = status;
            _isProcessDone = true;
        }, loadingObject);

        // loadingObject may be null here, since the parameter defaults to
        // null.
        yield return new WaitUntil(() => _isProcessDone == true);

        // The loading object is shown for the scene-loading phase, then hidden either in
        // ShowErrorMessageBox or just before the final callback.
        if (loadingObject != null) loadingObject.SetActive(true);

        string _errorMessage = string.Empty;
        if (!_isProcessSuccess)
        {
            _errorMessage = AnimatedLessonMessage.GetUserFriendlyMessageWithErrorCode(_messageType);
            ShowErrorMessageBox(_errorMessage);
            yield break;
        }

        // Turns a scene that cannot be loaded into a user-facing error instead of a failed
        // LoadSceneAsync call.
        if (!Application.CanStreamedLevelBeLoaded(ANIMATED_LESSON_REFERENCE_SCENE))
        {
            _messageType = AnimatedLessonMessage.Type.FAILED_TO_GET_REFERENCE_SCENE;
            _errorMessage = AnimatedLessonMessage.GetUserFriendlyMessageWithErrorCode(_messageType);
            ShowErrorMessageBox(_errorMessage);
            yield break;
        }
        AsyncOperation _async = SceneManager.LoadSceneAsync(ANIMATED_LESSON_REFERENCE_SCENE, LoadSceneMode.Additive);
        yield return _async;

        // Searches every loaded scene for the first active reference component, which includes the
        // scene just loaded additively.
        AnimatedLessonMenuDataReference _dataReference = FindObjectOfType<AnimatedLessonMenuDataReference>();
        _data = _dataReference.menuData;

        // A null menuData shows the error box but does not stop the coroutine: the loading object
        // is hidden and the completion callback still receives null, so callers must handle a null
        // argument.
        if (_data == null)
        {
            Debug.Log("Data is null!!!");
            _messageType = AnimatedLessonMessage.Type.DATA_NOT_FOUND_IN_REFERENCE_SCENE;
            _errorMessage = AnimatedLessonMessage.GetUserFriendlyMessageWithErrorCode(_messageType);
            ShowErrorMessageBox(_errorMessage);
        }

        if (loadingObject != null) loadingObject.SetActive(false);
        onGetDataCompleteCallback.Invoke(_data);

    }

    /// <summary>
    /// Hides the loading indicator and opens an error box wired to the current retry and home
    /// actions; on the two early-exit paths the completion callback is never invoked.
    /// </summary>
    private void ShowErrorMessageBox(string errorMessage)
    {        
        if (loadingObject != null) loadingObject.SetActive(false);
        if (OnErrorMessageRetryButtonCallback != null)
        {
            OnErrorMessageRetryButtonCallback.GetInvocationList().ToList().RemoveAll((action) =>
            {
                return action == null;
            });
        }
        if (OnErrorMessageHomeButtonCallback != null)
        {
            OnErrorMessageHomeButtonCallback.GetInvocationList().ToList().RemoveAll((action) =>
            {
                return action == null;
            });
        }

        AnimatedLessonErrorMessageBox errorMEssageBox = AnimatedLessonErrorMessageBox.CreateErrorMessageBox(errorMessage, OnErrorMessageRetryButtonCallback, OnErrorMessageHomeButtonCallback);
    }

    /// <summary>
    /// Runs onCompleteCallback at once when sceneName can be loaded; otherwise shows a message box
    /// whose callback destroys it, and onCompleteCallback is not run.
    /// </summary>
    public void CheckSceneIsAvailable(string sceneName, System.Action onCompleteCallback)
    {
        Debug.Log("Check scene is available");
        if (Application.CanStreamedLevelBeLoaded(sceneName))
        {
            if (onCompleteCallback != null)
            {
                onCompleteCallback.Invoke();
            }
        }
        else
        {
            ZapRalbeMexUtility.ShowGameMessageBox("Scene Not Available", "Sorry, this movie is not available.", false, (gameMessageBox) =>
            {
                GameMessageBox.DestroyMessageBox(gameMessageBox);
            });
        }
    }
    #endregion
}
