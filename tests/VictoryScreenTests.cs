/*
 * Plays out the victory screen for solo, multi and relay games, both wins and losses. It checks
 * what the screen saves to PlayerParameters, PlayerPrefs and the leaderboard server, and where its
 * panels lead. Play sets the menu state, the current game, a tagged player pawn and the
 * ScoreManager totals before spawning the screen, so these are all in place for its first frame.
 * Next clicks a panel's NextButton and Press clicks a button in the open pop-up; each then waits
 * two frames for the following panel, pop-up or scene. Some tests reset the host between two
 * plays.
 */
using UnityEngine;
using Xunit;
using EMenuGameMode = MenuGame.EMenuGameMode;

public class VictoryScreenTests : SceneTest
{
	static PlayerParameters Player { get { return PlayerParameters.getInstance(); } }

	/// <summary>
	/// Every game here has a stored login and a maximum health of 100, giving fixed values to check
	/// when health is restored and scores are posted.
	/// </summary>
	static MenuGame Game(EMenuGameMode mode, int round)
	{
		PlayerPrefs.SetString("cloudBuilderLogin", "kim");
		MenuGame game = new MenuGame("parker", mode);
		game.round = round;
		game.currentHealthMax = 100;
		return game;
	}

	/// <summary>
	/// The pawn is tagged Player and given hp, which defaults to 50. Every play reports 40 earned
	/// coins and 2 earned paddos.
	/// </summary>
	static VictoryScreen Play(MenuGame game, long gameScore, int hp = 50)
	{
		MenuManager.getInstance().menuState = MenuManager.EMenuState.IngameScene;
		MenuManager.getInstance().currentMenuGame = game;
		GameObject pawn = new GameObject("Player");
		pawn.tag = "Player";
		pawn.AddComponent<Pawn>().hp = hp;
		ScoreManager.GetInstance().scoreTotal = gameScore;
		ScoreManager.GetInstance().earnedCoins = 40;
		ScoreManager.GetInstance().earnedPaddos = 2;
		VictoryScreen screen = Spawn("Views/VictoryScreen").GetComponent<VictoryScreen>();
		Host.Frame();
		return screen;
	}

	/// <summary>
	/// The panel name is a path under the screen, so only a panel present as a child with a
	/// NextButton can be clicked; Click throws otherwise.
	/// </summary>
	static void Next(VictoryScreen screen, string panel)
	{
		Click(screen.gameObject, panel + "/NextButton");
		Host.Frame();
		Host.Frame();
	}

	static void Press(string button)
	{
		Click(OpenPanel(), button);
		Host.Frame();
		Host.Frame();
	}

	[Fact]
	public void ASoloWinRewardsThePlayerAndContinuesToTheNextFloor()
	{
		// A best of 1200 is beaten by 2500, so the record is replaced and posted. The total shown
		// is the game's 300 plus 2500, which gives 2 800.
		Player.setBestScoreForFloor(1200, 1, "parker", false);
		MenuGame game = Game(EMenuGameMode.Solo, 1);
		game.score = 300;
		ScoreManager.GetInstance().perfectFlow = true;
		VictoryScreen screen = Play(game, 2500);

		Assert.Equal(40, Player.GetItemAmount("coins"));
		Assert.Equal(2, Player.GetItemAmount("fists"));
		Assert.Equal(2500, Player.getBestScoreSoloForFloor(1));
		Assert.Equal("2500", LeaderboardServer.GetSorted("1")[0]["score"]);
		Assert.True(Player.DidPlayerMakePerfectFlow(1));
		Assert.True(screen.scorePanel.activeSelf);
		Assert.Equal("2 500", screen.scorePanel.GetComponent<ScorePanel>().scoreLabel.text);
		Assert.Equal("2 800", screen.scorePanel.GetComponent<ScorePanel>().totalLabel.text);

		Next(screen, "ScorePanel");
		Assert.True(screen.medalPanel.activeSelf);
		// A score of 2500 on floor 1 is expected to show the silver medal but not the gold.
		Assert.Equal(1f, screen.medalPanel.GetComponent<MedalPanel>().silverMedal.alpha);
		Assert.Equal(0f, screen.medalPanel.GetComponent<MedalPanel>().goldMedal.alpha);
		Next(screen, "MedalPanel");
		Assert.True(screen.challengesPanel.activeSelf);
		Assert.Equal(1f, screen.challengesPanel.GetComponent<ChallengesPanel>().checkIcon.alpha);
		Next(screen, "ChallengesPanel");
		Assert.Equal(PopUpMainPanel.EPopUpType.Leaderboards, MenuManager.getInstance().popUpType);
		Assert.False(screen.darkBg.activeSelf);

		// Continuing moves to round 2, resets the score to 0, restores health to its maximum of
		// 100 and loads the loading scene.
		Press("SoloItems/ContinueButton");
		Assert.Equal(2, game.round);
		Assert.Equal(0, game.score);
		Assert.Equal(100, game.currentHealth);
		Assert.Equal(2, Player.GetCurrentKOTTLevel());
		Assert.Equal("loadingScene", Application.loadedLevelName);
		Assert.Equal(PopUpMainPanel.EPopUpType.NoPopUp, MenuManager.getInstance().popUpType);
		Assert.Equal(PlayerParameters.EStatusLocked.Unlocked, ChallengesManager.instance.GetChallengeForKOTLevel(1).statusLocked);
	}

