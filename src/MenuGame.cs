/// <summary>
/// One game in progress: solo on a floor, or a multi (combo crew) game that can be relayed to a friend.
/// </summary>
public class MenuGame
{
	public enum EMenuGameMode
	{
		Solo,
		Multi,
		Duo
	}

	public enum EMenuGameState
	{
		Continue,
		Relay,
		Won,
		Lost
	}

	public string id = System.Guid.NewGuid().ToString();
	public EMenuGameMode mode;
	public EMenuGameState state = EMenuGameState.Continue;
	public int round = 1;
	public long score;
	public string currentCharacter;
	public int currentHealth;
	public int currentHealthMax;
	public string otherCharacter = string.Empty;
	public string newOtherCharacter = string.Empty;
	public int otherHealth;
	public int otherHealthMax;
	public string owner;
	public string ownerSkin = string.Empty;
	public string relayPlayer = string.Empty;
	public string relayPlayerSkin = string.Empty;
	public int refilledLife;
	public long refillScore;
	public string message = string.Empty;

	public MenuGame(string character, EMenuGameMode gameMode)
	{
		currentCharacter = character;
		mode = gameMode;
		owner = PlayerParameters.getInstance().getCloudBuilderLogin();
	}

	public string GetEffectivelyPlayedCurrentCharacter()
	{
		return currentCharacter;
	}

	/// <summary>
	/// The partner's character: the one newly chosen for this relay, else the one it had.
	/// </summary>
	public string GetEffectivelyPlayedOtherCharacter()
	{
		return string.IsNullOrEmpty(newOtherCharacter) ? otherCharacter : newOtherCharacter;
	}
}
