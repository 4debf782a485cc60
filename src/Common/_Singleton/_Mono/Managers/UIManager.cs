using System.Collections;
using UnityEngine;

public class UIManager : SingletonMono_Destroyable<UIManager>, iMessageBox
{
	public Camera mainCamera;
	public Camera uiCamera;
	public Camera uiEffectCamera;
	public Camera messageBoxCamera;

	public UIAtlas uiIcon;
	public UIAtlas shopIcon;
	public UIAtlas itemIcon;
	public UIAtlas spellIcon1;
	public UIAtlas spellIcon2;
	public UIAtlas spellIcon3;
	public UIAtlas etcIcon;
	public UIAtlas userPortraitIcon;
	public UIAtlas guildMarkIcon;

	public Font defaultBoldFont;
	public Font trajanTextFont;
	public Font combatTextFont;
	public Font arialFont;

	public GameObject uiEffectContainer;
	public GameObject battleUI_UnitContainer;
	public GameObject topRightMenu;
	public GameObject newMessageIcon;

	public GameObject defaultEnvironment;
	public GameObject worldMapDungeonEnvironment;
	public GameObject guildBattleEnvironment;

	public PvPInfoUI pvpInfoUI;
	public DungeonInfoUI dungeonInfoUI;

	public int screenYOffsetSize;

	public float popupAnimationTime = 0.15f;

	private const float DESIGN_WIDTH = 720f;
	private const float DESIGN_HEIGHT = 1280f;

	private bool pause;
	private float dontPauseTime;
	private int popupAnimatingCount;
	private eActivePopupType currentActivePopupType = eActivePopupType.None;

