/*
 * Drives the language pop-up through the real managers. It checks each row's stored name, its
 * label, font, highlight and vertical stacking. It then clicks a row and validates, expecting the
 * localization and fonts to switch and the pop-up to close. A second case validates without
 * choosing any row and expects English to stay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LanguageTests : SceneTest
{
	/// <summary>
	/// Three frames pass after the open request before the rows are read, giving the pop-up time to
	/// appear with its rows.
	/// </summary>
	static LanguageItem[] OpenLanguages()
	{
		StartManagers();
		MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.Language);
		Host.Frame();
		Host.Frame();
		Host.Frame();
		return OpenPanel().GetComponentsInChildren<LanguageItem>();
	}

	[Fact]
	public void ChoosingALanguageAndValidatingSwitchesTextsAndFonts()
	{
		// The saved preference picks the starting language, so the French row is the one expected
		// to be selected on open.
		PlayerPrefs.SetString("Language", "French");
		LanguageItem[] rows = OpenLanguages();
		ForeignFontManager fonts = ForeignFontManager.instance;

		Assert.Equal(new[] { "French", "English", "Japanese" }, rows.Select(r => r.languageName));
		Assert.Equal(new[] { "Français", "English", "日本語" }, rows.Select(r => r.nameLabel.text));
		Assert.Equal(new[] { fonts.defaultFont, fonts.defaultFont, fonts.specialFonts[0] }, rows.Select(r => r.nameLabel.font));
		Assert.True(rows[0].isSelected);
		Assert.Equal(new Color(1, 1, 0, 1), rows[0].nameLabel.color);
		Assert.Equal("friendBg_down", rows[0].GetComponent<UIImageButton>().target.spriteName);
		// Rows stack downward from zero. The first centre sits at minus half its height. The
		// second sits at minus the first's full height minus half its own. With heights of 40 that
		// gives -20 and -60.
		Assert.Equal(-rows[0].GetHeight() / 2, rows[0].transform.localPosition.y);
		Assert.Equal(-rows[0].GetHeight() - rows[1].GetHeight() / 2, rows[1].transform.localPosition.y);
		Assert.True(rows[2].transform.localPosition.y < rows[1].transform.localPosition.y);

		rows[2].SendMessage("OnClick");
		Assert.True(rows[2].isSelected);
		Assert.False(rows[0].isSelected);
		Assert.Equal("friendBg", rows[0].GetComponent<UIImageButton>().target.spriteName);
		Assert.Equal(Color.white, rows[0].nameLabel.color);

		// The language changes only on validation, and the fonts of the other rows switch at the
		// same time; the panel is gone one frame later.
		Click(OpenPanel(), "ValidateButton");
		Assert.Equal("Japanese", Localization.instance.currentLanguage);
		Assert.Equal("{0}階", Localization.instance.Get("kot_level_name"));
		Assert.Equal(fonts.specialFonts[0], rows[1].nameLabel.font);
		Host.Frame();
		Assert.Null(OpenPanel());
		Assert.Equal(PopUpMainPanel.EPopUpType.NoPopUp, MenuManager.getInstance().popUpType);
	}

	[Fact]
	public void ValidatingWithNoRowChosenKeepsTheLanguage()
	{
		OpenLanguages();
		Click(OpenPanel(), "ValidateButton");
		Host.Frame();
		Assert.Equal("English", Localization.instance.currentLanguage);
		Assert.Equal("Floor {0}", Localization.instance.Get("kot_level_name"));
		Assert.Null(OpenPanel());
	}
}
