/*
 * Forwards play requests to a referenced VoiceOverAssetBundleHandler and logs an error when that
 * reference is unset. A parameterless PlayVoiceOver chooses between a serialized index and a
 * serialized context.
 */
using UnityEngine;

public class VoiceOverAssetBundleHandlerForAnimation : MonoBehaviour
{
    [SerializeField]
    private VoiceOverAssetBundleHandler voiceOverHandlerRef;

    /// <summary>
    /// A non-negative index takes precedence over voiceOverContext; with the default -1 and an
    /// empty context, PlayVoiceOver does nothing.
    /// </summary>
    [SerializeField]
    private int voiceOverIndex = -1;

    [SerializeField]
    private string voiceOverContext = string.Empty;

    /// <summary>
    /// The clip length the handler returns is discarded.
    /// </summary>
    public void PlayVoiceOverByIndex(int index)
    {
        if (voiceOverHandlerRef != null)
        {
            voiceOverHandlerRef.PlayVoiceOverByIndex(index);
        }
        else
        {
            Debug.LogError("The Voice Over Handler is not set to play the voice over by index.");
        }
    }

    public void PlayVoiceOverByContext(string context)
    {
        if (voiceOverHandlerRef != null)
        {
            voiceOverHandlerRef.PlayVoiceOverByContext(context);
        }
        else
        {
            Debug.LogError("The Voice Over Handler is not set to play the voice over by context.");
        }
    }

    public void PlayVoiceOver()
    {
        if (voiceOverIndex >= 0)
        {
            PlayVoiceOverByIndex(voiceOverIndex);
        }
        else if (voiceOverContext != string.Empty)
        {
            PlayVoiceOverByContext(voiceOverContext);
        }
    }

    public VoiceOverAssetBundleHandler GetVoiceOverHandlerRef()
    {
        return voiceOverHandlerRef;
    }
}
