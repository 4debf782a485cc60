/*
 * Shows guilds fetched from the server as a grid of GuildListItem rows and opens the search and
 * create dialogs through the message box manager. Show resets labels, buttons and the reload
 * cooldown, then calls GetGuildList, which clears the grid and sends the request. The reply comes
 * back through OnResult, which stores guildData and calls AddGuildItem; that builds the rows and
 * calls ResetView. Each row holds a reference back to this list and calls SetButtonEnable on it to
 * lock or unlock every button while a join request is pending. Reloads are throttled by canReload
 * and sumTime, which Update advances.
 */
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

public class GuildList : MonoBehaviour, iWWWResult, iMessageBox
{
    public UIPanel panel;
    public UIGrid grid;

    public UILabel title;
    public UILabel search;
    public UILabel create;
    public UILabel info;

    public UIButton searchButton;
    public UIButton createButton;
    public UIButton reloadButton;

    public GameObject crateButtonContainer;

    private SpringPanel springPanel;
    private List<GuildListItem> guildList = new List<GuildListItem>();
    private GuildListDataClass guildData;
    private bool canReload;
    private float sumTime;

    public void Show()
    {
        // Puts the scroll panel one depth above this popup's own UIPanel, so the rows draw over
        // the popup background.
        panel.depth = GetComponent<UIPanel>().depth + 1;

        Util.SetTitleFont(title);

        title.text = Locale.Text("길드 목록");
        search.text = Locale.Text("길드 검색");
        create.text = Locale.Text("길드 창설");
        info.text = Locale.Text("길드가 없습니다.");

        // Clears the cooldown, so the reload button works right away after each Show.
        canReload = true;
        sumTime = 0F;

        searchButton.isEnabled = true;
        createButton.isEnabled = true;
        reloadButton.isEnabled = true;

        // Keeps the empty-list label hidden until AddGuildItem sees the server reply.
        info.gameObject.SetActive(false);

        // A user who already belongs to a guild does not get the create button container.
        if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild() == true)
        {
            crateButtonContainer.SetActive(false);
        }

        GetGuildList();
    }

    private void Update()
    {
        // Reload cooldown: after a reload sumTime adds deltaTime each frame until it reaches 3
        // seconds, and the next frame sets canReload again. At 60 fps that is about 180 frames
        // plus one.
        if (canReload == false)
        {
            if (sumTime < 3F)
            {
                sumTime += Time.deltaTime;
            }
            else
            {
                canReload = true;
                sumTime = 0F;
            }
        }
    }

    private void GetGuildList(string search = "")
    {
        // Clears the previous reply first, so a failed request reaches AddGuildItem with null data
        // and shows the empty-list label.
        guildData = null;

        // Removes the old rows now, so the grid stays empty while the request is pending.
        Util.DestroyChild(grid.gameObject);

        // An empty search string is sent as-is for a plain list request, and search dialog text is
        // sent for a filtered one.
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildList, search);
    }

    private void AddGuildItem()
    {
        // The field is qualified with this because the local array below uses the same name and
        // shadows it.
        this.guildList.Clear();

        GuildListInfoClass[] guildList = guildData != null ? guildData.guildList : null;

        // A null list and a zero-length list both show the empty-list label.
        if (guildList == null)
        {
            info.gameObject.SetActive(true);
        }
        else if (guildList.Length == 0)
        {
            info.gameObject.SetActive(true);
        }
        else
        {
            info.gameObject.SetActive(false);
        }

        for (int i = 0; guildList != null && i < guildList.Length; i++)
        {
            var go = Util.CreateGameObject(eGamePrefabType.UI, "GuildListItem");

            // Each row is reparented and its scale and position reset; grid.Reposition in
            // ResetView then lays the rows out.
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1F, 1F, 1F);
            go.transform.localPosition = Vector3.zero;

            GuildListItem item = go.GetComponent<GuildListItem>();

            item.Init(this, guildList[i]);
            this.guildList.Add(item);
        }

        ResetView();
    }

    /// <summary>
    /// Snaps the scroll view back to a fixed top position and clip offset after a rebuild.
    /// </summary>
    private void ResetView()
    {
        grid.Reposition();

        panel.transform.localPosition = new Vector3(0F, -58.5F, 0F);
        panel.clipOffset = new Vector2(0F, 70.2F);

        // The SpringPanel lookup is repeated until it is found, because NGUI may not have added
        // one to the panel yet.
        if (springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            // Stopping the spring and retargeting it at the new position keeps a running spring
            // from pulling the view back to its old scroll offset.
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void SetButtonEnable(bool enable)
    {
        // Each row applies its own rules as well, so enable true can still leave a row's button
        // disabled.
        for (int i = 0; i < this.guildList.Count; i++)
        {
            guildList[i].SetButtonEnable(enable);
        }

        searchButton.isEnabled = enable;
        createButton.isEnabled = enable;
        reloadButton.isEnabled = enable;
    }

    #region Event

    public void OnClick_Help()
    {
        SoundManager.PlayButtonClick();
    }

    public void OnClick_Search()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SearchGuild);
    }

    public void OnClick_Create()
    {
        SoundManager.PlayButtonClick();

        if (Singleton<DataManager>.Instance.userData.userGuildData.CanJoinOrCreate() == false)
        {
            // Join or create is on cooldown: a 2.3 second toast shows the remaining hours from the
            // user's guild data.
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, string.Format(Locale.Text("{0}시간 이후에 길드 개설 및 가입이 가능합니다."), Singleton<DataManager>.Instance.userData.userGuildData.GetRemainHour()), 0, 2.3F);
        }
        else
        {
            SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.CreateGuild);
        }
    }

    public void OnClick_Reload()
    {
        // Clicks during the cooldown are ignored silently, with no sound.
        if (this.canReload == false)
        {
            return;
        }

        this.canReload = false;

        SoundManager.PlayButtonClick();

        this.GetGuildList();
    }

    #endregion

    #region iWWWResult, iMessageBox

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.RequestGuildList)
        {
            if (result == eServerResult.Success)
            {
                // On failure guildData stays null, because GetGuildList cleared it, so
                // AddGuildItem shows the empty-list label.
                this.guildData = (GuildListDataClass)data;
            }

            this.AddGuildItem();
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.SearchGuild)
        {
            if (result == eMessageBoxResult.Confirm)
            {
                // Reads the search text from the SearchGuild component on the dialog that was
                // confirmed.
                var searchGuild = go.GetComponent<SearchGuild>();
                var searchText = searchGuild.GetSearchText();

                this.GetGuildList(searchText);
            }
        }
        else if (messageBoxType == eMessageBoxType.CreateGuild)
        {
            if (result == eMessageBoxResult.Confirm)
            {
                // After a guild is created, all buttons are locked, and 0.5 seconds later Close
                // runs through Invoke by method name.
                this.SetButtonEnable(false);
                this.Invoke("Close", 0.5F);
            }
        }
    }

    private void Close()
    {
        // Closes the current message box with a Confirm result.
        SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }

    #endregion
}
