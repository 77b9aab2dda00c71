using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the documents the game gets from its web site; the cross-promotion one is read from the
/// "crossPromo" resource, as the site is not part of this build.
/// </summary>
public class JsonDownloader : MonoBehaviour
{
	public Dictionary<string, object> crossPromoDict;

	public static JsonDownloader instance
	{
		get { return Singleton<JsonDownloader>.Get(); }
	}

	void Awake()
	{
		TextAsset crossPromo = Resources.Load("crossPromo", typeof(TextAsset)) as TextAsset;
		crossPromoDict = BuildVersion.GetDictForString(crossPromo.text);
	}
}
