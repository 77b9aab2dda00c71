using System.Collections.Generic;

/// <summary>
/// Settings of the game that are tuned by hand.
/// </summary>
public static class Tweakables
{
	public static string betaTestFormLink = "https://forms.example.com/beta-test?usp=pp_url";
	public static bool activeBetaTestPopUp = false;
	public static List<int> appiraterGoldMedalTriggerLevels = new List<int> { 3, 6 };

	public static string appDownloadLink
	{
		get { return "market://details?id=" + BuildVersion.GetInstance().GetBundleId(); }
	}

	public static bool useAmazonIAPInsteadOfGooglePlay
	{
		get { return BuildVersion.IsSetupForAmazon(BuildVersion.GetInstance().setupType); }
	}
}
