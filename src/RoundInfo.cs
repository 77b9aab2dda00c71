/// <summary>
/// One floor of the tower: its medal scores, its background and its challenge (0: none).
/// </summary>
public class RoundInfo
{
	public int bronzeScore;
	public int silverScore;
	public int goldScore;
	public string backgroundPrefabName;
	public long challengeScore;
}
