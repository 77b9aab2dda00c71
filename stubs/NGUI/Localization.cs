// Stand-in for NGUI's Localization: languages are TextAssets of "key = value" lines; setting
// currentLanguage loads the one of that name (and remembers it); Get gives the text of a key, or the
// key itself when it is missing.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInst;
	public string startingLanguage;
	public TextAsset[] languages;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public static Localization instance
	{
		get
		{
			if (mInst == null)
			{
				mInst = FindObjectOfType(typeof(Localization)) as Localization;
				if (mInst == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInst = go.AddComponent<Localization>();
				}
			}
			return mInst;
		}
	}

	void Awake()
	{
		if (mInst == null) mInst = this;
		string saved = PlayerPrefs.GetString("Language", startingLanguage);
		if (string.IsNullOrEmpty(saved) && languages != null && languages.Length > 0) saved = languages[0].name;
		currentLanguage = saved;
	}

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (languages == null) return;
			foreach (TextAsset asset in languages)
			{
				if (asset != null && asset.name == value)
				{
					Load(asset);
					return;
				}
			}
		}
	}

	void Load(TextAsset asset)
	{
		mLanguage = asset.name;
		PlayerPrefs.SetString("Language", mLanguage);
		mDictionary = new Dictionary<string, string>();
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0) mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	public string Get(string key)
	{
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}
}
