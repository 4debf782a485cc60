/*
 * One user entry in the dungeon friend list, showing portrait, nickname and highest cleared stage;
 * a click opens that user's info box unless SetToggleDisable has locked the entry. Init clears the
 * lock, so a reused entry becomes clickable again.
 */
using UnityEngine;


using Sysanex;

public class DungeonFriendItem : MonoBehaviour, iMessageBox
{
	public UIToggle toggle;
	public UISprite icon;
	public UILabel nickname;
	public UILabel stage;
	private ArmyUserInfoClass userData;
	private bool isDisable = false;
	
	public void Init(ArmyUserInfoClass userData, bool selected)
	{
		this.userData = userData;
		this.toggle.value = selected;
		isDisable = false;
		icon.spriteName = Util.GetPortrait(userData.portrait);
		nickname.text = userData.nickname;
		stage.text = string.Format("{0}: {1}", Locale.Text("최고 클리어 스테이지"), userData.realMaxStage);
	}
	
	public void OnClick_UserInfo()
	{
		if (isDisable)
		{
			return;
		}
		
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ShowUserInfo, userData.userNo);
	}
	
	public void SetToggleDisable()
	{
		isDisable = true;
		this.toggle.enabled = false;
	}
	
	public ArmyUserInfoClass GetArmyData()
	{
		return this.userData;
	}

	/// <summary>
	/// The info box needs no handling of its result.
	/// </summary>
	public void OnResult( eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go )
	{
	}
}
