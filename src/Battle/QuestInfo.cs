/*
 * Runs one repeating quest. Once the quest is open, Update adds frame time until the quest's
 * duration passes, then flags a reward. DoGet pays silver and restarts the timer, and auto quests
 * collect by themselves. Rewards, upgrade costs and open costs grow exponentially with the index
 * and are converted by ToLong, which caps at long.MaxValue.
 */
using UnityEngine;
using JsonFx.Json;
using Sysanex;

public class QuestInfo
{
	/// <summary>
	/// Not saved: the index constructor rebuilds the icon and title.
	/// </summary>
	[JsonIgnore]
	public string icon = string.Empty;
	[JsonIgnore]
	public string title = string.Empty;

	public int level;
	public bool isOpen;
	public bool isAuto;
	public bool canGetReward;

	/// <summary>
	/// Private fields are not saved, so loaded entries only supply data for QuestData to copy.
	/// </summary>
	private int index;
	private float sumTime;

	public QuestInfo()
	{
	}

	public QuestInfo(int index)
	{
		this.index = index;

		// Index 0 gives "quest_01".
		icon = string.Format("quest_{0:00}", index + 1);

		switch (index)
		{
			case 0: title = Locale.Text("낚시 바늘 손질"); break;
			case 1: title = Locale.Text("열쇠 만들기"); break;
			case 2: title = Locale.Text("장작 패기"); break;
			case 3: title = Locale.Text("약초 채집"); break;
			case 4: title = Locale.Text("화살 만들기"); break;
			case 5: title = Locale.Text("말굽 박기"); break;
			case 6: title = Locale.Text("갑옷 수선"); break;
			case 7: title = Locale.Text("검 벼리기"); break;
			case 8: title = Locale.Text("마법서 필사"); break;
			case 9: title = Locale.Text("보석 세공"); break;
		}
	}

	// 퀘스트 한 번에 걸리는 시간 (초)
	float GetDuration()
	{
		// Doubles with each index: index 0 takes 2 s and index 9 takes 1024 s.
		return 2f * Mathf.Pow(2f, index);
	}

	public void Update()
	{
		if (!isOpen)
			return;

		// The timer stops while a reward is waiting to be collected.
		if (!canGetReward)
		{
			sumTime += Time.deltaTime;

			if (sumTime >= GetDuration())
				canGetReward = true;
		}

		if (canGetReward && isAuto)
			DoGet();
	}

	public float GetProgress()
	{
		return Mathf.Clamp(sumTime / GetDuration(), 0f, 1f);
	}

	public string GetRemainTimeString()
	{
		// With a 1024 s duration and 10.5 s elapsed, 1013.5 rounds up to 1014, which shows as
		// "16:54".
		int remainSec = Mathf.CeilToInt(Mathf.Clamp(GetDuration() - sumTime, 0f, GetDuration()));

		if (remainSec >= 3600)
			return string.Format("{0:00}:{1:00}:{2:00}", remainSec / 3600, remainSec % 3600 / 60, remainSec % 60);

		return string.Format("{0:00}:{1:00}", remainSec / 60, remainSec % 60);
	}

	public long GetRewardAmount(int increaseLevel)
	{
		float rewardRate = 1f
			+ Singleton<DataManager>.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.QuestRewardIncrease)
			+ Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.GetQuestSilverGain();

		// A level below 1 counts as 1. Index 1 at level 3 with a rate of 1 gives 2 × 7 × 3 = 42.
		double amount = 2.0 * System.Math.Pow(7.0, index) * Mathf.Max(level + increaseLevel, 1) * rewardRate;

		return ToLong(amount);
	}

	public long GetLevlUpNeedAmount(int increaseLevel)
	{
		double baseCost = 5.0 * System.Math.Pow(9.0, index);
		double amount = 0;

		// Adds the cost of each of the next levels, each 7% above the one before. Index 0 at level
		// 0 with an increase of 2 costs 5 × (1 + 1.07) = 10.35, which becomes 11.
		for (int i = 0; i < increaseLevel; i++)
		{
			amount += baseCost * System.Math.Pow(1.07, level + i);
		}

		return ToLong(amount);
	}

	public long GetQuestOpenAmount()
	{
		if (index == 0)
			return 0;

		// Index 1 costs 100 and index 2 costs 1000. The discount is clamped, so the cost stays
		// between 0 and the full amount.
		double amount = 100.0 * System.Math.Pow(10.0, index - 1);
		float decreaseRate = Singleton<DataManager>.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.QuestOpenCostDecrease);

		return ToLong(amount * Mathf.Clamp(1f - decreaseRate, 0f, 1f));
	}

	public long GetAutoQuestJewelAmount()
	{
		return 10 * (index + 1);
	}

	public long GetAutoQuestSilverAmount()
	{
		return ToLong(100.0 * System.Math.Pow(10.0, index));
	}

	public void IncreaseLevel(int increaseLevel)
	{
		level += increaseLevel;
	}

	public void DoOpen()
	{
		isOpen = true;
		// Opening raises the level to at least 1 and restarts the timer.
		level = Mathf.Max(level, 1);
		sumTime = 0;
	}

	public void DoGet()
	{
		if (!canGetReward)
			return;

		Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Silver, GetRewardAmount(0));

		canGetReward = false;
		sumTime = 0;
	}

	public void DoReset()
	{
		level = 0;
		isOpen = false;
		isAuto = false;
		canGetReward = false;
		sumTime = 0;
	}

	long ToLong(double amount)
	{
		// Checked before the cast, because a double beyond the long range cannot convert. Other
		// values round up, so 10.35 becomes 11.
		if (amount >= long.MaxValue)
			return long.MaxValue;

		return (long)System.Math.Ceiling(amount);
	}
}
