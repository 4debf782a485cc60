/*
 * Keeps guild battle season counts and finish dates in step with the server. The constructor
 * starts a fetch, and Update asks again about every 30 seconds once the game is initialized.
 * OnResult copies the returned arrays into the inherited fields. The request flag stops a new call
 * from going out while one is still pending. Both arrays are read at the battle type minus one.
 */
using Sysanex;
using UnityEngine;

public class GuildBattleInfo : GuildBattleInfoClass, iWWWResult
{
	/// <summary>
	/// Set while a GetGuildBattleInfo call is pending; OnResult clears it on both success and
	/// failure.
	/// </summary>
	private bool request;

	private float sumTime;

	public GuildBattleInfo()
	{
		UpdateGuildBattleInfo();
	}

	public void UpdateGuildBattleInfo()
	{
		if (request)
		{
			return;
		}
		request = true;
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetGuildBattleInfo);
	}

	public void Update()
	{
		if (GameManager.inited)
		{
			// Frame time builds up in sumTime until it passes 30 seconds; then it resets and a
			// refresh is asked for, which UpdateGuildBattleInfo skips if a reply is still pending.
			if (sumTime <= 30f)
			{
				sumTime += Time.deltaTime;
			}
			else
			{
				sumTime = 0f;
				UpdateGuildBattleInfo();
			}
		}
	}

	public int GetCurrentSeasonCount(eGuildBattleType battleType)
	{
		if (battleType == eGuildBattleType.NONE)
		{
			return 0;
		}
		// Battle types start at 1, so type 1 reads element 0.
		return seasonCount[(int)(battleType - 1)];
	}

	public string GetCurrentSeasonFinishDate(eGuildBattleType battleType)
	{
		return seasonFinishDate[(int)(battleType - 1)];
	}

	public string GetRemainTime(eGuildBattleType battleType)
	{
		if (GetCurrentSeasonFinishDate(battleType) == string.Empty)
		{
			return "-";
		}
		long diffSec = Util.GetDiffSec(GetCurrentSeasonFinishDate(battleType), Util.Now());
		if (diffSec < 0)
		{
			return Locale.Text("종료");
		}
		// Only the two largest nonzero units are shown; for example, day 1, hour 2, min 30 gives
		// just the day and hour parts.
		RemainTimeInfo remainTimeInfo = Util.GetRemainTimeInfo(diffSec);
		if (remainTimeInfo.day > 0)
		{
			if (remainTimeInfo.hour > 0)
			{
				return $"{remainTimeInfo.day}{Locale.Text("일")} {remainTimeInfo.hour}{Locale.Text("시")}";
			}
			return $"{remainTimeInfo.day}{Locale.Text("일")}";
		}
		if (remainTimeInfo.hour > 0)
		{
			if (remainTimeInfo.min > 0)
			{
				return $"{remainTimeInfo.hour}{Locale.Text("시")} {remainTimeInfo.min}{Locale.Text("분")}";
			}
			return $"{remainTimeInfo.hour}{Locale.Text("시")}";
		}
		if (remainTimeInfo.min > 0)
		{
			return $"{remainTimeInfo.min}{Locale.Text("분")}";
		}
		return $"{remainTimeInfo.sec}{Locale.Text("초")}";
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.GetGuildBattleInfo)
		{
			if (result == eServerResult.Success)
			{
				GuildBattleInfoClass guildBattleInfoClass = (GuildBattleInfoClass)data;
				seasonCount = guildBattleInfoClass.seasonCount;
				seasonFinishDate = guildBattleInfoClass.seasonFinishDate;
			}
			else
			{
				// The cached arrays keep their old values and a retry popup is shown.
				SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.RetryConnectToServer, string.Empty, string.Empty, string.Empty, string.Empty);
			}
			request = false;
		}
	}
}
