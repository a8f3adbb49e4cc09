using UnityEngine;

// System.Serializable makes the type visible to the inspector
[System.Serializable]
public class AudioClipInfo
{
	/// <summary>
	/// Pairs an AudioClipID with a clip so the inspector can list them.
	/// </summary>
	public AudioClipID audioClipID;	// combobox declare AudioClipID type
	public AudioClip audioClip;
}
