/*
 * Runs the smithy window. Show lists every item whose first smithy material is set, fills the
 * product buttons in that order and selects the first product. UpdateInfo shows the first material
 * counted from the inventory, the second counted from storage, and the jewel cost. OnClick_Make
 * checks the first material, the second material, the jewels and then free inventory space. It
 * stops at the first shortfall with a message box or toast; otherwise it consumes the costs and
 * adds one product. Any message box result refreshes the display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

// 월드맵 대장간: 재료와 광석으로 강화 재료를 만든다.
public class Smithy : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public UIButton[] productButton;
	public UISprite[] productIcon;
	public UILabel productTitle;
	public UISprite[] materialIcon;
	public UILabel[] materialAmount;
	public UILabel jewelAmount;
	public UILabel buttonLabel;

	private List<ItemInfo> productList = new List<ItemInfo>();
	private ItemInfo selectedProduct;

	public void Show()
	{
		Util.SetTitleFont(title);
		title.text = Locale.Text("대장간");
		buttonLabel.text = Locale.Text("제작");

		productList.Clear();
		// Items that have no data, or no first smithy material, are skipped.
		foreach (eItemID itemID in Enum.GetValues(typeof(eItemID)))
		{
			ItemInfo item = Singleton<ItemData>.Instance.GetItem(itemID);
			if (item == null || item.GetSmithyMaterial1() == eItemID.None)
				continue;

			productList.Add(item);
		}

		// Buttons beyond the product count are hidden. Products beyond the button count get no
		// button. Each shown button needs a matching productIcon entry.
		for (int i = 0; i < productButton.Length; i++)
		{
			productButton[i].gameObject.SetActive(i < productList.Count);
			if (i >= productList.Count)
				continue;

			productIcon[i].atlas = productList[i].GetAtlas();
			productIcon[i].spriteName = productList[i].GetSprite();
		}

		// With no products nothing is selected and UpdateInfo is not called.
		if (productList.Count > 0)
			SetSelect(productList[0]);
	}

	private void SetSelect(ItemInfo product)
	{
		selectedProduct = product;
		UpdateInfo();
	}

	private void UpdateInfo()
	{
		productTitle.text = selectedProduct.GetItemNameBBCode();

		ItemInfo material1 = Singleton<ItemData>.Instance.GetItem(selectedProduct.GetSmithyMaterial1());
		materialIcon[0].atlas = material1.GetAtlas();
		materialIcon[0].spriteName = material1.GetSprite();
		// Shows owned over needed, for example "3/5".
		materialAmount[0].text = string.Format("{0}/{1}", SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(material1), selectedProduct.GetSmithyMaterialNeedAmount1());

		ItemInfo material2 = Singleton<ItemData>.Instance.GetItem(selectedProduct.GetSmithyMaterial2());
		materialIcon[1].atlas = material2.GetAtlas();
		materialIcon[1].spriteName = material2.GetSprite();
		// The second material is counted in StorageManager, not the inventory.
		materialAmount[1].text = string.Format("{0}/{1}", SingletonMono_Destroyable<StorageManager>.Instance.GetItemCount(material2), selectedProduct.GetSmithyMaterialNeedAmount2());

		jewelAmount.text = selectedProduct.GetSmithyNeedJewelAmount().ToNumberFormat();
	}

	public void OnClick_Product(GameObject button)
	{
		SoundManager.PlayButtonClick();

		// A button's index equals its product's index, because Show filled both in the same order.
		for (int i = 0; i < productButton.Length && i < productList.Count; i++)
		{
			if (productButton[i].gameObject == button)
			{
				SetSelect(productList[i]);
				break;
			}
		}
	}

	public void OnClick_Make()
	{
		SoundManager.PlayButtonClick();

		ItemInfo material1 = Singleton<ItemData>.Instance.GetItem(selectedProduct.GetSmithyMaterial1());
		ItemInfo material2 = Singleton<ItemData>.Instance.GetItem(selectedProduct.GetSmithyMaterial2());

		if (SingletonMono_Destroyable<InventoryManager>.Instance.IsEnoughItem(material1, selectedProduct.GetSmithyMaterialNeedAmount1()) == false)
		{
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, material1, selectedProduct.GetSmithyMaterialNeedAmount1());
			return;
		}

		if (SingletonMono_Destroyable<StorageManager>.Instance.IsEnoughItem(material2, selectedProduct.GetSmithyMaterialNeedAmount2()) == false)
		{
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, material2, selectedProduct.GetSmithyMaterialNeedAmount2());
			return;
		}

		if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.Jewel, selectedProduct.GetSmithyNeedJewelAmount()) == false)
		{
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Jewel, selectedProduct.GetSmithyNeedJewelAmount());
			return;
		}

		// The full-inventory check runs after the cost checks; nothing has been spent at this
		// point.
		if (SingletonMono_Destroyable<InventoryManager>.Instance.IsFullInventory())
		{
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, eToastMessage.FullInventory);
			return;
		}

		// Costs are consumed only after all four checks pass, so a failed check leaves materials
		// and jewels untouched.
		SingletonMono_Destroyable<InventoryManager>.Instance.ConsumeItem(material1, selectedProduct.GetSmithyMaterialNeedAmount1());
		SingletonMono_Destroyable<StorageManager>.Instance.ConsumeItem(material2, selectedProduct.GetSmithyMaterialNeedAmount2());
		Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Jewel, -selectedProduct.GetSmithyNeedJewelAmount());

		// Exactly one of the selected product is added.
		SingletonMono_Destroyable<InventoryManager>.Instance.AddItem(Singleton<ItemData>.Instance.GetItem(selectedProduct.itemID), 1);

		SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, string.Format(Locale.Text("{0}을 만들었습니다."), selectedProduct.GetItemName()));

		UpdateInfo();
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		// Refreshes on any result, so counts are current after a shortfall box closes.
		UpdateInfo();
	}
}
