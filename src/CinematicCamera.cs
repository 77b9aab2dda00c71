/*
 * Scales the main camera's orthographic size so the visible width matches a 16:9 layout.
 */
using UnityEngine;

public class CinematicCamera : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		float currentAspectRatio = (float)Screen.width/(float)Screen.height;
		float defaultAspectRatio = 16.0f / 9.0f;
		// Example: size 5 on a 4:3 screen becomes 5 × 1.778 / 1.333 ≈ 6.67.
		float neededOrthographicSize = Camera.main.orthographicSize * defaultAspectRatio / currentAspectRatio;
		Camera.main.orthographicSize = neededOrthographicSize;
	}
}
