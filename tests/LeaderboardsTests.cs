/*
 * Opens the leaderboards pop-up under different menu states and games. It checks which button
 * groups exist, when the solo buttons are enabled or disabled, and how score rows are filled from
 * the local leaderboard server. Each open sets MenuManager's state and current game before the
 * pop-up is requested, and the groups are expected to follow them. Between opens the pop-up is
 * closed, so each open builds a new panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using EMenuState = MenuManager.EMenuState;

public class LeaderboardsTests : SceneTest
{
	/// <summary>
	/// Two frames pass before the LeaderboardsPanel is read, giving the pop-up time to build its
	/// panel.
	/// </summary>
	static LeaderboardsPanel Open(EMenuState state, MenuGame game)
	{
		StartManagers();
		MenuManager.getInstance().menuState = state;
		MenuManager.getInstance().currentMenuGame = game;
		MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.Leaderboards);
		Host.Frame();
		Host.Frame();
		return OpenPanel().GetComponent<LeaderboardsPanel>();
	}

	static MenuGame Solo(int round)
	{
		MenuGame game = new MenuGame("parker", MenuGame.EMenuGameMode.Solo);
		game.round = round;
		return game;
	}

	/// <summary>
	/// A button counts as disabled only when all three hold: the collider is off, and both the
	/// child sprite and the normal sprite are the disabled sprite. If any one does not hold, the
	/// button counts as enabled.
	/// </summary>
	static bool Disabled(GameObject button)
	{
		return !button.GetComponent<BoxCollider>().enabled && button.GetComponentInChildren<UISprite>().spriteName == "btLarge_Disabled"
			&& button.GetComponent<UIImageButton>().normalSprite == "btLarge_Disabled";
	}

	[Fact]
	public void ASoloVictoryShowsItsButtonsAndTheFloorsBoard()
	{
		// The stored login, a local best of 1500 on floor 1 and two posted entries give three
		// rows. The local entry is expected to read Me and to take the highlight colour.
		PlayerPrefs.SetString("cloudBuilderLogin", "kim");
		PlayerParameters.getInstance().setBestScoreForFloor(1500, 1, "parker", true);
		LeaderboardServer.Post("1", "rival", "Rival", 1234567, "dolph");
		LeaderboardServer.Post("1", "long", "Someone With A Name Far Too Long For The Row", 900, "nobody");
		LeaderboardsPanel panel = Open(EMenuState.IngameScene, Solo(1));

		Assert.True(panel.victoryScreenMultiItems == null);
		Assert.True(panel.menuItems == null);
		Assert.True(panel.victoryScreenSoloItems != null);
		Assert.False(Disabled(panel.soloContinueButton) || Disabled(panel.soloMenuButton) || Disabled(panel.soloRestartButton));
		Assert.Equal(string.Empty, panel.loadingLabel.text);

		PopupLeaderboardScoreItem[] rows = panel.scoresSection.GetComponentsInChildren<PopupLeaderboardScoreItem>();
		string Label(GameObject part) => part.GetComponentInChildren<UILabel>().text;
		// Rows are sorted highest score first, and scores are grouped by thousands with spaces, so
		// 1234567 shows as 1 234 567.
		Assert.Equal(new[] { "Rival 1 234 567", "Me 1 500" }, rows.Take(2).Select(r => Label(r.namePart) + " " + Label(r.scorePart)));
		// A name too long for the row is cut and ends in an ellipsis, with a length between 6 and
		// 30 characters.
		Assert.EndsWith("...", Label(rows[2].namePart));
		Assert.InRange(Label(rows[2].namePart).Length, 6, 30);
		Assert.Equal(new Color(1, 0.8f, 0, 1), rows[1].scorePart.GetComponentInChildren<UILabel>().color);
		Assert.Equal(Color.white, rows[0].scorePart.GetComponentInChildren<UILabel>().color);
		Assert.Equal("challengeAvatar_dolph", rows[0].characterAvatar.spriteName);
		// The third row's character has no matching avatar and is expected to show the unknown
		// avatar.
		Assert.Equal("challengeAvatar_unknown", rows[2].characterAvatar.spriteName);
		Assert.True(rows[1].transform.localPosition.y < rows[0].transform.localPosition.y);
	}

	[Fact]
	public void SoloButtonsFollowTheTutorialChapterAndBronzeRules()
	{
		// Locking every attack of every character sets up the case where continue and restart are
		// expected to be disabled and the tutorial flag raised.
		foreach (PlayerCharacter character in PlayerParameters.getInstance().charactersDict.Values)
		{
			character.attackList.ForEach(attack => attack.statusLocked = PlayerParameters.EStatusLocked.Locked);
		}
		PlayerParameters.getInstance().setBestScoreForFloor(2500, 2, "parker", false);
		LeaderboardsPanel panel = Open(EMenuState.IngameScene, Solo(2));
		Assert.True(Disabled(panel.soloContinueButton));
		Assert.True(Disabled(panel.soloRestartButton));
		Assert.False(Disabled(panel.soloMenuButton));
		Assert.True(PlayerPrefsX.GetBool("specialTutoCase", false));

		// The second open, made after that flag is set, expects continue and restart enabled
		// again.
		MenuManager.getInstance().ClosePopUp();
		panel = Open(EMenuState.IngameScene, Solo(2));
		Assert.False(Disabled(panel.soloContinueButton) || Disabled(panel.soloRestartButton));

		MenuManager.getInstance().ClosePopUp();
		// A just-unlocked chapter flips the rule, leaving only continue enabled. Once the player
		// has seen the unlock, continue is disabled and menu and restart return.
		PlayerParameters.getInstance().PlayerJustUnlockedChapter(2);
		panel = Open(EMenuState.IngameScene, Solo(3));
		Assert.True(Disabled(panel.soloMenuButton));
		Assert.True(Disabled(panel.soloRestartButton));
		Assert.False(Disabled(panel.soloContinueButton));

		MenuManager.getInstance().ClosePopUp();
		PlayerParameters.getInstance().PlayerJustSawUnlockedChapter();
		panel = Open(EMenuState.IngameScene, Solo(3));
		Assert.True(Disabled(panel.soloContinueButton));
		Assert.False(Disabled(panel.soloMenuButton) || Disabled(panel.soloRestartButton));
	}

	[Fact]
	public void MultiAndPlainBoardsKeepOnlyTheirGroups()
	{
		// From the main menu only the multi board's single entry shows. In-game multi gets the
		// next button, and the game-over scene gets the game-over button instead.
		LeaderboardServer.Post("SCORE_MULTI", "rival", "Rival", 40000, "gina");
		LeaderboardsPanel panel = Open(EMenuState.MainMenuScene, null);
		Assert.True(panel.victoryScreenSoloItems == null);
		Assert.True(panel.victoryScreenMultiItems == null);
		Assert.True(panel.menuItems != null);
		Assert.Single(panel.scoresSection.GetComponentsInChildren<PopupLeaderboardScoreItem>());

		MenuManager.getInstance().ClosePopUp();
		panel = Open(EMenuState.IngameScene, new MenuGame("parker", MenuGame.EMenuGameMode.Multi));
		Assert.True(panel.victoryScreenSoloItems == null);
		Assert.True(panel.menuItems == null);
		Assert.True(panel.multiNextButton != null);
		Assert.True(panel.multiGameOverButton == null);

		MenuManager.getInstance().ClosePopUp();
		panel = Open(EMenuState.GameOverScene, null);
		Assert.True(panel.multiNextButton == null);
		Assert.True(panel.multiGameOverButton != null);
	}
}
