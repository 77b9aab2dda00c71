/*
 * Checks the floor menu that KingOfTheTowerScene builds from player progress and the leaderboard.
 * It covers chapters, floor names and medals, crowns and perfect flows, and the preview card with
 * its score list. It also covers locking along the medal chain, how chapters open and are stacked,
 * the unlock block on back, and losing a crown. Each test sets progress first, then opens the menu
 * through StartFloorMenu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FloorMenuTests : SceneTest
{
	static PlayerParameters Player { get { return PlayerParameters.getInstance(); } }

	static KingOfTheTowerScene StartFloorMenu()
	{
		StartManagers();
		Spawn("Views/MainMenu");
		GameObject view = Spawn("Views/KingOfTheTowerScene");
		Host.Frame();
		MenuManager.getInstance().GoToScene(MenuManager.EMenuState.KingOfTheTowerScene);
		// Half a second lets the scene's opening movement settle before the asserts.
		Host.Run(0.5f);
		return view.GetComponent<KingOfTheTowerScene>();
	}

	static FloorMenuItem Floor(KingOfTheTowerScene kot, int floor)
	{
		return kot.FloorList.GetComponentsInChildren<FloorMenuItem>(true).Single(f => f.floor == floor);
	}

	static ChapterItem Chapter(KingOfTheTowerScene kot, int index)
	{
		return kot.FloorList.GetComponentsInChildren<ChapterItem>().Single(c => c.gameObject.name == "Chapter" + index);
	}

	static string Medals(FloorMenuItem f)
	{
		// Joins the alphas of the bronze, silver and gold sprites, so "110" means bronze and
		// silver are shown.
		return string.Concat(new[] { f.bronzeMedalSprite, f.silverMedalSprite, f.goldMedalSprite }.Select(m => m.GetComponent<UISprite>().alpha.ToString()));
	}

	/// <summary>
	/// A selected floor has its name drawn in (1, 0.8, 0, 1).
	/// </summary>
	static bool Selected(FloorMenuItem f) { return f.floorName.color == new Color(1, 0.8f, 0, 1); }

	[Fact]
	public void ShowsTheChaptersFloorsMedalsAndThePreviewOfTheCurrentFloor()
	{
		PlayerPrefs.SetString("cloudBuilderLogin", "kim");
		Player.setBestScoreForFloor(3500, 1, "parker", true);
		Player.setBestScoreForFloor(4100, 2, "parker", true);
		Player.setBestScoreForFloor(3000, 3, "parker", false);
		Player.PerfectFlow(2);
		Player.SetCurrentKOTTLevel(2);
		// On board "2" the rival's 6400 beats the player's 4100, so floor 2 has no crown. Board
		// "1" has no posts, so the player tops it, holds the crown there and fires
		// OnFirstOnFloor(1).
		LeaderboardServer.Post("2", "rival", "Rival of the Tower and Its Streets", 6400, "dolph");
		LeaderboardServer.Post("2", "anonymous", string.Empty, 100, "gina");
		List<int> firsts = new List<int>();
		GameEventManager.OnFirstOnFloor += firsts.Add;

		KingOfTheTowerScene kot = StartFloorMenu();

		Assert.Equal(new[] { "Intro", "The Docks", "The Streets", "The Tower" },
			kot.FloorList.GetComponentsInChildren<ChapterItem>().Select(c => c.nameLabel.text));
		Assert.Equal("Floor 001", Floor(kot, 1).floorName.text);
		Assert.Equal("111", Medals(Floor(kot, 1)));
		Assert.Equal("110", Medals(Floor(kot, 2)));
		Assert.Equal("100", Medals(Floor(kot, 3)));
		Assert.Equal("000", Medals(Floor(kot, 4)));
		Assert.Equal("Floor 004", Floor(kot, 4).floorName.text);
		Assert.True(Chapter(kot, 1).isOpen);
		Assert.True(Selected(Floor(kot, 2)));
		Assert.False(Selected(Floor(kot, 1)));

		Assert.Equal(1f, Floor(kot, 1).CrownSprite.GetComponent<UISprite>().alpha);
		Assert.Equal(0f, Floor(kot, 2).CrownSprite.GetComponent<UISprite>().alpha);
		Assert.True(OnlineScoreManager.instance.DoIHaveCrownOnFloor(1));
		Assert.Contains(1, firsts);
		Assert.Equal(1f, Floor(kot, 2).perfectFlowSprite.GetComponent<UISprite>().alpha);
		Assert.Equal(0f, Floor(kot, 1).perfectFlowSprite.GetComponent<UISprite>().alpha);
		Assert.Equal(1f, Floor(kot, 1).checkBg.GetComponent<UISprite>().alpha);
		Assert.Equal(0f, Floor(kot, 2).checkBg.GetComponent<UISprite>().alpha);

		Assert.Equal("Floor 002", kot.floorLabel.text);
		Assert.Equal("bgFloorThumb_docks", kot.previewSprite.spriteName);
		// These are the medal scores of floor 2, grouped by thousands with a space. 4100 clears
		// silver at 4 000 but not gold at 6 000, hence "110".
		Assert.Equal(new[] { "2 000", "4 000", "6 000" }, new[] { kot.bronzeScore.text, kot.silverScore.text, kot.goldScore.text });
		// Floor 2 has the perfect flow and gets the gold card, while floor 1, with all three
		// medals but no perfect flow, gets the plain one.
		Assert.Equal("bgFloorCardGold", kot.bgCardSprite.spriteName);
		Assert.Equal(1f, kot.iconPerfect.alpha);
		ScoreElement[] rows = kot.scoreSection.GetComponentsInChildren<ScoreElement>();
		// Rows run from the highest score. The rival's long name is cut to "Rival of the Tower
		// ...", the player's own row reads "Me", and the empty name leaves only the score.
		Assert.Equal(new[] { "Rival of the Tower ... 6 400", "Me 4 100", " 100" }, rows.Select(r => r.namePart.GetComponentInChildren<UILabel>().text + " " + r.scorePart.GetComponentInChildren<UILabel>().text));
		Assert.Equal(new Color(1, 0.8f, 0, 1), rows[1].namePart.GetComponentInChildren<UILabel>().color);
		Assert.Equal(Color.white, rows[0].namePart.GetComponentInChildren<UILabel>().color);
		// Lower rows have smaller y, so the list grows downward.
		Assert.True(rows[1].transform.localPosition.y < rows[0].transform.localPosition.y);
		UILabel unnamed = rows[2].namePart.GetComponentInChildren<UILabel>();
		// The row with an empty name uses the real-money price font at scale 16; named rows keep
		// no font.
		Assert.Equal(ForeignFontManager.instance.GetRealMoneyPriceFont(), unnamed.font);
		Assert.Equal(new Vector3(16, 16, 1), unnamed.transform.localScale);
		Assert.Null(rows[0].namePart.GetComponentInChildren<UILabel>().font);

		Click(Floor(kot, 1).gameObject, "Button");
		Host.Frame();
		Assert.True(Selected(Floor(kot, 1)));
		Assert.False(Selected(Floor(kot, 2)));
		Assert.Equal(1, Player.GetCurrentKOTTLevel());
		Assert.Equal("Floor 001", kot.floorLabel.text);
		Assert.Equal("bgFloorCard", kot.bgCardSprite.spriteName);
		// Board "1" has no other posts, so only the player's 3 500 is listed.
		Assert.Equal(new[] { "Me 3 500" }, kot.scoreSection.GetComponentsInChildren<ScoreElement>()
			.Select(r => r.namePart.GetComponentInChildren<UILabel>().text + " " + r.scorePart.GetComponentInChildren<UILabel>().text));

		Click(Floor(kot, 3).gameObject, "Button");
		Host.Frame();
		// Floor 3's best was set with the last argument false, and the list is empty with "No
		// score yet".
		Assert.Equal("No score yet", kot.leaderboardsLabel.text);
		Assert.Empty(kot.scoreSection.GetComponentsInChildren<ScoreElement>());

		// The header of chapter 0 opens the intro cinematic.
		Click(Chapter(kot, 0).gameObject, "Header");
		Host.Frame();
		Assert.Equal(MenuManager.EMenuState.IntroCinematic, MenuManager.getInstance().menuState);
		Assert.Equal("IntroCinematic", Application.loadedLevelName);
	}

	[Fact]
	public void AFloorAfterOneWithoutBronzeIsLockedAndSoIsTheChapterAfterIt()
	{
		// 999 is below floor 1's bronze, so floor 2 locks, and so do every floor after it and the
		// chapter after it.
		Player.setBestScoreForFloor(999, 1, "parker", false);
		KingOfTheTowerScene kot = StartFloorMenu();

		FloorMenuItem locked = Floor(kot, 2);
		Assert.Equal("Floor 002 (more medals needed)", locked.floorName.text);
		Assert.Equal("000", Medals(locked));
		Assert.Equal(0f, locked.CrownSprite.GetComponent<UISprite>().alpha);
		Assert.False(locked.GetComponentInChildren<UIButtonMessage>().enabled);
		Assert.False(locked.GetComponentInChildren<UIImageButtonDisabled>().enabled);
		Assert.Equal("floorBg_disabled", locked.GetComponentInChildren<UIImageButtonDisabled>().target.spriteName);
		Assert.False(locked.GetComponentInChildren<ButtonSoundArena>().enabled);
		Assert.DoesNotContain("(", Floor(kot, 1).floorName.text);
		Assert.EndsWith("(more medals needed)", Floor(kot, 5).floorName.text);
		Assert.True(Chapter(kot, 2).lockSprite.activeSelf);
		Assert.False(Chapter(kot, 1).lockSprite.activeSelf);

		// Clicks on a locked floor or a locked chapter change nothing: floor 1 stays selected and
		// chapter 2 stays closed.
		Click(locked.gameObject, "Button");
		Click(Chapter(kot, 2).gameObject, "Header");
		Host.Run(0.5f);
		Assert.True(Selected(Floor(kot, 1)));
		Assert.False(Chapter(kot, 2).isOpen);
	}

	[Fact]
	public void ClickingAChapterOpensItClosesTheOpenOneAndRestacks()
	{
		// Floor n gets n * 1000, enough for bronze along the chain, so chapter 2 (the streets) is
		// unlocked.
		for (int floor = 1; floor <= 4; floor++)
		{
			Player.setBestScoreForFloor(floor * 1000, floor, "parker", false);
		}
		KingOfTheTowerScene kot = StartFloorMenu();
		ChapterItem docks = Chapter(kot, 1), streets = Chapter(kot, 2);
		Assert.False(streets.lockSprite.activeSelf);

		Click(streets.gameObject, "Header");
		Host.Run(1f);
		Assert.True(streets.isOpen);
		Assert.False(docks.isOpen);
		Assert.False(docks.floorsPanel.activeSelf);
		// Headers are 80 high and floors 60. With the docks closed, the streets header sits below
		// two headers at -160. Chapter 3 sits below three headers and the four open floors of the
		// streets: -(240 + 240) = -480.
		Assert.Equal(-(80f + 80f), streets.transform.localPosition.y, 2);
		Assert.Equal(-(80f * 3 + 4 * 60f), Chapter(kot, 3).transform.localPosition.y, 2);
	}

	[Fact]
	public void AStoredFloorBehindABrokenMedalChainFallsBackToFloorOne()
	{
		for (int floor = 1; floor <= 5; floor++)
		{
			Player.setBestScoreForFloor(floor * 1000, floor, "parker", false);
		}
		Player.setBestScoreForFloor(5999, 6, "parker", false);
		Player.setBestScoreForFloor(15000, 7, "parker", false);
		Player.setBestScoreForFloor(9000, 8, "parker", false);
		Player.SetCurrentKOTTLevel(8);
		KingOfTheTowerScene kot = StartFloorMenu();
		Assert.EndsWith("(more medals needed)", Floor(kot, 8).floorName.text);
		Assert.True(Selected(Floor(kot, 1)));
		Assert.Equal(1, Player.GetCurrentKOTTLevel());
		Assert.True(Chapter(kot, 1).isOpen);

		kot.OnFight();
		Host.Frame();
		Host.Frame();
		OpenPanel().GetComponentsInChildren<CharacterSelectionButton>().First().SendMessage("OnClick");
		Host.Frame();
		Assert.Equal(1, MenuManager.getInstance().currentMenuGame.round);
	}

	[Fact]
	public void OpeningAChapterHigherUpAfterTheListScrolledDownSpringsTheListBack()
	{
		for (int floor = 1; floor <= 9; floor++)
		{
			Player.setBestScoreForFloor(floor * 1000, floor, "parker", false);
		}
		// Level 10 opens chapter 3, which needs the list scrolled up (y > 0) to be seen.
		Player.SetCurrentKOTTLevel(10);
		KingOfTheTowerScene kot = StartFloorMenu();
		Host.Run(1f);
		Assert.True(Chapter(kot, 3).isOpen);
		Assert.True(kot.scrollPanel.transform.localPosition.y > 0f);

		Click(Chapter(kot, 1).gameObject, "Header");
		Host.Run(2f);
		Assert.True(Chapter(kot, 1).isOpen);
		// After springing back, every floor of the reopened chapter is active.
		Assert.All(Chapter(kot, 1).floorsPanel.GetComponentsInChildren<FloorMenuItem>(true), f => Assert.True(f.gameObject.activeSelf));
	}

	[Fact]
	public void AJustUnlockedChapterBlocksBackUntilItHasUnlocked()
	{
		for (int floor = 1; floor <= 4; floor++)
		{
			Player.setBestScoreForFloor(floor * 1000, floor, "parker", false);
		}
		// A just-unlocked chapter 2 shows the unlock collider and selects its first floor, 5.
		// While it plays, OnBack leaves the state on the tower scene.
		Player.PlayerJustUnlockedChapter(2);
		StartManagers();
		Spawn("Views/MainMenu");
		KingOfTheTowerScene kot = Spawn("Views/KingOfTheTowerScene").GetComponent<KingOfTheTowerScene>();
		MenuManager.getInstance().GoToScene(MenuManager.EMenuState.KingOfTheTowerScene);
		Host.Frame();

		Assert.True(kot.unlockCollider.gameObject.activeSelf);
		Assert.True(Chapter(kot, 2).lockSprite.activeSelf);
		Assert.True(Selected(Floor(kot, 5)));
		kot.OnBack();
		Assert.Equal(MenuManager.EMenuState.KingOfTheTowerScene, MenuManager.getInstance().menuState);

		Host.Run(1f);
		// After a second the unlock has ended, the lock sprite is hidden and the stored chapter is
		// reset to 0, so back now works.
		Assert.False(kot.unlockCollider.gameObject.activeSelf);
		Assert.False(Chapter(kot, 2).lockSprite.activeSelf);
		Assert.Equal(0, Player.GetJustUnlockedChapter());

		kot.OnBack();
		Assert.Equal(MenuManager.EMenuState.MainMenuScene, MenuManager.getInstance().menuState);
		Assert.False(kot.enabled);
		Assert.True(((MainMenuScene)Object.FindObjectOfType(typeof(MainMenuScene))).enabled);
		Host.Run(0.5f);
		// Going back disables this view and enables the main menu; within 0.5 s the view has slid
		// to y = Screen.height.
		Assert.Equal(Screen.height, kot.transform.localPosition.y, 2);
	}

	[Fact]
	public void AHeldCrownThatAnotherPlayerTookPlaysItsLostAnimation()
	{
		PlayerPrefs.SetString("cloudBuilderLogin", "kim");
		Player.setBestScoreForFloor(3500, 1, "parker", true);
		// The crown is recorded as held, but the rival's 9000 on board "1" beats 3500. Opening the
		// menu plays the lost animation, leaving the crown's holder at scale 0.01 and the crown
		// hidden.
		OnlineScoreManager.instance.ObtainedCrownOnFloor(1);
		LeaderboardServer.Post("1", "rival", "Rival", 9000, "dolph");
		KingOfTheTowerScene kot = StartFloorMenu();
		Host.Run(0.5f);

		GameObject crownHolder = Floor(kot, 1).CrownSprite.transform.parent.gameObject;
		Assert.Equal(0.01f, crownHolder.transform.localScale.x, 3);
		Assert.Equal(0f, Floor(kot, 1).CrownSprite.GetComponent<UISprite>().alpha, 3);
	}
}
