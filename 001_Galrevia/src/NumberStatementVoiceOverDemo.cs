/*
 * Plays the inspector's numberStatement once at start. It adds the voice-over handlers,
 * initializes the scene's voice-over manager, polls each frame until the manager reports ready,
 * then waits half a second before playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NumberStatementVoiceOverDemo : MonoBehaviour
{
	[SerializeField]
	private NumberStatementVoiceOver	voiceOver;
	[SerializeField]
	private string						numberStatement			= string.Empty;

	//================================================================================
	// Functions
	//================================================================================

	//--------------------
	// General
	//--------------------
	private void Start()
	{
		// Handlers are added before the manager initializes.
		voiceOver.Initialize();
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		StartCoroutine(RunPlayingNumberStatementVO());
	}
	private IEnumerator RunPlayingNumberStatementVO()
	{
		while(!SingletonForScene<VoiceOverAssetBundleManager>.Instance.GetIsReady())
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		voiceOver.PlayNumberStatementVO(numberStatement);
	}
}
