using UnityEngine;

public class HowToPlayDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
	}
}
