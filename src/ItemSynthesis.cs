/*
 * Raises an item's quality by using up other inventory items as materials plus gold. Show empties
 * the material slots and activates only as many as the item needs. OnClick_SelectMaterial opens
 * SynthesisItemSelect, and OnResult places the chosen item in the first active empty slot.
 * GetMaterialList gathers the filled slots, and SynthesisItemSelect also reads it to hide items
 * already chosen. OnClick_Synthesis pays the gold, removes the materials from inventory, upgrades
 * the item and closes with Confirm.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

// 아이템 합성: 같은 품질, 같은 강화 레벨의 아이템을 재료로 아이템 품질을 올린다.
public class ItemSynthesis : SingletonMono_Destroyable<ItemSynthesis>, iMessageBox
{
	public UILabel title;
	public Item itemSlot;
	public Item resultItemSlot;
	public Item[] materialSlot;
	public UILabel materialTitle;
	public UILabel priceAmount;
	public UILabel buttonLabel;

	ItemInfo item;

	public void Show(ItemInfo item)
	{
		this.item = item;

		Util.SetTitleFont(title);
		title.text = Locale.Text("합성");
		materialTitle.text = string.Format("{0}:", Locale.Text("재료"));
		buttonLabel.text = Locale.Text("합성");

		for (int i = 0; i < materialSlot.Length; i++)
		{
			materialSlot[i].SetEmpty();
			// With four slots and a need of 2, only slots 0 and 1 are active.
			materialSlot[i].gameObject.SetActive(i < item.GetNeedMaterialCountForSynthesis());
		}

		UpdateInfo();
	}

	void UpdateInfo()
	{
		itemSlot.SetItem(item);

		ItemInfo result = item.ShallowCopy();
		result.IncreaseQuality();
		result.SetData();
		resultItemSlot.SetItem(result);

		priceAmount.text = item.GetPriceForSynthesis().ToNumberFormat();
	}

	public List<ItemInfo> GetMaterialList()
	{
		List<ItemInfo> list = new List<ItemInfo>();
		for (int i = 0; i < materialSlot.Length; i++)
		{
			if (materialSlot[i].IsEmpty())
				continue;

			list.Add(materialSlot[i].GetItem());
		}
		return list;
	}

	public void OnClick_SelectMaterial()
	{
		SoundManager.PlayButtonClick();

		// Once the active slots are all filled, the click does nothing.
		if (GetMaterialList().Count >= item.GetNeedMaterialCountForSynthesis())
			return;

		MessageBoxManager.Instance.Show(this, eMessageBoxType.SynthesisItemSelect, item);
	}

	public void OnClick_Synthesis()
	{
		SoundManager.PlayButtonClick();

		List<ItemInfo> materialList = GetMaterialList();
		if (materialList.Count < item.GetNeedMaterialCountForSynthesis())
		{
			Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.NotEnoughMaterial);
			return;
		}

		if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.Gold, item.GetPriceForSynthesis()) == false)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Gold, item.GetPriceForSynthesis());
			return;
		}

		// The gold is taken before the materials are removed, and both happen only after the count
		// and funds checks.
		Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Gold, -item.GetPriceForSynthesis());
		for (int i = 0; i < materialList.Count; i++)
		{
			InventoryManager.Instance.RemoveItem(materialList[i]);
		}

		item.IncreaseQuality();
		item.SetData();

		if (item.itemSlot != null)
			item.itemSlot.UpdateInfo();
		InventoryUI.Instance.UpdateItemInfo();

		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);

		Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("아이템 합성이 성공했습니다."), 0, 2.3f);
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.SynthesisItemSelect && result == eMessageBoxResult.Confirm)
		{
			ItemInfo material = SynthesisItemSelect.Instance.GetSelectedItem();
			for (int i = 0; i < materialSlot.Length; i++)
			{
				// Inactive and filled slots are skipped; if none is free, the selected item is not
				// placed anywhere.
				if (materialSlot[i].gameObject.activeSelf == false || materialSlot[i].IsEmpty() == false)
					continue;

				// 재료 칸을 누르면 재료에서 뺀다.
				materialSlot[i].SetItem(material, false, false, true, true);
				break;
			}
		}
	}
}
