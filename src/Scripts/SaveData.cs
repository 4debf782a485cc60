/*
 * Converts a UserData to and from SaveDataClass, the server save format. ToJson fills each section
 * of the class, mostly from each part's own ToJson, serializes specialMarketData whole with
 * JsonFx, and then serializes the whole class. JsonToData takes an already parsed SaveDataClass
 * and passes each section to the matching SetData. Both methods cover the same sections, so a
 * section added to one needs adding to the other.
 */
using JsonFx.Json;
using Sysanex;

public class SaveData
{
	// 유저 데이터 전체를 서버 저장 형식(SaveDataClass)의 JSON으로 만든다.
	public string ToJson(UserData userData)
	{
		SaveDataClass saveDataClass = new SaveDataClass();

		saveDataClass.userSaveData.SetData(userData.userSaveData);
		saveDataClass.characterData = userData.userCharacterData.ToJson();
		saveDataClass.inventoryData = userData.userInventoryData.ToJson();
		saveDataClass.storageData = userData.userStorageData.ToJson();
		saveDataClass.runeInventoryData = userData.userRuneInventoryData.ToJson();
		saveDataClass.artifactData = userData.userArtifactData.ToJson();
		saveDataClass.questData = userData.questData.ToJson();
		saveDataClass.dungeonData = userData.dungeonData.ToJson();
		saveDataClass.storeData = userData.storeData.ToJson();
		saveDataClass.mailData = userData.mailData.ToJson();
		saveDataClass.archivementData = userData.archivementData.ToJson();
		saveDataClass.missionData = userData.missionData.ToJson();
		saveDataClass.worldMapDungeonData = userData.worldMapDungeonData.ToJson();
		saveDataClass.worldMapNPCData = userData.worldMapNPCData.ToJson();
		// specialMarketData is the only section serialized here by JsonWriter instead of by its
		// own ToJson.
		saveDataClass.specialMarketData = JsonWriter.Serialize(userData.specialMarketData);
		saveDataClass.worldMapMinerData = userData.worldMapMinerData.ToJson();

		return JsonWriter.Serialize(saveDataClass);
	}

	// 서버에서 받은 SaveDataClass를 유저 데이터에 채운다.
	// isMine이 false이면 다른 유저의 정보(영웅, 룬, 유물)만 불러온다.
	public void JsonToData(UserData userData, object data, bool isMine)
	{
		// The cast throws InvalidCastException if data is not a SaveDataClass.
		SaveDataClass saveDataClass = (SaveDataClass)data;

		userData.userSaveData.SetData(saveDataClass.userSaveData);
		userData.userCharacterData.SetData(saveDataClass.characterData);
		// isMine is passed only to the rune inventory; the other sections load the same way for
		// any player.
		userData.userRuneInventoryData.SetData(saveDataClass.runeInventoryData, isMine);
		userData.userArtifactData.SetData(saveDataClass.artifactData);

		// For another player, the inventory, storage, quests and every later section keep whatever
		// this UserData already held.
		if (!isMine)
			return;

		userData.userInventoryData.SetData(saveDataClass.inventoryData);
		userData.userStorageData.SetData(saveDataClass.storageData);
		userData.questData.SetData(saveDataClass.questData);
		userData.dungeonData.SetData(saveDataClass.dungeonData);
		userData.storeData.SetData(saveDataClass.storeData);
		userData.mailData.SetData(saveDataClass.mailData);
		userData.archivementData.SetData(saveDataClass.archivementData);
		userData.missionData.SetData(saveDataClass.missionData);
		userData.worldMapDungeonData.SetData(saveDataClass.worldMapDungeonData);
		userData.worldMapNPCData.SetData(saveDataClass.worldMapNPCData);
		userData.specialMarketData.SetData(saveDataClass.specialMarketData);
		userData.worldMapMinerData.SetData(saveDataClass.worldMapMinerData);
	}
}
