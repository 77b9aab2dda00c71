/*
 * Shows this object's renderer when the action runs and hides it again after duration seconds
 * through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CinematicActionVisible : CinematicAction
{
	protected override void ExecuteAction()
	{
		renderer.enabled = true;
		StartCoroutine(LifeTime(duration));
	}
	
	IEnumerator LifeTime(float duration_)
	{
		yield return new WaitForSeconds(duration_);
		renderer.enabled = false;
	}
}
