/*
 * One selectable guild mark icon, used both when creating a guild and in the management window.
 * Its sprite comes from its mark index, and its selected state is stored only as the active state
 * of selectFrame. Clicking it asks whichever owner set it up to make it the single selected icon.
 */
using UnityEngine;



public class GuildMarkItem : MonoBehaviour {

	public UISprite icon;
	public GameObject selectFrame;
	CreateGuild createGuild;
	GuildManage guildManage;
	int index;



	public void Init(CreateGuild createGuild, int index) {

		this.createGuild = createGuild;
		this.index = index;
		icon.spriteName = Util.GetGuildIcon( index );
		SetSelect( false );
	}

	/// <summary>
	/// Preselects the icon whose index equals the guild's current mark, so the settings tab opens
	/// with the existing mark chosen.
	/// </summary>
	public void Init(GuildManage guildManage, int index) {

		this.guildManage = guildManage;
		this.index = index;
		icon.spriteName = Util.GetGuildIcon( index );

		if ( Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildMark == index )
			SetSelect( true );
		else
			SetSelect( false );
	}

	public void SetSelect(bool select) {

		selectFrame.SetActive( select );
	}

	public int GetIndex() {
		
		return index;
	}

	public bool IsSelected() {

		return selectFrame.activeSelf;
	}

	#region Onclick
	public void OnClick_Select() {

		SoundManager.PlayButtonClick();

		// Only the owner passed to the Init that was called is set; createGuild is checked first
		// when non-null.
		if ( createGuild != null )
			createGuild.SetSelectIcon( this );
		else
			guildManage.SetSelectIcon( this );
	}
	#endregion
}
