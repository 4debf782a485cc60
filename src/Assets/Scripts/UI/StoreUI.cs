/*
 * Runs the store screen. Show labels the tabs and opens the current tab, and ShowTab highlights
 * that tab, clears the grid and schedules AddItem a tenth of a second later. AddItem builds one
 * StoreItem row per item of the tab and then resets the scroll view. A row's click calls Purchase,
 * which stores the item in purchaseItem and opens a confirmation box. OnResult gives a confirmed
 * item to GiveItem and saves, and on any result it clears purchaseItem and rebuilds the tab so the
 * rows show the new state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

// 메인 메뉴의 상점 화면
public class StoreUI : SingletonMono_Destroyable<StoreUI>, iMenu, iMessageBox
{
	public GameObject main;
	public UIPanel panel;
	public UIGrid grid;
	public UILabel[] tabLabel;
	public UISprite[] tabBorder;

	/// <summary>
	/// Kept across Show calls, so reopening the store returns to the last tab viewed.
	/// </summary>
	eStoreType currentStoreType = eStoreType.FreeShop;
	StoreInfo purchaseItem;
	SpringPanel springPanel;

	public void Show(bool reload = false)
	{
		main.SetActive(true);

		SingletonMono_Destroyable<AssetUI>.Instance.ClearAddedAsset();

		// The arrays are indexed by the eStoreType value, so tabLabel and tabBorder must list the
		// tabs in eStoreType order.
		tabLabel[(int)eStoreType.FreeShop].text = Locale.Text("무료");
		tabLabel[(int)eStoreType.GoldShop].text = Util.GetAssetString(eAssetType.Silver);
		tabLabel[(int)eStoreType.HonorShop].text = Util.GetAssetString(eAssetType.HonorPoint);
		tabLabel[(int)eStoreType.JewelShop].text = Util.GetAssetString(eAssetType.Gold);
		tabLabel[(int)eStoreType.CashShop].text = Util.GetAssetString(eAssetType.Jewel);
		tabLabel[(int)eStoreType.FunctionItem].text = Locale.Text("기능");

		ShowTab(currentStoreType);
	}

	public void Hide()
	{
		main.SetActive(false);
	}

	public void ShowTab(eStoreType storeType)
	{
		currentStoreType = storeType;

		for (int i = 0; i < tabLabel.Length; i++)
		{
			if (i == (int)storeType)
			{
				// The selected tab gets the darker orange, and every other tab gets the pale
				// colour.
				tabLabel[i].color = Util.ToColor(240, 175, 60);
				tabBorder[i].color = Util.ToColor(240, 175, 60);
			}
			else
			{
				tabLabel[i].color = Util.ToColor(255, 235, 171);
				tabBorder[i].color = Util.ToColor(255, 235, 171);
			}
		}

		// CancelInvoke drops any AddItem still pending from an earlier switch, so quick tab
		// changes build only the last tab's rows. Invoke finds the method by its name string, so
		// renaming AddItem breaks this call.
		Util.DestroyChild(grid.gameObject, true);
		CancelInvoke();
		Invoke("AddItem", 0.1f);
	}

	void AddItem()
	{
		// StoreData.GetItemList names, for the other tabs, items of another store version that StoreInfo holds no data for
		// (they keep the first store type and give nothing): the tab lists the items StoreInfo sells in it.
		List<StoreInfo> itemList = Singleton<DataManager>.Instance.userData.storeData.itemList.FindAll(item => item.GetStoreType() == currentStoreType && item.GetReturnAmount() > 0);

		// Each row is parented to the grid with unit scale and zero position. ResetView's
		// Reposition then places the rows.
		for (int i = 0; i < itemList.Count; i++)
		{
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "StoreItem");
			go.transform.SetParent(grid.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = Vector3.zero;

			go.GetComponent<StoreItem>().Init(itemList[i]);
		}

		ResetView();
	}

	void ResetView()
	{
		// After laying out the rows, the panel is moved back to its origin and its clip offset is
		// zeroed, so the list starts scrolled to the top.
		grid.Reposition();

		panel.transform.localPosition = new Vector3(0f, 0f, 0f);
		panel.clipOffset = new Vector2(0f, 0f);
		Util.SetPanelSize(panel);

		// The SpringPanel lookup is cached, and it may be absent, so the code checks for null
		// before using it.
		if (springPanel == null)
			springPanel = panel.transform.GetComponent<SpringPanel>();

		if (springPanel != null)
		{
			// Stops any running spring and aims it at the reset position, so an earlier scroll
			// does not pull the panel away again.
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}
	}

	public void OnClick_Tab(GameObject tab)
	{
		SoundManager.PlayButtonClick();

		// A tab's border index is its eStoreType value. A clicked object that matches no border
		// changes nothing.
		for (int i = 0; i < tabBorder.Length; i++)
		{
			if (tabBorder[i].gameObject == tab)
			{
				ShowTab((eStoreType)i);
				break;
			}
		}
	}

	public void Purchase(StoreInfo item)
	{
		// Held until OnResult, which is the only place that uses it and clears it.
		purchaseItem = item;
		MessageBoxManager.Instance.Show(this, eMessageBoxType.PurchaseConfirm, item);
	}

	// 구입한 상품을 우편으로 보낸다.
	void GiveItem(StoreInfo item)
	{
		// DoPurchase runs for every item, before the item's kind decides how it is delivered.
		item.DoPurchase();

		// Speed items take effect at once through DoUse and are never mailed.
		if (item.GetReturnAsset() == eAssetType.Speed || item.GetReturnAsset() == eAssetType.Speed3X)
		{
			item.DoUse();
			return;
		}

		// 무료 상품은 다시 받을 수 있을 때까지 기다린다.
		if (item.IsFree())
			item.DoUse();

		// 랜덤 상자는 열어서 나온 아이템을 보여 주고, RandomBoxOpen이 그 아이템을 우편으로 보낸다.
		if (item.GetReturnAsset() == eAssetType.RandomBox)
		{
			// The box's item is chosen now. Only showing it waits for the coroutine.
			StartCoroutine(coShowRandomBox(OpenRandomBox(item.GetStoreItemID())));
			return;
		}

		// Packages get no mail and no toast here.
		if (item.GetReturnAsset() == eAssetType.Package)
			return;

		AssetInfoClass asset = item.GetReturnAssetInfo();
		if (asset == null)
		{
			// When the item carries no asset info, a plain asset is built from its return type and
			// amount.
			asset = new AssetInfoClass() { assetType = item.GetReturnAsset(), amount = item.GetReturnAmount() };
		}

		MailInfo mail = new MailInfo();
		mail.title = item.GetItemTitle();
		mail.assetList = new List<AssetInfoClass>();
		mail.assetList.Add(asset);
		Singleton<DataManager>.Instance.userData.AddMail(mail, 7);

		Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("구입한 상품을 우편으로 보냈습니다."), 0, 2.3f);
	}

	// 상품 이름의 종류와 등급에서 하나를 뽑는다 (A~S 등급 상자: A 70%, S 30%).
	ItemInfo OpenRandomBox(eStoreItemID storeItemID)
	{
		ItemData itemData = Singleton<ItemData>.Instance;
		// Random.Range with ints returns 0 to 99. The 70 values 0–69 give A and the 30 values
		// 70–99 give S, so the odds are 70% A and 30% S. Only the AS boxes and the default case
		// use this roll. RandomJewel1 is always A, and the B boxes are always B.
		eItemQuality quality = Random.Range(0, 100) < 70 ? eItemQuality.A : eItemQuality.S;

		switch (storeItemID)
		{
			case eStoreItemID.RandomJewel1: return itemData.GetRandomJewel(eItemQuality.A);
			case eStoreItemID.RandomRuneB: return itemData.GetRandomRune(eItemQuality.B);
			case eStoreItemID.RandomWeaponB: return itemData.GetRandomWeapon(eItemQuality.B);
			case eStoreItemID.RandomArmorB: return itemData.GetRandomArmor(eItemQuality.B);
			case eStoreItemID.RandomAccessoryB: return itemData.GetRandomAccessory(eItemQuality.B);
			case eStoreItemID.RandomRuneAS1:
			case eStoreItemID.RandomRuneAS2: return itemData.GetRandomRune(quality);
			case eStoreItemID.RandomWeaponAS1:
			case eStoreItemID.RandomWeaponAS2: return itemData.GetRandomWeapon(quality);
			case eStoreItemID.RandomArmorAS1:
			case eStoreItemID.RandomArmorAS2: return itemData.GetRandomArmor(quality);
			case eStoreItemID.RandomAccessoryAS1:
			case eStoreItemID.RandomAccessoryAS2: return itemData.GetRandomAccessory(quality);
			default: return itemData.GetRandomJewel(quality);
		}
	}

	// 구입 확인 창이 닫힌 뒤에 연다.
	IEnumerator coShowRandomBox(ItemInfo randomBoxItem)
	{
		// The delay is the popup animation time plus 0.1 s. With the default 0.15 s, the box opens
		// after 0.25 s.
		yield return new WaitForSeconds(UIManager.Instance.popupAnimationTime + 0.1f);
		MessageBoxManager.Instance.Show(this, eMessageBoxType.RandomBoxOpen, randomBoxItem);
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.PurchaseConfirm && result == eMessageBoxResult.Confirm)
		{
			GiveItem(purchaseItem);
			Singleton<DataManager>.Instance.ForceSaveData();
		}

		// Runs for every result, including a cancel, so a stale purchaseItem never remains and the
		// rows are rebuilt.
		purchaseItem = null;
		ShowTab(currentStoreType);
	}
}
