/*
 * At startup, for language code "ja" only, rebuilds both hint labels from localized apple words
 * plus Add or Remove; other languages keep their existing text.
 */
using UnityEngine;

public class ZapplePie_HintAnim_Proto : MonoBehaviour {
	public UILabel i_Label_1;
	public UILabel i_Label_2;
	// Use this for initialization
	void Start () {
		if (GameUtilZap.GetSelectedLanguageCode () == "ja") {
			i_Label_1.text = "- " + GameSetting.GetLocalizedString("apple") + " 1 " + GameSetting.GetLocalizedString("Add");
			i_Label_2.text = "- " + GameSetting.GetLocalizedString("apples") + " 1 " + GameSetting.GetLocalizedString("Remove");
		}
	}
}
