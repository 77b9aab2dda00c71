/// <summary>
/// Starts solo games and keeps the player's saved multi games up to date as they go on, are relayed,
/// come back or are lost.
/// </summary>
public class MenuGamesManager
{
	private static MenuGamesManager instance;

	public static MenuGamesManager getInstance()
	{
		if (instance == null)
		{
			instance = new MenuGamesManager();
		}
		return instance;
	}

	public void LaunchNewGameSolo(int floor, string character)
	{
		MenuGame game = new MenuGame(character, MenuGame.EMenuGameMode.Solo);
		game.round = floor;
		MenuManager.getInstance().currentMenuGame = game;
		MenuManager.getInstance().menuState = MenuManager.EMenuState.IngameScene;
		GameEventManager.ChangeScene("loadingScene");
	}

	public void OnGameContinued(MenuGame game)
	{
		game.state = MenuGame.EMenuGameState.Continue;
		PlayerParameters.getInstance().saveGame(game);
	}

	/// <summary>
	/// A sent game waits on its relay player.
	/// </summary>
	public void OnGameRelaySent(MenuGame game)
	{
		game.state = MenuGame.EMenuGameState.Relay;
		PlayerParameters.getInstance().saveGame(game);
	}

	public void OnGameRelayCompleted(MenuGame game)
	{
		game.relayPlayer = string.Empty;
		PlayerParameters.getInstance().saveGame(game);
	}

	public void OnGameLost(MenuGame game)
	{
		game.state = MenuGame.EMenuGameState.Lost;
		PlayerParameters.getInstance().removeGame(game);
	}
}
