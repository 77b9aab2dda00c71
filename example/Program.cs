// The start: does the engine's part. It lays out the menu scene (Managers, the main menu and the floor
// menu), runs frames, prints what the floor menu shows, then presses Fight, picks a character and
// prints the solo game launched. Input is what NGUI would send: the handler's message to the object.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	static GameObject Spawn(string path)
	{
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
	}

	public static void Main()
	{
		PlayerPrefs.path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-playerprefs.json");
		Host.Reset();
		// Some progress: gold on floor 1, silver on floor 2, and a rival ahead on floor 2.
		PlayerPrefs.SetString("cloudBuilderLogin", "player");
		PlayerParameters.getInstance().setBestScoreForFloor(3500, 1, "parker", true);
		PlayerParameters.getInstance().setBestScoreForFloor(4100, 2, "parker", true);
		PlayerParameters.getInstance().SetCurrentKOTTLevel(2);
		LeaderboardServer.Post("2", "rival", "Rival", 6400, "dolph");
		Spawn("Managers/Managers");
		Spawn("Views/MainMenu");
		GameObject floorMenu = Spawn("Views/KingOfTheTowerScene");
		Host.Frame();
		MenuManager.getInstance().GoToScene(MenuManager.EMenuState.KingOfTheTowerScene);
		Host.Run(1f);

		KingOfTheTowerScene kot = floorMenu.GetComponent<KingOfTheTowerScene>();
		Console.WriteLine("Floor menu");
		foreach (ChapterItem chapter in kot.FloorList.GetComponentsInChildren<ChapterItem>())
		{
			Console.WriteLine("  " + chapter.nameLabel.text + (chapter.lockSprite.activeSelf ? " [locked]" : "") + (chapter.isOpen ? " [open]" : ""));
			foreach (FloorMenuItem floor in chapter.floorsPanel.GetComponentsInChildren<FloorMenuItem>(true))
			{
				string medals = string.Concat(new[] { floor.bronzeMedalSprite, floor.silverMedalSprite, floor.goldMedalSprite }
					.Select(m => m.GetComponent<UISprite>().alpha > 0 ? "*" : "."));
				bool selected = floor.floorName.color == new Color(1, 0.8f, 0, 1);
				Console.WriteLine("    " + (selected ? "> " : "  ") + floor.floorName.text + "  medals " + medals);
			}
		}
		Console.WriteLine("Preview: " + kot.floorLabel.text + ", " + kot.previewSprite.spriteName
			+ ", bronze " + kot.bronzeScore.text + ", silver " + kot.silverScore.text + ", gold " + kot.goldScore.text);
		foreach (ScoreElement row in kot.scoreSection.GetComponentsInChildren<ScoreElement>())
		{
			Console.WriteLine("  " + row.namePart.GetComponentInChildren<UILabel>().text + "  " + row.scorePart.GetComponentInChildren<UILabel>().text);
		}

		floorMenu.GetComponentsInChildren<UIButtonMessage>().First(b => b.functionName == "OnFight").gameObject.SendMessage("OnClick");
		Host.Frame();
		Host.Frame();
		GameObject panel = ((PopUpMainPanel)UnityEngine.Object.FindObjectOfType(typeof(PopUpMainPanel))).panelObject;
		Console.WriteLine("Fight: " + panel.name + " with " + string.Join(", ", panel.GetComponentsInChildren<CharacterSelectionButton>().Select(b => b.gameObject.name)));
		panel.GetComponentsInChildren<CharacterSelectionButton>().First(b => b.gameObject.name == "parker").gameObject.SendMessage("OnClick");
		Host.Frame();

		MenuGame game = MenuManager.getInstance().currentMenuGame;
		Console.WriteLine("Launched: " + game.mode + " game on floor " + game.round + " with " + game.currentCharacter
			+ ", menu state " + MenuManager.getInstance().menuState + ", level " + Application.loadedLevelName);
	}
}
