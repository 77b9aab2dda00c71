/*
 * Builds the language chooser: Start lists every localization language with the current one first,
 * stacks LanguageItem rows downward and drops rows whose Init returns false. A click reaches
 * OnItemClicked, which unselects every other row, selects the clicked one and remembers it.
 * Validating applies that language and updates fonts before the base class forwards the validation
 * to PopUpMainPanel, which closes the pop-up.
 */
using UnityEngine;

public class LanguagePanel : PopUpPanel {

    public GameObject languageItemPrefab;

    public GameObject languagesSection;

    LanguageItem selectedLanguageItem;
	
	// Use this for initialization
	void Start () {
		//first delete previous items if any
		LanguageItem[] items = languagesSection.GetComponentsInChildren<LanguageItem>();
		foreach(LanguageItem item in items) {
			NGUITools.Destroy(item.gameObject);
		}

		float currentPosY = 0.0f;
		
		//we show the language we're in at the top of the list
		TextAsset[] languagesForUI = Localization.instance.languages;
		int currentLanguageIndex = 0;
		string currentLanguageName = Localization.instance.currentLanguage;
		// If the current language is not in the list, the index ends equal to Length and no
		// reordering happens.
		foreach(TextAsset asset in languagesForUI) {
			if(asset.name.Equals(currentLanguageName)) {
				break;
			}
			currentLanguageIndex++;
		}
		//swap languages
		if(currentLanguageIndex > 0 && currentLanguageIndex < languagesForUI.Length) {
			TextAsset tmpCurrent = languagesForUI[currentLanguageIndex];
			// Shifts the earlier entries down by one and puts the current language first; for
			// example, [en, fr, de] with de current becomes [de, en, fr].
			for(int i = currentLanguageIndex - 1; i >= 0; i--) {
				languagesForUI[i + 1] = languagesForUI[i];
			}
			languagesForUI[0] = tmpCurrent;
		}
		
		foreach(TextAsset asset in languagesForUI) {
			GameObject newLanguageItemObject = NGUITools.AddChild(languagesSection, languageItemPrefab);
			LanguageItem newLanguageItem = newLanguageItemObject.GetComponent<LanguageItem>();
			
			if(newLanguageItem.Init(asset.name)) {
				float newLanguageItemHeight = newLanguageItem.GetHeight();
				// Rows are centred on their slot: with heights of 40, the first sits at -20 and
				// the second at -60.
				newLanguageItemObject.transform.localPosition = new Vector3(0, currentPosY - newLanguageItemHeight  / 2.0f, 0);
				currentPosY -= newLanguageItemHeight;
			}
			else {
				NGUITools.Destroy(newLanguageItemObject);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnItemClicked(LanguageItem item)
    {
        LanguageItem[] items = languagesSection.GetComponentsInChildren<LanguageItem>();
        foreach (LanguageItem it in items)
        {
            if (it != item)
            {
                it.Unselect();
            }
        }

        item.Select();

        selectedLanguageItem = item;
    }

    protected override void OnValidateButtonPressed()
    {
        Debug.Log("Validated!");
        // A row highlighted by Init without a click is not stored here, so validating without a
        // click keeps the current language.
        if (selectedLanguageItem != null)
        {
            Debug.Log("Language chosen: " + selectedLanguageItem.languageName);
            Localization.instance.currentLanguage = selectedLanguageItem.languageName;
			ForeignFontManager.instance.UpdateAfterLanguageChange();
        }

        base.OnValidateButtonPressed();
    }
}
