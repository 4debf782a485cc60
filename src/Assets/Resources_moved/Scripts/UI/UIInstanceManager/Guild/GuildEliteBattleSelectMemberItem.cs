/*
 * One selectable row in the elite squad picker. It shows a member's portrait, flag, nickname and
 * best cleared stage, and a click opens the member's profile unless the row is disabled.
 */
using UnityEngine;
using Sysanex;

public class GuildEliteBattleSelectMemberItem : MonoBehaviour, iMessageBox
{
	public UIToggle toggle;
	public UISprite icon;
	public UISprite flag;
	public UILabel nickname;
	public UILabel stage;

	private GuildUserInfo userInfo;
	/// <summary>
	/// Set by SetToggleDisable and cleared by Init; while it is true, profile clicks do nothing.
	/// </summary>
	private bool isDisable = false;

	public void Init( GuildUserInfo userInfo )
	{
		this.userInfo = userInfo;
		this.isDisable = false;

		this.icon.spriteName = Util.GetPortrait( userInfo.portraitIndex );
		this.nickname.text = userInfo.userNickName;
		this.flag.spriteName = userInfo.location;
		this.stage.text = string.Format( "{0}: {1}", Locale.Text( "최고 클리어 스테이지" ), userInfo.realMaxClearStage );
	}

	public void OnClick_UserInfo()
	{
		if ( this.isDisable )
		{
			return;
		}

		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.ShowUserInfo, this.userInfo.userNo );
	}


	/// <summary>
	/// Disables the toggle component and blocks the profile click.
	/// </summary>
	public void SetToggleDisable()
	{
		this.isDisable = true;
		this.toggle.enabled = false;
	}

	public GuildUserInfo GetUserInfo()
	{
		return this.userInfo;
	}

	public void OnResult( eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go )
	{

	}
}
