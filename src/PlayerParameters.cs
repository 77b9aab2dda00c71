using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's progress, kept in PlayerPrefs: characters and attacks with their lock states, floor
/// records, chapters and modes unlocked, skins, items, saved games and the signed-in account.
/// </summary>
public class PlayerParameters : MonoBehaviour
{
	public enum EStatusLocked
	{
		Locked,
		Unlocked,
		Secret
	}

	public Dictionary<string, PlayerCharacter> charactersDict = new Dictionary<string, PlayerCharacter>();
	private Dictionary<string, object> savedGames;

	public static PlayerParameters getInstance()
	{
		return Singleton<PlayerParameters>.Get();
	}

	void Awake()
	{
		foreach (Dictionary<string, object> characterInfo in GameParameters.GetInstance().characters)
		{
			PlayerCharacter character = new PlayerCharacter();
			character.name = (string)characterInfo["name"];
			ReadStoreInfo(characterInfo, out character.costsRealMoney, out character.appleId, out character.androidId, out character.amazonId);
			character.statusLocked = GetStatus("status_" + character.name, GameParameters.GetStatus(characterInfo, "status"));
			foreach (Dictionary<string, object> attackInfo in (List<object>)characterInfo["attacks"])
			{
				PlayerAttack attack = new PlayerAttack();
				attack.attackName = (string)attackInfo["name"];
				attack.revealConditionChapter = (int)GameParameters.GetLong(attackInfo, "revealConditionChapter");
				ReadStoreInfo(attackInfo, out attack.costsRealMoney, out attack.appleId, out attack.androidId, out attack.amazonId);
				attack.statusLocked = GetStatus("status_" + character.name + "_" + attack.attackName, GameParameters.GetStatus(attackInfo, "status"));
				character.attackList.Add(attack);
			}
			charactersDict[character.name] = character;
		}
		savedGames = BuildVersion.GetDictForString(PlayerPrefs.GetString("savedGames", "{}"));
	}

	private static void ReadStoreInfo(Dictionary<string, object> info, out bool realMoney, out string appleId, out string androidId, out string amazonId)
	{
		realMoney = GameParameters.GetBool(info, "real_money");
		appleId = GameParameters.GetString(info, "apple_id");
		androidId = GameParameters.GetString(info, "android_id");
		amazonId = GameParameters.GetString(info, "amazon_id");
	}

	private static EStatusLocked GetStatus(string key, EStatusLocked initial)
	{
		return (EStatusLocked)PlayerPrefs.GetInt(key, (int)initial);
	}

	/// <summary>
	/// Writes the lock states of characters and attacks, then the preferences file.
	/// </summary>
	public void Save()
	{
		foreach (PlayerCharacter character in charactersDict.Values)
		{
			PlayerPrefs.SetInt("status_" + character.name, (int)character.statusLocked);
			foreach (PlayerAttack attack in character.attackList)
			{
				PlayerPrefs.SetInt("status_" + character.name + "_" + attack.attackName, (int)attack.statusLocked);
			}
		}
		PlayerPrefs.SetString("savedGames", BuildVersion.GetStringFromDict(savedGames));
		PlayerPrefs.Save();
	}

	public PlayerCharacter getCharacter(string characterName)
	{
		return charactersDict[characterName];
	}

	#region Floors
	public long getBestScoreSoloForFloor(int floor)
	{
		return long.Parse(PlayerPrefs.GetString("bestScore_" + floor, "0"));
	}

	public long getBestScoreSoloForFloor(string floor)
	{
		return getBestScoreSoloForFloor(int.Parse(floor));
	}

	public void setBestScoreForFloor(long score, int floor, string character, bool send)
	{
		PlayerPrefs.SetString("bestScore_" + floor, score.ToString());
		if (send)
		{
			OnlineScoreManager.instance.PostScore(floor.ToString(), score, character);
		}
	}

	public long getBestScoreForMulti()
	{
		return long.Parse(PlayerPrefs.GetString("bestScoreMulti", "0"));
	}

	public void setBestScoreForMulti(long score, string character)
	{
		PlayerPrefs.SetString("bestScoreMulti", score.ToString());
		OnlineScoreManager.instance.PostScore("SCORE_MULTI", score, character);
	}

	public int GetBestFloorMulti()
	{
		return PlayerPrefs.GetInt("bestFloorMulti", 0);
	}

	public void SetBestFloorMulti(int floor)
	{
		if (floor > GetBestFloorMulti())
		{
			PlayerPrefs.SetInt("bestFloorMulti", floor);
		}
	}

	public int GetCurrentKOTTLevel()
	{
		return PlayerPrefs.GetInt("currentKOTLevel", 1);
	}

	public void SetCurrentKOTTLevel(int floor)
	{
		PlayerPrefs.SetInt("currentKOTLevel", floor);
	}

