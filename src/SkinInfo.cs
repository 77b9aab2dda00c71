/// <summary>
/// One skin of a character, with its store ids when it costs real money.
/// </summary>
public class SkinInfo
{
	public string name;
	public bool costsRealMoney;
	public string appleId;
	public string androidId;
	public string amazonId;
	public PlayerParameters.EStatusLocked initialStatusLocked;
}
