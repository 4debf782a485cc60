using UnityEngine;
using Sysanex;

/// <summary>
/// World map HUD. It switches between the map view and full-screen menus and runs the top-level map
/// buttons.
/// </summary>
public class WorldMapUI : MonoBehaviour, iMenu, iMessageBox
{
	public GameObject menuContainer;
	public GameObject content;
	public GameObject worldMapUnit;
	public GameObject[] worldMapMenu;
	public GameObject shadowObject;
	public UIButton getGoldFrame;

	public void Hide()
	{
		SingletonMono_Destroyable<WorldMap>.Instance.SetShow(false);
	}

	void Update()
	{
		if (!GameManager.inited)
			return;

		if (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
			return;

		// The gold button is refreshed every 60 frames and not while paused.
		if (Time.frameCount % 60 != 0)
			return;

		UpdateGetGoldButton();
	}

	private void UpdateGetGoldButton()
	{
		if (SingletonMono_Destroyable<WorldMap>.Instance.GetAllGoldAmount() > 0)
		{
			getGoldFrame.isEnabled = true;
		}
		else
		{
			getGoldFrame.isEnabled = false;
		}
	}

	public void Show(bool reload = false)
	{
		SingletonMono_Destroyable<WorldMap>.Instance.SetShow(true);

		// Asset effects left from the previous screen are cleared, and the asset bar is set to
		// tickets and honor points before the map view returns.
		SingletonMono_Destroyable<AssetUpdateEffectManager>.Instance.Clear();
		SingletonMono_Destroyable<AssetUI>.Instance.ClearAddedAsset();
		SingletonMono_Destroyable<AssetUI>.Instance.AddAsset(eAssetType.DungeonTicket, eAssetType.ResetTicket, eAssetType.HonorPoint);

		ReturnWorldMap();
		UpdateGetGoldButton();
	}

	public void OnClick_OpenStorage()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		SoundManager.PlayButtonClick();
		ShowWorldMapMenu(eWorldMapMenu.Storage);
	}

	public void OnClick_OpenAlchemistShop()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.AlchemistCamp);
	}

	public void OnClick_OpenSpecialMarket()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SpecialMarket);
	}

	public void OnClick_ChangeStageOtherUser()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		SoundManager.PlayButtonClick();
		// Costs 200 jewels. The user list changes only in OnResult, on Confirm.
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NeedAssetQuestion, eAssetType.Jewel, 200L, Locale.Text("월드맵 유저 리스트 변경"), Locale.Text("현재 월드맵의 유저 리스트를 변경할까요?"), Locale.Text("취소"), Locale.Text("변경"));
	}

	public void OnClick_Forge()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.Smithy);
	}

	public void OnClick_MyArmy()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<WorldMap>.Instance.MoveToMyArmy();
	}

	public void OnClick_Exit()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		SoundManager.PlayButtonClick();
		ReturnWorldMap();
	}

	public void OnClick_GainAllGold()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<WorldMap>.Instance.GetAllGold();
		// Disabled at once so a second tap cannot happen during the up to 60 frames before the
		// next refresh.
		getGoldFrame.isEnabled = false;
	}

	public void OnClick_GuildList()
	{
		SoundManager.PlayButtonClick();

		if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
		{
			SingletonMono_Destroyable<WorldMap>.Instance.EnterGuild(0);
		}
		else
		{
			// Without a guild, joining or founding one needs stage 100 cleared.
			if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 100)
			{
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, string.Format(Locale.Text("{0} 스테이지를 클리어해야\r\n길드 가입 및 개설이 가능합니다."), 100));
			}
			else
			{
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildList);
			}
		}
	}

	/// <summary>
	/// Hides the map view and every menu, then shows only the requested one. worldMapMenu must be
	/// ordered like eWorldMapMenu.
	/// </summary>
	public void ShowWorldMapMenu(eWorldMapMenu menu)
	{
		menuContainer.SetActive(false);
		content.SetActive(true);
		worldMapUnit.SetActive(false);
		shadowObject.SetActive(false);
		HideAllWorldMapMenu();
		worldMapMenu[(int)menu].SetActive(true);
		SingletonMono_Destroyable<StorageUI>.Instance.Show(false);
	}

	public bool IsShow(eWorldMapMenu menu)
	{
		return worldMapMenu[(int)menu].gameObject.activeSelf;
	}

	public void Hide(eWorldMapMenu menu)
	{
		// Only Storage needs extra teardown. Any menu returns to the map view.
		if (menu == eWorldMapMenu.Storage)
		{
			worldMapMenu[(int)menu].SetActive(false);
			SingletonMono_Destroyable<StorageUI>.Instance.Hide();
		}

		ReturnWorldMap();
	}

	private void ReturnWorldMap()
	{
		menuContainer.SetActive(true);
		content.SetActive(false);
		worldMapUnit.SetActive(true);
		shadowObject.SetActive(true);
		HideAllWorldMapMenu();
	}

	private void HideAllWorldMapMenu()
	{
		for (int i = 0; i < worldMapMenu.Length; i++)
		{
			worldMapMenu[i].SetActive(false);
		}
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.NeedAssetQuestion)
		{
			if (result == eMessageBoxResult.Confirm)
			{
				SingletonMono_Destroyable<WorldMap>.Instance.ChangeOtherUserList();
			}
		}
		else
		if (messageBoxType == eMessageBoxType.GuildList)
		{
			if (result == eMessageBoxResult.Confirm)
			{
				// Membership is checked again because joining may have happened inside the guild
				// list.
				if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
				{
					SingletonMono_Destroyable<WorldMap>.Instance.EnterGuild(0);
				}
			}
		}
	}
}
