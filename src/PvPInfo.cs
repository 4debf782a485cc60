/*
 * Holds the PvP season counts and finish dates, indexed by ePvPType and refreshed from the server.
 * The constructor sends the first GetPvPInfo request. After that, Update asks again about every 30
 * seconds once GameManager.inited is set. The request flag blocks a second call until OnResult
 * answers. OnResult copies the arrays on success, or shows a retry popup on failure.
 */
using Sysanex;
using UnityEngine;

public class PvPInfo : PvPInfoClass, iWWWResult
{
	private bool request;

	private float sumTime;

	public PvPInfo()
	{
		UpdatePvPInfo();
	}

	public void UpdatePvPInfo()
	{
		if (request)
		{
			return;
		}
		request = true;
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetPvPInfo);
	}

	public void Update()
	{
		if (GameManager.inited)
		{
			// sumTime must pass 30 before it resets, so the refresh runs on the first frame after
			// more than 30 seconds have built up.
			if (sumTime <= 30f)
			{
				sumTime += Time.deltaTime;
			}
			else
			{
				sumTime = 0f;
				UpdatePvPInfo();
			}
		}
	}

	public int GetCurrentSeasonCount(ePvPType pvpType)
	{
		return seasonCount[(int)pvpType];
	}

	public string GetCurrentSeasonFinishDate(ePvPType pvpType)
	{
		return seasonFinishDate[(int)pvpType];
	}

	/// <summary>
	/// Shows at most two units and drops the smaller one when it is zero; for example, day, hour
	/// and minute parts of 0, 2 and 0 give only the hours, and seconds appear only when days, hours
	/// and minutes are all 0.
	/// </summary>
	public string GetRemainTime(ePvPType pvpType)
	{
		if (GetCurrentSeasonFinishDate(pvpType) == string.Empty)
		{
			return "-";
		}
		long diffSec = Util.GetDiffSec(GetCurrentSeasonFinishDate(pvpType), Util.Now());
		// A finish date already in the past gives the localized "ended" text instead of a time.
		if (diffSec < 0)
		{
			return Locale.Text("종료");
		}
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
		if (apiType == eServerAPIType.GetPvPInfo)
		{
			if (result == eServerResult.Success)
			{
				PvPInfoClass pvpInfoClass = (PvPInfoClass)data;
				seasonCount = pvpInfoClass.seasonCount;
				seasonFinishDate = pvpInfoClass.seasonFinishDate;
			}
			else
			{
				SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.RetryConnectToServer, string.Empty, string.Empty, string.Empty, string.Empty);
			}
			request = false;
		}
	}
}
