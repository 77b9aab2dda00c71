/*
 * Sets up one character button from a character name: the portrait sprite and the localized label
 * are picked by keys built from that name, and a character whose status is not Unlocked is greyed
 * out and made unclickable. A click passes the stored name to the scene's MainMenuScene.
 */
using UnityEngine;

public class CharacterSelectionButton : MonoBehaviour
{
    private string _characterName;

	void Start ()
    {
	}

    public void Init(string characterName)
    {
        UISlicedSprite background = gameObject.GetComponentInChildren<UISlicedSprite>();

        // texture
        background.spriteName = "portrait_" + characterName;

        // text
        UILabel label = gameObject.GetComponentInChildren<UILabel>();
        label.text = Localization.instance.Get("character_name_" + characterName);

        // Stored for OnCharacterChosen, so Init must run before a click is handled.
        _characterName = characterName;

        PlayerParameters.EStatusLocked status = PlayerParameters.getInstance().getCharacter(characterName).statusLocked;
        if (status != PlayerParameters.EStatusLocked.Unlocked)
        {
            background.color = new Color(0.5f, 0.5f, 0.5f, 1);
            label.color = new Color(0.9f, 0.9f, 0.9f, 1);
            // With the collider disabled the button gets no clicks, so a locked character can't be
            // chosen.
            BoxCollider collider = gameObject.GetComponent<BoxCollider>();
            collider.enabled = false;
        }
        else 
        {
            background.color = new Color(1, 1, 1, 1);
            label.color = new Color(1, 1, 1, 1);
        }
    }
    
    void Update ()
    {
	}
    
    public void OnCharacterChosen()
    {
        MainMenuScene mainMenuScene = (MainMenuScene)FindObjectOfType(typeof(MainMenuScene));
        mainMenuScene.OnCharacterChosen(_characterName);
    }
}
