/*
 * Maps voice-over clips to named entries and plays the entry that matches the player's language on
 * this object's AudioSource. A manager passes a clip array to SetUp. SetUp compares each entry's
 * expected file name (pack language code, type keyword, clip name) with the clip names and stores
 * a per-language AudioClipData in that entry's AudioClipDataGroup. Playback goes by index or by
 * context string. Both resolve to an entry and pick its clip for the selected language, falling
 * back to the default language. They can stop a shared list of voice-over sources, then play the
 * clip as a one-shot with a per-language volume scale. isVoiceOverAvailable gates every lookup and
 * play call. A little state records the last requested index or context for error messages.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RequireComponent guarantees the AudioSource that Awake and the lazy GetComponent calls fetch,
/// and that the manager reads through GetComponent when it builds its shared source list.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class VoiceOverAssetBundleHandler : MonoBehaviour
{
    /// <summary>
    /// Used only when voiceOverType is SPECIFIED_KEYWORD; GetVoiceOverKeyword wraps it in
    /// underscores, so "Intro" becomes "_Intro_".
    /// </summary>
    [SerializeField]
    private string specifiedKeyword = string.Empty;
    [SerializeField]
    private VoiceOverTypes voiceOverType;
    /// <summary>
    /// Gate for every play and lookup method; when false they return 0, -1 or null without reading
    /// the array. VoiceOverAssetBundleHandlerPresetter clears it in its Awake.
    /// </summary>
    [SerializeField]
    private bool isVoiceOverAvailable;
    /// <summary>
    /// Entries addressed by index or by context. SetUp fills their clips, and SetVoiceOverArray
    /// replaces the whole array, so a replacement made after SetUp has clips only if its groups
    /// were already set up.
    /// </summary>
    [SerializeField]
    private AudioClipDataGroup[] voiceOverArray = new AudioClipDataGroup[1];

    private AudioSource thisAudioSource;
    /// <summary>
    /// 0 means no pending request, 1 a request by index and 2 a request by context; PlayVoiceOver
    /// reads it to word its error when no clip data is found.
    /// </summary>
    private int lastAudioClipDataType;
    /// <summary>
    /// The last requested index and context are kept only for the error messages in PlayVoiceOver.
    /// </summary>
    private int lastAudioClipDataIndex = -1;
    private string lastAudioClipDataContext = string.Empty;
    /// <summary>
    /// Shared list handed in by SetUp; the manager gives the same list instance to every handler,
    /// so a play on this handler can stop the other handlers' sources.
    /// </summary>
    private List<AudioSource> voiceOverAudioSourceList;
    /// <summary>
    /// Set by SetUp; when true, GetSelectedLanguageCode returns "en-us" whatever the game's
    /// selected language is.
    /// </summary>
    private bool forceToOnlyEnglishUS;
    /// <summary>
    /// With these initial values a play stops this source and every source in the shared list
    /// before it starts, and the language constants below replace each entry's own volume scale.
    /// </summary>
    private bool needToStopAllVoiceOverUponPlaying = true;
    private bool allowOverlappingVoiceOver = false;
    private bool useVolumeScaleSettingsInScript = true;

    /// <summary>
    /// Fixed one-shot volume scales for French, Portuguese, Italian and Korean, used when
    /// useVolumeScaleSettingsInScript is true; any other language plays at 1.
    /// </summary>
    private const float VOLUME_SCALE_FOR_FRENCH = 0.55f;
    private const float VOLUME_SCALE_FOR_PORTUGUESE = 0.5f;
    private const float VOLUME_SCALE_FOR_ITALIAN = 0.65f;
    private const float VOLUME_SCALE_FOR_KOREAN = 0.9f;

    /// <summary>
    /// Tags the object and mutes the source when sound effects are off, so at startup voice-over
    /// follows the sound-effect setting.
    /// </summary>
    private void Awake()
    {
        if (thisAudioSource == null)
        {
            thisAudioSource = GetComponent<AudioSource>();
        }
        // Setting tag through the AudioSource changes the tag of the whole GameObject.
        thisAudioSource.tag = "SoundEffect";
        if (!AudioSettingManager.IsSoundEffectOn())
        {
            // This method only mutes; it does not unmute when the setting is on.
            thisAudioSource.mute = true;
        }
    }

    /// <summary>
    /// Keeps the caller's array itself rather than a copy, so later changes the caller makes to it
    /// show up here.
    /// </summary>
    public void SetVoiceOverArray(AudioClipDataGroup[] voiceOverArray)
    {
        this.voiceOverArray = voiceOverArray;
    }

    /// <summary>
    /// Returns the live array; the manager reads each entry's clip name from it to build Resources
    /// paths.
    /// </summary>
    public AudioClipDataGroup[] GetVoiceOverArray()
    {
        return voiceOverArray;
    }

    /// <summary>
    /// Stores the shared source list and the language override. Then, for each entry, it scans
    /// audioClips for the first clip whose name is a pack language code followed by this handler's
    /// keyword and the entry's clip name, and stores that clip under its language. Example: with
    /// keyword "_GameName_" and clip name "Title", a clip named "fr_GameName_Title" sets the French
    /// clip, and "us_GameName_Title" sets the default, because GetPackLanguageCode maps "en-us" to
    /// "us". An empty array sets no clips but still stores the list and the override.
    /// </summary>
    public void SetUp(AudioClip[] audioClips, List<AudioSource> voiceOverAudioSourceList, bool forceToOnlyEnglishUS)
    {
        this.voiceOverAudioSourceList = voiceOverAudioSourceList;
        this.forceToOnlyEnglishUS = forceToOnlyEnglishUS;
        string voiceOverKeyword = GetVoiceOverKeyword();
        int voiceOverArrayLength = voiceOverArray.Length;
        int audioClipsLength = audioClips.Length;
        for (int i = 0; i < voiceOverArrayLength; i++)
        {
            for (int j = 0; j < audioClipsLength; j++)
            {
                AudioClip audioClip = audioClips[j];
                string clipName = audioClip.name;
                AudioClipDataGroup voiceOver = voiceOverArray[i];
                string testString = voiceOverKeyword + voiceOver.GetClipName();


                // Each comparison is exact and case-sensitive, so a clip name must match the
                // prefix, keyword and clip name character for character.
                if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("en-us") + testString)
                {
                    voiceOver.SetDefaultLanguage(audioClip);
                    // Each break ends the scan at the first matching clip. One SetUp call
                    // therefore assigns at most one language per entry, and a later clip of
                    // another language for the same entry is not reached.
                    break;
                }
                else if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("fr") + testString)
                {
                    voiceOver.SetFrench(audioClip);
                    break;
                }
                else if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("de") + testString)
                {
                    voiceOver.SetGerman(audioClip);
                    break;
                }
                else if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("zh-CN") + testString)
                {
                    voiceOver.SetChinese(audioClip);
                    break;
                }
                else if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("es") + testString)
                {
                    voiceOver.SetSpanish(audioClip);
                    break;
                }
                else if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("pt") + testString)
                {
                    voiceOver.SetPortuguese(audioClip);
                    break;
                }
                else if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("it") + testString)
                {
                    voiceOver.SetItalian(audioClip);
                    break;
                }
                else if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("ko") + testString)
                {
                    voiceOver.SetKorean(audioClip);
                    break;
                }
                else if (clipName == VoiceOverAssetBundleManager.GetPackLanguageCode("ja") + testString)
                {
                    voiceOver.SetJapanese(audioClip);
                    break;
                }
            }
        }
    }

    public VoiceOverTypes GetVoiceOverType()
    {
        return voiceOverType;
    }

    /// <summary>
    /// Builds the underscore-wrapped keyword that sits between the language prefix and the clip
    /// name in clip file names. The manager also uses it to build Resources paths and to filter
    /// downloaded clips. A type with no case yields an empty string.
    /// </summary>
    public string GetVoiceOverKeyword()
    {
        string keyword = string.Empty;
        switch (voiceOverType)
        {
            case VoiceOverTypes.SPECIFIED_KEYWORD:
                keyword = "_" + specifiedKeyword + "_";
                break;

            case VoiceOverTypes.GAME_NAME:
                keyword = "_GameName_";
                break;

            case VoiceOverTypes.GAME_DESCRIPTION:
                keyword = "_GameDescription_";
                break;

            case VoiceOverTypes.QUESTION_FEEDBACK:
                keyword = "_QuestionFeedback_";
                break;

            case VoiceOverTypes.GENERIC_NUMBER:
                keyword = "_GenericNumber_";
                break;

            case VoiceOverTypes.GENERIC_OPERATOR:
                keyword = "_GenericOperator_";
                break;

            case VoiceOverTypes.GENERIC_SHAPE:
                // GENERIC_SHAPE maps to "_GeneralShape_", so its clips must use that spelling.
                keyword = "_GeneralShape_";
                break;
        }        
        return keyword;
    }

    /// <summary>
    /// Plays the given clip data as a one-shot and returns the clip length in seconds, so callers
    /// can wait for it to finish. It returns 0 when voice-over is off or the data is null. Null is
    /// what GetAudioClipData gives when neither the selected language nor the default has a clip;
    /// the error is then logged with the last index or context.
    /// </summary>
    public float PlayVoiceOver(AudioClipData voiceOverData)
    {
        if (!isVoiceOverAvailable)
        {
            return 0f;
        }
        string selectedLanguageCode = GetSelectedLanguageCode();
        if (voiceOverData != null)
        {
            // Stopping this source also cuts its own earlier one-shots, since PlayOneShot plays
            // them on this same source.
            if (!allowOverlappingVoiceOver)
            {
                thisAudioSource.Stop();
            }
            // The shared list can hold destroyed sources, which compare equal to null in Unity, so
            // each one is checked before Stop.
            if (needToStopAllVoiceOverUponPlaying)
            {
                int audioSourceListLength = voiceOverAudioSourceList.Count;
                for (int i = 0; i < audioSourceListLength; i++)
                {
                    AudioSource audioSource = voiceOverAudioSourceList[i];
                    if (audioSource != null)
                    {
                        audioSource.Stop();
                    }
                }
            }
            AudioClip clip = voiceOverData.GetClip();
            float volumeScale = voiceOverData.GetVolumeScale();
            // The language constants replace the entry's own scale rather than multiply it. With
            // "fr" selected, a stored scale of 0.8 is ignored and 0.55 is used; "de" gets 1.
            if (useVolumeScaleSettingsInScript)
            {
                if (selectedLanguageCode == "fr")
                {
                    volumeScale = VOLUME_SCALE_FOR_FRENCH;
                }
                else if (selectedLanguageCode == "pt")
                {
                    volumeScale = VOLUME_SCALE_FOR_PORTUGUESE;
                }
                else if (selectedLanguageCode == "it")
                {
                    volumeScale = VOLUME_SCALE_FOR_ITALIAN;
                }
                else if (selectedLanguageCode == "ko")
                {
                    volumeScale = VOLUME_SCALE_FOR_KOREAN;
                }
                else
                {
                    volumeScale = 1f;
                }
            }
            // PlayOneShot multiplies its scale by the source volume, so volume is reset to 1 to
            // let the scale alone set the level.
            thisAudioSource.volume = 1f;
            thisAudioSource.PlayOneShot(clip, volumeScale);
            return clip.length;
        }
        else
        {
            // Type 1 reports the index and type 2 the context; type 0 logs nothing.
            if (lastAudioClipDataType == 1)
            {
                Debug.LogError("Failed to play the Voice Over. No Voice Over audio clip data at the index of \"" +
                    lastAudioClipDataIndex + "\" for the language code of \"" + selectedLanguageCode + "\" in " +
                    gameObject.name + ".", gameObject);
            }
            else if (lastAudioClipDataType == 2)
            {
                Debug.LogError("Failed to play the Voice Over. No Voice Over audio clip data for the context of \"" +
                    lastAudioClipDataContext + "\" for the language code of \"" + selectedLanguageCode + "\" in " +
                    gameObject.name + ".", gameObject);
            }
            // The type is reset only here, after a failed play, so the next index or context
            // request can record its own type.
            lastAudioClipDataType = 0;
            return 0f;
        }
    }

    /// <summary>
    /// Resolves the entry at index to the selected language's clip data and plays it through
    /// PlayVoiceOver. It returns the clip length, 0 when no data exists, or -1 when voice-over is
    /// off or the index is not below the array length. Example: with three entries, index 3 returns
    /// -1 and logs nothing.
    /// </summary>
    public float PlayVoiceOverByIndex(int index)
    {
        if (!isVoiceOverAvailable)
        {
            return -1f;
        }
        string selectedLanguageCode = GetSelectedLanguageCode();
        // Set only from zero, so a call coming through PlayVoiceOverByContext keeps type 2 and the
        // error names the context instead of the index.
        if (lastAudioClipDataType == 0)
        {
            lastAudioClipDataType = 1;
        }
        lastAudioClipDataIndex = index;
        if (thisAudioSource == null)
        {
            thisAudioSource = GetComponent<AudioSource>();
        }
        // Only the upper bound is tested, so callers pass a non-negative index.
        if (index < voiceOverArray.Length)
        {
            AudioClipDataGroup voiceOver = voiceOverArray[index];
            AudioClipData voiceOverData = voiceOver.GetAudioClipData(selectedLanguageCode);
            float clipLength = PlayVoiceOver(voiceOverData);
            return clipLength;
        }
        return -1f;
    }

    /// <summary>
    /// Finds the entry whose context equals the argument and plays it through PlayVoiceOverByIndex.
    /// The scan does not stop at a match, so with duplicate contexts the last one plays. When
    /// nothing matches it returns -1 without logging.
    /// </summary>
    public float PlayVoiceOverByContext(string context)
    {
        if (!isVoiceOverAvailable)
        {
            return -1f;
        }
        if (lastAudioClipDataType == 0)
        {
            lastAudioClipDataType = 2;
        }
        lastAudioClipDataContext = context;
        int voiceOverIndex = -1;
        for (int i = 0; i < voiceOverArray.Length; i++)
        {
            if (voiceOverArray[i].GetContext() == context)
            {
                voiceOverIndex = i;
            }
        }
        if (voiceOverIndex != -1)
        {
            return PlayVoiceOverByIndex(voiceOverIndex);
        }
        return -1f;
    }

    /// <summary>
    /// Resolves an entry the same way PlayVoiceOverByIndex does but does not play it. It returns
    /// null when voice-over is off, when the index is out of range (logged), or when the entry has
    /// no clip for the selected or default language (not logged).
    /// </summary>
    public AudioClipData GetVoiceOverDataByIndex(int index)
    {
        if (!isVoiceOverAvailable)
        {
            return null;
        }
        string selectedLanguageCode = GetSelectedLanguageCode();
        if (thisAudioSource == null)
        {
            thisAudioSource = GetComponent<AudioSource>();
        }
        if (index < voiceOverArray.Length)
        {
            AudioClipDataGroup voiceOver = voiceOverArray[index];
            AudioClipData voiceOverData = voiceOver.GetAudioClipData(selectedLanguageCode);
            return voiceOverData;
        }
        else
        {
            Debug.LogError("No Voice Over audio clip data at the index of \"" + index + "\" for the language code of \"" +
                selectedLanguageCode + "\" in " + gameObject.name + ".", gameObject);
            return null;
        }        
    }

    /// <summary>
    /// As in PlayVoiceOverByContext, the last matching context wins; a miss logs an error and
    /// returns null.
    /// </summary>
    public AudioClipData GetVoiceOverDataByContext(string context)
    {
        if (!isVoiceOverAvailable)
        {
            return null;
        }
        int voiceOverIndex = -1;
        for (int i = 0; i < voiceOverArray.Length; i++)
        {
            if (voiceOverArray[i].GetContext() == context)
            {
                voiceOverIndex = i;
            }
        }
        if (voiceOverIndex != -1)
        {
            return GetVoiceOverDataByIndex(voiceOverIndex);
        }
        Debug.LogError("No Voice Over audio clip data for the context of \"" + context + "\" for the language code of \"" +
            GetSelectedLanguageCode() + "\" in " + gameObject.name + ".", gameObject);
        return null;
    }

    public void EnableAudioSource()
    {
        if (thisAudioSource == null)
        {
            thisAudioSource = GetComponent<AudioSource>();
        }
        thisAudioSource.enabled = true;
    }

    /// <summary>
    /// A disabled AudioSource does not play, so PlayVoiceOver calls give no sound until
    /// EnableAudioSource runs.
    /// </summary>
    public void DisableAudioSource()
    {
        if (thisAudioSource == null)
        {
            thisAudioSource = GetComponent<AudioSource>();
        }
        thisAudioSource.enabled = false;
    }

    /// <summary>
    /// Plays a fixed clip loaded from Resources at "VoiceOver/Zaptastic/" plus the pack language
    /// code plus "_Zaptastic". French gives "VoiceOver/Zaptastic/fr_Zaptastic", and forced English
    /// gives "VoiceOver/Zaptastic/us_Zaptastic". It bypasses the entry array, does not stop other
    /// sources, and logs the path when the clip is missing.
    /// </summary>
    public void PlayVoiceOverOfZaptastic()
    {
        if (!isVoiceOverAvailable)
        {
            return;
        }
        string selectedLanguageCode = GetSelectedLanguageCode();
        if (thisAudioSource == null)
        {
            thisAudioSource = GetComponent<AudioSource>();
        }
        string clipPath = "VoiceOver/Zaptastic/" + VoiceOverAssetBundleManager.GetPackLanguageCode(selectedLanguageCode) + "_Zaptastic";
        // The clip is loaded on every call; this method keeps no reference to it.
        AudioClip clip = Resources.Load<AudioClip>(clipPath);
        if (clip != null)
        {
            float volumeScale = 1f;
            if (useVolumeScaleSettingsInScript)
            {
                if (selectedLanguageCode == "fr")
                {
                    volumeScale = VOLUME_SCALE_FOR_FRENCH;
                }
                else if (selectedLanguageCode == "pt")
                {
                    volumeScale = VOLUME_SCALE_FOR_PORTUGUESE;
                }
                else if (selectedLanguageCode == "it")
                {
                    volumeScale = VOLUME_SCALE_FOR_ITALIAN;
                }
                else if (selectedLanguageCode == "ko")
                {
                    volumeScale = VOLUME_SCALE_FOR_KOREAN;
                }
                else
                {
                    volumeScale = 1f;
                }
            }
            thisAudioSource.volume = 1f;
            thisAudioSource.PlayOneShot(clip, volumeScale);
            return;
        }
        Debug.LogError("No Voice Over audio clip for \"" + clipPath + "\".");
    }

    /// <summary>
    /// The override wins over the game's selection. With forceToOnlyEnglishUS set, every lookup
    /// ends on the default-language clips, because GetAudioClipData has no "en-us" case.
    /// </summary>
    private string GetSelectedLanguageCode()
    {
        string selectedLanguageCode = GameUtilZap.GetSelectedLanguageCode();
        if (forceToOnlyEnglishUS)
        {
            selectedLanguageCode = "en-us";
        }
        return selectedLanguageCode;
    }

    public void SetIsVoiceOverAvailable(bool isAvailable)
    {
        isVoiceOverAvailable = isAvailable;
    }

    /// <summary>
    /// Each type selects the keyword that GetVoiceOverKeyword inserts into clip names.
    /// </summary>
    public enum VoiceOverTypes
    {
        SPECIFIED_KEYWORD,
        GAME_NAME,
        GAME_DESCRIPTION,
        QUESTION_FEEDBACK,
        GENERIC_NUMBER,
        GENERIC_OPERATOR,
        GENERIC_SHAPE
    }

    /// <summary>
    /// Pairs a clip with the volume scale captured when the clip was assigned; later Overwrite
    /// calls on the group do not change an instance that already exists.
    /// </summary>
    [System.Serializable]
    public class AudioClipData
    {
        private AudioClip clip;
        private float volumeScale = 1f;

        public AudioClipData(AudioClip clip, float volumeScale)
        {
            this.clip = clip;
            this.volumeScale = volumeScale;
        }

        public AudioClip GetClip()
        {
            return clip;
        }

        public float GetVolumeScale()
        {
            return volumeScale;
        }
    }

    /// <summary>
    /// One voice-over line. Its context and clip name identify it, the serialized scales give each
    /// language's volume, and the nine AudioClipData fields hold the clips that SetUp finds. Scales
    /// are read when a clip is set, so Overwrite calls must come before SetUp to take effect.
    /// </summary>
    [System.Serializable]
    public class AudioClipDataGroup
    {
        [SerializeField]
        private string context = string.Empty;

        [SerializeField]
        private string clipName = string.Empty;

        /// <summary>
        /// Range limits only the Inspector slider; the Overwrite methods below store any value
        /// without clamping it.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float defaultLanguageVolumeScale = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        private float frenchVolumeScale = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        private float germanVolumeScale = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        private float chineseVolumeScale = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        private float spanishVolumeScale = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        private float portugueseVolumeScale = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        private float italianVolumeScale = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        private float koreanVolumeScale = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        private float japaneseVolumeScale = 1f;

        /// <summary>
        /// Each field stays null until SetUp assigns a clip for that language.
        /// </summary>
        private AudioClipData defaultLanguage;
        private AudioClipData french;
        private AudioClipData german;
        private AudioClipData chinese;
        private AudioClipData spanish;
        private AudioClipData portuguese;
        private AudioClipData italian;
        private AudioClipData korean;
        private AudioClipData japanese;

        public void SetContext(string context)
        {
            this.context = context;
        }

        public void SetClipName(string clipName)
        {
            this.clipName = clipName;
        }

        public void OverwriteDefaultLanguageVolumeScale(float defaultLanguageVolumeScale)
        {
            this.defaultLanguageVolumeScale = defaultLanguageVolumeScale;
        }

        public void OverwriteFrenchVolumeScale(float frenchVolumeScale)
        {
            this.frenchVolumeScale = frenchVolumeScale;
        }

        public void OverwriteGermanVolumeScale(float germanVolumeScale)
        {
            this.germanVolumeScale = germanVolumeScale;
        }
        
        public void OverwriteChineseVolumeScale(float chineseVolumeScale)
        {
            this.chineseVolumeScale = chineseVolumeScale;
        }

        public void OverwriteSpanishVolumeScale(float spanishVolumeScale)
        {
            this.spanishVolumeScale = spanishVolumeScale;
        }

        public void OverwritePortugueseVolumeScale(float portugueseVolumeScale)
        {
            this.portugueseVolumeScale = portugueseVolumeScale;
        }

        public void OverwriteItalianVolumeScale(float italianVolumeScale)
        {
            this.italianVolumeScale = italianVolumeScale;
        }

        public void OverwriteKoreanVolumeScale(float koreanVolumeScale)
        {
            this.koreanVolumeScale = koreanVolumeScale;
        }

        public void OverwriteJapaneseVolumeScale(float japaneseVolumeScale)
        {
            this.japaneseVolumeScale = japaneseVolumeScale;
        }

        /// <summary>
        /// Each Set method builds a new AudioClipData and replaces any earlier clip for that
        /// language.
        /// </summary>
        public void SetDefaultLanguage(AudioClip clip)
        {
            defaultLanguage = new AudioClipData(clip, defaultLanguageVolumeScale);
        }

        public void SetFrench(AudioClip clip)
        {
            french = new AudioClipData(clip, frenchVolumeScale);
        }

        public void SetGerman(AudioClip clip)
        {
            german = new AudioClipData(clip, germanVolumeScale);
        }

        public void SetChinese(AudioClip clip)
        {
            chinese = new AudioClipData(clip, chineseVolumeScale);
        }

        public void SetSpanish(AudioClip clip)
        {
            spanish = new AudioClipData(clip, spanishVolumeScale);
        }

        public void SetPortuguese(AudioClip clip)
        {
            portuguese = new AudioClipData(clip, portugueseVolumeScale);
        }

        public void SetItalian(AudioClip clip)
        {
            italian = new AudioClipData(clip, italianVolumeScale);
        }

        public void SetKorean(AudioClip clip)
        {
            korean = new AudioClipData(clip, koreanVolumeScale);
        }

        public void SetJapanese(AudioClip clip)
        {
            japanese = new AudioClipData(clip, japaneseVolumeScale);
        }

        public string GetContext()
        {
            return context;
        }

        public string GetClipName()
        {
            return clipName;
        }

        /// <summary>
        /// Language codes with no case, such as "en-us", and languages with no clip both fall back
        /// to the default-language data, which can itself be null. Example: "ja" with japanese
        /// unset returns defaultLanguage.
        /// </summary>
        public AudioClipData GetAudioClipData(string selectedLanguageCode)
        {
            AudioClipData data = null;
            switch (selectedLanguageCode)
            {
                case "fr":
                    data = french;
                    break;

                case "de":
                    data = german;
                    break;

                case "zh-CN":
                    data = chinese;
                    break;

                case "es":
                    data = spanish;
                    break;

                case "pt":
                    data = portuguese;
                    break;

                case "it":
                    data = italian;
                    break;

                case "ko":
                    data = korean;
                    break;

                case "ja":
                    data = japanese;
                    break;
            }
            if (data != null)
            {
                return data;
            }
            return defaultLanguage;
        }
    }
}
