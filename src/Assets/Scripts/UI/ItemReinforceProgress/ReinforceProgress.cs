/*
 * Runs a timed reinforcement progress bar inside a message box, then rolls the outcome and updates
 * the item. Show pauses the game and resets the widgets. For S-quality items above reinforce level
 * 3, Show also sends a connection check whose OnResult sets checkedConnection. coUpdateProgress
 * waits for both the bar and that flag before it rolls. For those checked items the materials are
 * consumed and data saved at 70% of the bar, before the roll; for all other items materials are
 * consumed after the bar. Failures are counted in PlayerPrefs and raise later chances, and each
 * outcome is reported to the server.
 */
using UnityEngine;
using System.Collections;
using Sysanex;
using CodeStage.AntiCheat.ObscuredTypes;

public class ReinforceProgress : MonoBehaviour, iWWWResult
{
	public UILabel		title;
	public UIProgressBar progress;
	public UILabel result;
	public GameObject button;
	public UILabel buttonLabel;
	public UILabel info;
	public GameObject buttonCancel;
	public UILabel buttonCancelLabel;
	public UIButton buttonCancelFrame;

	private ItemReinforce	itemReinforce;
	private ItemInfo item;
	/// <summary>
	/// Gate read by coUpdateProgress; it becomes true only on a successful CheckConnect result, or
	/// at once for items that need no check.
	/// </summary>
	private bool checkedConnection = false;
	/// <summary>
	/// When true the roll and level change apply to the item's socket item instead of the item
	/// itself, through GetReinforceItem.
	/// </summary>
	private bool reinforceSocket = false;

	//-----

	public void Show(ItemInfo item, float successRate, ItemReinforce itemReinforce, bool reinforceSocket = false)
	{
		this.reinforceSocket = reinforceSocket;
		this.itemReinforce = itemReinforce;
		this.item = item;
		GameManager.Instance.SetPause(true);

		buttonCancelFrame.isEnabled = true;
		info.gameObject.SetActive(true);
		info.text = string.Format("{0}: {1}%", Locale.Text("강화 성공 확률"), successRate);

		buttonLabel.text = Locale.Text("확인");
		buttonCancelLabel.text = Locale.Text("취소");

		progress.value = 0;
		progress.gameObject.SetActive(true);
		result.gameObject.SetActive(false);
		button.SetActive(false);

		buttonCancel.SetActive(true);

		// Only items passing NeedToCheckItem wait on the server; the others mark the connection as
		// checked right away.
		if( true == this.NeedToCheckItem() )
		{
			checkedConnection = false;

			RequestCheckConnectClass request = new RequestCheckConnectClass();
			request.package = Global.PACKAGE;
			request.userID = DataManager.Instance.GetUserID();
			request.clientOS = Util.GetOS();
			request.requestMailList = false;

			WWWManager.Instance.CallServerAPI(this, eServerAPIType.CheckConnect, request.ToJson());
		}
		else
		{
			checkedConnection = true;
		}

		StartCoroutine(this.coUpdateProgress(item, successRate));
	}

	private ItemInfo GetReinforceItem()
	{
		if( true == reinforceSocket )
		{
			return item.GetSocketItem();
		}

		return item;
	}

	private bool NeedToCheckItem()
	{
		// Reads the outer item even when reinforceSocket is set: S quality at level 4 qualifies,
		// level 3 does not.
		return eItemQuality.S == item.itemQuality && item.reinforceLevel > 3;
	}

	private IEnumerator coUpdateProgress(ItemInfo item, float successPercentage)
	{
		float aniTime = 3f;
		float sumTime = 0;
		bool saved = false;

		// S-quality items animate over 3 seconds, all others over 1 second.
		if( eItemQuality.S != item.itemQuality )
		{
			aniTime = 1f;
		}

		while( true )
		{
			// Clamping lets sumTime land exactly on aniTime, so the equality check below can end
			// the loop.
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, aniTime);
			progress.value = sumTime/aniTime;

			// Past the halfway mark cancel is disabled, so the attempt can no longer be backed
			// out.
			if( 0.5f <= progress.value )
			{
				buttonCancelFrame.isEnabled = false;
			}

			if( 0.7f <= progress.value )
			{
				// saved makes the consume-and-save step run once, although the bar stays at or
				// above 0.7 for many frames.
				if( false == saved && true == NeedToCheckItem() )
				{
					saved = true;

					itemReinforce.ConsumeMaterial();

					DataManager.Instance.ForceSaveData(true, false, false);
				}
			}

			yield return null;

			// Checked after the yield, so the full bar is drawn for one frame before the loop
			// ends.
			if( aniTime == sumTime )
			{
				break;
			}
		}

