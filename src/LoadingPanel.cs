/*
 * Shows a loading message chosen by PopUpMainPanel.informationKey, or the default one when the key
 * is empty, then clears both shared values.
 */
using UnityEngine;

public class LoadingPanel : PopUpPanel {
	
	public UILabel explanationLabel;
	
	// Use this for initialization
	void Start () {
		if(!string.IsNullOrEmpty(PopUpMainPanel.informationKey)) {
			explanationLabel.text = Localization.instance.Get("pop_up_loading_" + PopUpMainPanel.informationKey + "_content");
		}
		else {
			explanationLabel.text = Localization.instance.Get("pop_up_loading_content");
		}
		
		PopUpMainPanel.informationKey = string.Empty;
		PopUpMainPanel.informationParam = string.Empty;
	}
	
	/// <summary>
	/// Left empty so that escape cannot dismiss the loading pop-up.
	/// </summary>
	public override void OnEscape() {
	}
}
