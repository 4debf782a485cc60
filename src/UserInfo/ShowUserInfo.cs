/*
 * Profile window for one user. Show(int) resets the window and then picks where the data comes
 * from: the player's own UserData, the cached otherUserData if its number matches, or otherwise a
 * GetUserInfo server call. For a server call, OnResult stores the reply in DataManager and calls
 * Show(UserData). Show(UserData) sets labels, the flag, and button states for own versus other and
 * for the season-best rule, then clears the UI. After 0.1 seconds, SetUserInfo fills the portrait,
 * texts, rune and character grids, and the PvP entries, and ResetView repositions the scroll
 * panels. Update refreshes the respect progress every 60th frame while the window is active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sysanex;

public class ShowUserInfo : MonoBehaviour, iWWWResult, iMessageBox
{
	/// <summary>
	/// Scroll panels. ResetView pairs each one by index with grid and springPanel, and ResetUI puts
	/// them one depth above this panel.
	/// </summary>
	public UIPanel[] panel = new UIPanel[3];
	public UIGrid[] grid;
	public UISprite userPortrait;
	public UILabel userNickname;
	public UILabel userBattleRecord;
	public UILabel userTeamBattlePower;
	public UISprite userBadge;
	public UILabel maxClearStage;
	public UILabel dropRate;
	public UILabel respect;
	public UILabel emptyRuneInfo;
	public CurrentPvPInfo[] currentPvPInfo;
	public GameObject characterInfo;
	public CharacterInfoItem characterInfoItem;
	public GameObject dropHelp;
	public GameObject portraitChange;
	public GameObject nicknameChange;

	public UILabel title;
	public UILabel emptyRuneSlotInfo;
	
	public UILabel buttonTestMatchLabel;
	public UILabel buttonRespectLabel;
	public UILabel buttonRespectListLabel;
	
	public UIButton buttonTestMatch;
	public UIButton buttonRespect;
	public UIButton buttonRespectList;
	public UISprite buttonRespectProgress;
    public GameObject buttonRespectObject;
    public GameObject buttonRespectListObject;

	public GameObject window;
	public GameObject buttonObject;
	
	public UILabel rewardAmount;
	public UILabel testMatchNeedAmount;
	
	public GameObject guildMarkContainer;
	public UISprite guildMark;

	public UISprite flag;
	
	/// <summary>
	/// Filled lazily by ResetView from each panel's SpringPanel component. Slots for panels without
	/// one stay null.
	/// </summary>
	private SpringPanel[] springPanel = new SpringPanel[3];
	/// <summary>
	/// The profile being shown, set by Show(UserData). It is compared by reference with
	/// DataManager's userData to tell whether the profile is the player's own.
	/// </summary>
	private UserData userData;

	void Update()
	{
		if (window.activeSelf == false)
			return;
		
		// Throttles the refresh to frames 60, 120, 180 and so on.
		if (Time.frameCount % 60 != 0)
			return;
		
		UpdateRespectProgress();
	}
	
	/// <summary>
	/// Uses the viewing player's own save data, not the profile's. The fill is full when a respect
	/// can be given, and otherwise shows the remaining progress.
	/// </summary>
	private void UpdateRespectProgress()
	{
		if (Singleton<DataManager>.Instance.userData.userSaveData.CanRespect() == true)
		{
			buttonRespectProgress.fillAmount = 1.0f;
		}
		else
		{
			buttonRespectProgress.fillAmount = Singleton<DataManager>.Instance.userData.userSaveData.GetRemainProgressForRespect();
		}
	}

	/// <summary>
	/// A mainServer of 0 means the current main server. The UI is reset before any data source is
	/// chosen, so a pending server call shows empty fields.
	/// </summary>
	public void Show(int userNo, int mainServer = 0)
	{
		if (mainServer == 0)
			mainServer = DataManager.GetMainServer();
			
		GameManager.Instance.SetPause(true);
		
		flag.gameObject.SetActive(false);
		portraitChange.SetActive(false);
		nicknameChange.SetActive(false);
		
		testMatchNeedAmount.text = "0";
		buttonTestMatch.isEnabled = false;

		guildMarkContainer.SetActive(false);

		rewardAmount.text = string.Format("+{0}", 10);
		ShowCharacterInfo(false);
		Util.SetTitleFont(title);
		title.text = Locale.Text("유저 정보");

		Util.SetTitleFont(emptyRuneSlotInfo);
		buttonTestMatchLabel.text = Locale.Text("연습 대전");
		buttonRespectLabel.text	= Locale.Text("경외심 표현하기");
		buttonRespectListLabel.text = Locale.Text("경외심 표현 로그");
		emptyRuneSlotInfo.text = string.Empty;

		respect.text = string.Empty;
		ResetUI();

		buttonTestMatch.isEnabled = false;
		buttonRespectObject.SetActive(false);
		buttonRespectListObject.SetActive(false);
		buttonRespect.isEnabled = false;
		buttonObject.SetActive(true);

		UpdateRespectProgress();

		// 자신의 정보
		if (Singleton<DataManager>.Instance.GetUserNo() == userNo && mainServer == DataManager.GetMainServer())
		{
			buttonRespectListObject.SetActive(true);
			Show(Singleton<DataManager>.Instance.userData);
			return;
		}

		// 리스트에서 본 정보
		if (Singleton<DataManager>.Instance.otherUserData != null && Singleton<DataManager>.Instance.otherUserData.GetUserNo() == userNo)
		{
			buttonRespectListObject.SetActive(true);
			Show(Singleton<DataManager>.Instance.otherUserData);
			return;
		}

		// 서버에서 가져온 정보
		buttonRespectObject.SetActive(true);
		RequestUserInfoClass data = new RequestUserInfoClass();
		data.mainServer = mainServer;
		data.userNo = userNo;
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetUserInfo, data.ToJson() );
	}


	public void Show(UserData userData)
	{
		this.userData = userData;

		flag.gameObject.SetActive(false);
		portraitChange.SetActive(false);
		nicknameChange.SetActive(false);

		testMatchNeedAmount.text = "0";
		buttonTestMatch.isEnabled = false;
		guildMarkContainer.SetActive(false);
		GameManager.Instance.SetPause(true);
		ShowCharacterInfo(false);
		Util.SetTitleFont(title);
		title.text = Locale.Text("유저 정보");

		Util.SetTitleFont(emptyRuneSlotInfo);
		emptyRuneSlotInfo.text = Locale.Text("장착된 룬이 없습니다.");
		buttonTestMatchLabel.text = Locale.Text("연습 대전");
		buttonRespectLabel.text = Locale.Text("경외심 표현하기");
		buttonRespectListLabel.text = Locale.Text("경외심 표현 로그");

		rewardAmount.text = string.Format("+{0}", 10);
		respect.text = string.Format("{0}: {1}{2}, {3}: +{4}%", Locale.Text("경외심 받은 횟수"),
															ExtensionMethods.ToNumberFormat(userData.GetRespectCount()), Locale.Text("회"),
															Locale.Text("월드맵 던전 추가 드랍율"),
															ExtensionMethods.ToDecimalPointFormat(userData.GetAddWorldDungeonDropRate(), 1));
		
		buttonTestMatch.isEnabled = false;
		buttonRespectObject.SetActive(false);
		buttonRespectListObject.SetActive(false);
		buttonRespect.isEnabled = false;
		buttonObject.SetActive(true);
		
		// An empty location hides the flag. Otherwise the location string is used directly as the
		// flag sprite name.
		if (string.Compare(userData.userSaveData.location, string.Empty) == 0)
		{
			flag.gameObject.SetActive(false);
		}
		else
		{
			flag.gameObject.SetActive(true);
			flag.spriteName = userData.userSaveData.location;
		}

		UpdateRespectProgress();
		
		// 자신의 정보? 
		if (Singleton<DataManager>.Instance.userData == userData)
		{
			portraitChange.SetActive(true);
			
			// 연습 대전 버튼은 비 활성화 시킨다.
			buttonTestMatch.isEnabled = false;
			buttonRespectListObject.SetActive(true);

			// 경외심 버튼 설정
			if (SingletonMono<SeasonPvPBest>.Instance.GetBestUserNo() == 0)
			{
				buttonRespectList.isEnabled = false;
			}
			else
			{
				if (SingletonMono<SeasonPvPBest>.Instance.GetBestUserNo() == (int)userData.userSaveData.no)
				{
					if (Singleton<DataManager>.Instance.userData.userSaveData.server == userData.userSaveData.server)
					{
						buttonRespectList.isEnabled = true;
					}
				}
				else
				{
					buttonRespectList.isEnabled = false;
				}
			}
			
			nicknameChange.SetActive(true);
		}
		else
		{
			// 자신의 정보가 아니므로 연습 대전과 경외심 버튼을 처리?
			buttonTestMatch.isEnabled = true;
			
			portraitChange.SetActive(false);
			nicknameChange.SetActive(false);
			
			buttonRespectObject.SetActive(true);

			// 경외심
			if (SingletonMono<SeasonPvPBest>.Instance.GetBestUserNo() == 0)
			{
				buttonRespect.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				if (SingletonMono<SeasonPvPBest>.Instance.GetBestUserNo() == (int)userData.userSaveData.no)
				{
					if (Singleton<DataManager>.Instance.userData.userSaveData.server == userData.userSaveData.server)
					{
						buttonRespect.isEnabled = true;
						buttonRespect.GetComponent<BoxCollider>().enabled = true;
					}
				}
				else
				{
					buttonRespect.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
		
		// The test-match button is always disabled at this point; SetUserInfo sets its final state
		// after the delay.
		buttonTestMatch.isEnabled = false;

		ResetUI();

		// Invoke calls the method by its string name, so renaming SetUserInfo would silently stop
		// the profile from filling.
		Invoke("SetUserInfo", 0.1f);
	}
	
	/// <summary>
	/// Puts placeholders everywhere: Bronze2, rating 1000, ranking 9999. The daily PvP bracket here
	/// uses the viewing player's cleared stage: below 300 is beginner, 300 to 2999 is intermediate,
	/// 3000 and up is expert. For example, stage 450 gives intermediate. Children of the first two
	/// grids are destroyed so rune and character items do not pile up between opens.
	/// </summary>
	void ResetUI()
	{
		userPortrait.spriteName = string.Empty;
		userNickname.text = string.Empty;
		userBattleRecord.text = string.Empty;
		userTeamBattlePower.text = string.Empty;
		maxClearStage.text = string.Empty;
		dropRate.text = string.Empty;
		emptyRuneInfo.gameObject.SetActive(true);
		characterInfo.SetActive(false);

		currentPvPInfo[0].Init(eRankGrade.Bronze2, Locale.Text("시즌 PvP"), 1000, 9999);
		currentPvPInfo[1].Init(eRankGrade.Bronze2, Locale.Text("일반 PvP"), 1000, 9999);

		if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 300)
		{
			currentPvPInfo[2].Init(eRankGrade.Bronze2, Locale.Text("일일 초보자 PvP"), 1000, 9999);
		}
		else if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 300
				&& Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 3000)
		{
			currentPvPInfo[2].Init(eRankGrade.Bronze2, Locale.Text("일일 중수 PvP"), 1000, 9999);																
		}
		else
		{
			currentPvPInfo[2].Init(eRankGrade.Bronze2, Locale.Text("일일 숙련자 PvP"), 1000, 9999);
		}

		currentPvPInfo[3].Init(eRankGrade.Bronze2, Locale.Text("통합 서버 PvP"), 1000, 9999);

		for (int i = 0; i < 2; i++)
		{
			Util.DestroyChild(grid[i].gameObject, true);
		}

		for (int i = 0; i < panel.Length; i++)
			panel[i].depth = GetComponent<UIPanel>().depth + 1;
		// Character info sits one depth above the scroll panels so it draws over them.
		characterInfo.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 2;
	}
	
	/// <summary>
	/// The jewel cost depends on the viewing player's cleared stage: below 100 costs 1, 100 to 499
	/// costs 5, and anything higher costs 10. For example, stage 250 costs 5.
	/// </summary>
	long GetNeedAmountForTestMatch()
	{
		if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 100)
			return 1;
		else if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 500)
			return 5;
			
		return 10;
	}

	/// <summary>
	/// Runs 0.1 seconds after Show(UserData) through Invoke. It fills every field from userData,
	/// then calls ResetView so the grids lay out the new children.
	/// </summary>
	void SetUserInfo()
	{
		// 연습 대전은 자신이 아닌 경우에만 활성화 되어 있으므로
		if (Singleton<DataManager>.Instance.userData != userData)
		{
			buttonTestMatch.isEnabled = true;
		}
		else
		{
			buttonTestMatch.isEnabled = false;
		}
		
		testMatchNeedAmount.text = GetNeedAmountForTestMatch().ToString();
		
		userPortrait.spriteName = userData.GetPortrait();
		// With a guild, the mark is shown and the name reads "[server_guild] nick". Without one,
		// it reads "[server label] nick" using a localized word.
		if (userData.userSaveData.guildName != string.Empty)
		{
			guildMarkContainer.SetActive(true);
			guildMark.spriteName = Util.GetGuildIcon(userData.userSaveData.guildMark);
			// The button's normal sprite is kept equal to the shown sprite so the button does not
			// swap back to another image on hover or press.
			guildMark.GetComponent<UIButton>().normalSprite = guildMark.spriteName;
			userNickname.text = string.Format("[{0}_{1}] {2}", Util.GetMainServerName(userData.userSaveData.server), 
																userData.userSaveData.guildName, 
																userData.GetNickName());
		}
		else
		{
			userNickname.text = string.Format("[{0} {1}] {2}", Util.GetMainServerName(userData.userSaveData.server), 
																Locale.Text("서버"), userData.GetNickName());
		}
		userBattleRecord.text = userData.GetTotalBattleRecord();
		userTeamBattlePower.text = string.Format("{0}: {1}", Locale.Text("팀 전투력"), ExtensionMethods.ToNumberFormat(userData.GetTotalBattlePower()) );

		maxClearStage.text = string.Format("{0}: {1}, {2}: {3}", Locale.Text("최고 클리어 스테이지"), ExtensionMethods.ToNumberFormat(userData.GetClearedRealMaxStageLevel()),
																Locale.Text("레벨업 파워"), userData.GetLevelUpPower());
		dropRate.text = string.Format("{0}: {1}  {2}  {3}", Locale.Text("아이템 드랍율"), 																
																Util.GetItemQualityBBCode(eItemQuality.B, 
																						string.Format("({0}%)", 
																						ExtensionMethods.ToDecimalPointFormat(userData.GetItemDropQualityPercentage(eItemQuality.B), 1))),
																Util.GetItemQualityBBCode(eItemQuality.A, string.Format("({0}%)", 
																						ExtensionMethods.ToDecimalPointFormat(userData.GetItemDropQualityPercentage(eItemQuality.A), 1))),
																Util.GetItemQualityBBCode(eItemQuality.S, string.Format("({0}%)", 
																						ExtensionMethods.ToDecimalPointFormat( userData.GetItemDropQualityPercentage(eItemQuality.S), 1))));

		userBadge.spriteName = userData.GetBadgeIcon();
		userBadge.GetComponent<UIButton>().normalSprite = userBadge.spriteName;
		userBadge.MakePixelPerfect();

		List<ItemInfo> rune = userData.userRuneInventoryData.GetItemList();
		// The "no runes" label stays visible from ResetUI unless at least one rune exists.
		if (rune.Count > 0)
		{
			emptyRuneInfo.gameObject.SetActive(false);
		}
		
		for (int i = 0; i < rune.Count; i++)
		{
			// Each rune gets its own prefab instance under grid[0]. Scale and position are reset
			// after reparenting so the grid's Reposition can place it.
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "UserInfoRuneItem");
			go.transform.SetParent(grid[0].transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			UserInfoRuneItem item = go.GetComponent<UserInfoRuneItem>();
			item.Init(rune[i]);
		}

		List<UserCharacterInfo> hero = userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
		for (int i = 0; i < hero.Count; i++)
		{
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "UserInfoCharacterItem");
			go.transform.SetParent(grid[1].transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			UserInfoCharacterItem item = go.GetComponent<UserInfoCharacterItem>();
			// Passes this so the character item can call back, for example to
			// ShowCharacterInfo(hero).
			item.Init(hero[i], this);
		}

		currentPvPInfo[0].Init(userData.userSaveData.GetRankGrade(ePvPType.Season), Locale.Text("시즌 PvP"), 
							userData.userSaveData.GetRating(ePvPType.Season), userData.userSaveData.GetRanking(ePvPType.Season), this);
		currentPvPInfo[1].Init(userData.userSaveData.GetRankGrade(ePvPType.Normal), Locale.Text("일반 PvP"), 
							userData.userSaveData.GetRating(ePvPType.Normal), userData.userSaveData.GetRanking(ePvPType.Normal), this);

		// Same bracket limits as ResetUI, but based on the viewed user's cleared stage rather than
		// the viewing player's.
		if (userData.GetClearedRealMaxStageLevel() < 300)
		{
			currentPvPInfo[2].Init(userData.userSaveData.GetRankGrade(ePvPType.BeginnerDaily), Locale.Text("일일 초보자 PvP"),
							userData.userSaveData.GetRating(ePvPType.BeginnerDaily), userData.userSaveData.GetRanking(ePvPType.BeginnerDaily), this);
		}
		else if (userData.GetClearedRealMaxStageLevel() >= 300
				&& userData.GetClearedRealMaxStageLevel() < 3000)
		{
			currentPvPInfo[2].Init(userData.userSaveData.GetRankGrade(ePvPType.IntermediateDaily), Locale.Text("일일 중수 PvP"),
							userData.userSaveData.GetRating(ePvPType.IntermediateDaily), userData.userSaveData.GetRanking(ePvPType.IntermediateDaily), this);																
		}
		else
		{
			currentPvPInfo[2].Init(userData.userSaveData.GetRankGrade(ePvPType.ExpertDaily), Locale.Text("일일 숙련자 PvP"),
							userData.userSaveData.GetRating(ePvPType.ExpertDaily), userData.userSaveData.GetRanking(ePvPType.ExpertDaily), this);
		}

		currentPvPInfo[3].Init(userData.userSaveData.GetRankGrade(ePvPType.TotalServerPvP), Locale.Text("통합 서버 PvP"),
							userData.userSaveData.GetRating(ePvPType.TotalServerPvP), userData.userSaveData.GetRanking(ePvPType.TotalServerPvP), this);

		ResetView();
	}

	/// <summary>
	/// Lays out each grid and moves its panel back to the starting scroll position. Panel index 2
	/// uses its own offset; the others return to the origin. Any running spring is stopped and its
	/// target set to that position, so it does not pull the panel back to an old target.
	/// </summary>
	void ResetView()
	{
		for (int i = 0; i < panel.Length; i++)
		{
			grid[i].Reposition();
			if (i == 2)
			{
				panel[i].transform.localPosition = new Vector3(0, -146.5003f, 0);
				panel[i].clipOffset = new Vector2(0, -168.9f);
			}
			else
			{
				panel[i].transform.localPosition = new Vector3(0, 0, 0);
				panel[i].clipOffset = new Vector2(0, 0);
			}

			if (springPanel[i] == null)
				springPanel[i] = panel[i].transform.GetComponent<SpringPanel>();

			if (springPanel[i] != null)
			{
				springPanel[i].StopAllCoroutines();
				springPanel[i].target = panel[i].transform.localPosition;
			}
		}
	}

	public void OnClick_ItemDropInfo()
	{
		SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("아이템 드랍율은 스테이지 전투에서 몬스터 처치 후 드랍되는 아이템에 적용됩니다.\r\n드랍율은 진행중인 스테이지 레벨에 따라결정되며, 룬과 유물을 통해서도 향상시킬 수 있습니다."));
	}

	public void OnClick_RespectInfo()
	{
		SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("경외심은 현재 PvP 시즌 1위 유저만 받을 수 있으며, 누적된 경외심 횟수에 비례해 월드맵 던전 클리어 시 보상 확률에 추가 적용됩니다."));
	}

	public void OnClick_UserBadgeInfo()
	{
		SoundManager.PlayButtonClick();
		string message = string.Format("{0}\r\n[sub]{1}[/sub]", userData.GetBadgeName(), Locale.Text("시즌 PvP 최고 성적"));
		ToolTip.Instance.Show(userBadge.gameObject, message);
	}

	public void OnClick_UserPortraitChange()
	{
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingUserIcon);
	}

	public void OnClick_UserNicknameChange()
	{
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingNicknamePay);
	}

	public void OnClick_CloseCharacterInfo()
	{
		SoundManager.PlayButtonClick();
		CloseCharacterInfo();
	}

	public void CloseCharacterInfo()
	{
		characterInfo.SetActive(false);
		ShowCharacterInfo(false);
	}
	
	/// <summary>
	/// Does nothing when the user has no guild (guildNo 0) or the guild detail box is already open,
	/// so no second copy is stacked.
	/// </summary>
	public void OnClick_GuildInfo()
	{
		if (userData.userSaveData.guildNo == 0)
			return;
		
		if (MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.GuildDetailInfo) == true)
			return;
		
		SoundManager.PlayButtonClick();
		
		MessageBoxManager.Instance.Show(this, eMessageBoxType.GuildDetailInfo, userData.userSaveData.guildNo);
	}

	/// <summary>
	/// Charges the jewel cost before the match starts and then closes all message boxes. If jewels
	/// are short, it shows a toast and changes nothing.
	/// </summary>
	public void OnClick_TestMatch()
	{
		SoundManager.PlayButtonClick();
		
		if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.Jewel, GetNeedAmountForTestMatch()) == false)
		{
			Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.NotEnoughAsset, 2.3f);
			return;
		}
			
		Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Jewel, -GetNeedAmountForTestMatch());
		GameManager.Instance.StartTestMatch();
		MessageBoxManager.Instance.CloseAll();
	}

	public void OnClick_RespectUser()
	{
		SoundManager.PlayButtonClick();
		
		// A respect is possible only when the viewing player's save data allows it. On success it
		// stamps respectTime with now, grants 10 honor points, reports the respect to the server,
		// force-saves, and refreshes the progress fill.
		if (Singleton<DataManager>.Instance.userData.userSaveData.CanRespect() == true)
		{
			Singleton<DataManager>.Instance.userData.userSaveData.respectTime = Util.Now();
			
			Toast.Instance.Show(eToastType.CenterMessage, string.Format(Locale.Text("{0} {1}{2}을 획득했습니다"), Util.GetAssetString(eAssetType.HonorPoint), 10, Util.GetAssetAmountString(eAssetType.HonorPoint)) , 0, 2.3f);
				
			Singleton<DataManager>.Instance.UpdateAsset(eAssetType.HonorPoint, 10L);
			
			RequestDoRespectClass data = new RequestDoRespectClass();
			data.userNo = Singleton<DataManager>.Instance.GetUserNo();
			data.respectTargetUserNo = (int)userData.userSaveData.no;
			SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.DoRespect, data.ToJson() );
			
			Singleton<DataManager>.Instance.ForceSaveData();
			UpdateRespectProgress();

			SingletonMono<SeasonPvPBest>.Instance.CheckCanShow();
				
		}
		else
		{
			Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("경외심 표현은 하루에 한 번만 가능합니다."), 0, 2.3f);
		}
	}

	/// <summary>
	/// Closes the current box and opens the respect log 0.4 seconds later through Invoke by name.
	/// </summary>
	public void OnClick_RespectLog()
	{
		SoundManager.PlayButtonClick();
		
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
		Invoke("ShowLog", 0.4f);
	}

	void ShowLog()
	{
		MessageBoxManager.Instance.Show(this, eMessageBoxType.RespectLog);
	}

	/// <summary>
	/// Shows the detail panel for one hero and hides the bottom buttons.
	/// </summary>
	public void ShowCharacterInfo(UserCharacterInfo hero)
	{
		characterInfo.SetActive(true);
		characterInfoItem.SetHero(hero);

		ShowCharacterInfo(true);
	}

	public bool IsShowCharacterInfo()
	{
		return characterInfo.activeSelf;
	}

	/// <summary>
	/// True hides the bottom button bar and false shows it; the characterInfo object itself is not
	/// touched here.
	/// </summary>
	public void ShowCharacterInfo(bool isShow)
	{
		buttonObject.SetActive(!isShow);
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.GetUserInfo)
		{
			// Only a reply equal to the enum's zero value is handled; any other reply leaves the
			// window in its reset state.
			if (result == 0)
			{
				Sysanex.SaveDataClass dt = (Sysanex.SaveDataClass)data;
				Singleton<DataManager>.Instance.SetOtherUserData(dt);
				Show(Singleton<DataManager>.Instance.otherUserData);
			}
		}
	}

	/// <summary>
	/// After the portrait or nickname dialog returns the zero result, refreshes that single field
	/// from userData. The refreshed nickname is the bare nickname, without the server or guild
	/// prefix.
	/// </summary>
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.SettingUserIcon)
		{
			if (result == 0)
				userPortrait.spriteName = userData.GetPortrait();
		}
		else if (messageBoxType == eMessageBoxType.SettingNicknamePay)
		{
			if (result == 0)
			{
				userNickname.text = userData.GetNickName();
			}
		}
	}
}
