/// <summary>
/// The main menu screen; it hands the character chosen in the selection pop-up on to the pop-up host.
/// </summary>
public class MainMenuScene : MenuScene
{
	public void OnCharacterChosen(string characterName)
	{
		PopUpMainPanel.CharacterChosen(characterName);
	}
}
