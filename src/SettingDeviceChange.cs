/*
 * Shows the device-change panel. The explanation text is two localized strings joined by a line
 * break, and the button opens the account list box only when GPGSManager reports a non-empty ID.
 */
using UnityEngine;

public class SettingDeviceChange : MonoBehaviour, iMessageBox
{
    public UILabel title;
    public UILabel info;
    public UIButton button;
    public UILabel buttonLabel;

    public void Show()
    {
		Util.SetTitleFont(title);
		title.text = Locale.Text("디바이스 변경");
        buttonLabel.text = Locale.Text("디바이스 변경");

        info.text = string.Format("{0}\r\n{1}", Locale.Text("디바이스 변경은 구글 플레이에 로그인된 사용자만 가능하며, 변경하고자하는 디바이스에서 동일한 구글 플레이 아이디로 접속 후 '디바이스 변경' 버튼을 터치하고, 변경할 아이디를 선택하시면 재시작 후 변경이 완료됩니다.\r\n\r\n* 현재 안드로이드와 iOS 간의 디바이스 변경은 지원하고 있지않습니다."), Locale.Text("* 동일한 버전의 계정만 목록에 표시됩니다."));

        // An empty ID leaves the button disabled, so OnClick_Button cannot be reached.
        if(GPGSManager.Instance.GetID() == string.Empty)
        {
            button.isEnabled = false;
        }
        else
        {
            button.isEnabled = true;
        }
    }

	public void OnClick_Button()
    {
		SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.AccountList);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
