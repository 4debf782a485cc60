/*
 * Lets the player pick one of 52 portrait icons. Show clears the grid and schedules AddItem after
 * 0.1 seconds. AddItem creates items numbered 1 to 52 and resets the scroll view, and each item
 * calls back into SetSelectIcon. OnClick_Ok stores the selected index as portraitIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingUserIcon : MonoBehaviour
{
    public UILabel title;
    public UILabel info;
    public UIButton button;
    public UILabel buttonLabel;
    public UILabel userIcon;
    public UIPanel panel;
    public UIGrid grid;

    private SpringPanel springPanel;

    private List<UserIconItem> iconList = new List<UserIconItem>();

    public void Show()
    {
        // The inner scroll panel is drawn one depth above this panel so the icons render on top of
        // it.
        panel.depth = GetComponent<UIPanel>().depth + 1;

        title.text = Locale.Text("유저 아이콘 변경");
        info.text = Locale.Text("변경할 유저 아이콘을 선택해주세요.");
        buttonLabel.text = Locale.Text("유저 아이콘 설정");
        userIcon.text = Locale.Text("유저 아이콘");

        Util.DestroyChild(grid.gameObject, true);

        Invoke("AddItem", 0.1f);
    }

    private void AddItem()
    {
        iconList.Clear();

        for (int i = 1; i <= 52; ++i)
        {
            // Scale and position are reset after parenting so every item starts at unit scale
            // before grid.Reposition lays them out.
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

        panel.transform.localPosition = new Vector3(69.06f, -97.46f, 0.0f);
        panel.clipOffset = new Vector2(0.0f, 0.0f);

        if (springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            // Stopping the spring and retargeting it to the reset position keeps it from moving
            // the panel back to its earlier place.
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void SetSelectIcon(UserIconItem item)
    {
        // 초기화
        for(int i = 0, icount = iconList.Count; i < icount; ++i)
        {
            // Every item is deselected first, so only one icon is selected at a time.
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

        // When no item is selected, icon 1 is returned.
        return 1;
    }

    public void OnClick_Ok()
    {
        SoundManager.PlayButtonClick();

        DataManager.Instance.userData.userSaveData.portraitIndex = GetSelectedIndex();

        SingletonMono_Destroyable<Toast>.Instance.Hide();

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }
}