		// Holds the result until the CheckConnect reply; while no successful reply arrives this
		// loop keeps waiting.
		while( false == checkedConnection )
		{
			yield return null;
		}
		
		progress.gameObject.SetActive(false);
		result.gameObject.SetActive(true);
		button.SetActive(true);
		info.gameObject.SetActive(false);
		buttonCancel.SetActive(false);

		if( false == this.NeedToCheckItem() )
		{
			itemReinforce.ConsumeMaterial();
		}

		eEventResult reinforceResult = eEventResult.None;

		// Level before the roll, sent later as the event value.
		int reinforceLevel = GetReinforceItem().reinforceLevel;
		// The failure counter key is built from the outer item's id, quality and level, so each
		// level of each item keeps its own count.
		string key = string.Format("RewardFail{0}{1}{2}",item.itemID,item.itemQuality, item.reinforceLevel);

		// Each recorded failure adds 2 points: a 30% rate with 3 past failures becomes 36,
		// compared with Random.Range(0,100), which yields 0 to 99, so any roll up to 36 succeeds.
		float successRate = successPercentage + (PlayerPrefs.GetInt(key, 0) * 2);

		int rndSuccessRate = Random.Range(0, 100);

		if (successRate >= rndSuccessRate)
		{
			PlayerPrefs.SetInt(key, 0);
			// The new level is clamped to the quality's maximum, so a success at max level leaves
			// the level unchanged.
			GetReinforceItem().reinforceLevel = Mathf.Clamp(GetReinforceItem().reinforceLevel + 1, 0, ItemInfo.GetMaxReinforceLevel(GetReinforceItem().itemQuality));
			GetReinforceItem().SetData();

			item.itemSlot.UpdateInfo();
			InventoryUI.Instance.UpdateItemInfo();

			result.text = Locale.Text("아이템 강화가 성공했습니다.");
			reinforceResult = eEventResult.ReinforceSuccess;
		}
		else
		{
			// A failure raises the counter for this key, and a success resets it to 0.
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0)+1);
			result.text = Locale.Text("아이템 강화가 실패했습니다.");
			reinforceResult = eEventResult.ReinforceFail;
		}
		RequestSendEventInfo eventInfo = new RequestSendEventInfo();
		eventInfo.userID = DataManager.Instance.GetUserID();
		eventInfo.eventType = eEventType.Reinforce;
		eventInfo.eventValue = reinforceLevel;
		eventInfo.itemID = GetReinforceItem().itemID;
		eventInfo.itemQuality = GetReinforceItem().itemQuality;
		eventInfo.eventResult = reinforceResult;

		WWWManager.Instance.CallServerAPI(this, eServerAPIType.SendEventInfo, eventInfo.ToJson());

		if( eMissionID.ItemReinforce == MissionManager.Instance.GetCurrentMissionID() )
		{
			SelectArrow.Instance.DoHide();

			MissionManager.Instance.SetCompleteCurrentMission(true);
		}

		// Checked items get an extra forced save on a 1 in 5 roll.
		if( true == this.NeedToCheckItem() )
		{
			if( 0 == UnityEngine.Random.Range(0,5) )
			{
				DataManager.Instance.ForceSaveData(true, false, true);
			}
		}

		// The hero info panel is refreshed only when a hero is set.
		if( null != InventoryUI.Instance.characterInventory.characterInfoItem.GetHero() )
		{
			InventoryUI.Instance.characterInventory.characterInfoItem.UpdateInfo();
		}
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if( apiType == eServerAPIType.CheckConnect)
		{
			if (result == eServerResult.Success)
			{
				checkedConnection = true;
			}
			else
			{
				SystemPopupManager.Instance.Show(eSystemPopupType.ErrorConnectToServer);
			}
		}
	}

	//-------------------
	// UI Event

	public void OnClick_Cancel()
	{
		SoundManager.PlayButtonClick();

		// Cancel is only enabled below 50% of the bar, so stopping the coroutine here means no
		// materials are consumed and no roll happens.
		StopAllCoroutines();

		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Cancel);
	}
}
