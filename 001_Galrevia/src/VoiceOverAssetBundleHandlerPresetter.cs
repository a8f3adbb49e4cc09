/*
 * Clears the availability flag on the sibling handler in Awake, so its play and lookup calls
 * return early until the flag is set again.
 */
using UnityEngine;

[RequireComponent(typeof(VoiceOverAssetBundleHandler))]
public class VoiceOverAssetBundleHandlerPresetter : MonoBehaviour
{
    private VoiceOverAssetBundleHandler thisVoiceOverAssetBundleHandler;

    private void Awake()
    {
        thisVoiceOverAssetBundleHandler = GetComponent<VoiceOverAssetBundleHandler>();
        thisVoiceOverAssetBundleHandler.SetIsVoiceOverAvailable(false);
    }
}
