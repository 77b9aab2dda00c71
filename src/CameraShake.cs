/*
 * Shakes the main camera with iTween when a shake event fires, and stops the shake when the game
 * is paused or a tutorial is shown. The handlers are registered in Start and removed in OnDestroy.
 */
using UnityEngine;

[System.Serializable]
public class ShakeInfo
{
	public float duration;
	public float intensity;
}

public class CameraShake : MonoBehaviour
{
	public ShakeInfo[] shakeSettings;
	public Vector3 referencePosition { get; set; }

	void Start()
	{
		referencePosition = transform.position;
		GameEventManager.OnCameraShake += OnCameraShake;
		GameEventManager.OnGUIStateChanged += OnGUIStateChanged;
	}

	void OnDestroy()
	{
		GameEventManager.OnCameraShake -= OnCameraShake;
		GameEventManager.OnGUIStateChanged -= OnGUIStateChanged;
	}

	void Update()
	{

	}

	public void OnCameraShake( int shakeIndex )
	{
		// Indexes outside shakeSettings are ignored; the chosen entry's intensity is applied
		// equally on all three axes for its duration.
		if(shakeIndex >= 0 && shakeIndex < shakeSettings.Length)
		{
			iTween.ShakePosition(Camera.main.gameObject, new Vector3(shakeSettings[shakeIndex].intensity, shakeSettings[shakeIndex].intensity, shakeSettings[shakeIndex].intensity), shakeSettings[shakeIndex].duration);
		}
	}

	void OnGUIStateChanged(GUIManager.MenuState menuState)
	{
		if ((menuState == GUIManager.MenuState.GamePaused) || (menuState == GUIManager.MenuState.TutoShown))
		{					
			// Stops only the camera's iTween tweens of the shake type.
			iTween.Stop(Camera.main.gameObject, "shake");
		}
	}
}