	public void Init()
	{
		// What the scene (not written here) hands on: the screens of MainMenu's tabs, in eMainManu order,
		// and the world-map dungeon windows, the notice, the community, the hero list, the max stat, the cube item select and the guild battle formation, search and search progress, which are hidden message boxes.
		MainMenu.Instance.menuContent = new GameObject[] { WorldMap.Instance.worldMapUI.gameObject, HeroUI.Instance.gameObject, QuestUI.Instance.gameObject,
			InventoryUI.Instance.gameObject, ArtifactUI.Instance.gameObject, PvPUI.Instance.gameObject, StoreUI.Instance.gameObject };
		Transform messageBox = GameObject.Find("/UI Root/MessageBox/").transform;
		foreach (MonoBehaviour window in new MonoBehaviour[] { GameManager.Instance.worldMapDungeonWindow, GameManager.Instance.worldMapInfinityDungeonWindow, Notice.Instance, Community.Instance,
			AllHeroList.Instance, HeroMaxStat.Instance, CubeItemSelect.Instance, GuildBattleFormation.Instance, GuildBattleSearch.Instance, SearchGuildBattleProgress.Instance })
		{
			window.transform.SetParent(messageBox);
			window.name = window.GetType().Name;
			window.gameObject.SetActive(false);
		}
		// The world-map dungeon windows' tabs hold their lists and texts, their button containers the buttons' labels.
		WorldMapDungeon dungeonWindow = GameManager.Instance.worldMapDungeonWindow;
		for (int i = 0; i < 3; i++)
		{
			dungeonWindow.grid[i].transform.SetParent(dungeonWindow.tabContent[i].transform);
			dungeonWindow.buttonLabels[i].transform.SetParent(dungeonWindow.buttonsContainer[i].transform);
		}
		WorldMapInfinityDungeon infinityWindow = GameManager.Instance.worldMapInfinityDungeonWindow;
		infinityWindow.buffInfo.transform.SetParent(infinityWindow.tabContent[0].transform);
		infinityWindow.rewardInfo.transform.SetParent(infinityWindow.tabContent[1].transform);
		for (int i = 0; i < 2; i++)
			infinityWindow.buttonLabels[i].transform.SetParent(infinityWindow.buttonsContainer[i].transform);
		// So do the tabs of the contact, guild detail info, guild info and guild manage boxes, which start hidden.
		SettingContact contact = Box<SettingContact>(messageBox);
		Hold(contact.tabContent[0], contact.email, contact.content, contact.emailText, contact.contentText, contact.sendButtonLabel, contact.sendButton, contact.inputEmail, contact.inputContent);
		Hold(contact.tabContent[1], contact.sendEmailContent, contact.sendEmailLabel);
		GuildDetailInfo detailInfo = Box<GuildDetailInfo>(messageBox);
		Guildlnfo guildInfo = Box<Guildlnfo>(messageBox);
		GuildManage guildManage = Box<GuildManage>(messageBox);
		for (int i = 0; i < 4; i++)
			Hold(detailInfo.tabMenu[i], detailInfo.grid[i]);
		Hold(guildInfo.tabMenu[0], guildInfo.currentBattleInfo);
		Hold(guildInfo.tabMenu[0], guildInfo.battleRecord);
		Hold(guildInfo.tabMenu[1], guildInfo.grid[0]);
		Hold(guildInfo.tabMenu[2], guildInfo.grid[1]);
		for (int i = 0; i < 3; i++)
			Hold(guildManage.menu[i], guildManage.grid[i]);
		Hold(guildManage.menu[0], guildManage.guildWelcome, guildManage.guildWelcomeInput, guildManage.guildWelcomeLabel, guildManage.guildMessage, guildManage.guildMessageInput, guildManage.guildMessageLabel,
			guildManage.guildMark, guildManage.guildJoinType, guildManage.toggleAuto, guildManage.guildJoinType1Label, guildManage.toggleManual, guildManage.guildJoinType2Label, guildManage.guildChangeLabel, guildManage.guildChangeFrame);
		Hold(guildManage.menu[2], guildManage.infoNoRequestJoinList);
		// The type and season pickers of the rankings and rewards start hidden: SelectUI.Show opens them.
		Ranking ranking = Box<Ranking>(messageBox);
		GuildRanking guildRanking = Box<GuildRanking>(messageBox);
		foreach (SelectUI select in new SelectUI[] { ranking.selectPvP, ranking.selectSeason, Box<PvPReward>(messageBox).selectPvPType, guildRanking.selectType, guildRanking.selectSeason, Box<GuildBattleReward>(messageBox).selectPvPType })
			select.Hide();
		// The guild battle formation and search boxes' main panel is their own (IsShow: the box is open).
		GuildBattleFormation.Instance.mainPanel = GuildBattleFormation.Instance.GetComponent<UIPanel>();
		GuildBattleSearch.Instance.mainPanel = GuildBattleSearch.Instance.GetComponent<UIPanel>();
		// The rune grid holds its two rune slots and, last, the expand button, which RuneInventoryManager leaves out of the slots.
		Transform runeGrid = RuneInventoryManager.Instance.grid.transform;
		runeGrid.GetChild(1);
		new GameObject("expandRuneButton").transform.SetParent(runeGrid);

		MainMenu.Instance.Init();
		HeroUI.Instance.Init();
		InventoryUI.Instance.Init();
		AssetUI.Instance.Init();
		QuestUI.Instance.Init();
		ArtifactUI.Instance.Init();
		PvPUI.Instance.Init();
		// The guide's window starts hidden and holds its text, the tooltip holds its text and the window tooltip its title and text: hiding those hides them.
		GuideManager.Instance.text.transform.SetParent(GuideManager.Instance.main.transform);
		GuideManager.Instance.main.SetActive(false);
		ToolTip.Instance.text.transform.SetParent(ToolTip.Instance.tooltipObject.transform);
		ToolTip.Instance.windowTitle.transform.SetParent(ToolTip.Instance.windowObject.transform);
		ToolTip.Instance.windowText.transform.SetParent(ToolTip.Instance.windowObject.transform);
		GuideManager.Instance.Init();
		// The tip bar's collider is its scrolling message label: the next tip comes once that has left the screen.
		TipMassageManager.Instance.colliderObject = TipMassageManager.Instance.message.gameObject;
		TipMassageManager.Instance.Init();
		// The scene's alarm icons (mail, achievements), and the alarm bars beside the mission bar, which start hidden
		// and show themselves when they have something to tell.
		AlramManager.Instance.enabled = true;
		foreach (GameObject bar in new GameObject[] { AttendanceUI.Instance.main, CompleteResearchUI.Instance.main, ReviewUI.Instance.main, DailyQuestAlramUI.Instance.main })
			bar.SetActive(false);

		ResetEnvironment();
		SetShowNewMessageIcon(false);
	}

