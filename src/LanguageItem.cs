/*
 * One row of the language list: Init binds it to a language, sets that language's font and
 * localized name, highlights it when it is the current language, and reports whether the row has a
 * usable size. Update reapplies the font and name one frame after Init. LanguagePanel drives
 * Select and Unselect when a row is clicked.
 */
using UnityEngine;

public class LanguageItem : MonoBehaviour {

    public UILabel nameLabel;
    public string languageName;
    public bool isSelected;
	
	/// <summary>
	/// Frame countdown before UpdateFontAndLanguageName runs; Init sets it to 1, so the refresh
	/// happens on the next Update.
	/// </summary>
	private int shouldUpdateFont = 2;
	
	public bool Init(string _languageName) {
		languageName = _languageName;
		
		if(Localization.instance.currentLanguage.Equals(languageName)) {
            Select();
		}
		
		nameLabel.font = ForeignFontManager.instance.GetFontForLanguage(languageName);
		string shownLanguageName = Localization.instance.Get("original_language_" + languageName);
        nameLabel.text = shownLanguageName;
		shouldUpdateFont = 1;
		
		// False makes LanguagePanel discard this row: either the label's parent has no width, or
		// its bounds equal the label's scale in both axes.
		Vector3 initSize = NGUIMath.CalculateRelativeWidgetBounds(nameLabel.transform.parent).size;
		Vector3 currentSize = nameLabel.transform.localScale;
		if(initSize.x <= 0.0f || (initSize.x == currentSize.x && initSize.y == currentSize.y)) {
			return false;
		}
		
		return true;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(shouldUpdateFont > 0) {
			shouldUpdateFont--;
			if(shouldUpdateFont == 0) {
				UpdateFontAndLanguageName();
			}
		}
	}
	
	private void UpdateFontAndLanguageName() {
		nameLabel.font = ForeignFontManager.instance.GetFontForLanguage(languageName);
		string shownLanguageName = Localization.instance.Get("original_language_" + languageName);
        nameLabel.text = shownLanguageName;
	}

    public void Click()
    {
        LanguagePanel panel = (LanguagePanel)FindObjectOfType(typeof(LanguagePanel));
        panel.OnItemClicked(this);
    }	

    public void Select()
    {
        // Yellow text and the pressed background mark the chosen row; MakePixelPerfect resizes the
        // sprite to its new image.
        nameLabel.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
        UIImageButton button = GetComponent<UIImageButton>();
        button.normalSprite = "friendBg_down";
        button.hoverSprite = "friendBg_down";
        button.target.spriteName = "friendBg_down";
        button.target.MakePixelPerfect();
        isSelected = true;
    }	

    public void Unselect()
    {
        nameLabel.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        UIImageButton button = GetComponent<UIImageButton>();
        button.normalSprite = "friendBg";
        button.hoverSprite = "friendBg";
        button.target.spriteName = "friendBg";
        button.target.MakePixelPerfect();
        isSelected = false;
    }	
	
	public float GetHeight() {
		UIImageButton button = GetComponent<UIImageButton>();
		return button.target.transform.localScale.y;
	}
}
