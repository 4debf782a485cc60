/*
 * Runs the same name checks as the free rename panel, but the change costs 500 Jewel. With enough
 * Jewel, the cost is deducted, the name is stored and the data is force-saved before the box
 * closes. Otherwise a not-enough-asset box is opened with this panel as listener.
 */
using UnityEngine;
using System;

public class SettingNicknamePay : MonoBehaviour, iMessageBox
{
    public UILabel title;
    public UILabel info;
    public UILabel nicknameLabel;
    public UIInput nicknameInput;
    public UILabel nickname;
    public UIButton button;
    public UILabel buttonLabel;

    public void Show()
    {
        title.text = Locale.Text("닉네임 설정");
        info.text = Locale.Text("변경할 닉네임을 입력하세요.");
        nicknameLabel.text = Locale.Text("닉네임");
        buttonLabel.text = Locale.Text("닉네임 설정");
        nickname.text = string.Empty;
    }

    public void OnClick_Ok()
    {
        SoundManager.PlayButtonClick();

        int pos = nickname.text.IndexOf(Environment.NewLine);

        if (pos != -1)
        {
            nickname.text = nickname.text.Substring(0, pos);
        }

        pos = nickname.text.IndexOf('\n');

        if (pos != -1)
        {
            nickname.text = nickname.text.Substring(0, pos);
        }

        nicknameInput.value = nickname.text;

        if (nickname.text.IndexOf(' ') != -1)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("공백은 포함될 수 없습니다."), 0, 2.3f);

            nickname.text = nickname.text.Replace(" ", string.Empty);

            nicknameInput.value = nickname.text;

            return;
        }

        if (Util.CheckingSpecialText(nickname.text) == true)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("특수 문자는 입력할 수 없습니다."), 0, 2.3f);

            return;
        }

        // The width limits of 29 to 114 apply to the label's printed size, and they are checked
        // before any Jewel is touched.
        if (nickname.printedSize.x < 29.0f)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("닉네임이 너무 짧습니다."), 0, 2.3f);

            return;
        }

        if (nickname.printedSize.x > 114.0f)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("닉네임이 너무 깁니다."), 0, 2.3f);

            return;
        }

        // Every validation must pass before this point, so a rejected name never costs Jewel.
        if (DataManager.Instance.IsEnoughAsset(Sysanex.eAssetType.Jewel, 500))
        {
            // The deduction comes before ForceSaveData, so the spent Jewel and the new name are
            // written by the same save.
            DataManager.Instance.UpdateAsset(Sysanex.eAssetType.Jewel, -500);

            DataManager.Instance.userData.userSaveData.nickName = nickname.text;
            DataManager.Instance.ForceSaveData();

            MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
        }
        else
        {
            // OnResult below does nothing, so after this box is dismissed the panel stays open
            // with the name unchanged.
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, Sysanex.eAssetType.Jewel, 500, true);
        }
    }
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
