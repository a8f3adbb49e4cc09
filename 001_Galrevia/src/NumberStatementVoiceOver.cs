/*
 * Turns a space-separated arithmetic statement such as "3 + 4" into a sequence of spoken clips.
 * Awake fills two VoiceOverAssetBundleHandler instances: one clip group for each number in range
 * and one for each enabled operator, all with the same per-language volume scales. Initialize then
 * registers both handlers with the scene's VoiceOverAssetBundleManager. PlayNumberStatementVO runs
 * a coroutine that waits out each clip's returned length before the next token, and isPlayingVO
 * stays true until the last wait ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NumberStatementVoiceOver : MonoBehaviour
{
	[SerializeField]
	private VoiceOverAssetBundleHandler genericNumber;
	[SerializeField]
	private VoiceOverAssetBundleHandler genericOperator;
	/// <summary>
	/// Lower bound of the spoken numbers. The slider limits it to 0-9, but maximumNumber has no
	/// range limit.
	/// </summary>
	[SerializeField, Range(0, 9)]
	private int minimumNumber = 1;
	[SerializeField]
	private int maximumNumber = 9;
	[SerializeField]
	private bool hasPlus;
	[SerializeField]
	private bool hasMinus;
	[SerializeField]
	private bool hasMultiply;
	[SerializeField]
	private bool hasDivide;

	/// <summary>
	/// Each scale is copied into every number and operator group in Awake, so edits made after
	/// Awake do not reach the handlers.
	/// </summary>
	[Header("Volume Scale Settings")]
	[SerializeField, Range(0.0f, 1.0f)]
	private float defaultLanguageVolumeScale = 1.0f;

	[SerializeField, Range(0.0f, 1.0f)]
	private float frenchVolumeScale = 1.0f;

	[SerializeField, Range(0.0f, 1.0f)]
	private float germanVolumeScale = 1.0f;

	[SerializeField, Range(0.0f, 1.0f)]
	private float chineseVolumeScale = 1.0f;

	[SerializeField, Range(0.0f, 1.0f)]
	private float spanishVolumeScale = 1.0f;

	[SerializeField, Range(0.0f, 1.0f)]
	private float portugueseVolumeScale = 1.0f;

	[SerializeField, Range(0.0f, 1.0f)]
	private float italianVolumeScale = 1.0f;

	[SerializeField, Range(0.0f, 1.0f)]
	private float koreanVolumeScale = 1.0f;

	[SerializeField, Range(0.0f, 1.0f)]
	private float japaneseVolumeScale = 1.0f;

	/// <summary>
	/// Raised by PlayNumberStatementVO and cleared when the playback coroutine passes its last
	/// token.
	/// </summary>
	private bool	isPlayingVO;

	//================================================================================
	// Functions
	//================================================================================

	//--------------------
	// General
	//--------------------
	private void Awake()
	{
		// Number
		var numberAudioClipDataGroupList		= new List<VoiceOverAssetBundleHandler.AudioClipDataGroup>();
		var finalMaximumNumber					= maximumNumber;
		// An inverted range collapses to the minimum alone. For example, minimumNumber 5 with
		// maximumNumber 3 yields the single group "5", while 1 and 9 yield nine groups, "1" to
		// "9".
		if(finalMaximumNumber < minimumNumber)
		{
			finalMaximumNumber = minimumNumber;
		}
		for (var index = minimumNumber; index <= finalMaximumNumber; index++)
		{
			var audioClipDataGroup				= new VoiceOverAssetBundleHandler.AudioClipDataGroup();
			// Context and clip name are both the number's decimal text, the same text that
			// playback passes as context for a numeric token.
			audioClipDataGroup.SetContext(index.ToString());
			audioClipDataGroup.SetClipName(index.ToString());
			audioClipDataGroup.OverwriteDefaultLanguageVolumeScale(defaultLanguageVolumeScale);
			audioClipDataGroup.OverwriteFrenchVolumeScale(frenchVolumeScale);
			audioClipDataGroup.OverwriteGermanVolumeScale(germanVolumeScale);
			audioClipDataGroup.OverwriteChineseVolumeScale(chineseVolumeScale);
			audioClipDataGroup.OverwriteSpanishVolumeScale(spanishVolumeScale);
			audioClipDataGroup.OverwritePortugueseVolumeScale(portugueseVolumeScale);
			audioClipDataGroup.OverwriteItalianVolumeScale(italianVolumeScale);
			audioClipDataGroup.OverwriteKoreanVolumeScale(koreanVolumeScale);
			audioClipDataGroup.OverwriteJapaneseVolumeScale(japaneseVolumeScale);
			numberAudioClipDataGroupList.Add(audioClipDataGroup);
		}
		genericNumber.SetVoiceOverArray(numberAudioClipDataGroupList.ToArray());

		// Operator
		var operatorAudioClipDataGroupList		= new List<VoiceOverAssetBundleHandler.AudioClipDataGroup>();
		var operatorList						= new List<string>();
		// Operators are added in the fixed order Plus, Minus, Multiply, Divide. With none enabled,
		// the operator handler receives an empty array.
		if(hasPlus)
		{
			operatorList.Add("Plus");
		}
		if(hasMinus)
		{
			operatorList.Add("Minus");
		}
		if(hasMultiply)
		{
			operatorList.Add("Multiply");
		}
		if(hasDivide)
		{
			operatorList.Add("Divide");
		}
		for (var index = 0; index < operatorList.Count; index++)
		{
			var tempOperator					= operatorList[index];
			var audioClipDataGroup				= new VoiceOverAssetBundleHandler.AudioClipDataGroup();
			audioClipDataGroup.SetContext(tempOperator);
			audioClipDataGroup.SetClipName(tempOperator);
			audioClipDataGroup.OverwriteDefaultLanguageVolumeScale(defaultLanguageVolumeScale);
			audioClipDataGroup.OverwriteFrenchVolumeScale(frenchVolumeScale);
			audioClipDataGroup.OverwriteGermanVolumeScale(germanVolumeScale);
			audioClipDataGroup.OverwriteChineseVolumeScale(chineseVolumeScale);
			audioClipDataGroup.OverwriteSpanishVolumeScale(spanishVolumeScale);
			audioClipDataGroup.OverwritePortugueseVolumeScale(portugueseVolumeScale);
			audioClipDataGroup.OverwriteItalianVolumeScale(italianVolumeScale);
			audioClipDataGroup.OverwriteKoreanVolumeScale(koreanVolumeScale);
			audioClipDataGroup.OverwriteJapaneseVolumeScale(japaneseVolumeScale);
			operatorAudioClipDataGroupList.Add(audioClipDataGroup);
		}
		genericOperator.SetVoiceOverArray(operatorAudioClipDataGroupList.ToArray());
	}

	//--------------------
	// Initialize
	//--------------------
	public void Initialize()
	{
		// The demo calls this before the manager's own Initialize and waits for GetIsReady before
		// playing.
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.AddVoiceOverHandler(genericNumber);
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.AddVoiceOverHandler(genericOperator);
	}

	//--------------------
	// Play Number Statement VO
	//--------------------
	public void PlayNumberStatementVO(string numberStatement)
	{
		// The flag is raised before the coroutine starts, so GetIsPlayingVO is already true when
		// this call returns.
		isPlayingVO = true;
		StartCoroutine(RunPlayingNumberStatementVO(numberStatement));
	}
	private IEnumerator RunPlayingNumberStatementVO(string numberStatement)
	{
		// Only single spaces separate tokens. "12 - 3" gives "12", "-", "3". A double space gives
		// an empty token, which fails int parsing and matches no operator case.
		var numberOperatorArray						= numberStatement.Split(' ');
		var numberOperatorArrayLength				= numberOperatorArray.Length;
		for (var index = 0; index < numberOperatorArrayLength; index++)
		{
			var clipLength							= 0.0f;
			var numberOperator						= numberOperatorArray[index];
			int number;
			// Signed integers count as numbers, so "-3" is requested as context "-3", while a lone
			// "-" fails parsing and is read as minus.
			if(int.TryParse(numberOperator, out number))
			{
				clipLength							= genericNumber.PlayVoiceOverByContext(numberOperator);
			}
			else
			{
				var context							= string.Empty;
				switch(numberOperator)
				{
					case "+":
						context						= "plus";
						break;
					case "-":
						context						= "minus";
						break;
					case "*":
						context						= "multiply";
						break;
					case "/":
						context						= "divide";
						break;
				}
				// A token matching none of the four symbols reaches the handler with context left
				// as string.Empty.
				clipLength							= genericOperator.PlayVoiceOverByContext(context);
			}
			// The handler's returned value is the pause in seconds before the next token is
			// played.
			yield return new WaitForSeconds(clipLength);
		}
		isPlayingVO									= false;
	}

	//--------------------
	// Others
	//--------------------
	public bool GetIsPlayingVO()
	{
		return isPlayingVO;
	}
	public VoiceOverAssetBundleHandler GetGenericNumberVoiceOverHandler()
	{
		return genericNumber;
	}
	public VoiceOverAssetBundleHandler GetGenericOperatorVoiceOverHandler()
	{
		return genericOperator;
	}
}
