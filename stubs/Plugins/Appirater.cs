// Stand-in for the Appirater rating prompt: remembers (in PlayerPrefs) that the player was sent to
// rate the game or asked never to be asked again.
using UnityEngine;

public static class Appirater
{
	public static bool rated { get { return PlayerPrefs.GetInt("Appirater.rated") == 1; } }
	public static bool dontAskAgain { get { return PlayerPrefs.GetInt("Appirater.dontAskAgain") == 1; } }

	public static void RateApp()
	{
		Debug.Log("Appirater: rate the app");
		PlayerPrefs.SetInt("Appirater.rated", 1);
	}

	public static void DontAskAgain()
	{
		PlayerPrefs.SetInt("Appirater.dontAskAgain", 1);
	}
}
