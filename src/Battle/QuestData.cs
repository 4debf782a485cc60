/*
 * Owns ten QuestInfo entries, indexes 0 to 9. It ticks them on each Update, resets them on
 * rebirth, and saves or restores their level and flags as JSON by position.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Sysanex;

public class QuestData
{
	private const int QUEST_COUNT = 10;

	public List<QuestInfo> questList = new List<QuestInfo>();

	public QuestData()
	{
		for (int i = 0; i < QUEST_COUNT; i++)
		{
			questList.Add(new QuestInfo(i));
		}
	}

	public void Update()
	{
		for (int i = 0; i < questList.Count; i++)
		{
			questList[i].Update();
		}
	}

	// 환생 시 퀘스트 초기화
	public void ResetQuest()
	{
		for (int i = 0; i < questList.Count; i++)
		{
			questList[i].DoReset();
		}

		// 황금 낚시 바늘: 낚시 바늘 손질 퀘스트를 해당 레벨로 설정
		int level = Mathf.FloorToInt(Singleton<DataManager>.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.GoldenFishingNeedle) * 100);
		if (level > 0)
		{
			questList[0].isOpen = true;
			questList[0].isAuto = true;
			questList[0].level = level;
		}
	}

	public string ToJson()
	{
		return JsonWriter.Serialize(questList);
	}

	public void SetData(string data)
	{
		if (data == string.Empty)
			return;

		QuestInfo[] savedData = JsonReader.Deserialize<QuestInfo[]>(data);
		// The timer is not saved, so every quest's progress restarts from zero after loading.
		for (int i = 0; i < savedData.Length && i < questList.Count; i++)
		{
			questList[i].level = savedData[i].level;
			questList[i].isOpen = savedData[i].isOpen;
			questList[i].isAuto = savedData[i].isAuto;
			questList[i].canGetReward = savedData[i].canGetReward;
		}
	}
}
