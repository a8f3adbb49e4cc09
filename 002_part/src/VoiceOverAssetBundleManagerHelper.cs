/*
 * Singleton holding two flags, set and read by other code: whether a voice-over asset bundle
 * manager exists and whether it is ready. Both start false.
 */
using UnityEngine;

public class VoiceOverAssetBundleManagerHelper : Singleton<VoiceOverAssetBundleManagerHelper> {

	private bool hasVoiceOverAssetBundleManager = false;
	private bool isVoiceOverAssetBundleManagerReady = false;

	public void SetHasVoiceOverAssetBundleManager (bool hasVoiceOverAssetBundleManager)
	{
		this.hasVoiceOverAssetBundleManager = hasVoiceOverAssetBundleManager;
	}

	public bool GetHasVoiceOverAssetBundleManager ()
	{
		return hasVoiceOverAssetBundleManager;
	}

	public void SetIsVoiceOverAssetBundleManagerReady (bool isVoiceOverAssetBundleManagerReady)
	{
		this.isVoiceOverAssetBundleManagerReady = isVoiceOverAssetBundleManagerReady;
	}

	public bool GetIsVoiceOverAssetBundleManagerReady ()
	{
		return isVoiceOverAssetBundleManagerReady;
	}

}
