/*
 * One read-only elite squad row: Init fills the portrait, flag, nickname and best cleared stage
 * from a guild member, and a click opens that member's profile box.
 */
using UnityEngine;
using Sysanex;

public class GuildEliteBattleSquadItem : MonoBehaviour, iMessageBox
{
	public UISprite icon;
	public UISprite flag;
	public UILabel nickname;
	public UILabel stage;

	private GuildUserInfo userInfo;

	public void Init( GuildUserInfo userInfo )
	{
		this.userInfo = userInfo;

		this.icon.spriteName = Util.GetPortrait( userInfo.portraitIndex );
		this.nickname.text = userInfo.userNickName;
		this.flag.spriteName = userInfo.location;
		this.stage.text = string.Format( "{0}: {1}", Locale.Text( "최고 클리어 스테이지" ), userInfo.realMaxClearStage );
	}

	public void OnClick_UserInfo()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show( this, eMessageBoxType.ShowUserInfo, this.userInfo.userNo );
	}

	public void OnResult( eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go )
	{

	}
}
