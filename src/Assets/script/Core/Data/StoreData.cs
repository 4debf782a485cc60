/*
 * Keeps one StoreInfo per eStoreItemID and serves the subset each shop tab shows. The constructor
 * fills itemList in enum order, so an item's index equals its ID, and both GetItemList and SetData
 * rely on that. SetData restores saved purchase fields from the JSON that ToJson writes, resets
 * event state when the month moves from one half to the other, and refreshes every item.
 * UpdateStoreData repeats only the refresh.
 */
using System.Collections.Generic;

using JsonFx.Json;

using Sysanex;


public class StoreData
{
	#region Member Variables
	/// <summary>
	/// Public and serialized whole by ToJson. Its order must match the save so that SetData copies
	/// fields back onto the right items.
	/// </summary>
	public List<StoreInfo> itemList = new List<StoreInfo>();
	#endregion

	#region Constructors
	public StoreData()
	{
		for (int i = 0; i < (int)eStoreItemID.Max; i++)
		{
			eStoreItemID storeItemID = (eStoreItemID)i;
			itemList.Add(new StoreInfo(storeItemID));
		}
	}

	#endregion
	#region Function

	/// <summary>
	/// Five shop types use a hand-written list in display order; any other type falls back to every
	/// item whose GetStoreType matches. Each call returns a new list, but the list holds the shared
	/// StoreInfo objects.
	/// </summary>
	public List<StoreInfo> GetItemList(eStoreType storeType)
	{
		List<StoreInfo> storeItemList = new List<StoreInfo>();


		if (storeType == eStoreType.FunctionItem)
		{
			storeItemList.Add(itemList[(int)eStoreItemID.Welcome]);
			// JewelPack is listed here only in the purchased build and in the jewel shop only
			// otherwise, so it appears in exactly one of the two.
			if (AppInfo.PURCHASED_VERSION == true)
			{
				storeItemList.Add(itemList[(int)eStoreItemID.JewelPack]);
			}
			
			storeItemList.Add(itemList[(int)eStoreItemID.AutoBattle6Hour]);
			storeItemList.Add(itemList[(int)eStoreItemID.StatReset]);
			storeItemList.Add(itemList[(int)eStoreItemID.EventPackage]);
			storeItemList.Add(itemList[(int)eStoreItemID.EventPackage2]);
			storeItemList.Add(itemList[(int)eStoreItemID.EventPackage3]);
			storeItemList.Add(itemList[(int)eStoreItemID.EventPackage4]);
		}
		else if (storeType == eStoreType.CashShop)
		{
			storeItemList.Add(itemList[(int)eStoreItemID.Jewel4_80]);
			storeItemList.Add(itemList[(int)eStoreItemID.Jewel4_220]);
			storeItemList.Add(itemList[(int)eStoreItemID.Jewel4_1300]);
			storeItemList.Add(itemList[(int)eStoreItemID.Jewel5]); 
			storeItemList.Add(itemList[(int)eStoreItemID.JewelBlessingJewelPack1]);  
			storeItemList.Add(itemList[(int)eStoreItemID.Jewel4_6500]);
			storeItemList.Add(itemList[(int)eStoreItemID.AutoBattleFlatrate]);
			storeItemList.Add(itemList[(int)eStoreItemID.AutoFastPitchFlatrate]);
			storeItemList.Add(itemList[(int)eStoreItemID.AntiSealFlatrate]);
			storeItemList.Add(itemList[(int)eStoreItemID.NoAdFlatrate]);
			storeItemList.Add(itemList[(int)eStoreItemID.NoAdFlatrateEvent]);
			storeItemList.Add(itemList[(int)eStoreItemID.DoubleGoldJewelFlatrate]);

		}
		else if (storeType == eStoreType.HonorShop)
		{
			storeItemList.Add(itemList[(int)eStoreItemID.Honor10]);
			storeItemList.Add(itemList[(int)eStoreItemID.Honor30]);
			storeItemList.Add(itemList[(int)eStoreItemID.Honor240]);
			storeItemList.Add(itemList[(int)eStoreItemID.Honor600]);
			storeItemList.Add(itemList[(int)eStoreItemID.Honor1000]);
			storeItemList.Add(itemList[(int)eStoreItemID.Honor2000]);
			storeItemList.Add(itemList[(int)eStoreItemID.Honor3000]);
			storeItemList.Add(itemList[(int)eStoreItemID.Honor5000]);
			storeItemList.Add(itemList[(int)eStoreItemID.Honor10000]);
		}
		else if (storeType == eStoreType.GoldShop)
		{
			storeItemList.Add(itemList[(int)eStoreItemID.GoldFlatrate]);
			storeItemList.Add(itemList[(int)eStoreItemID.GoldFlatrate30]);
			storeItemList.Add(itemList[(int)eStoreItemID.GoldFlatrate20]);
			storeItemList.Add(itemList[(int)eStoreItemID.GoldFlatrate10]);
			storeItemList.Add(itemList[(int)eStoreItemID.GoldFlatrate5]);
		}
		else if (storeType == eStoreType.JewelShop)
		{
			if (AppInfo.PURCHASED_VERSION == false)
			{
				storeItemList.Add(itemList[(int)eStoreItemID.JewelPack]);
			}
			storeItemList.Add(itemList[(int)eStoreItemID.JewelGuild]);
			storeItemList.Add(itemList[(int)eStoreItemID.JewelEpicSurpport]);
			storeItemList.Add(itemList[(int)eStoreItemID.JewelLegendSurpport]);
			storeItemList.Add(itemList[(int)eStoreItemID.JewelFlatrate]);
			storeItemList.Add(itemList[(int)eStoreItemID.JewelFlatrate30]);
			storeItemList.Add(itemList[(int)eStoreItemID.JewelFlatrate20]);
			storeItemList.Add(itemList[(int)eStoreItemID.JewelFlatrate10]);
			storeItemList.Add(itemList[(int)eStoreItemID.JewelFlatrate5]);
			storeItemList.Add(itemList[(int)eStoreItemID.JewelEvent2000]);
			storeItemList.Add(itemList[(int)eStoreItemID.DoubleJewel]);
			storeItemList.Add(itemList[(int)eStoreItemID.DoubleJewelEvent]);
		}
		else
		{
			for (int i = 0; i < itemList.Count; i++)
			{
				StoreInfo item = itemList[i];
				if (item.GetStoreType() != storeType)
					continue;

				storeItemList.Add(item);
			}
		}

		return storeItemList;
	}
	
