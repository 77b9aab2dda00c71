using UnityEngine;

/// <summary>
/// Finds the fighters of the scene; the player's is tagged Player.
/// </summary>
public class PawnManager : MonoBehaviour
{
	public static PawnManager GetInstance()
	{
		return Singleton<PawnManager>.Get();
	}

	public Pawn GetPlayerPawn()
	{
		foreach (Pawn pawn in FindObjectsOfType(typeof(Pawn)))
		{
			if (pawn.CompareTag("Player"))
			{
				return pawn;
			}
		}
		return null;
	}
}
