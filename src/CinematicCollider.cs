/*
 * Plays the chosen music at start, then leaves the cinematic after totalDuration seconds of real
 * time or on a double tap. It goes to the welcome scene if the intro came from the splash, and
 * otherwise to the tower scene.
 */
using UnityEngine;

public class CinematicCollider : MonoBehaviour
{
	public SoundManager.MusicType musicType;
	public float totalDuration = 73f;
	public bool dontStopMusic = true;
	
	/// <summary>
	/// Starts far in the past so that the first tap can never count as the second half of a double
	/// tap.
	/// </summary>
	private float tapCounter = -10;
	private float startDate = -1f;
	private float doubleTapInterval = 0.3f;
	
	// Use this for initialization
	void Start ()
	{
		startDate = Time.realtimeSinceStartup;

		GameEventManager.PlayMusic(musicType, null);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// startDate stays positive once set, so this timeout check runs on every frame after
		// Start.
		if(startDate > 0f)
		{
			if(Time.realtimeSinceStartup - startDate > totalDuration)
			{
				if(MenuManager.getInstance().introFromSplash)
				{
					MenuManager.getInstance().GoToScene(MenuManager.EMenuState.WelcomeScene);
				}
				else
				{
					if(dontStopMusic)
					{
						MenuManager.getInstance().introFromSplash = true;
					}
					MenuManager.getInstance().GoToScene(MenuManager.EMenuState.KingOfTheTowerScene);
				}
			}
		}
	}
	
	void OnCollider()
	{
		// A second call less than 0.3 s after the stored tap skips the cinematic; otherwise the
		// current time is stored as the first tap.
		if(Time.realtimeSinceStartup - tapCounter < doubleTapInterval)
		{
			if(MenuManager.getInstance().introFromSplash)
			{
				MenuManager.getInstance().GoToScene(MenuManager.EMenuState.WelcomeScene);
			}
			else
			{
				if(dontStopMusic)
				{
					MenuManager.getInstance().introFromSplash = true;
				}
				MenuManager.getInstance().GoToScene(MenuManager.EMenuState.KingOfTheTowerScene);
			}
		}
		else
		{
			tapCounter = Time.realtimeSinceStartup;
		}
	}
}
