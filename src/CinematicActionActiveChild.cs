/*
 * Sets the active flag on this object's whole hierarchy when the action runs, then clears it after
 * duration seconds.
 */
using UnityEngine;
using System.Collections;

public class CinematicActionActiveChild : CinematicAction
{
	protected override void ExecuteAction()
	{
		setActiveRecursively(true);
		StartCoroutine(DisableDelayed(duration));
	}

	IEnumerator DisableDelayed(float duration_)
	{
		yield return new WaitForSeconds(duration_);
		
		setActiveRecursively(false);
	}

	void setActiveRecursively(bool active)
	{
		// Passing true also finds inactive children, and the result includes this object's own
		// transform, so this object is switched off too.
		Transform[] allChildren = GetComponentsInChildren<Transform>(true);
		if(allChildren != null)
		{
			foreach (Transform child in allChildren) 
			{
				child.gameObject.SetActive(active);
			}
		}
	}
}
