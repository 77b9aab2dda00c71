using UnityEngine;

/// <summary>
/// The fight scene's interface state; a change is told to the game through OnGUIStateChanged.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public enum MenuState
	{
		Ingame,
		GamePaused,
		TutoShown,
		GameLose
	}

	private MenuState mMenuState = MenuState.Ingame;

	public static GUIManager GetInstance()
	{
		return Singleton<GUIManager>.Get();
	}

	public MenuState menuState
	{
		get { return mMenuState; }
		set
		{
			if (mMenuState != value)
			{
				mMenuState = value;
				GameEventManager.GUIStateChanged(value);
			}
		}
	}
}
