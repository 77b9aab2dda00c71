using UnityEngine;

/// <summary>
/// Victory screen panel: the game's score, the coins and fists earned, and the game's total.
/// </summary>
public class ScorePanel : MonoBehaviour
{
	public UILabel scoreLabel;
	public UILabel coinsLabel;
	public UILabel fistsLabel;
	public UILabel totalLabel;

	public void Begin()
	{
		ScoreManager scores = ScoreManager.GetInstance();
		scoreLabel.text = Helper.GetSpacedScore(scores.scoreTotal);
		coinsLabel.text = scores.earnedCoins.ToString();
		fistsLabel.text = scores.earnedPaddos.ToString();
		totalLabel.text = Helper.GetSpacedScore(MenuManager.getInstance().currentMenuGame.score);
	}
}
