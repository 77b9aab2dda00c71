using UnityEngine;

/// <summary>
/// Plays its menu sound when its button is clicked, while enabled.
/// </summary>
public class ButtonSoundArena : MonoBehaviour
{
	public SoundManager.MenuSoundEvent sound = SoundManager.MenuSoundEvent.Click;

	void OnClick()
	{
		if (enabled)
		{
			SoundManager.TriggerMenuSound(sound);
		}
	}
}