	/// <summary>
	/// Floor 1 is always open; any other opens once every floor before it has a bronze record.
	/// </summary>
	public bool IsFloorUnlocked(int floor)
	{
		List<RoundInfo> rounds = GameParameters.GetInstance().roundLists;
		if (floor < 1 || floor > rounds.Count)
		{
			return false;
		}
		for (int previous = 1; previous < floor; previous++)
		{
			if (getBestScoreSoloForFloor(previous) < rounds[previous - 1].bronzeScore)
			{
				return false;
			}
		}
		return true;
	}

	public void PerfectFlow(int floor)
	{
		PlayerPrefs.SetInt("perfectFlow_" + floor, 1);
	}

	public bool DidPlayerMakePerfectFlow(int floor)
	{
		return PlayerPrefs.GetInt("perfectFlow_" + floor, 0) == 1;
	}

	public int GetJustUnlockedChapter()
	{
		return PlayerPrefs.GetInt("justUnlockedChapter", 0);
	}

	public void PlayerJustUnlockedChapter(int chapter)
	{
		PlayerPrefs.SetInt("justUnlockedChapter", chapter);
	}

	public void PlayerJustSawUnlockedChapter()
	{
		PlayerPrefs.SetInt("justUnlockedChapter", 0);
	}

	public void PlayerJustUnlockedCCMode()
	{
		PlayerPrefs.SetInt("justUnlockedCCMode", 1);
	}
	#endregion

	#region Skins and items
	public string GetCurrentSkinForCharacter(string characterName)
	{
		List<SkinInfo> skins;
		string defaultSkin = GameParameters.GetInstance().skinSettingsDictionary.TryGetValue(characterName, out skins) && skins.Count > 0 ? skins[0].name : string.Empty;
		return PlayerPrefs.GetString("currentSkin_" + characterName, defaultSkin);
	}

	public EStatusLocked GetStatusLockedForSkin(string skinName, EStatusLocked initialStatus)
	{
		return GetStatus("skinStatus_" + skinName, initialStatus);
	}

	public void SetStatusLockedForSkin(string skinName, EStatusLocked status)
	{
		PlayerPrefs.SetInt("skinStatus_" + skinName, (int)status);
	}

	public int GetItemAmount(string item)
	{
		return PlayerPrefs.GetInt("item_" + item, 0);
	}

	public void AddItemAmount(string item, int amount)
	{
		PlayerPrefs.SetInt("item_" + item, GetItemAmount(item) + amount);
	}

	public void addMoneyCoin(int coins)
	{
		AddItemAmount("coins", coins);
	}

	public void addMoneyFist(int fists)
	{
		AddItemAmount("fists", fists);
	}

	/// <summary>
	/// Gives what the pack holds in the shop settings, once.
	/// </summary>
	public void ProvideCheatPack(string packName)
	{
		foreach (KeyValuePair<string, object> category in GameParameters.GetInstance().shopSettings)
		{
			Dictionary<string, object> packs = (Dictionary<string, object>)category.Value;
			if (packs.ContainsKey(packName) && PlayerPrefs.GetInt("packProvided_" + packName, 0) == 0)
			{
				Dictionary<string, object> content = (Dictionary<string, object>)((Dictionary<string, object>)packs[packName])["content"];
				foreach (KeyValuePair<string, object> item in content)
				{
					AddItemAmount(item.Key, (int)(long)item.Value);
				}
				PlayerPrefs.SetInt("packProvided_" + packName, 1);
			}
		}
	}

	/// <summary>
	/// Gives the content of every owned pack that was not given yet.
	/// </summary>
	public void CheckCheatPacks()
	{
		foreach (KeyValuePair<string, object> category in GameParameters.GetInstance().shopSettings)
		{
			foreach (string packName in ((Dictionary<string, object>)category.Value).Keys)
			{
				if (GetItemAmount(packName) > 0)
				{
					ProvideCheatPack(packName);
				}
			}
		}
	}
	#endregion

	public void AppiraterShouldBeShown()
	{
		PlayerPrefs.SetInt("appiraterShouldBeShown", 1);
	}

	#region Saved games
	public void saveGame(MenuGame game)
	{
		Dictionary<string, object> gameDict = new Dictionary<string, object>();
		foreach (System.Reflection.FieldInfo field in typeof(MenuGame).GetFields())
		{
			object value = field.GetValue(game);
			gameDict[field.Name] = field.FieldType.IsEnum ? value.ToString() : value;
		}
		savedGames[game.id] = gameDict;
	}

	public void removeGame(MenuGame game)
	{
		savedGames.Remove(game.id);
	}
	#endregion

	#region Account
	public string getCloudBuilderLogin()
	{
		return PlayerPrefs.GetString("cloudBuilderLogin", string.Empty);
	}

	public string getCloudBuilderEmail()
	{
		return PlayerPrefs.GetString("cloudBuilderEmail", string.Empty);
	}

	public string getCloudBuilderDisplayName()
	{
		return PlayerPrefs.GetString("cloudBuilderDisplayName", string.Empty);
	}
	#endregion
}
