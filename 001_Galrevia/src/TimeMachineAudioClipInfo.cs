using UnityEngine;

// System.Serializable makes the type visible to the inspector
[System.Serializable]
public class TimeMachineAudioClipInfo
{
	/// <summary>
	/// Pairs a TimeMachineAudioClipID with a clip so the inspector can list them.
	/// </summary>
	public TimeMachineAudioClipID audioClipID;	// combobox declare TimeMachineAudioClipID type
	public AudioClip audioClip;
}