	[Fact]
	public void TheBestScoreIsReplacedOnlyWhenBeaten()
	{
		// A best of 5000 beats 2500, so nothing is replaced and nothing is posted.
		Player.setBestScoreForFloor(5000, 1, "parker", false);
		Play(Game(EMenuGameMode.Solo, 1), 2500);
		Assert.Equal(5000, Player.getBestScoreSoloForFloor(1));
		Assert.Empty(LeaderboardServer.GetSorted("1"));
	}

	[Fact]
	public void OnlyAFirstGoldOnARatingFloorAsksForTheRatingPrompt()
	{
		// A score of 9500 on floor 3 sets the rating prompt flag. After the key is deleted, a
		// second high score on floor 3 and one on floor 2 both leave it unset.
		VictoryScreen screen = Play(Game(EMenuGameMode.Solo, 3), 9500);
		Assert.Equal(1, PlayerPrefs.GetInt("appiraterShouldBeShown"));
		Next(screen, "ScorePanel");
		Next(screen, "MedalPanel");
		PlayerPrefs.DeleteKey("appiraterShouldBeShown");
		Object.Destroy(screen.gameObject);
		Play(Game(EMenuGameMode.Solo, 3), 9600);
		Assert.False(PlayerPrefs.HasKey("appiraterShouldBeShown"));
		Play(Game(EMenuGameMode.Solo, 2), 9600);
		Assert.False(PlayerPrefs.HasKey("appiraterShouldBeShown"));
	}

	[Fact]
	public void AFirstBronzeOnAChaptersLastFloorUnlocksTheNextChapterOnce()
	{
		// A score of 4500 on floor 4 unlocks chapter 2 and sets the mode flag. Two listed attacks
		// stay locked or secret, and one hidden attack is recorded.
		VictoryScreen screen = Play(Game(EMenuGameMode.Solo, 4), 4500);
		Assert.Equal(2, Player.GetJustUnlockedChapter());
		Assert.Equal(1, PlayerPrefs.GetInt("justUnlockedCCMode"));
		Assert.Equal(PlayerParameters.EStatusLocked.Locked, Player.getCharacter("parker").attackList[2].statusLocked);
		Assert.Equal(PlayerParameters.EStatusLocked.Secret, Player.getCharacter("dolph").attackList[1].statusLocked);
		Assert.Equal(new[] { "parker/shadow_strike" }, HiddenRewardsManager.instance.unlockedAttacks);

		Next(screen, "ScorePanel");
		Next(screen, "MedalPanel");
		Next(screen, "ChallengesPanel");
		Press("SoloItems/ContinueButton");
		// After an unlock, continue shows the information pop-up instead of loading the next
		// floor, and validating it leads to the main menu.
		InformationPanel information = OpenPanel().GetComponent<InformationPanel>();
		Assert.Equal("The Streets is now open!", information.contentLabel.text);
		Press("ValidateButton");
		Assert.Equal(MenuManager.EMenuState.MainMenuScene, MenuManager.getInstance().menuState);
		Assert.Equal("MainMenuScene", Application.loadedLevelName);

		// Once the unlock has been seen, beating a stored 4500 on the same floor unlocks nothing
		// again.
		Host.Reset();
		Player.PlayerJustSawUnlockedChapter();
		Player.setBestScoreForFloor(4500, 4, "parker", false);
		Play(Game(EMenuGameMode.Solo, 4), 4800);
		Assert.Equal(0, Player.GetJustUnlockedChapter());
	}

