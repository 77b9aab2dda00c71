using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's side of the online leaderboards: posts scores, reads sorted boards and keeps the
/// crowns the player holds (first on a floor).
/// </summary>
public class OnlineScoreManager : MonoBehaviour
{
	public static OnlineScoreManager instance
	{
		get { return Singleton<OnlineScoreManager>.Get(); }
	}

	public void PostScore(string mode, long score, string character)
	{
		PlayerParameters player = PlayerParameters.getInstance();
		LeaderboardServer.Post(mode, player.getCloudBuilderLogin(), player.getCloudBuilderDisplayName(), score, character);
	}

	/// <summary>
	/// The board from the best score; the player's own entry is named as the "me" text.
	/// </summary>
	public List<object> GetSortedScores(string mode)
	{
		List<object> scores = new List<object>();
		foreach (Dictionary<string, object> entry in LeaderboardServer.GetSorted(mode))
		{
			if ((string)entry["player"] == PlayerParameters.getInstance().getCloudBuilderLogin())
			{
				entry["displayname"] = Localization.instance.Get("main_menu_game_item_me");
			}
			scores.Add(entry);
		}
		return scores;
	}

	public bool AmIFirstOnFloor(int floor)
	{
		List<Dictionary<string, object>> scores = LeaderboardServer.GetSorted(floor.ToString());
		return scores.Count > 0 && (string)scores[0]["player"] == PlayerParameters.getInstance().getCloudBuilderLogin();
	}

	public bool DoIHaveCrownOnFloor(int floor)
	{
		return PlayerPrefs.GetInt("crown_" + floor, 0) == 1;
	}

	public void ObtainedCrownOnFloor(int floor)
	{
		PlayerPrefs.SetInt("crown_" + floor, 1);
	}
}
