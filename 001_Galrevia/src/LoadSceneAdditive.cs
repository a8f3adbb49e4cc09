/*
 * Fades in a background tween, additively loads a "Loading" scene, then fetches an asset bundle
 * from the cache or the network while reporting progress to the LoadingBackground found in that
 * scene. On success it loads the named scene additively from the bundle and unloads the loading
 * scene. The static scene_name_load_additive records which scene UnloadScene should remove. It
 * holds "Loading" during loading and after a failure, and scene_name once the bundle scene is
 * requested. On a download error, the close button is wired to UnloadScene, which removes the
 * loading scene and restores the music volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadSceneAdditive : MonoBehaviour {
    public TweenScale background;

	/// <summary>
	/// Static, so it is shared by every instance; UnloadScene unloads whatever scene name it holds.
	/// </summary>
	public static string scene_name_load_additive = "BalancingAct_AnimationLesson_rev";
    [Header("AssetBundle Setup")]
    public string scene_url, scene_name;
    /// <summary>
    /// Passed to LoadFromCacheOrDownload: a cached bundle with the same version is reused, while a
    /// different version is downloaded again.
    /// </summary>
    public int bundleVersion;

    public void LoadToSceneAdditive()
    {
        // Returns at once; the work runs as a coroutine on this component, so it stops if this
        // object is disabled or destroyed.
        StartCoroutine(Iloading());
    }

    IEnumerator Iloading()
    {
        if (SoundManager_ZapZapMath.Instance != null)
        {
            // Silences the music during the transition; UnloadScene raises it back to 0.5.
            SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(0f, true, 0.1f);
        }

        background.PlayForward();
        // Waits out the tween so the background has finished appearing before the loading scene is
        // requested.
        yield return new WaitForSeconds(background.duration);

        Debug.Log("Start loading.");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        Debug.Log("Loading Scene is loading.");
        scene_name_load_additive = "Loading";
        // An additive LoadScene finishes on a later frame, so isLoaded is polled before searching
        // for objects in that scene.
        yield return new WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetSceneByName("Loading").isLoaded);
        Debug.Log("Loading Scene Load Sucessful.");

        background.ResetToBeginning();

        // The cache must be ready before LoadFromCacheOrDownload can use it.
        while (!Caching.ready)
            yield return null;

        LoadingBackground loadComponent = null;

        // The LoadingBackground may not exist yet right after loading, so the search is retried
        // once per frame until one is found.
        do
        {
            yield return null;
            loadComponent = FindObjectOfType<LoadingBackground>();
        } while (loadComponent == null);

        loadComponent.setProgression(0);

        Debug.Log("Loading Scene progression set to Zero.");
        var www = WWW.LoadFromCacheOrDownload("https://bundles.example/" + scene_url, bundleVersion);
        while (!www.isDone)
        {
            // progress runs from 0 to 1; for example, 0.437 is shown as "43%".
            loadComponent.setProgression(www.progress);
            yield return null;
        }

        Debug.Log("ERROR: " + www.error);
        Debug.Log("Check is online or not.");
        // A non-empty error means the download failed. The close button is shown and given
        // UnloadScene, which removes "Loading" because of the name set just below.
        if (string.IsNullOrEmpty(www.error) == false)
        {
            loadComponent.setCloseButtonActive();
            scene_name_load_additive = "Loading";
            loadComponent.setProgressionTextSize(78);
            loadComponent.setProgressionText("Failed to load revision module. Check your internet connection");
            loadComponent.addButtonListener(UnloadScene);
        }
        else
        {
            do
            {
                yield return null;
                loadComponent.setProgression(www.progress);
            } while (!www.isDone);

            // The bundle must be loaded before SceneManager can load a scene stored in it by name.
            var assetBundle = www.assetBundle;
            string[] assetBundleScenePath = assetBundle.GetAllScenePaths();

            if(assetBundleScenePath.Length > 0)
            {
                Debug.Log(" Asset Bundle Scene path: "+assetBundleScenePath[0]);
                // Set before loading, so a later UnloadScene removes the bundle scene instead of
                // the loading scene.
                scene_name_load_additive = scene_name;
                UnityEngine.SceneManagement.SceneManager.LoadScene(scene_name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }

            yield return new WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetSceneByName(scene_name).isLoaded);
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("Loading");
            // Unload(false) releases the bundle itself but keeps the objects already loaded from
            // it, which the new scene still uses.
            assetBundle.Unload(false);
            Debug.Log("assetBundle.Unload");
            www.Dispose();
        }
    }

    public void UnloadScene()
    {
        if (SoundManager_ZapZapMath.Instance != null)
        {
            SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(0.5f, true, 0.1f);
        }
        UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene_name_load_additive);
    }

    public void CleanCache()
    {
        Caching.CleanCache();
        if (Caching.CleanCache())
        {
            Debug.Log("Clean Cache Sucessful");
        }
        else
        {
            Debug.Log("Clean Cache Failed");
        }
    }
}
