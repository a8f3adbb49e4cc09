/*
 * Keeps one per-scene list of voice-over handlers, loads their clips and hands them over, and
 * tracks the versions of downloaded voice-over packs. Initialize registers with
 * VoiceOverAssetBundleManagerHelper as present but not ready and builds a shared list of the
 * handlers' audio sources. It then loads each entry's English clip from Resources, passes the
 * combined clips to every handler's SetUp with English forced, and flags itself ready.
 * OnDownloadingVoiceOverComplete does the same hand-over from an asset bundle request, filtering
 * clips by selected language and handler keyword. The static methods store pack versions in
 * PlayerPrefs under "VoiceOverPack_" plus the pack language code and check Unity's cache for them.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoiceOverAssetBundleManager : SingletonForScene<VoiceOverAssetBundleManager>
{
    [SerializeField]
    private GameObject voiceOverButtonObject;

    /// <summary>
    /// Only handlers that are in this list when Initialize runs receive clips; a handler added
    /// later through AddVoiceOverHandler is not set up by an earlier Initialize.
    /// </summary>
    [SerializeField]
    private List<VoiceOverAssetBundleHandler> voiceOverHandlerList = new List<VoiceOverAssetBundleHandler>();
    [SerializeField]
    private List<GameObject> voiceOverButtonObjectList = new List<GameObject>();

    public const string VOICE_OVER_PACK_KEY = "VoiceOverPack";

    /// <summary>
    /// Created in Initialize and shared by reference with every handler, so a play on one handler
    /// can stop the others.
    /// </summary>
    private List<AudioSource> voiceOverAudioSourceList;
    /// <summary>
    /// Names of handler objects whose sources stay out of the shared stop list.
    /// </summary>
    private List<string> excludingAudioSourceNameList;
    /// <summary>
    /// True once clips have been handed to the handlers; read through GetIsReady.
    /// </summary>
    private bool isReady;

    private const bool FORCE_TO_ONLY_ENGLISH_US = true;
    private const bool HAS_QUESTION_VOICE_OVER = false;

    /// <summary>
    /// Hides the single voice-over button and every listed button object at startup; null entries
    /// are skipped.
    /// </summary>
    private void Awake()
    {
        if (voiceOverButtonObject != null)
        {
            voiceOverButtonObject.SetActive(false);
        }
        int buttonObjectsLength = voiceOverButtonObjectList.Count;
        if (buttonObjectsLength > 0)
        {
            for (int i = 0; i < buttonObjectsLength; i++)
            {
                GameObject buttonObject = voiceOverButtonObjectList[i];
                if (buttonObject != null)
                {
                    buttonObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clears the helper's flags so it stops reporting a manager; the null check covers the case
    /// where the helper instance is null.
    /// </summary>
    private void OnDestroy()
    {
        if (VoiceOverAssetBundleManagerHelper.Instance != null)
        {
            VoiceOverAssetBundleManagerHelper.Instance.SetHasVoiceOverAssetBundleManager(false);
            VoiceOverAssetBundleManagerHelper.Instance.SetIsVoiceOverAssetBundleManagerReady(false);
        }
    }

    public void Initialize()
    {
        // The flags are set before any loading, so until SetToBeReady the helper reports a manager
        // that is not yet ready.
        VoiceOverAssetBundleManagerHelper.Instance.SetHasVoiceOverAssetBundleManager(true);
        VoiceOverAssetBundleManagerHelper.Instance.SetIsVoiceOverAssetBundleManagerReady(false);
        
        voiceOverAudioSourceList = new List<AudioSource>();
        excludingAudioSourceNameList = new List<string>();
        excludingAudioSourceNameList.Add("Animator (Root Component)");

        int voiceOverHandlerListLength = voiceOverHandlerList.Count;
        for (int i = 0; i < voiceOverHandlerListLength; i++)
        {
            VoiceOverAssetBundleHandler voiceOverHandler = voiceOverHandlerList[i];
            if (voiceOverHandler != null)
            {
                AudioSource voiceOverAudioSource = voiceOverHandler.GetComponent<AudioSource>();
                // Every handler's source has playOnAwake switched off, excluded ones included;
                // only the shared stop list leaves them out.
                voiceOverAudioSource.playOnAwake = false;
                if (!excludingAudioSourceNameList.Contains(voiceOverHandler.name))
                {
                    voiceOverAudioSourceList.Add(voiceOverAudioSource);
                }
            }
        }

        Debug.Log("GameUtilZap.GetSelectedLanguageCode() = " + GameUtilZap.GetSelectedLanguageCode());
        List<AudioClip> list = new List<AudioClip>();
        List<string> contextNameList = new List<string>();
        for (int i = 0; i < voiceOverHandlerListLength; i++)
        {
            VoiceOverAssetBundleHandler voiceOverHandler = voiceOverHandlerList[i];
            if (voiceOverHandler != null)
            {
                VoiceOverAssetBundleHandler.AudioClipDataGroup[] voiceOverArray = voiceOverHandler.GetVoiceOverArray();
                int voiceOverArrayLength = voiceOverArray.Length;
                for (int j = 0; j < voiceOverArrayLength; j++)
                {
                    string languageCode = GetPackLanguageCode("en-us");
                    VoiceOverAssetBundleHandler.AudioClipDataGroup voiceOver = voiceOverArray[j];
                    string clipName = languageCode + voiceOverHandler.GetVoiceOverKeyword() + voiceOver.GetClipName();
                    // For clip name "Title" under keyword "_GameName_" this loads
                    // "VoiceOver/us/us_GameName_Title". A missing clip is skipped without a log,
                    // and that entry is left with no default clip.
                    AudioClip audioClip = Resources.Load<AudioClip>("VoiceOver/" + languageCode + "/" + clipName);
                    if (audioClip != null)
                    {
                        list.Add(audioClip);
                    }                    
                }
            }            
        }
        AudioClip[] audioClips = list.ToArray();
        for (int i = 0; i < voiceOverHandlerListLength; i++)
        {
            VoiceOverAssetBundleHandler voiceOverHandler = voiceOverHandlerList[i];
            if (voiceOverHandler != null)
            {
                // Every handler receives the full combined array and picks its own clips by exact
                // name in SetUp; true forces each handler to English whatever language is
                // selected.
                voiceOverHandler.SetUp(audioClips, voiceOverAudioSourceList, true);
            }
        }

        SetToBeReady();
    }

    /// <summary>
    /// Handles a finished asset bundle load. It keeps the clips whose names contain the selected
    /// language code and any handler's keyword, then gives them to every handler with the English
    /// override off. For "fr", a clip named "fr_GameName_Title" passes when some handler uses
    /// "_GameName_". Both tests are substring tests, not prefix matches.
    /// </summary>
    private void OnDownloadingVoiceOverComplete(AssetBundleRequest request)
    {
        List<string> contextNameList = new List<string>();
        int voiceOverHandlerListLength = voiceOverHandlerList.Count;
        for (int i = 0; i < voiceOverHandlerListLength; i++)
        {
            VoiceOverAssetBundleHandler voiceOverHandler = voiceOverHandlerList[i];
            if (voiceOverHandler != null)
            {
                string voiceOverKeywordForDownloading = voiceOverHandler.GetVoiceOverKeyword();
                contextNameList.Add(voiceOverKeywordForDownloading);
            }
        }

        Object[] objects = request.allAssets;
        int objectsLength = objects.Length;
        string selectedLanguageCode = GameUtilZap.GetSelectedLanguageCode();
        // "zh-CN" becomes "cn" to match the pack file names, as GetPackLanguageCode does.
        if (selectedLanguageCode == "zh-CN")
        {
            selectedLanguageCode = "cn";
        }
        int contextNamesLength = contextNameList.Count;
        List<AudioClip> list = new List<AudioClip>();
        for (int i = 0; i < objectsLength; i++)
        {
            Object asset = objects[i];
            if (asset is AudioClip)
            {
                AudioClip audioClip = asset as AudioClip;
                string clipName = audioClip.name;
                if (clipName.Contains(selectedLanguageCode))
                {
                    bool pass = false;
                    for (int j = 0; j < contextNamesLength; j++)
                    {
                        if (clipName.Contains(contextNameList[j]))
                        {
                            pass = true;
                            break;
                        }
                    }
                    if (pass)
                    {
                        list.Add(audioClip);
                    }
                }
            }
        }
        for (int i = 0; i < voiceOverHandlerListLength; i++)
        {
            VoiceOverAssetBundleHandler voiceOverHandler = voiceOverHandlerList[i];
            if (voiceOverHandler != null)
            {
                // false lets handlers follow the selected language; the source list passed here is
                // the one Initialize builds, so Initialize must have run first.
                voiceOverHandler.SetUp(list.ToArray(), voiceOverAudioSourceList, false);
            }
        }

        SetToBeReady();
    }

    /// <summary>
    /// Sets both the local flag and the helper's flag, so code can query either.
    /// </summary>
    private void SetToBeReady()
    {
        isReady = true;
        VoiceOverAssetBundleManagerHelper.Instance.SetIsVoiceOverAssetBundleManagerReady(true);
    }

    /// <summary>
    /// A handler already in the list is not added again.
    /// </summary>
    public void AddVoiceOverHandler(VoiceOverAssetBundleHandler voiceOverHandler)
    {
        if (!voiceOverHandlerList.Contains(voiceOverHandler))
        {
            voiceOverHandlerList.Add(voiceOverHandler);
        }
    }

    public bool GetIsReady()
    {
        return isReady;
    }

    /// <summary>
    /// Stores the version only when it is newer. Example: with nothing stored (-1), a download of
    /// version 3 stores 3, and a later call with 2 leaves 3. PlayerPrefs.Save writes it out at
    /// once.
    /// </summary>
    public static void OnVoiceOverPackDownloadComplete(string languageCode, int version)
    {
        string packLanguageCode = GetPackLanguageCode(languageCode);
        // GetVoiceOverPackVersion maps the code again; "us" and "cn" are unchanged by a second
        // pass, so the key is the same.
        int previousVersion = GetVoiceOverPackVersion(packLanguageCode);
        if (version > previousVersion)
        {
            PlayerPrefs.SetInt("VoiceOverPack_" + packLanguageCode, version);
            PlayerPrefs.Save();
        }
    }

    public static int GetVoiceOverPackVersion(string languageCode)
    {
        string packLanguageCode = GetPackLanguageCode(languageCode);
        string keyName = "VoiceOverPack_" + packLanguageCode;
        if (PlayerPrefs.HasKey(keyName))
        {
            return PlayerPrefs.GetInt(keyName);
        }
        return -1;
    }

    /// <summary>
    /// English counts as built in and is reported present. Other languages need a stored version
    /// that Unity's cache holds for the bundle path AssetBundleDownloader gives for that version.
    /// </summary>
    public static bool HasVoiceOverPack(string languageCode)
    {
        if (languageCode == "en-us")
        {
            return true;
        }
        int fileVersion = GetVoiceOverPackVersion(languageCode);
        if (fileVersion == -1)
        {
            Debug.Log("Asset Bundle file version is -1.");
            return false;
        }        
        string filePath = AssetBundleDownloader.Instance.GetVoiceOverAssetBundlePath(fileVersion);
        if (Caching.IsVersionCached(filePath, fileVersion))
        {
            return true;
        }
        Debug.Log("Asset Bundle file with the version of \"" + fileVersion + "\" is not in the cache.");
        return false;
    }

    public static string GetVoiceOverPackKeyName(string languageCode)
    {
        string packLanguageCode = GetPackLanguageCode(languageCode);
        return "VoiceOverPack_" + packLanguageCode;
    }

    /// <summary>
    /// Only exact "en-us" and "zh-CN" are renamed, to "us" and "cn". Other codes such as "fr" pass
    /// through unchanged, and the comparison is case-sensitive.
    /// </summary>
    public static string GetPackLanguageCode(string languageCode)
    {
        string packLanguageCode = languageCode;
        if (packLanguageCode == "en-us")
        {
            packLanguageCode = "us";
        }
        else if (packLanguageCode == "zh-CN")
        {
            packLanguageCode = "cn";
        }
        return packLanguageCode;
    }
}
