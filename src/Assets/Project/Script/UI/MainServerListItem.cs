/*
 * A row in a server list that shows the server name plus new and event badges. Init stores the
 * server info, and selecting the row passes its serverIndex to GameManager.
 */
using UnityEngine;

public class MainServerListItem : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public GameObject newServer;
	public GameObject eventServer;

	private GameManager.MainServerInfo mainServerInfo;

	public void Init(GameManager.MainServerInfo mainServerInfo)
	{
		this.mainServerInfo = mainServerInfo;

		this.title.text = mainServerInfo.serverName;
		this.newServer.SetActive(mainServerInfo.isNewServer);
		this.eventServer.SetActive(mainServerInfo.isEventServer);
	}

	/// <summary>
	/// Only plays the click sound.
	/// </summary>
	public void OnClick_NewServerHelp()
	{
		SoundManager.PlayButtonClick();
	}

	public void OnClick_EventHelp()
	{
		SoundManager.PlayButtonClick();
		// Shows a simple OK message, with 30 filled in as the {0} placeholder.
		MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, string.Format(Locale.Text("이벤트 중인 서버에서 새로운 계정을 생성하면 {0}일 동안 스테이지 클리어 시 획득하는 골드 2배 버프가 적용됩니다."),
			30));
	}

	public void OnClick_Select()
	{
		SoundManager.PlayButtonClick();
		GameManager.Instance.SetMainServer(mainServerInfo.serverIndex);
	}

    /// <summary>
    /// The message box result is ignored.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        return;
    }
}
