/*
 * Fills a confirmation box with the chosen server and account name under localized labels. Its
 * button closes the box with a Confirm result through MessageBoxManager, and the code that opened
 * the box acts on that result.
 */
using UnityEngine;

public class ConfirmSelectServer : MonoBehaviour
{
    public UILabel title;
    public UILabel selectInfo;
    public UILabel info;
    public UILabel buttonLabel;

    public void Show(string server, string nickname)
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("서버 선택");
        selectInfo.text = string.Format("{0}: {1}\r\n{2}: {3}", Locale.Text("서버"), server, Locale.Text("계정"), nickname);
        info.text = string.Format(Locale.Text("* 기본 접속 서버와 계정은 게임 시작 시\r\n서버 목록에서 언제든지 변경 가능합니다."));

        buttonLabel.text = Locale.Text("기본 접속 계정으로 설정");
    }

    public void OnClick_SetServer()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }
}
