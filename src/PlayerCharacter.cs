using System.Collections.Generic;

/// <summary>
/// One playable character: its lock state, attacks and store ids.
/// </summary>
public class PlayerCharacter
{
	public string name;
	public PlayerParameters.EStatusLocked statusLocked;
	public List<PlayerAttack> attackList = new List<PlayerAttack>();
	public bool costsRealMoney;
	public string appleId;
	public string androidId;
	public string amazonId;

	/// <summary>
	/// The store id of the platform in use.
	/// </summary>
	public string GetId()
	{
		return GetStoreId(appleId, androidId, amazonId);
	}

	public static string GetStoreId(string appleId, string androidId, string amazonId)
	{
		BuildVersion.SetupType setup = BuildVersion.GetInstance().setupType;
		if (BuildVersion.IsSetupForAmazon(setup))
		{
			return amazonId;
		}
		if (BuildVersion.IsSetupForGooglePlay(setup))
		{
			return androidId;
		}
		return appleId;
	}
}
