/*
 * Fills a generic information pop-up from localization keys built around
 * PopUpMainPanel.informationKey; for a key X it reads pop_up_information_X_title, X_content and
 * X_validate. When informationParam is set, it is substituted into the content text through
 * string.Format.
 */
using UnityEngine;

public class InformationPanel : PopUpPanel {
	
	public UILabel titleLabel;
	public UILabel contentLabel;
	public UILabel validateLabel;
	
	// Use this for initialization
	void Start () {
		titleLabel.text = Localization.instance.Get("pop_up_information_" + PopUpMainPanel.informationKey + "_title");
		if(string.IsNullOrEmpty(PopUpMainPanel.informationParam)) {
			contentLabel.text = Localization.instance.Get("pop_up_information_" + PopUpMainPanel.informationKey + "_content");
		}
		else {
			contentLabel.text = string.Format(Localization.instance.Get("pop_up_information_" + PopUpMainPanel.informationKey + "_content"), PopUpMainPanel.informationParam);
		}
		validateLabel.text = Localization.instance.Get("pop_up_information_" + PopUpMainPanel.informationKey + "_validate");
		
		// Both shared values are cleared once read, so the next pop-up does not reuse them.
		PopUpMainPanel.informationKey = string.Empty;
		PopUpMainPanel.informationParam = string.Empty;
	}
}
