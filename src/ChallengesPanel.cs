using UnityEngine;

/// <summary>
/// Victory screen panel: the challenge of the floor just played and whether it is done.
/// </summary>
public class ChallengesPanel : MonoBehaviour
{
	public UILabel challengeLabel;
	public UISprite checkIcon;

	public void Begin()
	{
		MenuGame game = MenuManager.getInstance().currentMenuGame;
		Challenge challenge = ChallengesManager.instance.GetChallengeForKOTLevel(game.round);
		if (challenge == null || game.mode != MenuGame.EMenuGameMode.Solo)
		{
			challengeLabel.text = string.Empty;
			checkIcon.alpha = 0.0f;
			return;
		}
		challengeLabel.text = string.Format(Localization.instance.Get("challenge_score"), Helper.GetSpacedScore(challenge.goalScore));
		bool done = challenge.statusLocked == PlayerParameters.EStatusLocked.Unlocked || (game.currentHealth > 0 && ScoreManager.GetInstance().scoreTotal >= challenge.goalScore);
		checkIcon.alpha = done ? 1.0f : 0.0f;
	}
}