	public string ToJson()
	{
		return JsonWriter.Serialize(itemList);
	}

	public void SetData(string data)
	{
		if (data == string.Empty)
			return;

		// Only the four fields below are taken from the save. Everything else stays as the
		// constructor built it, and items beyond the end of the saved array keep their defaults.
		StoreInfo[] savedData = JsonReader.Deserialize<StoreInfo[]>(data);
		for (int i = 0; i < savedData.Length; i++)
		{
			itemList[i].useTime = savedData[i].useTime;
			itemList[i].purchaseCount = savedData[i].purchaseCount;
			itemList[i].purchaseEventDate = savedData[i].purchaseEventDate;
			itemList[i].totalPurchaseCount = savedData[i].totalPurchaseCount;
		}

		// Splits the month at day 15. storeResetDay records which half was last seen (1 or 15),
		// and a change sets nextReset. For example, a save marked 15 that is loaded on day 3 is
		// set to 1 and its events are reset.
		bool nextReset = false;
		if (Util.GetNowDay() < 15)
		{
			if (Singleton<DataManager>.Instance.userData.userSaveData.storeResetDay !=1)
			{
				nextReset = true;
				Singleton<DataManager>.Instance.userData.userSaveData.storeResetDay = 1;
			}
		}
		else
		{
			if (Singleton<DataManager>.Instance.userData.userSaveData.storeResetDay !=15)
			{
				nextReset = true;
				Singleton<DataManager>.Instance.userData.userSaveData.storeResetDay =15;
			}
		}
		

		for (int i = 0; i < itemList.Count; i++)
		{
			if (nextReset == true)
			{
				itemList[i].ResetEvent();
			}
			itemList[i].UpdateInfo();
		}

		
	}

	/// <summary>
	/// Refreshes items without calling ResetEvent; the half-month event reset happens only in
	/// SetData.
	/// </summary>
	public void UpdateStoreData()
	{
		
		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].UpdateInfo();
		}
	}
	#endregion
}
