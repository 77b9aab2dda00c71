using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The items (boosters) used during the game, taken from the player's items once the game is won.
/// </summary>
public class BoostersManager : MonoBehaviour
{
	public List<string> usedItems = new List<string>();

	public static BoostersManager GetInstance()
	{
		return Singleton<BoostersManager>.Get();
	}

	public void ConsumeUsedItems()
	{
		foreach (string item in usedItems)
		{
			PlayerParameters.getInstance().AddItemAmount(item, -1);
		}
		usedItems.Clear();
	}
}
