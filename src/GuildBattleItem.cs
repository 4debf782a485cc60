/*
 * Drives one guild battle mode's card in the guild battle menu: it shows the mode title, the
 * guild's rank and remaining time, and runs the search that starts a battle. A search moves
 * through a confirmation box, a 0.7 s delay, then three server calls in order: CheckDoGuildBattle,
 * SearchGuildBattle and ConsumeGuildBattleTicket. Each call is made only from the success branch
 * of the one before, and any failure ends the chain with a message in the search progress box. The
 * parent GuildMenuBattle supplies the ranking data and is disabled while a search runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildBattleItem : MonoBehaviour, iMessageBox, iWWWResult
{
	public UISprite icon;

	public UILabel title;

	public UILabel info;

	public UILabel search;

	public UIButton searchButton;

	public UIButton refreshButton;

	public GameObject buttonContainer;

	public GameObject teamSettingObject;

	private UserGuildData guildData;

	private eGuildBattleType battleType;

	private string currentRanking;

	private bool inited;

	/// <summary>
	/// Null until a SearchGuildBattle call succeeds, so GetOpponentPositionList must not be called
	/// before that.
	/// </summary>
	private SearchGuildBattleResultClass battleData;

	private GuildMenuBattle parent;

	/// <summary>
	/// Refilled only for Elite battles; for other modes it keeps whatever an earlier Elite search
	/// left in it.
	/// </summary>
	private List<UserData> allyList = new List<UserData>();

	private List<UserData> opponentList = new List<UserData>();

	/// <summary>
	/// Must run before Update can do anything, because guildData and parent are only assigned here
	/// and Update reads both.
	/// </summary>
	public void Init(GuildMenuBattle parent, eGuildBattleType battleType)
	{
		this.parent = parent;
		guildData = Singleton<DataManager>.Instance.userData.userGuildData;
		if (battleType == eGuildBattleType.RepresentativeHero)
		{
			title.text = string.Format("{0} 20 vs 20", Util.GetGuildBattleName(battleType));
		}
		else if (battleType == eGuildBattleType.Elite)
		{
			title.text = string.Format("{0} 4 vs 4", Util.GetGuildBattleName(battleType));
		}
		else if (battleType == eGuildBattleType.GuildExperience)
		{
			// GuildExperience hides the search and team controls, and OnClick_Help, OnClick_Search
			// and OnClick_Team have no branch for this mode, so they do nothing for it.
			buttonContainer.SetActive(false);
			teamSettingObject.SetActive(false);
			title.text = string.Format("{0}", Util.GetGuildBattleName(battleType));
		}
		// battleType is stored only after the title branches and before SetEnable, which reads the
		// field to apply the Elite rule.
		this.battleType = battleType;
		search.text = Locale.Text("검색");
		SetEnable(true);
		refreshButton.isEnabled = true;
		// Placeholder rank text until UpdateInfo first runs, which needs SetInited to have been
		// called.
		info.text = string.Format("{0}: {1}", Locale.Text("현재 길드 순위"), Locale.Text("미참여"));
	}

	public void SetInited()
	{
		inited = true;
	}

	/// <summary>
	/// Refreshes the label about once per 60 frames (about once a second at 60 fps), and only after
	/// SetInited, while the user is in a guild and the game manager has finished initialising.
	/// </summary>
	private void Update()
	{
		if (Time.frameCount % 60 != 0)
		{
			return;
		}
		if (!inited)
		{
			return;
		}
		if (!guildData.IsJoinedGuild())
		{
			return;
		}
		if (!GameManager.inited)
		{
			return;
		}
		UpdateInfo();
	}

	public void UpdateInfo()
	{
		// The parent's rankRanking array is indexed by the battle type's enum value, so it needs
		// an entry for every mode this card can show.
		int num = parent.guildCurrentBattleInfo.rankRanking[(int)battleType];
		// A rank of 9999 shows the same not-participating text that Init sets; any other value
		// shows the number followed by the suffix from Util.GetRankInfoName.
		if (num == 9999)
		{
			currentRanking = string.Format("{0}: {1}", Locale.Text("현재 길드 순위"), Locale.Text("미참여"));
		}
		else
		{
			currentRanking = string.Format("{0}: {1}{2}", Locale.Text("현재 길드 순위"), num, Util.GetRankInfoName(num));
		}
		info.text = string.Format("{0}, {1}: {2}", currentRanking, Locale.Text("남은 시간"), Singleton<DataManager>.Instance.commonData.guildBattleInfo.GetRemainTime(battleType));
	}

	public void SetEnable(bool enable)
	{
		// A request to enable is turned down for Elite when the user's guild data reports that it
		// cannot do an Elite battle, so callers cannot switch that button on by force. Disabling
		// always goes through.
		if (enable && battleType == eGuildBattleType.Elite && !Singleton<DataManager>.Instance.userData.userGuildData.CanEliteBattle())
		{
			enable = false;
		}
		searchButton.isEnabled = enable;
	}

	public void SetEnableRefreshButton(bool enable)
	{
		refreshButton.isEnabled = enable;
	}

	public void OnClick_Help()
	{
		SoundManager.PlayButtonClick();
		if (battleType == eGuildBattleType.RepresentativeHero)
		{
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("길드 대표 영웅전은 각 길드원이 설정한 대표 캐릭터들로 전투가 진행되며 시즌당 3일간 진행됩니다."));
		}
		else if (battleType == eGuildBattleType.Elite)
		{
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("길드 마스터가 길드 마스터 포함 길드 정예전을 함께할 길드 정예 멤버 3명을 선택하고, 월드맵 보스전의 아군 구성과 같은 4명의 스테이지 배치 영웅들이 전투 시 배치되어 최대 36:36으로 전투가 진행됩니다.\r\n길드 정예전은 길드 마스터 및 길드 마스터가 선택된 3명이 길드전을 진행할 수 있으며, 길드 정예 멤버는 시즌이 끝나면 다시 설정해야합니다.\r\n설정 후 시즌 도중 정예 멤버가 길드에서 탈퇴되면 다음 시즌 동안 남아있는 정예 멤버들로만 전투가 가능합니다.\r\n매 시즌은 4일 동안 진행되며, 보상은 길드포인트와 축복의 보석이 전체 길드원들에게 지급됩니다.\r\n전투를 수행한 정예 멤버들은 길드원들에게 지급된 축복의 보석 갯수가 10% 이상 더 지급됩니다."));
		}
	}

	public void OnClick_Refresh()
	{
		SoundManager.PlayButtonClick();
		// The refresh button stays disabled until the parent turns it back on, which stops
		// repeated refresh requests.
		parent.SetRefreshButtonEnable(enable: false);
		parent.RefreshCurrentBattleInfo();
	}

	public void OnClick_Search()
	{
		SoundManager.PlayButtonClick();
		if (battleType == eGuildBattleType.RepresentativeHero)
		{
			// Representative-hero search needs at least 5 guild members and a nonzero ticket count
			// before the formation box opens.
			if (guildData.guildInfo.guildMemerList.Length < 5)
			{
				SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, Locale.Text("길드원 5명 이상이 필요합니다."), 0, 2.3f);
			}
			else if (guildData.guildInfo.battleTicketCount == 0)
			{
				SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, Locale.Text("길드 전투 참여 티켓이 없습니다."), 0, 2.3f);
			}
			else
			{
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildBattleSearch);
			}
		}
		else if (battleType == eGuildBattleType.Elite)
		{
			// An Elite squad that is null or empty sends the user to member selection first; the
			// search runs only after that box is confirmed.
			if (guildData.guildInfo.eliteSquad == null)
			{
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildEliteBattleSelectMember);
			}
			else if (guildData.guildInfo.eliteSquad.Length == 0)
			{
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildEliteBattleSelectMember);
			}
			else
			{
				DoSearch();
			}
		}
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		// A confirmed formation or member-selection box goes on to the search; a cancel does
		// nothing.
		if (messageBoxType == eMessageBoxType.GuildBattleSearch || messageBoxType == eMessageBoxType.GuildEliteBattleSelectMember)
		{
			if (result == eMessageBoxResult.Confirm)
			{
				DoSearch();
			}
		}
		else if (messageBoxType == eMessageBoxType.SearchGuildBattleProgress)
		{
			parent.SetEnable(enable: true);
		}
	}

	private void DoSearch()
	{
		parent.SetEnable(enable: false);
		// The 0.7 s Invoke delays the progress box and first server call; the pending call is
		// dropped by the CancelInvoke in the server result handler.
		Invoke("ShowProgress", 0.7f);
	}

	private void ShowProgress()
	{
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SearchGuildBattleProgress);
		// Opens the progress box first, so every DoComplete or DoClose call in the server result
		// handler has a box to act on.
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.CheckDoGuildBattle);
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.CheckDoGuildBattle)
		{
			if (result == eServerResult.Success)
			{
				// The eligibility check passed, so the actual search is requested for the user's
				// own guild and this card's mode.
				RequestSearchGuildBattleClass requestSearchGuildBattleClass = new RequestSearchGuildBattleClass();
				requestSearchGuildBattleClass.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
				requestSearchGuildBattleClass.battleType = battleType;
				SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SearchGuildBattle, requestSearchGuildBattleClass.ToJson());
			}
			else
			{
				SingletonMono<SearchGuildBattleProgress>.Instance.DoComplete(Locale.Text("길드 배틀 티켓이 없습니다."));
			}
		}
		else if (apiType == eServerAPIType.SearchGuildBattle)
		{
			// Cancels any Invoke still pending on this component, such as ShowProgress.
			CancelInvoke();
			if (result == eServerResult.Success)
			{
				battleData = (SearchGuildBattleResultClass)data;
				opponentList.Clear();
				// Each raw opponent entry is wrapped in a new UserData; the list is cleared first
				// so a second search does not append to the first.
				for (int i = 0; i < battleData.opponent.Length; i++)
				{
					opponentList.Add(new UserData(battleData.opponent[i]));
				}
				if (battleType == eGuildBattleType.Elite)
				{
					allyList.Clear();
					for (int j = 0; j < battleData.ally.Length; j++)
					{
						allyList.Add(new UserData(battleData.ally[j]));
					}
				}
				// The ticket is spent only after opponents were found, so a failed search costs no
				// ticket.
				SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.ConsumeGuildBattleTicket);
			}
			else
			{
				SingletonMono<SearchGuildBattleProgress>.Instance.DoComplete(Locale.Text("점수가 너무 높거나 낮아 상대 길드를 찾을 수 없습니다."));
			}
		}
		else if (apiType == eServerAPIType.ConsumeGuildBattleTicket)
		{
			if (result == eServerResult.Success)
			{
				// The local ticket count drops only once the server confirms, and the battle
				// starts before the progress box is closed.
				Singleton<DataManager>.Instance.userData.userGuildData.ConsumeBattleTicket();
				SingletonMono_Destroyable<GameManager>.Instance.StartGuildBattle(battleType);
				SingletonMono<SearchGuildBattleProgress>.Instance.DoClose();
			}
			else
			{
				SingletonMono<SearchGuildBattleProgress>.Instance.DoComplete(Locale.Text("에러가 발생했습니다."));
			}
		}
	}

	public List<UserData> GetAllyList()
	{
		return allyList;
	}

	public List<UserData> GetOpponentList()
	{
		return opponentList;
	}

	/// <summary>
	/// Reads battleData directly, so it is valid only after a successful search.
	/// </summary>
	public int[] GetOpponentPositionList()
	{
		return battleData.opponentPosition.positionList;
	}

	public SearchGuildBattleResultClass GetBattleData()
	{
		return battleData;
	}

	/// <summary>
	/// Opens the formation box for representative heroes or the squad box for Elite.
	/// </summary>
	public void OnClick_Team()
	{
		SoundManager.PlayButtonClick();
		if (battleType == eGuildBattleType.RepresentativeHero)
		{
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildBattleFormation);
		}
		else if (battleType == eGuildBattleType.Elite)
		{
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildEliteBattleSquad);
		}
	}
}
