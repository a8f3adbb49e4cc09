/*
 * Fetches a JSON descriptor from ServerURL, reads a download path and a version from it, then
 * loads an asset bundle from Unity's cache or the network and extracts the AnimatedLessonMenuData
 * asset. GetInformationFromServer is the entry coroutine; on success it starts DownloadMenuData
 * through Coroutiner. It waits until either step has reported through onCompletedCallback. A
 * failed request, bad JSON, a timeout or a missing bundle each report false with null data.
 */
using System.Collections;
using Galrevia;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PelvivelAssetBundle;

public class AnimatedLessonMenuAssetBundle
{
    /// <summary>
    /// Seconds that DownloadMenuData waits for the WWW, measured with Time.time, so scaled game
    /// time is counted and not real time.
    /// </summary>
    private static float TIME_OUT = 60f;

    private static string ServerURL
    {
        get
        {
            // Testing
            return "file:///D:/Github/ZapZapMath%20-%20Android(5.6.2)/AssetBundles/MenuData/data.json";
        }
    }

    public static IEnumerator GetInformationFromServer(System.Action<bool, AnimatedLessonMenuData> onCompletedCallback)
    {
        bool isDone = false;

        Debug.Log("Start calling API.");
        WWWProcessorManager.CallAPI(ServerURL, (response, json) =>
        {
            if (response == WWWProcessor.ResponseStatusType.SUCCESS)
            {
                Debug.Log("Get Information from server success.");
                try
                {
                    AnimatedLessonMenuInfoResponse responsePacket = JsonConvert.DeserializeObject<AnimatedLessonMenuInfoResponse>(json);
                    // DownloadMenuData reports success and failure through this callback, which
                    // sets isDone only after forwarding the result, so the outer wait ends after
                    // the caller has been notified.
                    Coroutiner.StartCoroutine(DownloadMenuData(responsePacket.data, (status, data) =>
                    {
                        if (status)
                        {
                            onCompletedCallback.Invoke(true, data);
                        }
                        else
                        {
                            onCompletedCallback.Invoke(false, null);
                        }
                        isDone = true;
                    }));
                }
                catch(System.Exception)
                {
                    Debug.Log("Failed to parse json data");   
                    onCompletedCallback.Invoke(false, null);                    
                    isDone = true;     
                }                
            }
            else
            {
                isDone = true;
                onCompletedCallback.Invoke(false, null);
                Debug.Log("Get Information from server failed.");
            }
        });

        yield return new WaitUntil(() => isDone == true);
        Debug.Log("Return result.");
    }

    private static IEnumerator DownloadMenuData(AnimatedLessonMenuInfo_Data infoData, System.Action<bool, AnimatedLessonMenuData> onCompletedCallback)
    {
        var _path = infoData.downloadPath;
        var _version = infoData.version;

        Debug.Log("Download Animated lesson menu data");
        Debug.Log("Path: " + _path);
        Debug.Log("Version: " + _version);

        AnimatedLessonMenuData _respondData = null;

        float _startTime = Time.time;

        // Used only for logging; LoadFromCacheOrDownload makes the cache-or-download choice
        // itself, keyed by path and version.
        if (Caching.IsVersionCached(_path, _version))
        {
            Debug.Log("Animated Lesson Menu data is cached.");
        }
        else
        {
            Debug.Log("Animated Lesson Menu is download from server.");
        }

        WWW www = WWW.LoadFromCacheOrDownload(_path, _version);

        // Polls once per frame until the request is done or the timeout passes; for example, with
        // a start at Time.time 10 and TIME_OUT 60, the loop gives up on the first frame where
        // Time.time reaches 70.
        do
        {
            yield return null;
        }
        while (!www.isDone && Time.time - _startTime < TIME_OUT);

        if(!www.isDone)
        {
            onCompletedCallback.Invoke(false, _respondData);
            yield break;
        }
        AssetBundle bundle = www.assetBundle;
        if (bundle == null)
        {
            onCompletedCallback.Invoke(false, _respondData);
            yield break;
        }

        // The asset name and type must match the built bundle; a mismatch yields a null asset,
        // which is still reported with status true.
        AssetBundleRequest request = bundle.LoadAssetAsync("AnimatedLessonMenuData", typeof(AnimatedLessonMenuData));
        yield return request;
        _respondData = request.asset as AnimatedLessonMenuData;
        // Unloading with false frees the bundle but leaves the loaded menu data usable in the
        // callback.
        bundle.Unload(false);

        onCompletedCallback.Invoke(true, _respondData);
    }
}

/// <summary>
/// Shape of the server reply; data holds the bundle path and the cache version used by
/// DownloadMenuData.
/// </summary>
public class AnimatedLessonMenuInfoResponse : WWWProcessor.ServerResponse
{
    public AnimatedLessonMenuInfo_Data data;
}
public class AnimatedLessonMenuInfo_Data
{
    public string downloadPath;
    public int version;
}
