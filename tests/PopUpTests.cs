/*
 * Exercises PopUpMainPanel through MenuManager for several pop-up types. It checks where the panel
 * is placed, which button OnPopUpClosed reports and while which type, and what each button does:
 * opening a URL, rating, quitting, or raising a new display name. Most cases open a pop-up, click
 * a child button by name, then run a frame, because closing and opening are expected to take
 * effect on the next frame. The base class clears the static events and information fields before
 * each test, so handlers added here don't carry over.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using EPopUpType = PopUpMainPanel.EPopUpType;
using EPopUpButtonType = PopUpMainPanel.EPopUpButtonType;

public class PopUpTests : SceneTest
{
	static MenuManager Menu { get { return MenuManager.getInstance(); } }

	/// <summary>
	/// One frame must pass after OpenPopUp before the panel can be found.
	/// </summary>
	static GameObject Open(EPopUpType type)
	{
		Menu.OpenPopUp(type);
		Host.Frame();
		return OpenPanel();
	}

	[Fact]
	public void OpensUnderTheAnchorRaisesTheButtonThenActsAndCloses()
	{
		StartManagers();
		GameObject panel = Open(EPopUpType.NewAppVersion);
		Assert.Equal("NewAppVersionPanel(Clone)", panel.name);
		Assert.Equal("Anchor", panel.transform.parent.gameObject.name);
		// The panel is expected under the object named Anchor at a fixed local offset of -101 on
		// z.
		Assert.Equal(new Vector3(0, 0, -101), panel.transform.localPosition);

		List<string> seen = new List<string>();
		// The handler records the button and the pop-up type at the moment it runs. The expected
		// text shows the event fires while the type is still NewAppVersion, before it is cleared.
		PopUpMainPanel.OnPopUpClosed += button => seen.Add(button + " while " + Menu.popUpType);
		Click(panel, "ValidateButton");
		Host.Frame();

		Assert.Equal(new[] { "Validate while NewAppVersion" }, seen);
		Assert.Equal(EPopUpType.NoPopUp, Menu.popUpType);
		Assert.Null(OpenPanel());
		Assert.Equal(new[] { Tweakables.appDownloadLink }, Application.openedURLs);
	}

	[Fact]
	public void APopUpOpenedFromTheClosingEventOpensOnceTheCurrentOneCloses()
	{
		StartManagers();
		GameObject first = Open(EPopUpType.CancelRescue);
		// A pop-up opened from inside the close event waits for the current one to go. Afterwards
		// exactly one PopUpMainPanel exists, and it shows the new type.
		PopUpMainPanel.OnPopUpClosed += button => Menu.OpenPopUp(EPopUpType.Information);
		Click(first, "CancelButton");
		Host.Frame();

		Assert.Equal(EPopUpType.Information, Menu.popUpType);
		Assert.Equal("InformationPanel(Clone)", OpenPanel().name);
		Assert.Single(Object.FindObjectsOfType(typeof(PopUpMainPanel)));

		// ChangePopUp swaps the open pop-up for another, again leaving a single panel.
		Menu.ChangePopUp(EPopUpType.Loading);
		Host.Frame();
		Assert.Equal("LoadingPanel(Clone)", OpenPanel().name);
		Assert.Single(Object.FindObjectsOfType(typeof(PopUpMainPanel)));
	}

	[Fact]
	public void EachTypeDoesWhatItsButtonsAskFor()
	{
		StartManagers();
		// Appirater's validate button marks the app as rated, and its third button stops further
		// prompts; the pop-up is closed after each click.
		Click(Open(EPopUpType.Appirater), "ValidateButton");
		Host.Frame();
		Assert.True(Appirater.rated);
		Click(Open(EPopUpType.Appirater), "ThirdButton");
		Host.Frame();
		Assert.True(Appirater.dontAskAgain);
		Assert.Null(OpenPanel());

		GameObject promo = Open(EPopUpType.CrossPromo);
		Assert.Equal("Our other game", promo.GetComponent<CrossPromoPanel>().titleLabel.text);
		Click(promo, "ValidateButton");
		Host.Frame();
		Assert.Equal("https://www.example.com/other-game", Application.openedURLs[0]);

		Click(Open(EPopUpType.NoSynchAppVersion), "ValidateButton");
		Host.Frame();
		Assert.Equal(Tweakables.appDownloadLink, Application.openedURLs[1]);

		PlayerPrefs.SetString("cloudBuilderEmail", "kim@example.com");
		Menu.currentMenuGame = new MenuGame("parker", MenuGame.EMenuGameMode.Multi);
		Click(Open(EPopUpType.BetaTest), "ValidateButton");
		Host.Frame();
		// The beta form link gets the e-mail and game mode appended in form encoding, with @
		// written as %40 and spaces as +.
		Assert.Equal(Tweakables.betaTestFormLink + "&entry_27=kim%40example.com&entry_23=Combo+Crew+Mode", Application.openedURLs[2]);
		Assert.Null(OpenPanel());

		GameObject quit = Open(EPopUpType.QuitGameConfirmation);
		// Validating the quit confirmation only requests the quit and leaves the pop-up open;
		// cancel then closes it.
		Click(quit, "ValidateButton");
		Host.Frame();
		Assert.True(Application.quitRequested);
		Assert.Equal(EPopUpType.QuitGameConfirmation, Menu.popUpType);
		Click(quit, "CancelButton");
		Host.Frame();
		Assert.Null(OpenPanel());
	}

	[Fact]
	public void DisplayNameIsRaisedOnlyWhenNotEmptyAndTheChooseButtonFollowsTheName()
	{
		PlayerPrefs.SetString("cloudBuilderDisplayName", "Kim");
		StartManagers();
		GameObject panel = Open(EPopUpType.DisplayNameChoice);
		Host.Frame();
		Assert.Equal("Kim", panel.GetComponent<DisplayNameChoicePanel>().nameLabel.text);
		GameObject choose = panel.GetComponent<DisplayNameChoicePanel>().chooseButton;

		// An empty name disables the choose button: both sprites switch to the disabled one and
		// the collider turns off.
		panel.SendMessage("OnSubmitDisplayName", string.Empty);
		Assert.Equal("btLarge_Disabled", choose.GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal("btLarge_Disabled", choose.GetComponent<UIImageButton>().normalSprite);
		Assert.False(choose.GetComponent<BoxCollider>().enabled);

		List<string> names = new List<string>();
		PopUpMainPanel.OnNewDisplayName += names.Add;
		panel.SendMessage("OnSubmitDisplayName", "Kimberly");
		Assert.Equal("btLarge_Up", choose.GetComponentInChildren<UISprite>().spriteName);
		Assert.True(choose.GetComponent<BoxCollider>().enabled);
		Click(panel, "ChooseButton");
		Host.Frame();
		Assert.Equal(new[] { "Kimberly" }, names);
		Assert.Null(OpenPanel());

		// Choosing on a reopened panel without submitting a name raises no further event, so the
		// list still holds one name.
		panel = Open(EPopUpType.DisplayNameChoice);
		Click(panel, "ChooseButton");
		Host.Frame();
		Assert.Single(names);
		Assert.Null(OpenPanel());
	}

	[Fact]
	public void InformationShowsItsKeyWithTheParameterThenClearsThem()
	{
		StartManagers();
		// Key and parameter are static inputs. The panel fills title, content and button text from
		// the key, puts the parameter into the content, then empties both fields.
		PopUpMainPanel.informationKey = "chapter_unlocked";
		PopUpMainPanel.informationParam = "The Streets";
		InformationPanel panel = Open(EPopUpType.Information).GetComponent<InformationPanel>();
		Host.Frame();

		Assert.Equal("New chapter", panel.titleLabel.text);
		Assert.Equal("The Streets is now open!", panel.contentLabel.text);
		Assert.Equal("Great", panel.validateLabel.text);
		Assert.Equal(string.Empty, PopUpMainPanel.informationKey);
		Assert.Equal(string.Empty, PopUpMainPanel.informationParam);

		Menu.ClosePopUp();
		PopUpMainPanel.informationKey = "purchase_failed";
		panel = Open(EPopUpType.Information).GetComponent<InformationPanel>();
		Host.Frame();
		Assert.Equal("The purchase could not be made.", panel.contentLabel.text);
	}

	[Fact]
	public void LoadingShowsItsKeyOrThePlainTextAndEscapeLeavesItOpen()
	{
		StartManagers();
		PopUpMainPanel.informationKey = "buy_product";
		LoadingPanel panel = Open(EPopUpType.Loading).GetComponent<LoadingPanel>();
		Host.Frame();
		Assert.Equal("Buying...", panel.explanationLabel.text);
		Assert.Equal(string.Empty, PopUpMainPanel.informationKey);

		// Escape leaves a loading pop-up open. A new loading pop-up with no key shows the plain
		// loading text.
		PopUpManager.instance.OnEscape();
		Host.Frame();
		Assert.Equal(EPopUpType.Loading, Menu.popUpType);

		Menu.ChangePopUp(EPopUpType.Loading);
		Host.Frame();
		Host.Frame();
		Assert.Equal("Loading...", OpenPanel().GetComponent<LoadingPanel>().explanationLabel.text);
	}

	[Fact]
	public void EscapeCancelsByDefault()
	{
		StartManagers();
		List<EPopUpButtonType> pressed = new List<EPopUpButtonType>();
		PopUpMainPanel.OnPopUpClosed += pressed.Add;
		Open(EPopUpType.ResetGameConfirmation);
		// On a confirmation pop-up, escape reports Cancel and closes it.
		PopUpManager.instance.OnEscape();
		Host.Frame();
		Assert.Equal(new[] { EPopUpButtonType.Cancel }, pressed);
		Assert.Null(OpenPanel());
	}
}
