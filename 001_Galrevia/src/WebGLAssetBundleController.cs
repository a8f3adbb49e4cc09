/*
 * Loads WebGL asset bundles in coroutines run through Coroutiner, reporting progress on
 * OnDownloadProgress and results to callbacks. GetFont fetches a bundle named after the font,
 * hands back the font and unloads the bundle. DownloadOrLoadFromCache fetches the bundle chosen by
 * WebGLPlanetAssetBundle and keeps it loaded. It also maps that bundle's scene names to scene
 * paths, so later requests for a scene from that bundle answer at once.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class WebGLAssetBundleController
{
    public static NMEventManager<float> OnDownloadProgress = new NMEventManager<float>();
    static AssetBundle assetBundle;
    /// <summary>
    /// Maps each scene file name, without extension, to its scene path for the bundle currently
    /// held in assetBundle.
    /// </summary>
    static Dictionary<string, string> loadedAssetBundles = new Dictionary<string, string>();

    /// <summary>
    /// The base folder depends on the game version, the same value used as the cache version below.
    /// </summary>
    static string URL
    {
        get
        {
            return "https://downloads.example/mathgame_webgl/dlcs/v" + GameSetting.WEBGLGAMEVERSION + "/";
        }
    }

    public static void GetFont(string fontName, UnityAction<bool, Font> callback)
    {
        Coroutiner.StartCoroutine(CoGetFont(fontName, callback));
    }

    static IEnumerator CoGetFont(string fontName, UnityAction<bool, Font> callback)
    {
        // Downloads wait until Unity's cache system is ready.
        while (!Caching.ready)
        {
            yield return null;
        }

        string fullURL = URL + fontName.ToLower() + ".dlc";
        Debug.Log("Asking for: " + fontName + " from " + fullURL);

        // -1 announces that a download is starting, before any real 0 to 1 progress value.
        OnDownloadProgress.Invoke(-1);

        // A changed version number makes Unity download again instead of reusing the cached copy.
        var www = WWW.LoadFromCacheOrDownload(fullURL, GameSetting.WEBGLGAMEVERSION);

        while (!www.isDone)
        {
            Debug.Log("Progress: " + www.progress * 100 + "%");
            OnDownloadProgress.Invoke(www.progress);
            yield return null;
        }

        yield return www;

        // A failed download ends here without touching any bundle.
        if (!string.IsNullOrEmpty(www.error))
        {
            callback(false, null);
            yield break;
        }

        var assetBundle = www.assetBundle;
        if (assetBundle.Contains(fontName))
        {
            callback(true, assetBundle.LoadAsset<Font>(fontName.ToLower()));
        }
        else
        {
            callback(false, null);
        }

        // Unload(false) frees the bundle but keeps the loaded font alive for the caller.
        assetBundle.Unload(false);
        www.Dispose();
    }

    public static void DownloadOrLoadFromCache(string sceneName, UnityAction<bool, string> callback, string customKeyword = "")
    {
        // Scenes already mapped answer synchronously, inside this call, without a download.
        if (!loadedAssetBundles.ContainsKey(sceneName))
        {
            Coroutiner.StartCoroutine(CoDownloadOrLoadFromCache(sceneName, callback, customKeyword));
        }
        else
        {
            callback(true, loadedAssetBundles[sceneName]);
        }
    }

    static IEnumerator CoDownloadOrLoadFromCache(string sceneName, UnityAction<bool, string> callback, string customKeyword)
    {
        while (!Caching.ready)
        {
            yield return null;
        }

        string fullURL = URL + WebGLPlanetAssetBundle.GetGameAssetBundleName(customKeyword);
        Debug.Log("Asking for: " + sceneName + " from " + fullURL);

        OnDownloadProgress.Invoke(-1);

        var www = WWW.LoadFromCacheOrDownload(fullURL, GameSetting.WEBGLGAMEVERSION);

        while (!www.isDone)
        {
            Debug.Log("Progress: " + www.progress * 100 + "%");
            OnDownloadProgress.Invoke(www.progress);
            yield return null;
        }

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            callback(false, www.error);
            yield break;
        }

        // Only one scene bundle is held: the previous one is unloaded together with its loaded
        // assets, and its scene map is cleared before the new bundle replaces it.
        if (assetBundle != null)
        {
            assetBundle.Unload(true);
            loadedAssetBundles.Clear();
        }
        assetBundle = www.assetBundle;

        var scenePaths = assetBundle.GetAllScenePaths();
        int scenePathsLength = scenePaths.Length;
        if (scenePathsLength == 0)
        {
            callback(false, "There are no scenes for AssetBundle: " + sceneName);
        }
        else
        {
            for (int i = 0; i < scenePathsLength; ++i)
            {
                // Two scene paths with the same file name would make Add throw.
                loadedAssetBundles.Add(Path.GetFileNameWithoutExtension(scenePaths[i]), scenePaths[i]);
                Debug.Log("Adding from assetbundle " + scenePaths[i]);
            }

            if (loadedAssetBundles.ContainsKey(sceneName))
            {
                callback(true, loadedAssetBundles[sceneName]);
            }
            else
            {
                callback(false, "Scene " + sceneName + " could not be found in asset bundle from " + fullURL);
            }
        }
        www.Dispose();
    }
}
