/*
 * Runs one PvP mode row: it shows the player's rank, and for timed modes the time left. It enables
 * the search button by the highest cleared stage and starts a match search or a rank refresh
 * through server calls. Init must run first, because it sets the mode, the owning menu and the
 * inited flag that BattleUpdate checks. The menu polls BattleUpdate each frame. The enter flag
 * blocks repeat searches until SetButtonEnable(true) clears it, and server and message-box replies
 * come back through the two OnResult methods.
 */
using UnityEngine;
using Sysanex;

public class PvPItem : MonoBehaviour, iWWWResult, iMessageBox
{
    public UISprite icon;
    public UILabel title;
    public UILabel myRankLabel;
    public UILabel buttonLabel;
    public GameObject button;
    public UIButton searchButton;
    public UIButton refreshButton;

    private PvPMenu pvpMenu;
    private ePvPType pvpType;
    /// <summary>
    /// Cached rank text; timed modes reuse it with the remaining time appended.
    /// </summary>
    private string myCurrentRanking;
    private bool inited = false;
    /// <summary>
    /// True while a search is pending or buttons are disabled; UpdateButton and OnClick_SearchPvP
    /// both return early while it is set.
    /// </summary>
    private bool enter = false;

    /// <summary>
    /// Resets enter, so a row re-initialized after a match accepts clicks again, then fills the
    /// rank text at once instead of waiting for the 60-frame refresh.
    /// </summary>
    public void Init(ePvPType pvpType, PvPMenu pvpMenu)
    {
        this.pvpMenu = pvpMenu;
        this.pvpType = pvpType;
        this.enter = false;
        this.buttonLabel.text = Locale.Text("PvP 검색");
        this.title.text = Util.GetPvPName(pvpType);
        this.button.SetActive(true);
        this.inited = true;
        UpdateInfo();
    }

    public void SetHide()
    {
        this.gameObject.SetActive(false);
    }

    public void BattleUpdate()
    {
        if(!inited)
        {
            return;
        }

        if (!GameManager.inited)
        {
            return;
        }

        if (!this.gameObject.activeSelf)
        {
            return;
        }

        // Runs on every frame whose count is not a multiple of 20, so on 19 of every 20 frames.
        if (Time.frameCount % 20 != 0)
        {
            UpdateButton();
        }

        // The rank text refreshes only on every 60th frame: frame 120 passes, frame 121 returns.
        if (Time.frameCount % 60 != 0)
        {
            return;
        }

        UpdateInfo();
    }

    private void UpdateInfo()
    {
        int ranking = Singleton<DataManager>.Instance.userData.userSaveData.GetRanking(pvpType);

        // A rank of 9999 is treated as unranked, so the label shows a fixed localized text instead
        // of a number.
        if(ranking == 9999)
        {
            this.myCurrentRanking = string.Format("{0}: {1}", Locale.Text("현재 내 순위"), Locale.Text("미참여"));
        }
        else
        {
            // The suffix from GetRankInfoName is placed right after the number with no space.
            this.myCurrentRanking = string.Format("{0}: {1}{2}", Locale.Text("현재 내 순위"), ranking, Util.GetRankInfoName(ranking));
        }

        // Normal shows only the rank; every other type also appends the remaining time from
        // pvpInfo.
        if (pvpType == ePvPType.Normal)
        {
            this.myRankLabel.text = this.myCurrentRanking;
        }
        else
        {
            this.myRankLabel.text = string.Format("{0}, {1}: {2}",
                this.myCurrentRanking,
                Locale.Text("남은 시간"),
                Singleton<DataManager>.Instance.commonData.pvpInfo.GetRemainTime(pvpType));
        }
    }

