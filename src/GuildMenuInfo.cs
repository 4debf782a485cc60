/*
 * Shows the guild information page. Show fills the header from the joined guild's data. On the
 * first show, or after the guild number changes, it clears the grid and builds ten level rows 0.1
 * seconds later through Invoke. Later shows only update those rows and reset the scroll view. Each
 * click handler first checks that no message box is open and that the player is still in a guild,
 * and confirming the guild management box returns to the world map.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildMenuInfo : MonoBehaviour, iMessageBox
{
    public UIPanel panel;
    public UIGrid grid;
    public UISprite guildIcon;
    public UILabel guildLevel;
    public UILabel guildName;
    public UILabel guildExp;
    public UISprite guildExpProgress;

    /// <summary>
    /// Set on each Show from DataManager; AddItem reads it when building the rows.
    /// </summary>
    private UserGuildData guildData;
    private List<GuildLevelInfoItem> guildLevelInfoList = new List<GuildLevelInfoItem>();
    private SpringPanel springPanel = null;

    private bool inited = false;
    /// <summary>
    /// Together with inited, this forces the rows to be rebuilt when a different guild is shown. It
    /// starts at 0.
    /// </summary>
    private int prevGuildNo = 0;

    #region public 

    public void Show()
    {
        guildData = Singleton<DataManager>.Instance.userData.userGuildData;
        if (false == Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
        {
            SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            return;
        }

        guildIcon.spriteName = Util.GetGuildIcon(guildData.guildInfo.guildMark);
        guildIcon.GetComponent<UIButton>().normalSprite = guildIcon.spriteName;
        guildName.text = guildData.guildInfo.guildName;
        guildLevel.text = string.Format("Lv {0}", guildData.GetGuildLevel());
        // For example, 450 current, 1000 needed and a progress of 0.456 give "450/1000(45%)",
        // because the percentage is floored.
        guildExp.text = string.Format("{0}/{1}({2}%)", guildData.GetGuildCurrentExp(), guildData.GetNeedExpNextLevel(), Mathf.FloorToInt(guildData.GetGuildExpProgress() * 100));
        guildExpProgress.fillAmount = guildData.GetGuildExpProgress();

        // A changed guild number clears inited, so the rows are rebuilt for the new guild.
        if (prevGuildNo != guildData.guildInfo.guildNo)
        {
            inited = false;
            prevGuildNo = guildData.guildInfo.guildNo;
        }

        if (false == inited)
        {
            inited = true;

            Util.DestroyChild(grid.gameObject, true);
            // AddItem is called by name after 0.1 seconds, so renaming it breaks this call without
            // a compile error.
            Invoke("AddItem", 0.1f);
        }
        else
        {
            UpdateItem();
            ResetView();
        }
    }
    #endregion

    #region private
    private void UpdateItem()
    {
        for (int i = 0; i < guildLevelInfoList.Count; i++)
        {
            guildLevelInfoList[i].UpdateInfo();
        }
    }

    private void AddItem()
    {
        guildLevelInfoList.Clear();
        // Builds ten rows, one for each level from 1 to 10. Each row gets the guild info and its
        // level number.
        for (int i = 1; i <= 10; i++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "GuildLevelInfoItem");
            go.transform.SetParent(grid.transform);
            // SetParent keeps the world transform by default, so scale and local position are
            // reset here and the grid lays the row out.
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = Vector3.zero;

            GuildLevelInfoItem item = go.GetComponent<GuildLevelInfoItem>();
            item.Init(guildData.guildInfo, i);
            guildLevelInfoList.Add(item);
        }
        ResetView();
    }

    private void ResetView()
    {
        grid.Reposition();
        // After the grid is laid out, the panel position and clip offset are set to fixed values
        // and the panel size is updated.
        panel.transform.localPosition = new Vector3(0, 81.19f, 0);
        panel.clipOffset = new Vector2(0, -155.6f);
        Util.SetPanelSize(panel);

        if (null == springPanel)
        {
            springPanel = panel.transform.transform.GetComponent<SpringPanel>();
        }

        if (null != springPanel)
        {
            // A running spring would keep pulling the panel, so its coroutines are stopped and its
            // target is set to the new position.
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void SetShow(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public void OnClick_GuildManage()
    {
        // Each handler returns early while another message box is open, and sends a player who has
        // left the guild back to the world map.
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
        {
            return;
        }

        if (false == Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
        {
            SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            return;
        }

        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildManage);
    }

    public void OnClick_Gift()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
        {
            return;
        }

        if (false == Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
        {
            SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            return;
        }

        SoundManager.PlayButtonClick();
        // Shows a toast instead of opening a message box.
        SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, Locale.Text("준비중입니다."), 0, 2.3f);
    }

    public void OnClick_GuildExpLog()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
        {
            return;
        }

        if (false == Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
        {
            SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            return;
        }

        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.Guildlnfo);
    }

    public void OnClick_GuildHelp()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
        {
            return;
        }

        if (false == Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
        {
            SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            return;
        }

        SoundManager.PlayButtonClick();
        // Help text on leaving a guild and on the automatic removal of an inactive guild master.
        // It goes through Locale.Text and is shown in a SimpleOK box.
        string msg = Locale.Text("[b]* 길드 탈퇴[/b]\r\n- 정보 탭의 길드 관리 아이콘 터치->길드원 관리->탈퇴 버튼 터치\r\n - 길드 탈퇴 시 10시간 동안 길드 가입 및 가입 신청이 불가능합니다.\r\n\r\n[b] * 길드 마스터 자동 탈퇴 처리[/b]\r\n - 7일간 비접속인 길드 마스터는 자동으로 탈퇴 처리되며, 길드 가입일일 순으로 길드 마스터 권한이 위임됩니다.");
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, msg);
    }

    #endregion

    #region OnResult

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (eMessageBoxType.GuildManage == messageBoxType)
        {
            // Only a Confirm from the guild management box is handled, and it returns to the world
            // map.
            if (result == eMessageBoxResult.Confirm)
            {
                SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            }
        }
    }
    #endregion
}
