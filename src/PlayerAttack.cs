/// <summary>
/// One attack of a character: its lock state, the chapter that reveals it when secret, and its store ids.
/// </summary>
public class PlayerAttack
{
	public string attackName;
	public PlayerParameters.EStatusLocked statusLocked;
	public int revealConditionChapter;
	public bool costsRealMoney;
	public string appleId;
	public string androidId;
	public string amazonId;

	/// <summary>
	/// The store id of the platform in use.
	/// </summary>
	public string GetId()
	{
		return PlayerCharacter.GetStoreId(appleId, androidId, amazonId);
	}
}
