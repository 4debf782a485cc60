/*
 * Shows reinforcement for an item, or for the gem in its socket when reinforceSocket is set, with
 * the level change, success chance, material, essence and gold cost. GetReinforceItem picks that
 * target, and every count, price and check reads from it. The progress dialog receives the outer
 * item, the success percent, this component and the socket flag. ConsumeMaterial is public so that
 * the costs can be taken from outside. OnResult refreshes the display after any dialog returns.
 * During the reinforce mission an arrow points at reinforceFrame.
 */
using UnityEngine;
using Sysanex;

// 아이템(또는 소켓에 장착된 보석) 강화: 재료와 비용을 보여주고 강화 진행 창을 띄운다.
public class ItemReinforce : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public Item itemSlot;
	public UILabel itemName;
	public UILabel reinforceLevel;
	public UILabel successRate;
	public UISprite materialIcon;
	public UILabel materialAmount;
	public UISprite essenceIcon;
	public UILabel essenceAmount;
	public UILabel priceAmount;
	public UILabel buttonLabel;
	public GameObject reinforceFrame;

	ItemInfo item;
	bool reinforceSocket;

	public void Show(ItemInfo item, bool reinforceSocket)
	{
		this.item = item;
		this.reinforceSocket = reinforceSocket;

		Util.SetTitleFont(title);
		title.text = Locale.Text("강화");
		buttonLabel.text = Locale.Text("강화");

		UpdateInfo();

		if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.ItemReinforce)
		{
			SelectArrow.Instance.DoShow(reinforceFrame, 3000);
		}
	}

	ItemInfo GetReinforceItem()
	{
		if (reinforceSocket)
			return item.GetSocketItem();

		return item;
	}

	ItemInfo GetMaterial()
	{
		// The material comes from the target's own material id, while the essence below is keyed
		// by the target's quality.
		return Singleton<ItemData>.Instance.GetItem(GetReinforceItem().GetMaterialForReinforce());
	}

	ItemInfo GetEssence()
	{
		return Singleton<ItemData>.Instance.GetItem(eItemID.Essence, GetReinforceItem().itemQuality);
	}

	void UpdateInfo()
	{
		ItemInfo target = GetReinforceItem();

		itemSlot.SetItem(target);
		itemName.text = target.GetItemNameBBCode();

		// Below the quality's cap the label shows the next step, for example "+3 > +4"; at the cap
		// it shows only the current level, such as "+7".
		if (target.reinforceLevel < ItemInfo.GetMaxReinforceLevel(target.itemQuality))
			reinforceLevel.text = string.Format("+{0} > +{1}", target.reinforceLevel, target.reinforceLevel + 1);
		else
			reinforceLevel.text = string.Format("+{0}", target.reinforceLevel);

		successRate.text = string.Format("{0}: {1}%", Locale.Text("강화 성공 확률"), target.GetSuccessPercentForReinforce());

		ItemInfo material = GetMaterial();
		materialIcon.atlas = material.GetAtlas();
		materialIcon.spriteName = material.GetSprite();
		materialAmount.text = string.Format("{0}/{1}", InventoryManager.Instance.GetItemCount(material), target.GetNeedMaterialCountForReinforce());

		ItemInfo essence = GetEssence();
		essenceIcon.atlas = essence.GetAtlas();
		essenceIcon.spriteName = essence.GetSprite();
		essenceAmount.text = string.Format("{0}/{1}", InventoryManager.Instance.GetItemCount(essence), target.GetNeedEssenceCountForReinforce());

		priceAmount.text = target.GetPriceForReinforce().ToNumberFormat();
	}

	public void OnClick_Reinforce()
	{
		SoundManager.PlayButtonClick();

		ItemInfo target = GetReinforceItem();

		// This limit comes from GetReinforceMaxLevelForUpgrade, not from the per-quality
		// GetMaxReinforceLevel that the label uses.
		if (target.reinforceLevel >= target.GetReinforceMaxLevelForUpgrade())
		{
			Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("강화 레벨이 최대치입니다."), 0, 2.3f);
			return;
		}

		// Material, essence and gold are checked in that order, and only the first shortage gets a
		// dialog.
		if (InventoryManager.Instance.IsEnoughItem(GetMaterial(), target.GetNeedMaterialCountForReinforce()) == false)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, GetMaterial(), target.GetNeedMaterialCountForReinforce());
			return;
		}

		if (InventoryManager.Instance.IsEnoughItem(GetEssence(), target.GetNeedEssenceCountForReinforce()) == false)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, GetEssence(), target.GetNeedEssenceCountForReinforce());
			return;
		}

		if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.Gold, target.GetPriceForReinforce()) == false)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Gold, target.GetPriceForReinforce());
			return;
		}

		// The outer item is passed even for a socket reinforce, so reinforceSocket goes along to
		// say which one to change.
		MessageBoxManager.Instance.Show(this, eMessageBoxType.ReinforceProgress, item, target.GetSuccessPercentForReinforce(), this, reinforceSocket);
	}

	// 강화 진행 중에 재료와 비용을 소모한다.
	public void ConsumeMaterial()
	{
		// Counts and price come from the target as it is now, which are the same values checked in
		// OnClick_Reinforce.
		ItemInfo target = GetReinforceItem();

		InventoryManager.Instance.ConsumeItem(GetMaterial(), target.GetNeedMaterialCountForReinforce());
		InventoryManager.Instance.ConsumeItem(GetEssence(), target.GetNeedEssenceCountForReinforce());
		Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Gold, -target.GetPriceForReinforce());
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		// This also runs after the shortage dialogs, so the held counts are redrawn whenever any
		// dialog closes.
		UpdateInfo();
	}
}
