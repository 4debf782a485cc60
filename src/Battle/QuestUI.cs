/*
 * Owns the quest list panel. On the first Init it clears the grid, and 0.1 s later it builds one
 * QuestItem per stored QuestInfo and picks the quest that an auto-quest purchase will apply to.
 * That item, nextAutoQuestItem, drives the header icon, title, jewel and silver prices, and the
 * two purchase buttons. After each purchase, the first non-auto quest in list order replaces it.
 * Rows call back through the singleton instance to refresh every row and to hide each other's
 * extra buttons, and tutorial missions are checked to show or hide the SelectArrow and complete
 * the mission.
 */
using UnityEngine;
using System.Collections.Generic;
using Sysanex;

public class QuestUI : SingletonMono_Destroyable<QuestUI>, iMenu, iMessageBox
{
	public GameObject main;
	public UIPanel panel;
	public UIGrid grid;
	public UISprite questIcon;
	public UILabel questInfo;
	public UILabel questTitle;
	public UILabel[] assetAmount;
	public UILabel[] assetLabel;
	public UIButton[] assetButton;
	public UIButton[] button;
	public UISprite activeFrame;

	private SpringPanel springPanel;

	List<QuestItem> questItemList = new List<QuestItem>();

	/// <summary>
	/// Makes the grid build happen once. Later Init calls only refresh texts and buttons.
	/// </summary>
	bool inited = false;

	QuestItem nextAutoQuestItem;

	public void Init()
	{
		questInfo.text = Locale.Text("퀘스트 자동 실행");
		assetLabel[0].text = Locale.Text("자동 퀘스트");
		assetLabel[1].text = Locale.Text("자동 퀘스트");
		questTitle.text = Locale.Text("열쇠 만들기");

		if (!inited)
		{
			inited = true;
			Util.DestroyChild(grid.gameObject, true);
			
			// The build is deferred, so questItemList stays empty for the first 0.1 s and loops
			// over it do nothing until then.
			Invoke("AddQuest", 0.1f);
		}

		UpdateButton();
	}

	public void BattleUpdate()
	{
		// Runs only on every 60th frame, about once a second at 60 fps.
		if (Time.frameCount % 60 != 0)
			return;

		UpdateButton();
	}

	void UpdateButton()
	{
		// With no auto-quest target, both purchase buttons stay disabled.
		if (nextAutoQuestItem == null)
		{
			assetButton[0].isEnabled = false;
			assetButton[1].isEnabled = false;
			return;
		}

		assetButton[0].isEnabled = DataManager.Instance.IsEnoughAsset(eAssetType.Jewel, nextAutoQuestItem.GetQuestInfo().GetAutoQuestJewelAmount());
		assetButton[1].isEnabled = DataManager.Instance.IsEnoughAsset(eAssetType.Silver, nextAutoQuestItem.GetQuestInfo().GetAutoQuestSilverAmount());

		// Marks each item that directly follows an open item. Example: open, open, closed, closed
		// gives true to items 1 and 2 only. This loop never sets false.
		bool next = false;
		for (int i = 0; i < questItemList.Count; i++)
		{
			QuestItem item = questItemList[i];
			if( next)
			{
				item.SetIsNextQuest(true);
				next = false;
			}

			if (item.GetQuestInfo().isOpen)
				next = true;
			else
				next = false;
		}	
	}

	

	public void Show(bool reload = false)
	{
		main.SetActive(true);

		SingletonMono_Destroyable<AssetUI>.Instance.ClearAddedAsset();
		SingletonMono_Destroyable<AssetUI>.Instance.AddAsset(eAssetType.Silver);
		// Passing null excludes no row, so every row's extra buttons are hidden.
		HideOtherButton(null);

		ShowQuestArrow();


		UpdateButton();

		for (int i = 0; i < questItemList.Count; i++)
		{
			QuestItem item = questItemList[i];

			item.UpdateInfo();
		}
	}

