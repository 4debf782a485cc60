/*
 * Confirmation window for rebirth. Show fills the text, the expected rebirth points and the jewel
 * cost of doubling them, and enables both buttons only when CanRebirth allows. Either button ends
 * in DoRebirth. DoRebirth grants rebirth points and clears silver, stage progress, quests and
 * purchased heroes' levels. It then restarts the stage, reports the event, closes the box and
 * saves.
 */
using UnityEngine;
using Sysanex;

public class RebirthConfirm : MonoBehaviour, iWWWResult, iMessageBox
{
	public UILabel title;
	public UILabel content;
	public UILabel assetLabel;
	public UILabel assetAmount;
	public UILabel buttonLabel;
	public UIButton[] ok;
	public UILabel amountForDouble;
	public UILabel doubleTitle;

	public void Show()
	{
		Util.SetTitleFont(title);

		title.text = Locale.Text("환생");
		// 30 is filled into the message as the stage count; the buttons' enabled state comes from
		// CanRebirth, not from this number.
		content.text = string.Format(Locale.Text("환생은 {0} 스테이지 이상에서만 가능하며\r\n영웅들이 빠르게 성장할 수 있는 지름길입니다.\r\n\r\n환생을하면 1스테이지에서 다시 시작하고,\r\n클리어한 최대 스테이지 기준으로 환생 포인트를\r\n얻지만 실버를 통해 올린 영웅들의 레벨업 능력치와\r\n퀘스트 데이터는 초기화 됩니다.\r\n\r\n지금 환생을 할까요?"), 30 );
		assetLabel.text = Locale.Text("획득 가능한\r\n환생 포인트:");
		assetAmount.text = DataManager.Instance.userData.GetAmountRebirthPoint().ToNumberFormat();
		buttonLabel.text = Locale.Text("환생");

		doubleTitle.text = Locale.Text("2배 받기");

		amountForDouble.text = DataManager.Instance.userData.GetAmountJewelForDoubleRebirthPoint().ToString();

		ok[0].isEnabled = DataManager.Instance.userData.CanRebirth();
		ok[1].isEnabled = DataManager.Instance.userData.CanRebirth();

		// The mission arrow is shown half a second later via Invoke, and only while the rebirth
		// mission is current.
		Invoke("ShowRebirthQuestArrow", 0.5f);
	}

	private void ShowRebirthQuestArrow()
	{
		if( eMissionID.Rebirth == MissionManager.Instance.GetCurrentMissionID() )
		{
			SelectArrow.Instance.DoShow(ok[0].gameObject, 3000);
		}
	}

	//-----

	public void OnClick_DoubleRebirth()
	{
		SoundManager.PlayButtonClick();

		// Jewels are checked and deducted before DoRebirth(2); if short, a not-enough-jewel prompt
		// opens and nothing else changes.
		if( true == DataManager.Instance.IsEnoughAsset(eAssetType.Jewel, DataManager.Instance.userData.GetAmountJewelForDoubleRebirthPoint() ) )
		{
			DataManager.Instance.UpdateAsset(eAssetType.Jewel, -DataManager.Instance.userData.GetAmountJewelForDoubleRebirthPoint() );
			DoRebirth(2);
		}
		else
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Jewel, (long)DataManager.Instance.userData.GetAmountJewelForDoubleRebirthPoint(), true );
		}
	}

	public void OnClick_Rebirth()
	{
		SoundManager.PlayButtonClick();

		DoRebirth();
	}

	private void DoRebirth(int factor = 1)
	{
		// Read before ResetMaxStageLevel so the reported event carries the stage reached before
		// rebirth.
		int maxStage = DataManager.Instance.userData.GetClearedMaxStageLevel();
		// Base points are multiplied by factor, then the guild bonus is added: 100 doubled to 200,
		// with a bonus value of 0.1, becomes 220 after Util.ToLong.
		long gainAmount = DataManager.Instance.userData.GetAmountRebirthPoint() * factor;
		gainAmount = Util.ToLong(gainAmount + (gainAmount * DataManager.Instance.userData.userGuildData.guildInfo.GetRebirthPointGain()));

		// Subtracting the whole current amount brings silver to zero.
		DataManager.Instance.UpdateAsset(eAssetType.Silver, -DataManager.Instance.GetAssetAmount(eAssetType.Silver) );
		DataManager.Instance.UpdateAsset(eAssetType.RebirthPoint, gainAmount );
		DataManager.Instance.IncreaseArchivementCount(eArchivementID.RebirthPoint, gainAmount);

		DataManager.Instance.userData.ResetMaxStageLevel();
		DataManager.Instance.userData.questData.ResetQuest();

		// Every hero in this purchased list is set back to level 1.
		var purchasedCharacter = DataManager.Instance.userData.userCharacterData.GetPurchasedCharacterList(false);
		for(int a=0; a<purchasedCharacter.Count; a++)
		{
			purchasedCharacter[a].level = 1;
		}

		QuestUI.Instance.ResetQuest();

		GameManager.Instance.RestartStage();

		WorldMap.Instance.MoveToMyArmy();

		DataManager.Instance.IncreaseArchivementCount(eArchivementID.RebirthCount, 1);

		if( eMissionID.Rebirth == MissionManager.Instance.GetCurrentMissionID() )
		{
			SelectArrow.Instance.DoHide();
			HeroUI.Instance.SetSelectFirstHero();
			MissionManager.Instance.SetCompleteCurrentMission(true);
		}

		RequestSendEventInfo eventInfo = new RequestSendEventInfo();
		eventInfo.userID = DataManager.Instance.GetUserID();
		eventInfo.eventType = eEventType.Rebirth;
		eventInfo.eventValue = maxStage;

		WWWManager.Instance.CallServerAPI(this, eServerAPIType.SendEventInfo, eventInfo.ToJson());

        // The box closes with Confirm before the forced save and the toast showing gainAmount.
        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);

        HeroUI.Instance.ResetAutoLevelUp();

        DataManager.Instance.ForceSaveData();

        Toast.Instance.Show(eToastType.NormalMessage, string.Format(Locale.Text("{0} {1}{2}을 획득했습니다"), Util.GetAssetString(eAssetType.RebirthPoint), gainAmount.ToNumberFormat(), Util.GetAssetAmountString(eAssetType.HonorPoint)), 0 );
	}

	//-------------

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
