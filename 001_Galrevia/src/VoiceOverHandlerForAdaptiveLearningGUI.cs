/*
 * Plays a voice-over whenever AdaptiveLearningGUI shows question feedback. Start installs the
 * handler as that GUI's feedback callback. The handler maps exact display strings to voice-over
 * context names for VoiceOverAssetBundleHandler.
 */
using UnityEngine;

public class VoiceOverHandlerForAdaptiveLearningGUI : MonoBehaviour
{
	[SerializeField]
	private AdaptiveLearningGUI adaptiveLearningGuiRef;

	[SerializeField]
	private VoiceOverAssetBundleHandler voiceOverAssetBundleHandlerRef;

	private void Start()
	{
		// Assigning here replaces any earlier callback on the GUI rather than adding to it.
		adaptiveLearningGuiRef.onQuestionFeedbackShownCallback = OnQuestionFeedbackShown;
	}

	private void OnQuestionFeedbackShown(string displayText)
	{
		string voiceOverContext = string.Empty;
		// Matching is exact and case-sensitive, e.g. "Level 1" plays nothing.
		switch (displayText)
		{
		case "LEVEL 1":
			voiceOverContext = "Level1";
			break;
		case "LEVEL 1 COMPLETE!":
			voiceOverContext = "Level1Complete";
			break;
		case "LEVEL 2":
			voiceOverContext = "Level2";
			break;
		case "LEVEL 2 COMPLETE!":
			voiceOverContext = "Level2Complete";
			break;
		case "LEVEL 3":
			voiceOverContext = "Level3";
			break;
		case "LEVEL 3 COMPLETE!":
			voiceOverContext = "Level3Complete";
			break;
		case "LEVEL 4":
			voiceOverContext = "Level4";
			break;
		case "LEVEL 4 COMPLETE!":
			voiceOverContext = "Level4Complete";
			break;
		case "LEVEL 5":
			voiceOverContext = "Level5";
			break;
		case "LEVEL 5 COMPLETE!":
			voiceOverContext = "Level5Complete";
			break;
		case "NEXT QUESTION":
			voiceOverContext = "NextQuestion";
			break;
		case "TRY AGAIN":
			voiceOverContext = "UhOhTryAgain";
			break;
		}
		// Unmapped texts leave the context empty, so no voice-over is requested for them.
		if (voiceOverContext != string.Empty)
		{
			voiceOverAssetBundleHandlerRef.PlayVoiceOverByContext(voiceOverContext);
		}
	}
}
