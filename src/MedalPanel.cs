/*
 * Victory panel for medals: Prepare hides all three, and Begin lights each medal whose threshold
 * the current score meets and records a gold medal for the floor.
 */
using UnityEngine;

/// <summary>
/// Victory screen panel: the medals the game's score reached on its floor.
/// </summary>
public class MedalPanel : MonoBehaviour
{
	public UISprite bronzeMedal;
	public UISprite silverMedal;
	public UISprite goldMedal;

	public void Prepare()
	{
		bronzeMedal.alpha = 0.0f;
		silverMedal.alpha = 0.0f;
		goldMedal.alpha = 0.0f;
	}

	public void Begin()
	{
		int floor = MenuManager.getInstance().currentMenuGame.round;
		// round is 1-based, hence the minus one; a round of 0 would throw.
		RoundInfo roundInfo = GameParameters.GetInstance().roundLists[floor - 1];
		long score = ScoreManager.GetInstance().scoreTotal;
		bronzeMedal.alpha = score >= roundInfo.bronzeScore ? 1.0f : 0.0f;
		silverMedal.alpha = score >= roundInfo.silverScore ? 1.0f : 0.0f;
		goldMedal.alpha = score >= roundInfo.goldScore ? 1.0f : 0.0f;
		if (score >= roundInfo.goldScore)
		{
			HiddenRewardsManager.instance.PlayerWonGoldMedal(floor);
		}
	}
}
