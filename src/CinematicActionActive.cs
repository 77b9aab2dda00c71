/*
 * Activates the direct children of this object when the action runs and deactivates them after
 * duration seconds; only the children's own active flags change.
 */
using UnityEngine;
using System.Collections;

public class CinematicActionActive : CinematicAction
{
	protected override void ExecuteAction()
	{
		SetAllChildCinematicActionActive(true);
		StartCoroutine(DisableDelayed(duration));
	}
	
	IEnumerator DisableDelayed(float duration_)
	{
		yield return new WaitForSeconds(duration_);
		
		SetAllChildCinematicActionActive(false);
	}

	void SetAllChildCinematicActionActive(bool active)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(active);
		}
	}
}
