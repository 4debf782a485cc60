/*
 * Row for one guild member's research log. It shows the portrait, the nickname, and either a
 * finished status or the time left until the research ends. Clicking the row opens that user's
 * info through the message box manager, with this row as the callback receiver.
 */
using UnityEngine;
using Sysanex;

public class UserResearchLogItem : MonoBehaviour, iMessageBox
{
	public UISprite							icon;
	public UILabel							nickname;
	public UILabel							info;

	UserGuildResearchUserLogInfoClass		userInfo;
	
	public void Init(UserGuildResearchUserLogInfoClass userInfo)
	{
		this.userInfo					= userInfo;

		icon.spriteName					= Util.GetPortrait(userInfo.portraitIndex);
		nickname.text					= userInfo.nickname;

		// Seconds from now until the research finishes. Zero or below counts as done.
		long		diffSec				= Util.GetDiffSec(userInfo.finishResearchTime, Util.Now());

		if(diffSec <= 0)
		{
			info.text					= Locale.Text("연구 완료(접속 필요)");
		}
		else
		{
			info.text					= string.Format(Locale.Text("연구 중(연구 완료 남은 시간: {0})"), GetRemainTime());
		}
	}

	/// <summary>
	/// Builds the remaining-time text at the two largest non-zero units. Hours drop the seconds,
	/// and a zero minute count is left out. For example, hour 1 and min 0 gives only the hour.
	/// Under a minute, seconds are clamped to 0 to 60.
	/// </summary>
	string GetRemainTime()
	{
		long			diffSec			= Util.GetDiffSec(userInfo.finishResearchTime, Util.Now());
		RemainTimeInfo	info			= Util.GetRemainTimeInfo(diffSec);
		
		if(info.hour > 0)
		{
			if(info.min > 0)
			{
				return string.Format("{0}{1} {2}{3}", info.hour, Locale.Text("시"), info.min, Locale.Text("분"));
			}
			else
			{
				return string.Format("{0}{1}", info.hour, Locale.Text("시"));
			}
		}
		else
		{
			if(info.min > 0)
			{
				if(info.sec > 0)
				{
					return string.Format("{0}{1} {2}{3}", info.min, Locale.Text("분"), info.sec, Locale.Text("초"));
				}
				else
				{
					return string.Format("{0}{1}", info.min, Locale.Text("분"));
				}
			}
			else
			{
				return string.Format("{0}{1}", Mathf.Clamp(info.sec, 0, 60), Locale.Text("초"));
			}
		}
	}
	
	public void OnClick_Item()
	{
		SoundManager.PlayButtonClick();

		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ShowUserInfo, userInfo.userNo);
	}
	
	/// <summary>
	/// Empty on purpose here: the message box result is ignored, and the interface only requires
	/// the method to exist.
	/// </summary>
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
