/*
 * Walks the King of the Tower menu into the character selection popup. Choosing an unlocked
 * portrait starts a solo game on the current floor and loads loadingScene. Cancel starts nothing,
 * and locked characters are greyed and cannot be clicked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : SceneTest
{
	static KingOfTheTowerScene OpenCharacterSelection()
	{
		StartManagers();
		Spawn("Views/MainMenu");
		KingOfTheTowerScene kot = Spawn("Views/KingOfTheTowerScene").GetComponent<KingOfTheTowerScene>();
		MenuManager.getInstance().GoToScene(MenuManager.EMenuState.KingOfTheTowerScene);
		Host.Frame();
		// The Fight button is found by its UIButtonMessage function name. The two frames after the
		// click let the popup open.
		kot.GetComponentsInChildren<UIButtonMessage>().Single(b => b.functionName == "OnFight").gameObject.SendMessage("OnClick");
		Host.Frame();
		Host.Frame();
		return kot;
	}

	static CharacterSelectionButton Button(string name)
	{
		// Each call goes through OpenPanel(), so it reads the popup that is open at that moment.
		return OpenPanel().GetComponentsInChildren<CharacterSelectionButton>().Single(b => b.gameObject.name == name);
	}

	[Fact]
	public void FightThenAPortraitLaunchesTheSoloGameOnTheSelectedFloor()
	{
		PlayerParameters.getInstance().setBestScoreForFloor(1000, 1, "parker", false);
		// The current floor set here, 2, becomes the round of the launched game.
		PlayerParameters.getInstance().SetCurrentKOTTLevel(2);
		OpenCharacterSelection();
		Assert.Equal(PopUpMainPanel.EPopUpType.CharacterSelection, MenuManager.getInstance().popUpType);
		Assert.Equal(new[] { "parker", "dolph", "gina", "sammo" }, OpenPanel().GetComponentsInChildren<CharacterSelectionButton>().Select(b => b.gameObject.name));

		CharacterSelectionButton dolph = Button("dolph");
		Assert.Equal("portrait_dolph", dolph.GetComponentInChildren<UISlicedSprite>().spriteName);
		Assert.Equal("Dolph", dolph.GetComponentInChildren<UILabel>().text);
		Assert.True(dolph.GetComponent<BoxCollider>().enabled);
		// Unlocked portraits keep a white sprite and an enabled collider; compare gina below.
		Assert.Equal(Color.white, dolph.GetComponentInChildren<UISlicedSprite>().color);
		dolph.SendMessage("OnClick");
		Host.Frame();

		MenuGame game = MenuManager.getInstance().currentMenuGame;
		Assert.Equal(MenuGame.EMenuGameMode.Solo, game.mode);
		Assert.Equal("dolph", game.currentCharacter);
		Assert.Equal(2, game.round);
		Assert.Equal(MenuManager.EMenuState.IngameScene, MenuManager.getInstance().menuState);
		// Launching the fight closes the popup and loads loadingScene, with the menu state set to
		// IngameScene.
		Assert.Equal("loadingScene", Application.loadedLevelName);
		Assert.Equal(PopUpMainPanel.EPopUpType.NoPopUp, MenuManager.getInstance().popUpType);
	}

	[Fact]
	public void CancelLaunchesNothingAndTheMenuStopsListening()
	{
		KingOfTheTowerScene kot = OpenCharacterSelection();
		Click(OpenPanel(), "CancelButton");
		Host.Frame();
		Assert.Null(MenuManager.getInstance().currentMenuGame);
		Assert.Null(OpenPanel());

		List<string> heard = new List<string>();
		// After cancel, CharacterChosen still reaches other listeners, but no game is created, so
		// the menu no longer listens.
		PopUpMainPanel.OnCharacterChosen += heard.Add;
		PopUpMainPanel.CharacterChosen("parker");
		Assert.Equal(new[] { "parker" }, heard);
		Assert.Null(MenuManager.getInstance().currentMenuGame);
	}

	[Fact]
	public void ALockedCharacterIsGreyedAndCannotBeClicked()
	{
		OpenCharacterSelection();
		CharacterSelectionButton gina = Button("gina");
		// A locked portrait is tinted 0.5 grey with a 0.9 grey label and has its collider off.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), gina.GetComponentInChildren<UISlicedSprite>().color);
		Assert.Equal(new Color(0.9f, 0.9f, 0.9f, 1), gina.GetComponentInChildren<UILabel>().color);
		Assert.False(gina.GetComponent<BoxCollider>().enabled);
	}
}
