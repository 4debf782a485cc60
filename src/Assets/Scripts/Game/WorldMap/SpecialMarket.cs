/*
 * Runs the special market for items on sale today. UpdateInfo lets the market data reset, reads
 * the current list, fills one slot per item and shows an all-bought note when the list is empty.
 * Choosing a slot stores the item and opens a purchase confirm box. On Confirm the reward is
 * mailed, the item is marked purchased and the data is saved. Every result clears the pending item
 * and rebuilds the slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

// 월드맵 상인의 특별 상점: 오늘 파는 상품
public class SpecialMarket : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public UILabel info;
	public GameObject[] slot;
	public UISprite[] icon;
	public UILabel[] itemTitle;
	public UISprite[] needIcon;
	public UILabel[] price;
	public UIButton[] button;

	private List<SpecialMarketInfo> itemList = new List<SpecialMarketInfo>();
	private SpecialMarketInfo purchaseItem;

	public void Show()
	{
		Util.SetTitleFont(title);
		title.text = Locale.Text("특별 상점");

		UpdateInfo();
	}

	private void UpdateInfo()
	{
		SpecialMarketData marketData = Singleton<DataManager>.Instance.userData.specialMarketData;
		// Any reset is applied before the list is read.
		marketData.CheckReset();
		itemList = marketData.GetMarketItemList();

		info.gameObject.SetActive(itemList.Count == 0);
		info.text = Locale.Text("오늘 판매하는 상품을 모두 구입했습니다.");

		for (int i = 0; i < slot.Length; i++)
		{
			if (i >= itemList.Count)
			{
				slot[i].SetActive(false);
				itemTitle[i].text = string.Empty;
				price[i].text = string.Empty;
				continue;
			}

			SpecialMarketInfo item = itemList[i];

			slot[i].SetActive(true);
			icon[i].atlas = item.GetAtlasForReturn();
			icon[i].spriteName = item.GetSpriteForReturn();
			itemTitle[i].text = item.GetItemTitle();
			needIcon[i].atlas = item.GetAtlasForNeed();
			needIcon[i].spriteName = item.GetSpriteForNeed();
			// Cash items show their price string. Other currencies show the amount rounded and
			// grouped, so 1500 shows "1,500".
			price[i].text = item.GetNeedAsset() == eAssetType.Cash ? item.GetPrice() : item.GetNeedAmount().ToInt().ToNumberFormat();
			button[i].isEnabled = true;
		}
	}

	// slot: the slot of the button (its event's int argument)
	public void OnClick_Purchase(int slot)
	{
		SoundManager.PlayButtonClick();

		// A slot past the current list is ignored, for example after purchases have shortened it.
		if (slot >= itemList.Count)
			return;

		purchaseItem = itemList[slot];
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.PurchaseConfirm, purchaseItem);
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.PurchaseConfirm && result == eMessageBoxResult.Confirm)
		{
			// 구입한 상품은 우편으로 보내고 오늘의 판매 목록에서 뺀다.
			MailInfo mail = new MailInfo();
			mail.title = purchaseItem.GetItemTitle();
			mail.assetList = new List<AssetInfoClass>();
			mail.assetList.Add(purchaseItem.GetReturnAssetInfo());
			// The mail carries the single reward asset; 7 is passed to AddMail with it.
			Singleton<DataManager>.Instance.userData.AddMail(mail, 7);

			purchaseItem.DoPurchased();
			// Saving right after marking the purchase keeps the mail and the purchased mark stored
			// together.
			Singleton<DataManager>.Instance.ForceSaveData();

			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, Locale.Text("구입한 상품을 우편으로 보냈습니다."));
		}

		purchaseItem = null;
		UpdateInfo();
	}
}
