/*
 * Central store for the player's data, plus static helpers for the server and options. Init
 * creates UserData and CommonData and must run before Update or any asset method, because they use
 * userData without a null check. Update then ticks both objects each frame and calls ForceSaveData
 * once the auto-save interval has passed. The server address, selected server and slot, and prefab
 * version are kept in statics or PlayerPrefs. The server URL is read once, when the class first
 * loads.
 */
using System;
using Sysanex;
using UnityEngine;

public class DataManager : Singleton<DataManager>
{
	public static bool TEST_MODE = false;

	/// <summary>
	/// Static initializers run in textual order, so settingServerURL is ready before
	/// DEFAULT_SERVER_URL and URL read it.
	/// </summary>
	private static readonly string settingServerURL = GetSettingServerURL();

	/// <summary>
	/// Trailing slashes are dropped so paths such as /PatchInfo can be appended; URL keeps the raw
	/// value until SetServerURL replaces it.
	/// </summary>
	public static readonly string DEFAULT_SERVER_URL = settingServerURL.TrimEnd('/');

	public static string URL = settingServerURL;

	public UserData userData;

	public UserData otherUserData;

	public CommonData commonData;

	public bool ntb;

	public string res = string.Empty;

	private float saveDelayTime;

	private float sumTimeForSave;

	/// <summary>
	/// One flag per enum member, with the array sized from the enum so it follows the enum's
	/// length; the constructor turns on descending order and item-type sorting by default.
	/// </summary>
	private bool[] itemSortOption = new bool[Enum.GetValues(typeof(eItemSortOption)).Length];

	private bool[] itemSellOption = new bool[Enum.GetValues(typeof(eItemSellOption)).Length];

	public DataManager()
	{
		this.itemSortOption[(int)eItemSortOption.OrderByDesc] = true;
		this.itemSortOption[(int)eItemSortOption.OptionItemType] = true;
	}

	public void Init()
	{
		this.userData = new UserData();
		this.commonData = new CommonData();
		this.SetSaveDelayTime();
	}

	public void Update()
	{
		this.userData.Update();
		this.commonData.Update();

		this.sumTimeForSave += Time.deltaTime;
		// With the default 30 seconds, a save runs on the first frame whose total reaches 30, and
		// ForceSaveData sets the total back to 0.
		if (this.sumTimeForSave >= this.saveDelayTime)
		{
			this.ForceSaveData();
		}
	}

	public void ForceUpdate()
	{
		this.userData.ForceUpdate();
	}

	/// <summary>
	/// Maps the AutoSaveDelay option to seconds: 1 gives 60, 2 gives 180, and any other value, 0
	/// included, gives 30.
	/// </summary>
	public void SetSaveDelayTime()
	{
		switch (GameOption.GetOptionValue(eOptionType.AutoSaveDelay))
		{
		case 1:
			this.saveDelayTime = 60f;
			break;
		case 2:
			this.saveDelayTime = 180f;
			break;
		default:
			this.saveDelayTime = 30f;
			break;
		}
	}

	/// <summary>
	/// Does nothing before Init. Otherwise it restarts the auto-save timer, so a manual save also
	/// pushes back the next automatic one.
	/// </summary>
	public void ForceSaveData(bool passCheckPause = false, bool needToShowResult = false, bool forceSaveToServer = false)
	{
		if (this.userData == null)
		{
			return;
		}
		this.sumTimeForSave = 0f;
		this.userData.SetLastSaveTime();
		this.userData.SaveData(passCheckPause, needToShowResult, forceSaveToServer);
	}

	public void SetOtherUserData(SaveDataClass saveDataClass)
	{
		this.otherUserData = new UserData(saveDataClass);
	}

	public int GetUserNo()
	{
		if (this.userData == null)
		{
			return 0;
		}
		return this.userData.GetUserNo();
	}

	public string GetUserID()
	{
		// Falls back to the device identifier when there is no user data or its userID is empty.
		if (this.userData != null && (string)this.userData.userSaveData.userID != string.Empty)
		{
			return this.userData.userSaveData.userID;
		}
		return SystemInfo.deviceUniqueIdentifier;
	}

	public int GetServer()
	{
		// PlayerPrefs.GetInt returns 0 for a key that was never set, and GetSlot behaves the same
		// way.
		return PlayerPrefs.GetInt(Util.GetServerKey());
	}

	public static void SetServer(int server)
	{
		PlayerPrefs.SetInt(Util.GetServerKey(), server);
	}

	public int GetSlot()
	{
		return PlayerPrefs.GetInt(Util.GetSlotKey());
	}

	public static void SetSlot(int slot)
	{
		PlayerPrefs.SetInt(Util.GetSlotKey(), slot);
	}

	public static int GetMainServer()
	{
		return PlayerPrefs.GetInt("MainServer");
	}

