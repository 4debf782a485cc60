/*
 * Handles first-time user setup by combining the nickname checks with the 52-icon picker. Show
 * clears the name and schedules AddItem after 0.1 seconds to fill the grid, and icon items report
 * clicks through SetSelectIcon. OnClick_Ok validates the name, then stores the name, the chosen
 * icon and a settingNickname flag of true, and force-saves them together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SettingUserInfo : MonoBehaviour
{
    public UILabel title;
    public UILabel info;
    public UILabel nicknameLabel;
    public UILabel nickname;
    public UIInput nicknameInput;
    public UIButton button;
    public UILabel buttonLabel;
    public UILabel userIcon;
    public UIPanel panel;
    public UIGrid grid;

    private SpringPanel springPanel;

    private List<UserIconItem> iconList = new List<UserIconItem>();

    public void Show()
    {
        // The icon panel is raised one depth above this panel so the list draws over it.
        panel.depth = GetComponent<UIPanel>().depth + 1;

        title.text = Locale.Text("유저 정보 설정");
        info.text = Locale.Text("먼저 닉네임과 대표 아이콘을 설정해주세요.");
        nicknameLabel.text = Locale.Text("닉네임");
        buttonLabel.text = Locale.Text("유저 정보 설정");
        userIcon.text = Locale.Text("유저 아이콘");
        nickname.text = string.Empty;

        Util.DestroyChild(grid.gameObject, true);

        Invoke("AddItem", 0.1f);
    }

    private void AddItem()
    {
        iconList.Clear();


        // Item indices run from 1 to 52, which matches the fallback of 1 in GetSelectedIndex.
        for (int i = 1; i <= 52; ++i)
        {
            GameObject getIcon = Util.CreateGameObject(eGamePrefabType.UI, "UserIconItem");
            getIcon.transform.SetParent(grid.transform);
            getIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            getIcon.transform.localPosition = Vector3.zero;

            UserIconItem getComponentInChild = getIcon.GetComponent<UserIconItem>();
            getComponentInChild.Init(this, i);
            iconList.Add(getComponentInChild);
        }

        ResetView();
    }

    private void ResetView()
    {
        grid.Reposition();

        // The fixed position and zero clip offset put the list back at its start. The SpringPanel
        // is then stopped and retargeted there so it does not pull the view elsewhere.
        panel.transform.localPosition = new Vector3(69.06f, -97.46f, 0.0f);
        panel.clipOffset = new Vector2(0.0f, 0.0f);

        if (springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void SetSelectIcon(UserIconItem item)
    {
        // 초기화
        for (int i = 0, icount = iconList.Count; i < icount; ++i)
        {
            // All items are deselected first, which keeps at most one icon selected.
            iconList[i].SetSelect(false);
        }

        item.SetSelect(true);
    }

    private int GetSelectedIndex()
    {
        for (int i = 0, icount = iconList.Count; i < icount; ++i)
        {
            UserIconItem getData = iconList[i];

            if (getData.IsSelected() == true)
            {
                return getData.GetIndex();
            }
        }

        // With no selection the method yields icon 1, so the player can confirm without picking an
        // icon.
        return 1;
    }

    public void OnClick_Ok()
    {
        SoundManager.PlayButtonClick();

        int pos;

        // The name is cut at the first line break, trying Environment.NewLine and then a bare
        // '\n', so a pasted "Name\nRest" becomes "Name".
        pos = nickname.text.IndexOf(Environment.NewLine);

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

        // Spaces are stripped in the input but nothing is saved, so the player must press again.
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

        // The limits apply to the printed width, between 29 and 114, not to the character count.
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

        // All three fields are set before the single ForceSaveData call, so they are saved
        // together.
        DataManager.Instance.userData.userSaveData.settingNickname = true;
        DataManager.Instance.userData.userSaveData.nickName = nickname.text;
        DataManager.Instance.userData.userSaveData.portraitIndex = GetSelectedIndex();
        DataManager.Instance.ForceSaveData();

        SingletonMono_Destroyable<Toast>.Instance.Hide();

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }
}