	public void ShowQuestArrow()
	{
		if (!main.activeSelf)
			return;

		// During either auto-quest tutorial mission, the arrow points at the header frame.
		if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.SetQuestAuto || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.ReSetQuestAuto)// 자동 퀘스트 
		{
			SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(activeFrame.gameObject, 300);
		}


		if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.QuestOpen || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.ReQuestOpen)// 퀘스트 오픈
		{
			// During a quest-open mission, the arrow points at the first unopened quest in list
			// order.
			for (int i = 0; i < questItemList.Count; i++)
			{
				QuestItem item = questItemList[i];
				if (!item.GetQuestInfo().isOpen)
				{
					SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(item.activeFrame.gameObject, 300);
					item.SetActiveFrame(true);
					break;
				}
			}
		}
		else
		{
			SetDeactiveFrame();
		}
	}

	public void SetDeactiveFrame()
	{
	}

	public void Hide()
	{
		main.SetActive(false);
	}

	void AddQuest()
	{
		List<QuestInfo> questList = DataManager.Instance.userData.questData.questList;

		for (int i = 0; i < questList.Count; i++)
		{
			QuestInfo quest = questList[i];
			GameObject questObj = Util.CreateGameObject(eGamePrefabType.UI, "QuestItem");
			questObj.transform.SetParent(grid.transform);
			questObj.transform.localScale = new Vector3(1, 1, 1);
			questObj.transform.localPosition = Vector3.zero;

			QuestItem questItem = questObj.GetComponent<QuestItem>();
			questItem.Init(quest);

			questItemList.Add(questItem);
		}

		//다음 자동 퀘스트
		for (int i = 0; i < questItemList.Count; i++)
		{
			QuestItem item = questItemList[i];
			// Prefers the first open quest that is not yet on auto.
			if (nextAutoQuestItem == null && item.GetQuestInfo().isOpen && !item.GetQuestInfo().isAuto)
			{
				nextAutoQuestItem = item;
				break;
			}
		}

		//열린 퀘스트 중 후보가 없으면 아직 열리지 않은 첫 퀘스트로
		if( nextAutoQuestItem == null)
		{
			for (int i = 0; i < questItemList.Count; i++)
			{
				QuestItem item = questItemList[i];

				if (nextAutoQuestItem == null && item.GetQuestInfo().isOpen == false)
				{
					nextAutoQuestItem = item;
					break;
				}
			}
		}

		if (nextAutoQuestItem != null)
		{
			UpdateAutoQuestInfo(nextAutoQuestItem);
		}
		// Resets scrolling once all rows exist, so the grid can lay them out.
		ResetView();
	}

	void ResetView()
	{
		// Grid and panel are put back at the top of the list.
		grid.Reposition();
		panel.transform.localPosition = new Vector3(0f, 0f, 0f);
		panel.clipOffset = new Vector2(0f, -255.18f);
		Util.SetPanelSize(panel);

		if (springPanel == null)
		{
			springPanel = this.panel.transform.GetComponent<SpringPanel>();
		}

		if (springPanel != null)
		{
			// Stops the spring animation and targets the current position, so it cannot pull the
			// panel back to an older scroll spot.
			springPanel.StopAllCoroutines();
			springPanel.target = this.panel.transform.localPosition;
		}
	}

	public void UpdateAutoQuestInfo(QuestItem autoQuestItem)
	{
		nextAutoQuestItem = autoQuestItem;

		// A row without quest data leaves the header title as a dash.
		if (nextAutoQuestItem.GetQuestInfo() == null)
		{
			questTitle.text = "-";
			return;
		}
		
		// Only the chosen item gets isNextQuest true, and every other row is set false.
		for (int i = 0; i < questItemList.Count; i++)
		{
			QuestItem item = questItemList[i];
			if (item == autoQuestItem)
				item.SetIsNextQuest(true);
			else
				item.SetIsNextQuest(false);
		}

		QuestInfo quest = autoQuestItem.GetQuestInfo();
		questIcon.spriteName = quest.icon;
		questTitle.text = quest.title;
		assetAmount[0].text = quest.GetAutoQuestJewelAmount().ToAbbFormat();
		assetAmount[1].text = quest.GetAutoQuestSilverAmount().ToAbbFormat();

		UpdateButton();
	}

	public void OnClick_AutoQuestJewel()
    {
		SoundManager.PlayButtonClick();

		if (nextAutoQuestItem.GetQuestInfo() == null)
			return;

		DoSetAutoQuest(eAssetType.Jewel, nextAutoQuestItem.GetQuestInfo().GetAutoQuestJewelAmount());
	}

	public void OnClick_AutoQuestGold()
	{
		SoundManager.PlayButtonClick();

		if (nextAutoQuestItem == null)
		{
			//자동 퀘스트를 무료로 설정 했을 경우 처리
			if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.SetQuestAuto || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.ReSetQuestAuto)
			{
				SingletonMono_Destroyable<MissionManager>.Instance.SetCompleteCurrentMission(true);
				SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
			}
			return;
		}

		DoSetAutoQuest(eAssetType.Silver, nextAutoQuestItem.GetQuestInfo().GetAutoQuestSilverAmount());
	}

	void DoSetAutoQuest(eAssetType asset, long amount)
	{
		HideAllButton();

		// Auto mode can be bought only for an opened quest. Otherwise a toast asks the player to
		// open it first.
		if( nextAutoQuestItem.GetQuestInfo().isOpen)
		{
			if (DataManager.Instance.IsEnoughAsset(asset, amount))
			{
				DataManager.Instance.UpdateAsset(asset, -amount);

				nextAutoQuestItem.SetAuto();
				// The next target is the first row in list order not on auto, whether or not it is
				// open.
				nextAutoQuestItem = GetNextAutoQuest();

				if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.SetQuestAuto || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.ReSetQuestAuto)
				{
					SingletonMono_Destroyable<MissionManager>.Instance.SetCompleteCurrentMission(true);
					SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
				}

				// When every quest is on auto, both purchase buttons are disabled.
				if (nextAutoQuestItem == null)
				{
					button[0].isEnabled = false;
					button[1].isEnabled = false;
				}
				else
				{
					UpdateAutoQuestInfo(nextAutoQuestItem);
				}
			}
			else
			{
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Silver, nextAutoQuestItem.GetQuestInfo().GetAutoQuestSilverAmount(), true);
			}
		}
		else
		{
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("퀘스트를 먼저 오픈해주세요."), 0, 2.3f);
		}
	}

	QuestItem GetNextAutoQuest()
	{
		for (int i = 0; i < questItemList.Count; i++)
		{
			QuestItem item = questItemList[i];

			// Skips rows already on auto and returns the first one left, or null.
			if (item.GetQuestInfo().isAuto)
				continue;

			return item;
		}

		return null;
	}

	public void HideOtherButton(QuestItem excludeItem)
	{
		for (int i = 0; i < questItemList.Count; i++)
		{
			QuestItem item = questItemList[i];
			// The excluded row, usually the one just tapped, keeps its extra buttons.
			if (item == excludeItem)
				continue;

			item.HideOtherButton();
		}
	}

	public void HideAllButton()
	{
		for (int i = 0; i < questItemList.Count; i++)
		{
			QuestItem item = questItemList[i];
			item.HideOtherButton();
		}
	}

	public void ResetQuest()
	{
		UpdateAll();

		// The ability value is turned into a whole percent. Example: 0.25 gives 25, which selects
		// questItemList[1]. Any value below 0.01 gives 0 and selects the first row.
		int percent = Mathf.FloorToInt( DataManager.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.GoldenFishingNeedle) * 100);

		if( percent == 0)
			UpdateAutoQuestInfo(questItemList[0]);
		else
		{
			UpdateAutoQuestInfo(questItemList[1]);
		}

	}

	public void UpdateAll()
	{
		for (int i = 0; i < questItemList.Count; i++)
		{
			QuestItem item = questItemList[i];

			item.UpdateInfo();
		}
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		
	}
}