	public void UpdateAsset(eAssetType assetType, long amount)
	{
		// The amount is read before the change, so AssetUI receives the old amount along with the
		// amount passed in.
		long prevAmount = this.GetAssetAmount(assetType);
		this.userData.UpdateAsset(assetType, amount);
		SingletonMono_Destroyable<AssetUI>.Instance.UpdateAsset(assetType, prevAmount, amount);
	}

	public bool IsEnoughAsset(eAssetType assetType, long amount = 1)
	{
		return this.GetAssetAmount(assetType) >= amount;
	}

	public long GetAssetAmount(eAssetType assetType)
	{
		return this.userData.GetAssetAmount(assetType);
	}

	public void IncreaseArchivementCount(eArchivementID archivementID, long count)
	{
		this.userData.archivementData.IncreaseCount(archivementID, count);
	}

	public bool[] GetItemSortOption()
	{
		return this.itemSortOption;
	}

	public bool[] GetItemSellOption()
	{
		return this.itemSellOption;
	}

	/// <summary>
	/// Only Haste has a nonzero default (3) and limit (0.2); every other stat gives 0 from both
	/// methods.
	/// </summary>
	public float GetDefaultValue(eStatType statType)
	{
		switch (statType)
		{
		case eStatType.Haste:
			return 3f;
		}
		return 0f;
	}

	public float GetLimitValue(eStatType statType)
	{
		switch (statType)
		{
		case eStatType.Haste:
			return 0.2f;
		}
		return 0f;
	}

	/// <summary>
	/// Returns 1 for every stat, so GetLimitSkillValuePercent always gives 100.
	/// </summary>
	public float GetLimitSkillValue(eStatType statType)
	{
		return 1f;
	}

	public float GetLimitSkillValuePercent(eStatType statType)
	{
		return this.GetLimitSkillValue(statType) * 100f;
	}

	public static bool IsMultibyteLanguage()
	{
		switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
		{
		case eSupportLanguage.Korean:
		case eSupportLanguage.Japanese:
		case eSupportLanguage.ChineseSimplified:
			return true;
		}
		return false;
	}

	public static SystemLanguage GetSystemLanguage()
	{
		// Option values 1 to 14 pick a fixed language; any other value, 0 included, follows the
		// device language.
		switch (GameOption.GetOptionValue(eOptionType.GameLanguage))
		{
		case 1: return SystemLanguage.Korean;
		case 2: return SystemLanguage.English;
		case 3: return SystemLanguage.Japanese;
		case 4: return SystemLanguage.ChineseSimplified;
		case 5: return SystemLanguage.German;
		case 6: return SystemLanguage.Russian;
		case 7: return SystemLanguage.Portuguese;
		case 8: return SystemLanguage.Polish;
		case 9: return SystemLanguage.Spanish;
		case 10: return SystemLanguage.French;
		case 11: return SystemLanguage.Italian;
		case 12: return SystemLanguage.Indonesian;
		case 13: return SystemLanguage.Thai;
		case 14: return SystemLanguage.Danish;
		}
		return Application.systemLanguage;
	}

	public static void CheckPrefabVersion()
	{
		string version = Global.CLIENT_VERSION.GetVersion();
		// Runs only when the stored version differs from the client's: unused assets are unloaded
		// and the new version is saved, so this happens once per version change.
		if (PlayerPrefs.GetString("PrefabVersion") != version)
		{
			Resources.UnloadUnusedAssets();
			PlayerPrefs.SetString("PrefabVersion", version);
		}
	}

	private static string GetSettingServerURL()
	{
		// The GAME_SERVER_URL environment variable takes priority. When it is unset or empty, the
		// Setting/ServerURL text asset is used. Either way the result is trimmed.
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(url))
		{
			TextAsset asset = (TextAsset)Resources.Load("Setting/ServerURL");
			url = asset.text;
		}
		return url.Trim();
	}

	public static string GetLoadServerURL()
	{
		return settingServerURL;
	}

	public static void SetServerURL(string url, bool changedByCheckConnect)
	{
		// Only URL changes; DEFAULT_SERVER_URL, and the chat and patch addresses built from it,
		// keep the value loaded at startup.
		URL = url.Trim();

		if (changedByCheckConnect)
		{
			Debug.Log(string.Format("Server URL changed: {0}", URL));
		}
	}

	public static string GetDefaultChatURL()
	{
		return DEFAULT_SERVER_URL;
	}

	public static string GetPatchInfoURL(bool latest)
	{
		// Builds the query from the default server, the current language and the OS, and adds the
		// latest patch-note number when latest is true.
		string url = string.Format("{0}/PatchInfo/?Language={1}&OS={2}", DEFAULT_SERVER_URL, Singleton<Locale>.Instance.GetCurrentSupportLanguage(), Util.GetOS());
		if (latest)
		{
			url = string.Format("{0}&No={1}", url, Global.LATEST_VERSION.patchNoteNo);
		}
		return url;
	}
}
