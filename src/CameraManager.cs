using UnityEngine;

/// <summary>
/// Keeps the world x of the screen's left and right edges from the main camera; 0 until known.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public float screenLimitLeftX { get; private set; }
	public float screenLimitRightX { get; private set; }

	public static CameraManager GetInstance()
	{
		return Singleton<CameraManager>.Get();
	}

	void Update()
	{
		Camera camera = Camera.main;
		if (camera != null)
		{
			float halfWidth = camera.orthographicSize * Screen.width / Screen.height;
			screenLimitLeftX = camera.transform.position.x - halfWidth;
			screenLimitRightX = camera.transform.position.x + halfWidth;
		}
	}
}
