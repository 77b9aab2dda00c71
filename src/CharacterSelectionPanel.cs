/*
 * Builds the character pop-up's buttons once, in Start: one prefab instance per entry of the
 * player's character dictionary, named by its key so a button can be found by character name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pop-up that puts one portrait button per character, side by side.
/// </summary>
public class CharacterSelectionPanel : PopUpPanel
{
	public GameObject characterButtonPrefab;
	public GameObject buttonsSection;
	public float buttonWidth = 160.0f;

	void Start()
	{
		float x = 0.0f;
		foreach (KeyValuePair<string, PlayerCharacter> pair in PlayerParameters.getInstance().charactersDict)
		{
			GameObject button = NGUITools.AddChild(buttonsSection, characterButtonPrefab);
			button.name = pair.Key;
			button.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
			button.GetComponent<CharacterSelectionButton>().Init(pair.Key);
			// With the default width of 160, buttons sit at x 0, 160, 320 and onward, in the
			// dictionary's order.
			x += buttonWidth;
		}
	}
}
