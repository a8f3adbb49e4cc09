// Stand-in for I2 Localization's I2.Loc.Localize component (plug-in not rebuilt): puts its term's translation (or, with no term, the translation of the label's own text) into the UILabel beside it; leaves the label alone when nothing translates.
using UnityEngine;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string mTerm = string.Empty;

		void OnEnable()
		{
			OnLocalize(false);
		}

		public void OnLocalize(bool Force = false)
		{
			UILabel label = GetComponent<UILabel>();
			if (label == null)
			{
				return;
			}
			string term = (string.IsNullOrEmpty(mTerm) || mTerm == "_") ? label.text : mTerm;
			string translation = LocalizationManager.GetTermTranslation(term);
			if (!string.IsNullOrEmpty(translation))
			{
				label.text = translation;
			}
		}
	}
}
