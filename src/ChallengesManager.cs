using UnityEngine;

/// <summary>
/// The floors' challenges (a score to reach, from the game parameters) and their results.
/// </summary>
public class ChallengesManager : MonoBehaviour
{
	public static ChallengesManager instance
	{
		get { return Singleton<ChallengesManager>.Get(); }
	}

	/// <summary>
	/// The floor's challenge, or null when it has none.
	/// </summary>
	public Challenge GetChallengeForKOTLevel(int floor)
	{
		if (floor < 1 || floor > GameParameters.GetInstance().roundLists.Count)
		{
			return null;
		}
		long goalScore = GameParameters.GetInstance().roundLists[floor - 1].challengeScore;
		if (goalScore <= 0)
		{
			return null;
		}
		Challenge challenge = new Challenge();
		challenge.floor = floor;
		challenge.goalScore = goalScore;
		challenge.statusLocked = (PlayerParameters.EStatusLocked)PlayerPrefs.GetInt("challenge_" + floor, (int)PlayerParameters.EStatusLocked.Locked);
		return challenge;
	}

	/// <summary>
	/// Settles the challenge of the round just played: done when a solo game won it with the score.
	/// </summary>
	public void RoundEnded()
	{
		MenuGame game = MenuManager.getInstance().currentMenuGame;
		if (game == null || game.mode != MenuGame.EMenuGameMode.Solo || game.currentHealth <= 0)
		{
			return;
		}
		Challenge challenge = GetChallengeForKOTLevel(game.round);
		if (challenge != null && ScoreManager.GetInstance().scoreTotal >= challenge.goalScore)
		{
			PlayerPrefs.SetInt("challenge_" + game.round, (int)PlayerParameters.EStatusLocked.Unlocked);
		}
	}
}
