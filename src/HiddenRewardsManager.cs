using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rewards the player finds on the way: attacks revealed and the gold medals already won.
/// </summary>
public class HiddenRewardsManager : MonoBehaviour
{
	public List<string> unlockedAttacks = new List<string>();

	public static HiddenRewardsManager instance
	{
		get { return Singleton<HiddenRewardsManager>.Get(); }
	}

	public void UnlockedAttack(string attackName, string characterName)
	{
		Debug.Log("Attack " + attackName + " of " + characterName + " revealed");
		unlockedAttacks.Add(characterName + "/" + attackName);
	}

	public bool HasPlayerWonGoldMedal(int floor)
	{
		return PlayerPrefs.GetInt("goldMedal_" + floor, 0) == 1;
	}

	public void PlayerWonGoldMedal(int floor)
	{
		PlayerPrefs.SetInt("goldMedal_" + floor, 1);
	}
}
