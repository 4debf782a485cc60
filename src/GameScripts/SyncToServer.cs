/*
 * Tracks whether the server-sync message is up. Show sets the flag and the localized text. Close
 * clears the flag and, once any popup opening animation has finished, closes the SyncToServer
 * message box if that box is open.
 */
using System.Collections;
using UnityEngine;

public class SyncToServer : SingletonMono_Destroyable<SyncToServer>
{
    public UILabel message;

    private bool isShow;

    public void Init()
    {
        isShow = false;
    }

    public void Show()
    {
        isShow = true;
        message.text = Locale.Text("서버와 동기화 중입니다.");
    }

    public void Close()
    {
        if (!isShow)
            return;

        isShow = false;
        StartCoroutine(coClose());
    }

    IEnumerator coClose()
    {
        // 열리는 애니메이션이 끝나야 닫을 수 있다.
        while (UIManager.Instance.IsPopupAnimating())
            yield return null;

        if (MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.SyncToServer))
            MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Close);
    }

    public bool IsShow()
    {
        return isShow;
    }
}
