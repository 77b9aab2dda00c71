using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music GameEventManager.PlayMusic asks for and the menu sounds. The device's audio is not
/// part of this build: it keeps and logs what it was asked to play.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum MusicType
	{
		None,
		IntroCinematic,
		EndingCinematic
	}

	public enum MenuSoundEvent
	{
		Click,
		LostCrown,
		BuyNotOk
	}

	public MusicType currentMusic = MusicType.None;
	public List<MenuSoundEvent> playedSounds = new List<MenuSoundEvent>();

	public static SoundManager instance
	{
		get { return Singleton<SoundManager>.Get(); }
	}

	void OnEnable()
	{
		GameEventManager.OnPlayMusic += OnPlayMusic;
	}

	void OnDisable()
	{
		GameEventManager.OnPlayMusic -= OnPlayMusic;
	}

	void OnPlayMusic(MusicType musicType, System.Action onFinished)
	{
		Debug.Log("Play music " + musicType);
		currentMusic = musicType;
	}

	public static void TriggerMenuSound(MenuSoundEvent soundEvent)
	{
		Debug.Log("Play menu sound " + soundEvent);
		instance.playedSounds.Add(soundEvent);
	}
}
