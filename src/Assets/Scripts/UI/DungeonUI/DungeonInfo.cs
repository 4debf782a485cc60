/*
 * Describes one dungeon, derives its display data and drop tables from dungeonType, and tracks the
 * highest unlocked level in maxClearLevel. Name, boss and drop item are picked by switches on the
 * type, while drop counts and drop rates are computed from the quality and a level.
 */
using UnityEngine;
using Sysanex;

public class DungeonInfo
{
	public eDungeonType dungeonType;
	/// <summary>
	/// Starts at 1; IncreaseClearLevel only ever raises it.
	/// </summary>
	public int maxClearLevel = 1;

	/// <summary>
	/// Parameterless form lets deserialization, as in DungeonData.SetData, create instances;
	/// dungeonType then keeps its enum default.
	/// </summary>
	public DungeonInfo()
	{
	}

	public DungeonInfo(eDungeonType dungeonType)
	{
		this.dungeonType = dungeonType;
	}

	public static string GetDungeonName(eDungeonType dungeonType)
	{
		switch (dungeonType)
		{
			case eDungeonType.Swamp: return Locale.Text("늪지대");
			case eDungeonType.DragonLair: return Locale.Text("용의 둥지");
			case eDungeonType.Hell: return Locale.Text("지옥");
		}

		return string.Empty;
	}

	public string GetName()
	{
		return GetDungeonName(dungeonType);
	}

	public UIAtlas GetAtlas()
	{
		return Util.GetAtlas(eAtlasType.EtcIcon);
	}

	public string GetIcon()
	{
		// Icon number is one-based: a type whose enum value is 0 yields dungeon1.
		return string.Format("dungeon{0}", (int)dungeonType + 1);
	}

	public eUnitID GetBoss()
	{
		switch (dungeonType)
		{
			case eDungeonType.DragonLair: return eUnitID.Ancientdragon;
			case eDungeonType.Hell: return eUnitID.Ddemonlord;
		}

		// Any other type, Swamp included, falls back to this boss.
		return eUnitID.Giantmudcrawler;
	}

	public string GetBossIcon()
	{
		// Sprite name is the boss enum name in lowercase.
		return GetBoss().ToString().ToLower();
	}

	public string GetTicketIcon()
	{
		return Util.GetAssetSprite(eAssetType.DungeonTicket);
	}

	// 던전별 재료: B - 일반 보상, A/S - 확률 보상
	eItemID GetDropItemID(eItemQuality itemQuality)
	{
		// Qualities other than S and A, B included, map to each dungeon's base material; types
		// with no case use the final set.
		switch (dungeonType)
		{
			case eDungeonType.DragonLair:
				if (itemQuality == eItemQuality.S) return eItemID.DragonHeart;
				if (itemQuality == eItemQuality.A) return eItemID.DragonWing;
				return eItemID.DragonTeeth;
			case eDungeonType.Hell:
				if (itemQuality == eItemQuality.S) return eItemID.SpritDead;
				if (itemQuality == eItemQuality.A) return eItemID.BlackBlood;
				return eItemID.EvilEssence;
		}

		if (itemQuality == eItemQuality.S) return eItemID.AncientStone;
		if (itemQuality == eItemQuality.A) return eItemID.MagicFlower;
		return eItemID.StrangeEgg;
	}

	public ItemInfo GetDropItem(eItemQuality itemQuality)
	{
		return Singleton<ItemData>.Instance.GetItem(GetDropItemID(itemQuality), itemQuality);
	}

	public int GetDropCount(eItemQuality itemQuality, int level)
	{
		// B count grows every 2 levels, others every 10: level 5 gives 1 + 5/2 = 3 for B and 1 +
		// 5/10 = 1 otherwise.
		if (itemQuality == eItemQuality.B)
			return 1 + level / 2;

		return 1 + level / 10;
	}

	public float GetDropRate(eItemQuality itemQuality, int level)
	{
		// A starts at 0.1 and gains 0.02 per level, reaching the 1.0 cap at level 46; S starts at
		// 0.0005 and gains 0.0005 per level; any other quality returns 1.
		if (itemQuality == eItemQuality.A)
			return Mathf.Clamp(0.1f + 0.02f * (level - 1), 0f, 1f);

		if (itemQuality == eItemQuality.S)
			return Mathf.Clamp(0.0005f + 0.0005f * (level - 1), 0f, 1f);

		return 1f;
	}

	public float GetDropRatePercentage(eItemQuality itemQuality, int level)
	{
		return GetDropRate(itemQuality, level) * 100f;
	}

	// 최고 레벨을 클리어하면 다음 레벨이 열린다
	public void IncreaseClearLevel(int level)
	{
		// With maxClearLevel 3, clearing level 3 gives 4, while clearing level 2 changes nothing.
		if (level >= maxClearLevel)
			maxClearLevel = level + 1;
	}
}
