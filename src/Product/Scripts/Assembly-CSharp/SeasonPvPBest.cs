/*
 * Shows the season's best PvP player, with portrait and nickname, once every mission is complete,
 * and refreshes it from the server. Init hides the panel and sends the first request. The server
 * callback stores the result, sets inited and resets the timer, and from then on Update sends a
 * new request every 500 s of accumulated frame time. SetShow decides visibility from the option
 * check, whether a best user exists, and whether the prologue has been shown. Clicking the panel
 * opens that user's info box.
 */
using Sysanex;
using UnityEngine;

public class SeasonPvPBest : SingletonMono<SeasonPvPBest>, iMessageBox, iWWWResult
{
	public UnityEngine.GameObject main;

	public UISprite portrait;

	public UILabel nickname;

	private SeasonBestUserClass bestUser;

	private float sumTime;

	/// <summary>
	/// Refresh interval in seconds; Update compares against the same value 500f.
	/// </summary>
	private const float UPDATE_DELAY = 500f;

	/// <summary>
	/// Set only by a successful server response, so periodic refreshes never start if the first
	/// request fails.
	/// </summary>
	private bool inited;

	public void Init()
	{
		this.SetShow(false);
		if (!MissionManager.Instance.CompletedAllMission())
		{
			return;
		}
		WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestSeasonBestUser);
	}

	private void RequestSeasonBestUser()
	{
		if (!MissionManager.Instance.CompletedAllMission())
		{
			return;
		}
		if (!this.CanDisplay())
		{
			return;
		}
		WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestSeasonBestUser);
	}

	public void SetShow(bool show)
	{
		// Showing is refused when the display option rules it out, but this check only applies
		// once GameManager is initialised. Hiding is always allowed.
		if (GameManager.inited && !this.CanDisplay() && show)
		{
			return;
		}
		// Without a best user there is nothing to display, so show requests are ignored.
		if (show && this.bestUser == null)
		{
			return;
		}
		this.main.SetActive(show);
	}

	private void Update()
	{
		if (!GameManager.inited)
		{
			return;
		}
		if (!this.inited)
		{
			return;
		}
		if (!MissionManager.Instance.CompletedAllMission())
		{
			return;
		}
		if (this.sumTime < 500f)
		{
			this.sumTime += UnityEngine.Time.deltaTime;
		}
		else
		{
			this.RequestSeasonBestUser();
			this.sumTime = 0f;
		}
	}

	public void UpdateInfo(SeasonBestUserClass bestUser)
	{
		this.bestUser = bestUser;
		if (bestUser == null)
		{
			this.SetShow(false);
			return;
		}
		this.SetShow(true);
		this.nickname.text = bestUser.nickname;
		this.portrait.spriteName = Util.GetPortrait(bestUser.portrait);
		// Even with data, the panel stays hidden until the player has seen the prologue.
		if (!DataManager.Instance.userData.IsFinishedShowPrologue())
		{
			this.SetShow(false);
		}
	}

	public void OnClick_UserInfo()
	{
		if (InventoryUI.Instance.characterInventory.IsShow())
		{
			return;
		}
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.Show(this, eMessageBoxType.ShowUserInfo, this.bestUser.userNo);
	}

	public int GetBestUserNo()
	{
		// Returns 0 when no best user has loaded yet.
		if (this.bestUser == null)
		{
			return 0;
		}
		return this.bestUser.userNo;
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, UnityEngine.GameObject go)
	{
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.RequestSeasonBestUser && result == eServerResult.Success)
		{
			this.UpdateInfo((SeasonBestUserClass)data);
			this.inited = true;
			this.sumTime = 0f;
		}
	}

	public bool CanDisplay()
	{
		// Display is allowed unless the SeasonBestUserDisplay option equals 1. Even with that
		// value, it is still allowed when the save data's CanRespect returns true.
		return GameOption.GetOptionValue(eOptionType.SeasonBestUserDisplay) != 1 || DataManager.Instance.userData.userSaveData.CanRespect();
	}

	public void CheckCanShow()
	{
		this.SetShow(this.CanDisplay());
	}
}
