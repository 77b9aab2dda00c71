/*
 * Activates one ending object chosen by the character the current game reports, and falls back to
 * testCharacterName when no game is running. Unknown, null or empty names pick the generic ending.
 */
using UnityEngine;

public class CinematicEndingManager : MonoBehaviour
{
	public GameObject parkerEnding;
	public GameObject dolphEnding;
	public GameObject ginaEnding;
	public GameObject sammoEnding;
	public GameObject genericEnding;
	public string testCharacterName; // this is for testing a character in the inspector. please blank it before play-testing

	void Start()
	{
		MenuGame menuGame = MenuManager.getInstance().currentMenuGame;

		if(menuGame != null)
		{
			Debug.Log("Current character is: " + menuGame.GetEffectivelyPlayedCurrentCharacter());
			SetEndingForCharacter(menuGame.GetEffectivelyPlayedCurrentCharacter());
		}
		else
		{
			// Debugging / in scene test purpose (devs only)
			SetEndingForCharacter(testCharacterName);
		}
	}

	void SetEndingForCharacter(string characterName)
	{
		GameObject endingGameObject = GetGameObjectForCharacter(characterName);

		// Nothing is activated if the chosen slot is left unassigned in the inspector.
		if(endingGameObject)
		{
			endingGameObject.SetActive(true);
		}
	}

	GameObject GetGameObjectForCharacter(string characterName)
	{
		GameObject retGameObject = null;
		// Matching is exact and case-sensitive, so a name with different casing falls through to
		// the generic ending.
		if(!string.IsNullOrEmpty(characterName))
		{
			if(string.Equals(characterName, "parker"))
			{
				retGameObject = parkerEnding;
			}
			else if(string.Equals(characterName, "dolph"))
			{
				retGameObject = dolphEnding;
			}
			else if(string.Equals(characterName, "gina"))
			{
				retGameObject = ginaEnding;
			}
			else if(string.Equals(characterName, "sammo"))
			{
				retGameObject = sammoEnding;
			}
			else
			{
				retGameObject = genericEnding;
			}
		}
		else
		{
			retGameObject = genericEnding;
		}

		return retGameObject;
	}
}
