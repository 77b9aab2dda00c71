using UnityEngine;

/// <summary>
/// Gives the font of each language: the default one, or a special font for the languages that need
/// their own glyphs; switches the labels over when the language changes.
/// </summary>
public class ForeignFontManager : MonoBehaviour
{
	public UIFont defaultFont;
	public UIFont realMoneyPriceFont;
	public string[] specialFontLanguages = new string[0];
	public UIFont[] specialFonts = new UIFont[0];
	public Vector2 fontSizeMultiplier = new Vector2(1.0f, 1.0f);

	public static ForeignFontManager instance
	{
		get { return Singleton<ForeignFontManager>.Get(); }
	}

	public UIFont GetFontForLanguage(string language)
	{
		int index = System.Array.IndexOf(specialFontLanguages, language);
		return index >= 0 ? specialFonts[index] : defaultFont;
	}

	public bool UseSpecialFont()
	{
		return System.Array.IndexOf(specialFontLanguages, Localization.instance.currentLanguage) >= 0;
	}

	public UIFont GetRealMoneyPriceFont()
	{
		return realMoneyPriceFont;
	}

	public Vector2 GetFontSizeMultiplier()
	{
		return fontSizeMultiplier;
	}

	/// <summary>
	/// Every label in one of the language fonts takes the font of the current language.
	/// </summary>
	public void UpdateAfterLanguageChange()
	{
		UIFont font = GetFontForLanguage(Localization.instance.currentLanguage);
		foreach (UILabel label in FindObjectsOfType(typeof(UILabel)))
		{
			if (label.font != null && (label.font == defaultFont || System.Array.IndexOf(specialFonts, label.font) >= 0))
			{
				label.font = font;
			}
		}
	}
}
