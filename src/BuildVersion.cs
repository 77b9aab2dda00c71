/*
 * Loads version numbers and the build setup from two JSON text assets under Resources, and exposes
 * them as version strings, a bundle id and a platform setup type. GetInstance creates one shared
 * object the first time it is called. Its constructor reads both files through GetDictFromFile and
 * copies the keyed values into fields through the GetValueFromDict overloads. Each overload leaves
 * its ref target unchanged when the key is absent. The static setup checks and the JSON helpers
 * need no instance.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class BuildVersion  {

	private static BuildVersion instance;
	/// <summary>
	/// The numbers are explicit because setupType is read from the settings file as an integer and
	/// cast straight to this enum; None serves as the placeholder while parsing.
	/// </summary>
	public enum SetupType
	{
		IOS_dev = 0,
		IOS_release = 1,
		Google_dev = 2,
		Google_release = 3,
		Amazon_dev = 4,
		Amazon_release = 5,
		Google_freemium_dev = 6,
		Google_freemium_release = 7,
		HumbleBundle_dev = 8,
		HumbleBundle_release = 9,
		DaldeTo = 10,

		None = 11
	};

	/// <summary>
	/// Resource names have no extension, as Resources.Load expects; the missing-file warning
	/// assumes a .txt asset.
	/// </summary>
	public static string buildVersionFile = "buildVersion";
	
	public static string buildSettingsFile = "generatedFromBuildSettings";
	
	public int appVersionMain;
	public static string appVersionMainKey = "appVersionMain";

	public int appVersionMajor;
	public static string appVersionMajorKey = "appVersionMajor";
	
	public int appVersionMinor;
	public static string appVersionMinorKey = "appVersionMinor";
	
	public int appVersionInternal;
	public static string appVersionInternalKey = "appVersionInternal";
	
	public string bundleIdentifier;
	public static string bundleIdentifierKey = "bundleIdentifier";
		
	public SetupType setupType;
	public static string setupTypeKey = "setupType";
	
	/// <summary>
	/// These fallbacks are kept when the build settings file is absent or lacks a key.
	/// </summary>
	private string defaultBundleIdentifier = "com.examplestudio.tmnt";
	private SetupType defaultSetupType = SetupType.Google_dev;
	
	public BuildVersion ()
	{
		// The build settings file is optional: GetDictFromFile returns null for it without a
		// warning, so its reads are guarded by the null check below.
		Dictionary<string, object> configDict = GetDictFromFile(buildVersionFile);
		Dictionary<string, object> configDictBuildSettings = GetDictFromFile(buildSettingsFile);
		
		GetValueFromDict(appVersionMainKey, ref appVersionMain, configDict);
		GetValueFromDict(appVersionMajorKey, ref appVersionMajor, configDict);
		GetValueFromDict(appVersionMinorKey, ref appVersionMinor, configDict);
		GetValueFromDict(appVersionInternalKey, ref appVersionInternal, configDict);

		// Defaults are assigned first so that the ref-based reads below overwrite them only when
		// the key exists.
		setupType = defaultSetupType;
		bundleIdentifier = defaultBundleIdentifier;
		
		if (configDictBuildSettings != null)
		{
			GetValueFromDict(bundleIdentifierKey, ref bundleIdentifier, configDictBuildSettings);
			
			// The variable is seeded with None, but setupType changes only when the read returns
			// true, so a missing key keeps the default setup rather than None.
			int setupTypeInt = (int)SetupType.None;
			if (GetValueFromDict(setupTypeKey, ref setupTypeInt, configDictBuildSettings))
			{
				setupType = (SetupType)setupTypeInt;
			}
			
		}				

		Debug.Log("Building version: " + GetBundleVersion());		
		Debug.Log("Building version full: " + GetBundleVersionFull());				
		Debug.Log("Bundle Id: " + bundleIdentifier);
		Debug.Log("setup type: " + setupType.ToString());
	}
	
	// Returns informations about platform configuration - if we want to build for Google Play
	public static bool IsSetupForGooglePlay ( SetupType setup )
	{
		// True only for the two standard and two freemium Google setups; false for every other
		// value, including None.
		bool result = false;
		
		if ( setup == BuildVersion.SetupType.Google_dev
		  || setup == BuildVersion.SetupType.Google_release
		  || setup == BuildVersion.SetupType.Google_freemium_dev
		  || setup == BuildVersion.SetupType.Google_freemium_release 
		  )
		{
			result = true;
		}
		
		return result;
	}
	
	// Returns informations about platform configuration - if we want to build for Amazon
	public static bool IsSetupForAmazon ( SetupType setup )
	{
		// True only for the Amazon dev and release setups.
		bool result = false;
		
		if ( setup == BuildVersion.SetupType.Amazon_dev
		  || setup == BuildVersion.SetupType.Amazon_release
			)
		{
			result = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// Creation is lazy, and the first caller triggers the file reads and logging; later callers
	/// get the same object.
	/// </summary>
	public static BuildVersion GetInstance()
	{
		if (instance == null)
		{
			instance = new BuildVersion();
		}
		
		return instance;
	}
	
	/// <summary>
	/// Returns null when the asset is missing and warns for any file except the build settings
	/// file; otherwise it logs the raw text and each parsed pair, then returns the dictionary.
	/// </summary>
	private Dictionary<string,object> GetDictFromFile(string filePath) {
		TextAsset config = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
		if (config == null) {
			if(filePath.Equals(buildSettingsFile)){
				return null;
			}
			else{
				Debug.LogWarning("Cannot find file Resources/"+filePath+".txt PLEASE FIX THIS FATAL ERROR");
				return null;
			}
		}
		
		string configText = config.text;

		Debug.Log("BuildSettings configText: "+ configText);

		Dictionary<string,object> configDict = GetDictForString(configText);
		LogDictionary(configDict);

		return configDict;
	}
	
	public string GetVersionString( bool showInternalNumber )
	{
		string retString = null;
		
		// Reads through GetInstance rather than this object's own fields; true gives the four-part
		// form and false the three-part form.
		if(showInternalNumber)
		{
			retString = GetInstance().GetBundleVersionFull();
		}
		else
		{
			retString = GetInstance().GetBundleVersion();
		}
		
		return retString;
	}
	
	public string GetBundleId()
	{
		return bundleIdentifier;
	}
	
	public string GetBundleVersion()
	{
		return appVersionMain+"."+appVersionMajor+"."+appVersionMinor;
	}
	
	public string GetBundleVersionFull()
	{
		return appVersionMain+"."+appVersionMajor+"."+appVersionMinor+"."+appVersionInternal;
	}
	
	public string GetAndroidApkSuffix()
	{
		// With those numbers and Google_dev this yields "_1_2_3_45_google_dev".
		string setupString = setupType.ToString().ToLower();
		return "_"+appVersionMain+"_"+appVersionMajor+"_"+appVersionMinor+"_"+appVersionInternal+"_"+setupString;
	}
	
	public static Dictionary<string,object> GetDictForString(string s) {
		// The cast assumes the top level of the JSON is an object.
		Dictionary<string,object> retDict = (Dictionary<string,object>)Json.Deserialize(s);
		return retDict;
	}

	public static string GetStringFromDict(Dictionary<string,object> dict) {
		string s = Json.Serialize(dict);
		return s;
	}	
	
	public static void LogDictionary(Dictionary<string,object> dict) {
		foreach (KeyValuePair<string, object> kvp in dict)
		{
			Debug.Log ("Key: "+kvp.Key+" value: "+kvp.Value);
		}
	}

	public static bool GetValueFromDict(string keyName, ref int value, Dictionary<string,object> configDict)
	{
		// Each overload returns true and writes value only when the key exists; otherwise it warns
		// and leaves value as it was, which is why callers seed defaults first.
		bool retVal = false;
		object outReadedValue = null;
		if(configDict.TryGetValue(keyName, out outReadedValue))
		{
			// MiniJSON yields whole numbers as long, so the boxed value is unboxed as long before
			// narrowing; a number written with a decimal point would be a double and fail this
			// cast.
			value = (int)(long)outReadedValue;
			retVal = true;
		}
		else
		{
			Debug.LogWarning("Did not find key " + keyName + " in config file");
		}
				
		return retVal;
	}
	
	public static bool GetValueFromDict(string keyName, ref bool value, Dictionary<string, object> configDict)
	{
		bool retVal = false;
		object outReadedValue = null;
		if(configDict.TryGetValue(keyName, out outReadedValue))
		{
			value = (bool)outReadedValue;
			retVal = true;
		}
		else
		{
			Debug.LogWarning("Did not find key " + keyName + " in config file");
		}
		
		return retVal;
	}
	
	public static bool GetValueFromDict(string keyName, ref string value, Dictionary<string,object> configDict)
	{
		bool retVal = false;
		object outReadedValue = null;
		if(configDict.TryGetValue(keyName, out outReadedValue))
		{
			value = (string)outReadedValue;
			retVal = true;
		}
		else
		{
			Debug.LogWarning("Did not find key " + keyName + " in config file");
		}
		
		return retVal;
	}
}
