/*
 * Builds voice-over entries for up to four basic shapes and hands them to the required
 * VoiceOverAssetBundleHandler on the same object. Awake collects the enabled shape names, turns
 * each into an AudioClipDataGroup with the same per-language volume scales, and passes the array
 * to the handler. Initialize must follow Awake, and it registers that handler with the scene's
 * voice-over manager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generic voice over for shapes.
/// </summary>
[RequireComponent(typeof(VoiceOverAssetBundleHandler))]
public class GenericShapeVoiceOver : MonoBehaviour
{

    /// <summary>
    /// GENERICCIRCLE.
    /// </summary>
    public const string CIRCLE = "Circle";

    /// <summary>
    /// GENERICRECTANGLE.
    /// </summary>
    public const string RECTANGLE = "Rectangle";

    /// <summary>
    /// GENERICSQUARE.
    /// </summary>
    public const string SQUARE = "Square";

    /// <summary>
    /// GENERICTRIANGLE.
    /// </summary>
    public const string TRIANGLE = "Triangle";

    private VoiceOverAssetBundleHandler thisVoiceOverAssetBundleHandler;

    /// <summary>
    /// Each flag keeps or drops its shape from the array built in Awake; changing a flag after
    /// Awake has no effect.
    /// </summary>
    [SerializeField]
    private bool hasCircle = true;
    [SerializeField]
    private bool hasRectangle = true;
    [SerializeField]
    private bool hasSquare = true;
    [SerializeField]
    private bool hasTriangle = true;

    /// <summary>
    /// Each language's value is applied to every shape's group alike.
    /// </summary>
    [Header("Volume Scale Settings")]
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

    void Awake()
    {
        List<VoiceOverAssetBundleHandler.AudioClipDataGroup> tempAudioClipDataGroupList = new List<VoiceOverAssetBundleHandler.AudioClipDataGroup>();

        List<string> nameList = new List<string>();

        // To easily manage the data extraction, store the information of the booleans into a list.
        // Add a boolean if it is enabled.
        if (hasCircle)
        {
            // The order is fixed as Circle, Rectangle, Square, Triangle. With hasSquare false the
            // array holds Circle, Rectangle, Triangle, and with all four false it is empty.
            nameList.Add(CIRCLE);
        }
        if (hasRectangle)
        {
            nameList.Add(RECTANGLE);
        }
        if (hasSquare)
        {
            nameList.Add(SQUARE);
        }
        if (hasTriangle)
        {
            nameList.Add(TRIANGLE);
        }

        for (int i = 0; i < nameList.Count; i++)
        {
            string i_name = nameList[i];

            VoiceOverAssetBundleHandler.AudioClipDataGroup tempAudioClipDataGroup = new VoiceOverAssetBundleHandler.AudioClipDataGroup();
            // The shape constant is both the context and the clip name.
            tempAudioClipDataGroup.SetContext(i_name);
            tempAudioClipDataGroup.SetClipName(i_name);

            // Volume Scale Settings.
            tempAudioClipDataGroup.OverwriteDefaultLanguageVolumeScale(defaultLanguageVolumeScale);
            tempAudioClipDataGroup.OverwriteFrenchVolumeScale(frenchVolumeScale);
            tempAudioClipDataGroup.OverwriteGermanVolumeScale(germanVolumeScale);
            tempAudioClipDataGroup.OverwriteChineseVolumeScale(chineseVolumeScale);
            tempAudioClipDataGroup.OverwriteSpanishVolumeScale(spanishVolumeScale);
            tempAudioClipDataGroup.OverwritePortugueseVolumeScale(portugueseVolumeScale);
            tempAudioClipDataGroup.OverwriteItalianVolumeScale(italianVolumeScale);
            tempAudioClipDataGroup.OverwriteKoreanVolumeScale(koreanVolumeScale);
            tempAudioClipDataGroup.OverwriteJapaneseVolumeScale(japaneseVolumeScale);

            tempAudioClipDataGroupList.Add(tempAudioClipDataGroup);
        }

        thisVoiceOverAssetBundleHandler = GetComponent<VoiceOverAssetBundleHandler>();
        // The handler is cached only here, so Initialize before Awake would pass null to the
        // manager.
        thisVoiceOverAssetBundleHandler.SetVoiceOverArray(tempAudioClipDataGroupList.ToArray());
    }

    public void Initialize()
    {
        // Registers with the scene-scoped singleton instance of the manager.
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.AddVoiceOverHandler(thisVoiceOverAssetBundleHandler);
    }

    public VoiceOverAssetBundleHandler GetVoiceOverAssetBundleHandler()
    {
        // The lazy lookup lets callers get the handler even before Awake has run.
        if (thisVoiceOverAssetBundleHandler == null)
        {
            thisVoiceOverAssetBundleHandler = GetComponent<VoiceOverAssetBundleHandler>();
        }

        return thisVoiceOverAssetBundleHandler;
    }

}
