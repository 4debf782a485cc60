/*
 * Fills one guild chat line with the sender's portrait and "nickname: message" text, and opens the
 * sender's info box when clicked.
 */
using Sysanex;
using UnityEngine;

public class GuildChatItem : MonoBehaviour, iMessageBox
{
	public UISprite icon;

	public UILabel message;

	private GuildChatInfo chat;

	public void Init(GuildChatInfo chat)
	{
		this.chat = chat;
		icon.spriteName = Util.GetPortrait(chat.portraitIndex);
		message.text = string.Format("{0}: {1}", chat.userNickname, chat.message);
	}

	public void OnClick_ShowUserInfo()
	{
		// A click does nothing while another message box is open; the click sound also plays only
		// when the box actually opens.
		if (!SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
		{
			SoundManager.PlayButtonClick();
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ShowUserInfo, chat.userNo);
		}
	}

	/// <summary>
	/// Implemented only so this item can be passed as the message box owner; the result is ignored.
	/// </summary>
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
