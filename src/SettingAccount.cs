/*
 * Account settings panel that shows the user ID, a device change entry and a Google Play sign-in
 * row. The sign-in row's text is set in Show and again every frame in Update once
 * GameManager.inited is true, so it follows GPGSManager's login state. OnClick_Login logs out when
 * already logged on and logs in otherwise. OnClick_DeviceChange opens its message box with this as
 * the receiver.
 */
using UnityEngine;

public class SettingAccount : MonoBehaviour, iMessageBox
{
    public UILabel title;
    public UILabel[] optionTitle;
    public UILabel[] optionLabel;
    public UIButton login;
    public UISprite icon;

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("계정 설정");
		
		optionTitle[0].text = Locale.Text("계정 아이디");
		optionTitle[1].text = Locale.Text("디바이스");
		optionTitle[2].text = Locale.Text("구글 플레이");
		
		icon.spriteName = "googleplay_games";

        UpdateLabel();
        
		optionLabel[0].text = DataManager.Instance.GetUserID();
		optionLabel[1].text = Locale.Text("디바이스 변경");
    }

    void Update()
    {
        // Nothing is refreshed until the game manager has finished initializing.
        if (GameManager.inited == false)
        {
            return;
        }

        UpdateLabel();
    }

    void UpdateLabel()
    {
        if (!GPGSManager.Instance.IsLogon())
		{
			optionLabel[2].text = Locale.Text("구글 플레이 로그인");
		}
		else
		{
			optionLabel[2].text = Locale.Text("구글 플레이 로그아웃");
		}

        // Runs after each label update, so the icon's anchors are recomputed every frame while the
        // panel is active.
        icon.GetComponent<UIWidget>().UpdateAnchors();
    }

    public void OnClick_CopyUserID()
    {
        SoundManager.PlayButtonClick();
    }

    public void OnClick_DeviceChange()
    {
        SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingDeviceChange);
    }

    public void OnClick_Login()
	{
		UIManager.Instance.SetDontPause(320f);
		
		SoundManager.PlayButtonClick();

        if (GPGSManager.Instance.IsLogon())
		{
			GPGSManager.Instance.DoLogout();
		}
		else
		{
			GPGSManager.Instance.DoLogin();
		}
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