	[Fact]
	public void TheLastChaptersBronzeLeadsToBeContinuedAfterTheBetaTestPopUp()
	{
		Tweakables.activeBetaTestPopUp = true;
		// A score of 13000 on floor 12 chooses to-be-continued and unlocks no chapter. With the
		// beta test pop-up on, continue shows that pop-up first, and cancelling it loads the
		// ToBeContinued scene.
		VictoryScreen screen = Play(Game(EMenuGameMode.Solo, 12), 13000);
		Assert.Equal(VictoryScreen.EVictoryScreenNext.toBeContinued, screen.nextChoice);
		Assert.Equal(0, Player.GetJustUnlockedChapter());
		Next(screen, "ScorePanel");
		Next(screen, "MedalPanel");
		Next(screen, "ChallengesPanel");
		Press("SoloItems/ContinueButton");
		Assert.Equal(PopUpMainPanel.EPopUpType.BetaTest, MenuManager.getInstance().popUpType);
		Press("CancelButton");
		Assert.Equal("ToBeContinued", Application.loadedLevelName);
	}

	[Fact]
	public void AMultiWinCarriesTheGameOnAndItsRecordsAreSaved()
	{
		// The used life booster is taken from the 2 held, leaving 1.
		Player.AddItemAmount("booster_life", 2);
		BoostersManager.GetInstance().usedItems.Add("booster_life");
		MenuGame game = Game(EMenuGameMode.Multi, 3);
		game.score = 1000;
		// A multi win adds the new score to the running one, 1000 + 2000 = 3000. It moves to round
		// 4 and saves the best score, the best floor and the game itself under savedGames.
		VictoryScreen screen = Play(game, 2000);
		Assert.Equal(4, game.round);
		Assert.Equal(3000, game.score);
		Assert.Equal(3000, Player.getBestScoreForMulti());
		Assert.Equal(4, PlayerPrefs.GetInt("bestFloorMulti"));
		Assert.Equal(1, Player.GetItemAmount("booster_life"));
		Assert.Contains(game.id, PlayerPrefs.GetString("savedGames"));

		// The multi flow is stepped through the score and challenges panels only before the
		// leaderboard row shows the running total.
		Next(screen, "ScorePanel");
		Next(screen, "ChallengesPanel");
		PopupLeaderboardScoreItem row = OpenPanel().GetComponentInChildren<PopupLeaderboardScoreItem>();
		Assert.Equal("Me 3 000", row.namePart.GetComponentInChildren<UILabel>().text + " " + row.scorePart.GetComponentInChildren<UILabel>().text);
		Assert.Equal("challengeAvatar_parker", row.characterAvatar.spriteName);
		Press("MultiItems/NextButton");
		Assert.Equal("loadingScene", Application.loadedLevelName);
		Assert.Equal(MenuGame.EMenuGameState.Continue, game.state);
	}

