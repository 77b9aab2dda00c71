using UnityEngine;

/// <summary>
/// One menu screen; MenuManager enables the screen of its state and disables the others.
/// </summary>
public class MenuScene : MonoBehaviour
{
	public virtual ETransitionDirection GetTransitionDirection(MenuManager.EMenuState destScreen)
	{
		return ETransitionDirection.Left;
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	public virtual void OnBack()
	{
	}
}
