/*
 * Lets the player enter a display name: Start shows the current cloud display name, and
 * OnSubmitDisplayName stores the typed text, greying out the choose button while it is empty.
 * PopUpMainPanel reads username when the pop-up is validated.
 */
using UnityEngine;

public class DisplayNameChoicePanel : PopUpPanel {
	
	public GameObject chooseButton;
	public UILabel nameLabel;
	public string username = string.Empty;
	
	// Use this for initialization
	void Start () {
		nameLabel.text = PlayerParameters.getInstance().getCloudBuilderDisplayName();
	}
	
	public void OnSubmitDisplayName(string r) {
		username = r;
		if(username.Equals(string.Empty)) {
			DisableButton(chooseButton);
		}
		else {
			EnableButton(chooseButton);
		}
	}
	
	/// <summary>
	/// The sprites only change the look; turning off the BoxCollider is what stops NGUI from
	/// sending clicks to the button.
	/// </summary>
	private void DisableButton(GameObject button) {
		button.GetComponentInChildren<UISprite>().spriteName = "btLarge_Disabled";
		
		button.GetComponent<UIImageButton>().normalSprite = "btLarge_Disabled";
		button.GetComponent<UIImageButton>().hoverSprite = "btLarge_Disabled";
		
		button.GetComponent<BoxCollider>().enabled = false;
	}
	
	private void EnableButton(GameObject button) {
		button.GetComponentInChildren<UISprite>().spriteName = "btLarge_Up";
		
		button.GetComponent<UIImageButton>().normalSprite = "btLarge_Up";
		button.GetComponent<UIImageButton>().hoverSprite = "btLarge_Up";
		
		button.GetComponent<BoxCollider>().enabled = true;
	}
}
