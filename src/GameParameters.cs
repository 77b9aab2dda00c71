/*
 * Lazily built singleton: the first GetInstance call loads and parses the gameParameters text
 * resource, so a missing resource or a missing required key throws there. Rounds become RoundInfo
 * in file order, so floor n is roundLists[n - 1]. Skins become SkinInfo lists under the file's
 * keys, and the other sections stay as raw parsed objects. The static Get helpers return a default
 * when a key is absent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's design data, read once from the "gameParameters" JSON resource: chapters, floors,
/// cinematic subtitles, characters with their attacks, skins and shop packs.
/// </summary>
public class GameParameters
{
	public static string gameParametersFile = "gameParameters";
	private static GameParameters instance;

	public List<object> chaptersSettings;
	public List<RoundInfo> roundLists = new List<RoundInfo>();
	public Dictionary<string, object> animationsTexts;
	public List<object> characters;
	public Dictionary<string, List<SkinInfo>> skinSettingsDictionary = new Dictionary<string, List<SkinInfo>>();
	public Dictionary<string, object> shopSettings;

	public static GameParameters GetInstance()
	{
		if (instance == null)
		{
			instance = new GameParameters();
		}
		return instance;
	}

	public GameParameters()
	{
		TextAsset config = Resources.Load(gameParametersFile, typeof(TextAsset)) as TextAsset;
		Dictionary<string, object> dict = BuildVersion.GetDictForString(config.text);

		chaptersSettings = (List<object>)dict["chaptersSettings"];
		foreach (Dictionary<string, object> round in (List<object>)dict["roundLists"])
		{
			RoundInfo roundInfo = new RoundInfo();
			// Each value is unboxed as long before narrowing, because unboxing needs the exact
			// boxed type; a value outside int range would wrap silently.
			roundInfo.bronzeScore = (int)(long)round["bronzeScore"];
			roundInfo.silverScore = (int)(long)round["silverScore"];
			roundInfo.goldScore = (int)(long)round["goldScore"];
			roundInfo.backgroundPrefabName = (string)round["backgroundPrefabName"];
			// challengeScore is optional: when it is absent it reads 0, and ChallengesManager
			// treats 0 as no challenge.
			roundInfo.challengeScore = GetLong(round, "challengeScore");
			roundLists.Add(roundInfo);
		}
		animationsTexts = (Dictionary<string, object>)dict["animationsTexts"];
		characters = (List<object>)dict["characters"];
		foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)dict["skinSettings"])
		{
			List<SkinInfo> skins = new List<SkinInfo>();
			foreach (Dictionary<string, object> skin in (List<object>)pair.Value)
			{
				SkinInfo skinInfo = new SkinInfo();
				skinInfo.name = (string)skin["name"];
				skinInfo.costsRealMoney = GetBool(skin, "real_money");
				skinInfo.appleId = GetString(skin, "apple_id");
				skinInfo.androidId = GetString(skin, "android_id");
				skinInfo.amazonId = GetString(skin, "amazon_id");
				skinInfo.initialStatusLocked = GetStatus(skin, "status");
				skins.Add(skinInfo);
			}
			skinSettingsDictionary[pair.Key] = skins;
		}
		shopSettings = (Dictionary<string, object>)dict["shopSettings"];
	}

	public static string GetString(Dictionary<string, object> dict, string key)
	{
		object value;
		return dict.TryGetValue(key, out value) ? (string)value : null;
	}

	public static bool GetBool(Dictionary<string, object> dict, string key)
	{
		object value;
		// An absent key gives false; a present value that is not a bool throws
		// InvalidCastException.
		return dict.TryGetValue(key, out value) && (bool)value;
	}

	public static long GetLong(Dictionary<string, object> dict, string key)
	{
		object value;
		// An absent key gives 0; a present value must be boxed as a long.
		return dict.TryGetValue(key, out value) ? (long)value : 0;
	}

	public static PlayerParameters.EStatusLocked GetStatus(Dictionary<string, object> dict, string key)
	{
		string status = GetString(dict, key);
		// A missing or empty status means Unlocked; otherwise the text must name an EStatusLocked
		// member exactly, since Enum.Parse here is case-sensitive and throws on unknown names.
		return string.IsNullOrEmpty(status) ? PlayerParameters.EStatusLocked.Unlocked : (PlayerParameters.EStatusLocked)System.Enum.Parse(typeof(PlayerParameters.EStatusLocked), status);
	}
}
