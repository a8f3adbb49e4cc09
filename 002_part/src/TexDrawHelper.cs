/*
 * Sets localized text and a language-dependent font on TEXDrawNGUI labels, and builds TEXDraw
 * markup strings for fractions, roots and exponents. The two localizing extensions look up the key
 * through GameSetting, assign the text, and then choose the font index from the I2 current
 * language code. The markup builders are plain string formatting and keep no state between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public static class TEXDrawHelper
{
	/// <summary>
	/// Only zh-CN, ko and ja get NOTOSANS_BOLD. Every other code, listed or not, gets
	/// PROXIMA_NOVA_SOFT_BOLD, so a language that should use that font needs no new case.
	/// </summary>
	public static void SetLocalizedTextWithLabelFont(this TEXDrawNGUI label, string in_string)
	{
        string localizedString = GameSetting.GetLocalizedString(in_string);
        label.text = localizedString;

        switch (I2.Loc.LocalizationManager.CurrentLanguage)
        {
            case "uk":
                label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
                break;
            case "us":
                label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
                break;
            case "es":
                label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
                break;
            case "ms":
                label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
                break;
            case "zh-CN":
                label.fontIndex = TEXDrawFont.NOTOSANS_BOLD;
                break;
            case "fr":
                label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
                break;
            case "de":
                label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
                break;
            case "pt":
                label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
                break;
            case "it":
                label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
                break;
            case "ko":
                label.fontIndex = TEXDrawFont.NOTOSANS_BOLD;
                break;
            case "ja":
                label.fontIndex = TEXDrawFont.NOTOSANS_BOLD;
                break;
			// Unlisted codes, and a null language name, which matches no string case, end up here.
			default:
				label.fontIndex = TEXDrawFont.PROXIMA_NOVA_SOFT_BOLD;
				break;
		}
    }

    /// <summary>
    /// Follows the same lookup-then-font order as the label variant. Every code other than zh-CN,
    /// ko and ja, including the default, gets SUI_GENERIS_CD_HV_IT, and those three still get
    /// NOTOSANS_BOLD.
    /// </summary>
    public static void SetLocalizedTextWithTitleFont(this TEXDrawNGUI label, string in_string)
	{
        string localizedString = GameSetting.GetLocalizedString(in_string);
        label.text = localizedString;

        switch (I2.Loc.LocalizationManager.CurrentLanguage)
        {
            case "uk":
                label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
                break;
            case "us":
                label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
                break;
            case "es":
                label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
                break;
            case "ms":
                label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
                break;
            case "zh-CN":
                label.fontIndex = TEXDrawFont.NOTOSANS_BOLD;
                break;
            case "fr":
                label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
                break;
            case "de":
                label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
                break;
            case "pt":
                label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
                break;
            case "it":
                label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
                break;
            case "ko":
                label.fontIndex = TEXDrawFont.NOTOSANS_BOLD;
                break;
            case "ja":
                label.fontIndex = TEXDrawFont.NOTOSANS_BOLD;
                break;
			default:
				label.fontIndex = TEXDrawFont.SUI_GENERIS_CD_HV_IT;
				break;
		}
    }

    static Dictionary<string, int> kl;

    static Dictionary<string, int> km;


    /// <summary>
    /// Gives a fraction with no whole part by handing straight to ConvertToFraction.
    /// </summary>
    public static string GetFraction(string in_numerator, string in_denomenator, bool hasLine = true)
	{
        return ConvertToFraction(in_numerator, in_denomenator, hasLine);
    }

    public static string GetFraction(string in_wholeNumber, string in_numerator, string in_denomenator, bool hasLine = true)
	{
        string fraction = ConvertToFraction(in_numerator, in_denomenator, hasLine);

        // The whole number is prepended with no separator: "1","3","4" gives 1\frac{3}{4}.
        return in_wholeNumber + fraction;
    }

    /// <summary>
    /// The tripled braces in each template escape to literal braces around each argument, so
    /// "1","2" yields \frac{1}{2}. When hasLine is false, \nfrac is used with the same argument
    /// layout.
    /// </summary>
    static string ConvertToFraction(string in_numerator, string in_denomenator, bool hasLine = true)
	{
        string fraction = null;
        string line = null;

        if (hasLine)
		{
            line = "\\frac{{{0}}}{{{1}}}";
        }
        else
		{
            line = "\\nfrac{{{0}}}{{{1}}}";
        }

        fraction = string.Format(line, in_numerator, in_denomenator);

        return fraction;
    }

    public static string GetSquareRoot(string in_radicand, string in_index = null)
	{
        // A null in_index formats as an empty string, giving \root[]{x}. The radicand fills the
        // braces and the index fills the brackets, so "8","3" gives \root[3]{8}.
        string squareRoot = string.Format("\\root[{1}]{{{0}}}", in_radicand, in_index);

        return squareRoot;
    }

    /// <summary>
    /// Both arguments are inserted verbatim with no escaping, so any TEXDraw markup they contain
    /// passes through unchanged.
    /// </summary>
    public static string GetNumberWithExponent(string in_base, string in_exponent)
	{
        // The exponent is wrapped in braces: "2","10" gives "2^{10}".
        string exponent = string.Format("{0}^{{{1}}}", in_base, in_exponent);

        return exponent;
    }
}