	[Fact]
	public void ARelayPlayedBesideThePartnersCharacterEndsOnTheMessageAndIsHandedBack()
	{
		// This relay belongs to another owner and has the partner's character set. After the score
		// panel a message panel appears; passing it marks the relay Won, clears the relay player
		// and returns to the main menu.
		MenuGame relay = Game(EMenuGameMode.Multi, 4);
		relay.owner = "lee";
		relay.state = MenuGame.EMenuGameState.Relay;
		relay.otherCharacter = "gina";
		relay.relayPlayer = "kim";
		VictoryScreen screen = Play(relay, 2500);
		Next(screen, "ScorePanel");
		Assert.True(screen.messagePanel.activeSelf);
		Next(screen, "MessagePanel");
		Assert.Equal(MenuGame.EMenuGameState.Won, relay.state);
		Assert.Equal(string.Empty, relay.relayPlayer);
		Assert.Contains(relay.id, PlayerPrefs.GetString("savedGames"));
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void AWonRelayIsHandedBackAndAGameForAFriendIsSentOn()
	{
		MenuGame relay = Game(EMenuGameMode.Multi, 2);
		relay.state = MenuGame.EMenuGameState.Relay;
		relay.relayPlayer = "lee";
		relay.otherCharacter = "gina";
		VictoryScreen screen = Play(relay, 1000);
		Next(screen, "ScorePanel");
		Next(screen, "ChallengesPanel");
		Next(screen, "MessagePanel");
		Assert.Equal(MenuGame.EMenuGameState.Won, relay.state);
		Assert.Equal(string.Empty, relay.relayPlayer);
		Assert.Contains(relay.id, PlayerPrefs.GetString("savedGames"));
		Assert.Equal("MainMenuScene", Application.loadedLevelName);

		Host.Reset();
		MenuGame game = Game(EMenuGameMode.Multi, 2);
		screen = Play(game, 1000);
		// Choosing a friend before pressing next turns the game into a relay for that friend,
		// saved with that relay player in savedGames.
		screen.OnFriendChosen("lee");
		Next(screen, "ScorePanel");
		Next(screen, "ChallengesPanel");
		Press("MultiItems/NextButton");
		Assert.Equal(MenuGame.EMenuGameState.Relay, game.state);
		Assert.Equal("lee", game.relayPlayer);
		Assert.Contains("\"relayPlayer\":\"lee\"", PlayerPrefs.GetString("savedGames"));
	}

	[Fact]
	public void LossesEndOnTheirPanelsAndALostRelayIsGone()
	{
		// With GameLose set, the screen is expected to start on the lost panel and pay out no
		// coins.
		GUIManager.GetInstance().menuState = GUIManager.MenuState.GameLose;
		VictoryScreen screen = Play(Game(EMenuGameMode.Solo, 2), 500);
		Assert.True(screen.lostPanel.activeSelf);
		Assert.Equal(0, Player.GetItemAmount("coins"));
		Next(screen, "LostPanel");
		Next(screen, "ChallengesPanel");
		Assert.Equal(PopUpMainPanel.EPopUpType.Leaderboards, MenuManager.getInstance().popUpType);

		Host.Reset();
		GUIManager.GetInstance().menuState = GUIManager.MenuState.GameLose;
		// A lost relay is first saved as Lost, then removed from savedGames once the message panel
		// is passed.
		MenuGame relay = Game(EMenuGameMode.Multi, 5);
		relay.state = MenuGame.EMenuGameState.Relay;
		screen = Play(relay, 500);
		Assert.Equal(MenuGame.EMenuGameState.Lost, relay.state);
		Assert.Contains(relay.id, PlayerPrefs.GetString("savedGames"));
		Next(screen, "ChallengesPanel");
		Next(screen, "MessagePanel");
		Assert.DoesNotContain(relay.id, PlayerPrefs.GetString("savedGames"));
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void WithNoCurrentGameASampleIsShownAndNothingIsSaved()
	{
		// With no current game, the screen builds a solo sample game with its own score total and
		// saves no coins, best score or games.
		VictoryScreen screen = Play(null, 2500);
		Assert.True(screen.isTesting);
		Assert.Equal(EMenuGameMode.Solo, MenuManager.getInstance().currentMenuGame.mode);
		Assert.Equal(249589, ScoreManager.GetInstance().scoreTotal);
		Assert.Equal(0, Player.GetItemAmount("coins"));
		Assert.Equal(0, Player.getBestScoreSoloForFloor(1));
		Assert.False(PlayerPrefs.HasKey("savedGames"));
	}
}
