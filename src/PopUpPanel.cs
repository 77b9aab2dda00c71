/*
 * Base for every pop-up panel. Each button handler climbs three parents to the PopUpMainPanel that
 * created the panel and forwards the press, logging a warning when none is found. Subclasses
 * override a handler to act first and then call the base. OnEscape defaults to cancelling.
 */
using UnityEngine;

public class PopUpPanel : MonoBehaviour {
	
	protected virtual void OnValidateButtonPressed()
	{
		// With the panel at the root of the prefab instance added under anchor, this requires
		// anchor to be a grandchild of the object holding PopUpMainPanel.
		Transform specificPanel = this.transform.parent.parent.parent;
		PopUpMainPanel popUpPanel = specificPanel.gameObject.GetComponent<PopUpMainPanel>();
		
		if(popUpPanel != null)
		{
			popUpPanel.OnValidateButtonPressed();
		}
		else
		{
			Debug.LogWarning("WARNING: pop up main panel not found!!!");
		}
	}
	
	protected virtual void OnCancelButtonPressed()
	{
		Transform specificPanel = this.transform.parent.parent.parent;
		PopUpMainPanel popUpPanel = specificPanel.gameObject.GetComponent<PopUpMainPanel>();
		
		if(popUpPanel != null)
		{
			popUpPanel.OnCancelButtonPressed();
		}
		else
		{
			Debug.LogWarning("WARNING: pop up main panel not found!!!");
		}
	}
	
	protected virtual void OnThirdButtonPressed()
	{
		Transform specificPanel = this.transform.parent.parent.parent;
		PopUpMainPanel popUpPanel = specificPanel.gameObject.GetComponent<PopUpMainPanel>();
		
		if(popUpPanel != null)
		{
			popUpPanel.OnThirdButtonPressed();
		}
		else
		{
			Debug.LogWarning("WARNING: pop up main panel not found!!!");
		}
	}
	
	protected virtual void OnFourthButtonPressed()
	{
		Transform specificPanel = this.transform.parent.parent.parent;
		PopUpMainPanel popUpPanel = specificPanel.gameObject.GetComponent<PopUpMainPanel>();
		
		if(popUpPanel != null)
		{
			popUpPanel.OnFourthButtonPressed();
		}
		else
		{
			Debug.LogWarning("WARNING: pop up main panel not found!!!");
		}
	}
	
	public virtual void OnEscape()
	{
		OnCancelButtonPressed();
	}
}
