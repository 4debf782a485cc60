/*
 * Runs a promotion behind a one-second progress bar, then spends the stones and gold, raises the
 * item's quality, refreshes the open inventory views and shows the result. Show pauses the game,
 * resets the widgets and starts coUpdateProgress. Cancel stops the coroutine and closes with
 * Cancel, and it can be pressed only until the bar is half full. Confirm closes with Confirm,
 * which ItemPromotion records as a completed promotion.
 */
using System.Collections;
using UnityEngine;
using Sysanex;

// 아이템 승급 진행: 재료를 소모하고 아이템 품질을 올린다.
public class ItemPromotionProgress : MonoBehaviour
{
	public UIProgressBar progress;
	public Item itemSlot;
	public UILabel result;
	public GameObject button;
	public UILabel buttonLabel;
	public GameObject buttonCancel;
	public UILabel buttonCancelLabel;
	public UIButton buttonCancelFrame;

	ItemInfo item;

	public void Show(ItemInfo item)
	{
		this.item = item;

		GameManager.Instance.SetPause(true);

		buttonCancelFrame.isEnabled = true;
		buttonLabel.text = Locale.Text("확인");
		buttonCancelLabel.text = Locale.Text("취소");

		progress.value = 0f;
		progress.gameObject.SetActive(true);
		itemSlot.gameObject.SetActive(false);
		result.gameObject.SetActive(false);
		button.SetActive(false);
		buttonCancel.SetActive(true);

		StartCoroutine(coUpdateProgress());
	}

	IEnumerator coUpdateProgress()
	{
		float aniTime = 1f;
		float sumTime = 0f;

		while (true)
		{
			// The clamp lets sumTime land exactly on aniTime so the equality test below ends the
			// loop; with sumTime 0.9 and a frame of 0.3 it becomes 1.0, not 1.2.
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, aniTime);
			progress.value = sumTime / aniTime;

			// From half the bar onward the cancel button is disabled, so nothing can stop the
			// costs from being taken.
			if (progress.value >= 0.5f)
				buttonCancelFrame.isEnabled = false;

			// Yielding before the exit test lets the full bar be drawn for one frame before the
			// result replaces it.
			yield return null;

			if (sumTime == aniTime)
				break;
		}

		// The stone is fetched at the quality before IncreaseQuality, so it matches the material
		// that ItemPromotion checked.
		InventoryManager.Instance.ConsumeItem(Singleton<ItemData>.Instance.GetItem(eItemID.PromotionStone, item.itemQuality), item.GetNeedMaterialCountForPromotion());
		Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Gold, -item.GetPriceForPromotion());

		item.IncreaseQuality();
		item.SetData();

		if (item.itemSlot != null)
			item.itemSlot.UpdateInfo();
		InventoryUI.Instance.UpdateItemInfo();

		if (CharacterInventoryUI.Instance.IsShow())
			CharacterInventoryUI.Instance.characterInfoItem.UpdateInfo();

		progress.gameObject.SetActive(false);
		buttonCancel.SetActive(false);
		itemSlot.gameObject.SetActive(true);
		itemSlot.SetItem(item);
		result.gameObject.SetActive(true);
		result.text = Locale.Text("아이템 승급이 성공했습니다.");
		button.SetActive(true);

		DataManager.Instance.ForceSaveData(true, false, false);
	}

	public void OnClick_Confirm()
	{
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}

	public void OnClick_Cancel()
	{
		SoundManager.PlayButtonClick();

		StopAllCoroutines();
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Cancel);
	}
}
