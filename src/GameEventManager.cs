/*
 * Static event hub: each event has one raising method, which invokes it only when a handler is
 * attached, so raising an event with no listeners does nothing. Because the events are static,
 * subscriptions outlive scene loads until handlers remove themselves. ChangeScene is not an event;
 * it loads the named level directly.
 */
using UnityEngine;

/// <summary>
/// Static hub of the game's events: each has the one method that raises it.
/// </summary>
public static class GameEventManager
{
	public delegate void CameraShakeEvent(int shakeIndex);
	public delegate void GUIStateEvent(GUIManager.MenuState menuState);
	/// <summary>
	/// onFinished is only handed on to the handler, and nothing here calls it.
	/// </summary>
	public delegate void MusicEvent(SoundManager.MusicType musicType, System.Action onFinished);
	/// <summary>
	/// One delegate serves both leaving and re-entering the screen; handlers get the pawn and the x
	/// limit crossed.
	/// </summary>
	public delegate void ScreenEvent(GameObject pawn, float limitX);
	public delegate void FloorEvent(int floor);
	public delegate void ScoreEvent(long score, int round);

	public static event CameraShakeEvent OnCameraShake;
	public static event GUIStateEvent OnGUIStateChanged;
	public static event MusicEvent OnPlayMusic;
	public static event ScreenEvent OnGoOutScreen;
	public static event ScreenEvent OnGoInScreen;
	public static event FloorEvent OnFirstOnFloor;
	public static event ScoreEvent OnScoreVictorySolo;
	public static event ScoreEvent OnScoreVictoryMulti;

	public static void CameraShake(int shakeIndex)
	{
		if (OnCameraShake != null) OnCameraShake(shakeIndex);
	}

	/// <summary>
	/// GUIManager.menuState calls this only when the state value actually changes.
	/// </summary>
	public static void GUIStateChanged(GUIManager.MenuState menuState)
	{
		if (OnGUIStateChanged != null) OnGUIStateChanged(menuState);
	}

	public static void PlayMusic(SoundManager.MusicType musicType, System.Action onFinished)
	{
		if (OnPlayMusic != null) OnPlayMusic(musicType, onFinished);
	}

	public static void GoOutScreen(GameObject pawn, float limitX)
	{
		if (OnGoOutScreen != null) OnGoOutScreen(pawn, limitX);
	}

	public static void GoInScreen(GameObject pawn, float limitX)
	{
		if (OnGoInScreen != null) OnGoInScreen(pawn, limitX);
	}

	public static void FirstOnFloor(int floor)
	{
		if (OnFirstOnFloor != null) OnFirstOnFloor(floor);
	}

	/// <summary>
	/// Solo and multi victories raise separate events that carry the same score and round
	/// arguments.
	/// </summary>
	public static void SetScoreVictorySolo(long score, int round)
	{
		if (OnScoreVictorySolo != null) OnScoreVictorySolo(score, round);
	}

	public static void SetScoreVictoryMulti(long score, int round)
	{
		if (OnScoreVictoryMulti != null) OnScoreVictoryMulti(score, round);
	}

	public static void ChangeScene(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}
}
