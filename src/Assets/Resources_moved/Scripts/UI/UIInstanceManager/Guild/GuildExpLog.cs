/*
 * Shows the guild experience log. Show clears the list, hides the empty notice and requests the
 * log for the player's guild. OnResult stores a successful reply, adds one row per entry and
 * resets the scroll position. The notice appears when no log is stored or the stored log has a
 * null or empty entry list.
 */
using UnityEngine;
using Sysanex;

public class GuildExpLog : MonoBehaviour, iWWWResult
{
	public UIPanel panel;
	public UIGrid grid;
	public UILabel title;
	public UILabel info;

	private SpringPanel springPanel;

	/// <summary>
	/// Last successful reply; AddItem and OnResult both read it.
	/// </summary>
	private GuildExperienceLogDataClass logList;

	public void Show()
	{
		this.panel.depth = GetComponent<UIPanel>().depth + 1;

		Util.SetTitleFont( this.title );
		this.title.text = Locale.Text( "길드 경험치 로그" );

		info.gameObject.SetActive( false );
		info.text = Locale.Text( "길드 경험치 로그가 없습니다." );

		Util.DestroyChild( this.grid.gameObject, true );

		RequestGuildExperienceLogClass req = new RequestGuildExperienceLogClass();
		req.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;

		SingletonMono<WWWManager>.Instance.CallServerAPI( this, eServerAPIType.RequestGuildExperienceLog, req.ToJson() );
	}

	private void AddItem()
	{
		if ( this.logList == null )
		{
			return;
		}

		// A reply without an entry array builds nothing and skips ResetView.
		if ( this.logList.logList == null )
		{
			return;
		}

		GuildExperienceLogClass[] userLogList = this.logList.logList;
		for ( int i = 0; i < userLogList.Length; i++ )
		{
			GameObject go = Util.CreateGameObject( eGamePrefabType.UI, "GuildExpLogItem" );
			go.transform.SetParent( this.grid.transform );
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			GuildExpLogItem item = go.GetComponent<GuildExpLogItem>();
			item.Init( userLogList[i] );
		}

		this.ResetView();
	}

	private void ResetView()
	{
		this.grid.Reposition();
		this.panel.transform.localPosition = new Vector3( 0f, -58.5f, 0f );
		this.panel.clipOffset = new Vector2( 0f, 110f );

		if ( this.springPanel == null )
		{
			this.springPanel = this.panel.transform.GetComponent<SpringPanel>();
		}

		if ( this.springPanel != null )
		{
			this.springPanel.StopAllCoroutines();
			this.springPanel.target = this.panel.transform.localPosition;
		}
	}

	public void OnResult( eServerAPIType apiType, eServerResult result, object data )
	{
		if ( apiType == eServerAPIType.RequestGuildExperienceLog )
		{
			if ( result == eServerResult.Success )
			{
				this.logList = (GuildExperienceLogDataClass)data;
				this.AddItem();
			}

			// Checked after every reply for this API, success or not. For example, a successful
			// reply with zero entries builds no rows and shows the notice.
			if ( logList == null )
			{
				info.gameObject.SetActive( true );
			}
			else if ( logList.logList == null )
			{
				info.gameObject.SetActive( true );
			}
			else if ( logList.logList.Length == 0 )
			{
				info.gameObject.SetActive( true );
			}
		}
	}
}
