/*
 * Shows the buff settings dialog for a BuffItem, with the buff's name and remaining time. The
 * player can switch the buff off or on, after which the dialog closes with a Close result.
 */
using System.Net.Sockets;
using CodeStage.AntiCheat.ObscuredTypes;
using JsonFx.Json;
using UnityEngine;
using Sysanex;

public class BuffItemControl : MonoBehaviour
{
    public UILabel title;
    public UILabel info;
    public UILabel buttonDisable;
    public UILabel buttonEnable;

    private BuffItem buffItem;

    public void Show(BuffItem buffItem)
    {
        this.buffItem = buffItem;

        // Clears any toast currently on screen before the dialog text is filled in.
        Toast.Instance.Hide(true);

        Util.SetTitleFont(title);

        title.text = Locale.Text("버프 아이템 설정");
        // The remaining time is read once here and is not refreshed while the dialog stays open.
        info.text = string.Format("{0}: {1}\r\n{2}: {3}", Locale.Text("종류"), buffItem.GetBuffName(), Locale.Text("남은 시간"), buffItem.GetRemainTime());
        buttonDisable.text = Locale.Text("비활성화");
        buttonEnable.text = Locale.Text("활성화");
    }

    public void OnClick_Disable()
    {
        SoundManager.PlayButtonClick();

        // Uses the default showMessage, so the change is toasted. UpdateInfo then refreshes the
        // item's timer label.
        buffItem.SetEnable(false);

        buffItem.UpdateInfo();

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Close);

    }

    public void OnClick_Enable()
    {
        SoundManager.PlayButtonClick();

        buffItem.SetEnable(true);
        buffItem.UpdateInfo();

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Close);
    }
}
