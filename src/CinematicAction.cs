using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the cinematic actions: waits delay seconds after Start, then runs ExecuteAction, which
/// lasts duration seconds.
/// </summary>
public class CinematicAction : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;

	protected virtual void Start()
	{
		StartCoroutine(ExecuteDelayed());
	}

	IEnumerator ExecuteDelayed()
	{
		yield return new WaitForSeconds(delay);
		ExecuteAction();
	}

	protected virtual void ExecuteAction()
	{
	}
}
