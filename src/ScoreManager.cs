using UnityEngine;

/// <summary>
/// What the fight just played earned: score, coins, fists (paddos) and whether the flow was perfect.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	public long score;
	public long scoreTotal;
	public int earnedCoins;
	public int earnedPaddos;
	public bool perfectFlow;

	public static ScoreManager GetInstance()
	{
		return Singleton<ScoreManager>.Get();
	}
}
