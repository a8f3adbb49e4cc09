/*
 * Start hooks the result page's sound callback, so that when the page invokes it, the feedback
 * controller's voice-over handler plays the Excellent context. The assignment replaces any earlier
 * callback.
 */
using UnityEngine;

public class ExternalVoiceOverHandler : MonoBehaviour {

    [SerializeField]
    private AdaptiveLearningResultPage adaptiveLearningResultPageRef;

    private void Start()
    {
        adaptiveLearningResultPageRef.OnPlaySoundCallBack = OnPlaySoundExcellent;
    }

    void OnPlaySoundExcellent()
    {
        AdaptiveLearningManager.Instance.GetFeedbackController().GetComponent<VoiceOverAssetBundleHandler>().PlayVoiceOverByContext("Excellent");
    }
}
