/*
 * One respect log row showing portrait, nickname and date; tapping it opens the user-info box for
 * that user number.
 */
using UnityEngine;
using Sysanex;

public class RespectLogItem : MonoBehaviour, iMessageBox
{
	public UISprite portrait;
	public UILabel nickname;
	public UILabel date;

	private RespectLogInfoClass log;

	//-------------

	public void Init(RespectLogInfoClass log)
	{
		this.log = log;

		portrait.spriteName = Util.GetPortrait(log.portrait);
		nickname.text = log.userNickName;
		date.text = log.date;
	}

	//--------------------
	// UI Event

	public void OnClick_Item()
	{
		SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.ShowUserInfo, log.userNo );
	}

	//-------------

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