    /// <summary>
    /// Stage bands: Beginner below 300, Intermediate 300 to 2999, Expert 3000 and up. A player at
    /// cleared stage 300 gets only the Intermediate button enabled. Other types are left as they
    /// are, and nothing changes while enter is set, so a pending search keeps its disabled state.
    /// </summary>
    private void UpdateButton()
    {
        if (enter)
        {
            return;
        }

        if(pvpType == ePvPType.ExpertDaily)
        {
            if(Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 3000)
            {
                this.searchButton.isEnabled = true;
            }
            else
            {
                this.searchButton.isEnabled = false;
            }
        }
        else if(pvpType == ePvPType.IntermediateDaily)
        {
            if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 300
                && Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 3000)
            {
                this.searchButton.isEnabled = true;
            }
            else
            {
                this.searchButton.isEnabled = false;
            }
        }
        else if(pvpType == ePvPType.BeginnerDaily)
        {
            if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 300)
            {
                this.searchButton.isEnabled = true;
            }
            else
            {
                this.searchButton.isEnabled = false;
            }
        }
    }

    /// <summary>
    /// Builds a help text for the mode; an unlisted type shows an empty message box.
    /// </summary>
    public void OnClick_Help()
    {
        SoundManager.PlayButtonClick();

        string message = string.Empty;

        switch(pvpType)
        {
            case ePvPType.Normal:
                // The 20000 is formatted into the text next to the gold name.
                message = string.Format(Locale.Text("일반 PvP 모드로 참여 제한이 없으며, 승리 시 {0}{1}를 획득 할 수 있습니다."), 20000, Util.GetAssetString(eAssetType.Gold));
                break;
            case ePvPType.Season:
                message = Locale.Text("시즌 PvP 모드로 참여 제한이 없으며, 7일간의 시즌 종료 후 순위에 따른 보상이 메일로 자동 지급됩니다.");
                break;
            case ePvPType.BeginnerDaily:
                message = Locale.Text("초보자 PvP 모드로 최대 클리어 스테이지 기록이 300 스테이지 미만자만 참여가능하며, 24시간 동안 진행됩니다. 순위에 따른 보상은 메일로 자동 지급됩니다.");
                break;
            case ePvPType.IntermediateDaily:
                message = Locale.Text("중수 PvP 모드로 최대 클리어 스테이지 기록이 300~3000 스테이지 미만자만 참여가능하며, 24시간 동안 진행됩니다. 순위에 따른 보상은 메일로 자동 지급됩니다.");
                break;
            case ePvPType.ExpertDaily:
                message = Locale.Text("숙련자 PvP 모드로 최대 클리어 스테이지 기록이 3000 스테이지 이상자만 참여가능하며, 24시간 동안 진행됩니다. 순위에 따른 보상은 메일로 자동 지급됩니다.");
                break;
            case ePvPType.TotalServerPvP:
                message = Locale.Text("통합 서버 PvP 모드로 참여 제한이 없으며, 7일간의 시즌 종료 후 순위에 따른 보상이 메일로 자동 지급됩니다.");
                break;
            default:
                break;
        }

        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, message);
    }

    /// <summary>
    /// Disables the refresh button on every row through the menu, updates common PvP info, then
    /// asks the server for this player's PvP info. OnResult re-enables the buttons 5 seconds after
    /// a successful reply.
    /// </summary>
    public void OnClick_Refresh()
    {
        SoundManager.PlayButtonClick();
        this.pvpMenu.SetRefreshButtonEnable(false);
        Singleton<DataManager>.Instance.commonData.pvpInfo.UpdatePvPInfo();
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetRefreshMyPvPInfo);
    }

    public void SetRefreshButtonEnable(bool enable)
    {
        this.refreshButton.isEnabled = enable;
    }

    /// <summary>
    /// Rechecks the same stage bands as UpdateButton first, so an out-of-band click returns with no
    /// sound or request.
    /// </summary>
    public void OnClick_SearchPvP()
    {
        if (pvpType == ePvPType.ExpertDaily)
        {
            if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 3000)
            {
                return;
            }
        }
        else if (pvpType == ePvPType.IntermediateDaily)
        {
            if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 300
                || Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 3000)
            {
                return;
            }
        }
        else if (pvpType == ePvPType.BeginnerDaily)
        {
            if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 300)
            {
                return;
            }
        }

        if (enter)
        {
            return;
        }

        SoundManager.PlayButtonClick();

        // A nickname is required before the ticket check; without one a user-info box is shown
        // instead.
        if (Singleton<DataManager>.Instance.userData.IsSettingNickname())
        {
            if (Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.PvPTicket))
            {
                // Set before the request goes out, so a second click during the wait returns
                // early.
                this.enter = true;
                // Disables the search buttons on all rows, which also sets enter on each of them.
                SingletonMono_Destroyable<PvPUI>.Instance.pvp.SetButtonEnable(false);
                RequestSearchPvPClass request = new RequestSearchPvPClass();
                request.userID = Singleton<DataManager>.Instance.GetUserID();
                request.pvpType = this.pvpType;
                SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SearchPvP, request.ToJson());
            }
            else
            {
                // Shows the not-enough-asset dialog for one PvP ticket.
                SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.PvPTicket, 1);
            }
        }
        else
        {
            SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SettingUserInfo);
        }
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if(apiType == eServerAPIType.SearchPvP)
        {
            if (result == eServerResult.Success)
            {
                // On success the data is cast directly to SearchPvPResultClass.
                SearchPvPResultClass resultData = (SearchPvPResultClass)data;

                // Stores the opponent before StartPvP, then clears DPS data for PvP and switches
                // the main menu to the Hero DPS view with the main menu disabled.
                Singleton<DataManager>.Instance.SetOtherUserData(resultData.opponent);
                SingletonMono_Destroyable<GameManager>.Instance.StartPvP(pvpType, resultData);
                SingletonMono_Destroyable<DPSManager>.Instance.DoClear(eGameType.PvP);
                SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.Hero, false);
                SingletonMono_Destroyable<MainMenu>.Instance.SetEnable(false);
                SingletonMono_Destroyable<HeroUI>.Instance.ShowMenu(eHeroMenu.DPS, 1);
            }
            else
            {
                // Any non-success result shows the no-opponent message and re-enables the search
                // buttons on all rows, clearing enter.
                SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("내 점수가 너무 높거나 낮아 적당한 PvP 상대를 찾지 못했습니다."));
                SingletonMono_Destroyable<PvPUI>.Instance.pvp.SetButtonEnable(true);
            }
        }
        else if(apiType == eServerAPIType.GetRefreshMyPvPInfo)
        {
            if (result == eServerResult.Success)
            {
                MyPvPInfoClass resultData = (MyPvPInfoClass)data;
                Singleton<DataManager>.Instance.userData.userSaveData.myPvPInfo = resultData;
                UpdateInfo();
                // Invoke looks the method up by name, so the string must match
                // EnableRefreshButton.
                Invoke("EnableRefreshButton", 5f);
            }
        }
    }

    void EnableRefreshButton()
    {
        pvpMenu.SetRefreshButtonEnable(true);
    }

    /// <summary>
    /// Only a confirmed SettingUserInfo box reacts, with a toast; every other box result is
    /// ignored.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if(messageBoxType == eMessageBoxType.SettingUserInfo)
        {
            if(result == eMessageBoxResult.Confirm)
            {
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("PvP 참여가 가능합니다."));
            }
        }
    }

    /// <summary>
    /// Keeps enter as the inverse of the button state: disabling sets it and enabling clears it.
    /// </summary>
    public void SetButtonEnable(bool enable)
    {
        this.searchButton.isEnabled = enable;

        if(enable)
        {
            this.enter = false;
        }
        else
        {
            this.enter = true;
        }
    }
}