	// A message box the scene holds, hidden until it is shown.
	static T Box<T>(Transform messageBox) where T : Component
	{
		GameObject box = messageBox.Find(typeof(T).Name).gameObject;
		box.SetActive(false);
		return box.GetComponent<T>();
	}

	// The objects a tab holds: hiding the tab hides them.
	static void Hold(GameObject tab, params Component[] parts)
	{
		foreach (Component part in parts)
			part.transform.SetParent(tab.transform);
	}

	void Update()
	{
		if (dontPauseTime > 0f)
		{
			dontPauseTime -= Time.unscaledDeltaTime;
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (GameManager.inited == false)
			return;

		if (dontPauseTime > 0f)
			return;

		if (pauseStatus)
		{
			SetPause(true);
		}
		else
		{
			SetPause(false);
			TimeManager.Instance.DoPing(true);
		}
	}

	public void BattleUpdate()
	{
		QuestUI.Instance.BattleUpdate();
		HeroUI.Instance.BattleUpdate();
		CharacterInventoryUI.Instance.BattleUpdate();
		PvPUI.Instance.BattleUpdate();
	}

	public void SetPause(bool pause)
	{
		this.pause = pause;
	}

	public bool IsPause()
	{
		return pause;
	}

	public void SetDontPause(float sec)
	{
		dontPauseTime = sec;
	}

	public void SetScreenOffsetSize()
	{
		float height = DESIGN_WIDTH * Screen.height / Screen.width;
		screenYOffsetSize = Mathf.Max(0, Mathf.RoundToInt(height - DESIGN_HEIGHT));
	}

	public void SetUICameraEventMask(eLayerType layer)
	{
		uiCamera.GetComponent<UICamera>().eventReceiverMask = 1 << (int)layer;
	}

	public void SetCurrentActivePopupType(eActivePopupType popupType)
	{
		currentActivePopupType = popupType;
	}

	public void HideAllInfoMessage()
	{
		ToolTip.Instance.Hide();
	}

	public void ShowTopRightMenu(bool show)
	{
		topRightMenu.SetActive(show);
	}

	public void SetShowNewMessageIcon(bool show)
	{
		newMessageIcon.SetActive(show);
	}

	// The buttons of the top right menu (the scene's): the settings and the community with its new message icon.
	public void OnClick_Setting()
	{
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.Show(this, eMessageBoxType.Setting);
	}

	public void OnClick_Community()
	{
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.Show(this, eMessageBoxType.Community);
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}

	public void SetEnvironmentToWorldMapDungeon()
	{
		defaultEnvironment.SetActive(false);
		worldMapDungeonEnvironment.SetActive(true);
		guildBattleEnvironment.SetActive(false);
	}

	public void SetEnvironmentToGuildBattle()
	{
		defaultEnvironment.SetActive(false);
		worldMapDungeonEnvironment.SetActive(false);
		guildBattleEnvironment.SetActive(true);
	}

	public void ResetEnvironment()
	{
		defaultEnvironment.SetActive(true);
		worldMapDungeonEnvironment.SetActive(false);
		guildBattleEnvironment.SetActive(false);
	}

	public bool IsPopupAnimating()
	{
		return popupAnimatingCount > 0;
	}

	public void PopupAnimation(GameObject popup, GameObject window, PopupAnimationType animationType = PopupAnimationType.Open)
	{
		StartCoroutine(coPopupAnimation(popup, window, animationType));
	}

	IEnumerator coPopupAnimation(GameObject popup, GameObject window, PopupAnimationType animationType)
	{
		popupAnimatingCount++;

		float from = 0.8f;
		float to = 1f;
		if (animationType == PopupAnimationType.Open)
		{
			popup.SetActive(true);
		}
		else
		{
			from = 1f;
			to = 0.8f;
		}

		float sumTime = 0f;
		window.transform.localScale = Vector3.one * from;

		while (sumTime < popupAnimationTime)
		{
			yield return null;
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0f, popupAnimationTime);
			window.transform.localScale = Vector3.one * Mathf.Lerp(from, to, sumTime / popupAnimationTime);
		}

		if (animationType == PopupAnimationType.Close)
		{
			popup.SetActive(false);
			window.transform.localScale = Vector3.one;
		}

		popupAnimatingCount--;
	}
}
