using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the menu state, the current game and the open pop-up. GoToScene shows the screen of a state,
/// or loads the level of that name when no screen of the level stands for it.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public enum EMenuState
	{
		WelcomeScene,
		MainMenuScene,
		KingOfTheTowerScene,
		IntroCinematic,
		IngameScene,
		GameOverScene,
		ToBeContinued
	}

	public static float transitionDuration = 0.3f;

	public EMenuState menuState = EMenuState.MainMenuScene;
	public MenuGame currentMenuGame;
	public bool introFromSplash;
	public PopUpMainPanel.EPopUpType popUpType = PopUpMainPanel.EPopUpType.NoPopUp;
	private Queue<PopUpMainPanel.EPopUpType> waitingPopUps = new Queue<PopUpMainPanel.EPopUpType>();

	public static MenuManager getInstance()
	{
		return Singleton<MenuManager>.Get();
	}

	public void GoToScene(EMenuState state)
	{
		EMenuState previousState = menuState;
		menuState = state;

		MenuScene destination = null;
		Object[] scenes = FindObjectsOfType(typeof(MenuScene));
		foreach (MenuScene scene in scenes)
		{
			if (scene.GetType().Name == state.ToString())
			{
				destination = scene;
			}
		}
		if (destination == null)
		{
			Application.LoadLevel(state.ToString());
			return;
		}

		foreach (MenuScene scene in scenes)
		{
			if (scene != destination && scene.enabled)
			{
				if (scene.GetType().Name == previousState.ToString())
				{
					TweenPosition.Begin(scene.gameObject, transitionDuration, GetOffset(scene.GetTransitionDirection(state)));
				}
				scene.enabled = false;
			}
		}
		destination.enabled = true;
		TweenPosition.Begin(destination.gameObject, transitionDuration, Vector3.zero);
	}

	private static Vector3 GetOffset(ETransitionDirection direction)
	{
		switch (direction)
		{
			case ETransitionDirection.Up: return new Vector3(0.0f, Screen.height, 0.0f);
			default: return new Vector3(-Screen.width, 0.0f, 0.0f);
		}
	}

	/// <summary>
	/// A pop-up asked for while another one is open waits until that one closes.
	/// </summary>
	public void OpenPopUp(PopUpMainPanel.EPopUpType type)
	{
		if (popUpType != PopUpMainPanel.EPopUpType.NoPopUp)
		{
			waitingPopUps.Enqueue(type);
			return;
		}
		popUpType = type;
		PopUpManager.instance.OpenPopUp();
	}

	public void ChangePopUp(PopUpMainPanel.EPopUpType type)
	{
		if (popUpType != PopUpMainPanel.EPopUpType.NoPopUp)
		{
			PopUpManager.instance.ClosePopUp();
			PopUpManager.instance.ChangePopUpState(popUpType);
		}
		popUpType = type;
		PopUpManager.instance.OpenPopUp();
	}

	public void ClosePopUp()
	{
		PopUpManager.instance.ClosePopUp();
		popUpType = PopUpMainPanel.EPopUpType.NoPopUp;
		if (waitingPopUps.Count > 0)
		{
			OpenPopUp(waitingPopUps.Dequeue());
		}
	}
}
