/*
 * One row of the guild experience log. Init prefixes the log time in brackets and picks a
 * localized message by log type, with the amount coming from
 * CommonDefinition.GetGuildIncreaseExpAmount for that type. The attendance milestone types show a
 * fixed count of 5, 10 or 20 members instead of a nickname. A click opens a profile only for
 * single-member attendance and guild battle win entries.
 */
using UnityEngine;
using Sysanex;

public class GuildExpLogItem : MonoBehaviour, iMessageBox
{
	public UILabel content;

	private GuildExperienceLogClass log;

	public void Init( GuildExperienceLogClass log )
	{
		this.log = log;
		// A log type not listed here leaves content unchanged.
		switch ( log.guildExpLogType )
		{
		case eGuildExperienceLogType.MemberAttendance:
			this.content.text = string.Format( "[{0}] {1}", log.logTime, string.Format( Locale.Text( "유저 {0} 출석 길드 경험치 보상 +{1}" ), GetUserNickName(), GetPoint() ) );
			break;

		case eGuildExperienceLogType.MemberAttendance5:
			this.content.text = string.Format( "[{0}] {1}", log.logTime, string.Format( Locale.Text( "길드원 출석 {0}명 길드 경험치 보상 +{1}" ), 5, GetPoint() ) );
			break;

		case eGuildExperienceLogType.MemberAttendance10:
			this.content.text = string.Format( "[{0}] {1}", log.logTime, string.Format( Locale.Text( "길드원 출석 {0}명 길드 경험치 보상 +{1}" ), 10, GetPoint() ) );
			break;

		case eGuildExperienceLogType.MemberAttendance20:
			this.content.text = string.Format( "[{0}] {1}", log.logTime, string.Format( Locale.Text( "길드원 출석 {0}명 길드 경험치 보상 +{1}" ), 20, GetPoint() ) );
			break;

		case eGuildExperienceLogType.MemberGuildBattleWin:
			this.content.text = string.Format( "[{0}] {1}", log.logTime, string.Format( Locale.Text( "유저 {0} 길드전 승리 경험치 보상 +{1}" ), GetUserNickName(), GetPoint() ) );
			break;

		case eGuildExperienceLogType.ResearchCompleted:
			this.content.text = string.Format( "[{0}] {1}", log.logTime, string.Format( Locale.Text( "유저 {0} 연구 완료 길드 경험치 보상 +{1}" ), GetUserNickName(), GetPoint() ) );
			break;
		}
	}

	private string GetUserNickName()
	{
		return string.Format( "{0}", log.nickname );
	}

	private string GetPoint()
	{
		// The amount depends only on the log type, not on a value stored in the log entry.
		return string.Format( "{0}", CommonDefinition.GetGuildIncreaseExpAmount( log.guildExpLogType ) );
	}

	public void OnClick_UserInfo()
	{
		// Every other type returns without playing the click sound or opening a box.
		if ( this.log.guildExpLogType != eGuildExperienceLogType.MemberAttendance && this.log.guildExpLogType != eGuildExperienceLogType.MemberGuildBattleWin )
		{
			return;
		}

		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.ShowUserInfo, this.log.userNo );
	}

	public void OnResult( eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go )
	{

	}
}
