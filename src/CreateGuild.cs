/*
 * Builds the guild-creation form and sends the create request. Show fills the localized labels,
 * resets the join toggles and the cost text, and clears the mark grid; 0.1 s later AddItem fills
 * the grid with 49 mark items. Each mark item calls back into SetSelectIcon, which deselects every
 * listed mark before selecting the clicked one, and GetSelectedIndex reads that choice back.
 * OnClick_Create checks the name, then the introduction, then the mark, then the jewel balance,
 * and stops with a toast at the first failure. On success it disables the button and sends the
 * request; OnResult then deducts 1000 jewels and chains a forced guild-info request before closing
 * the box.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CreateGuild : MonoBehaviour, iMessageBox, iWWWResult
{
    public UILabel title;

    public UILabel guildName;
    public UIInput guildNameInput;
    public UILabel guildNameLabel;

    public UILabel guildWelcome;
    public UIInput guildWelcomeInput;
    public UILabel guildWelcomeLabel;

    public UILabel guildMark;
    public UIPanel panel;
    public UIGrid grid;
    /// <summary>
    /// Looked up lazily by ResetView and cached; it stays null if the scroll panel has no
    /// SpringPanel.
    /// </summary>
    private SpringPanel springPanel;
    /// <summary>
    /// Marks in creation order; their indexes run 1 to 49 as passed to Init.
    /// </summary>
    private List<GuildMarkItem> iconList = new List<GuildMarkItem>();

    public UILabel guildJoin;
    public UIToggle toggleAuto;
    public UILabel autoLabel;
    public UIToggle toggleManual;
    public UILabel applyLabel;

    public UILabel amount;
    public UILabel button;
    public UIButton buttonFrame;

    public void Show()
    {
        // Puts the scroll panel one depth above this window's panel so the mark grid draws on top
        // of it.
        panel.depth = this.GetComponent<UIPanel>().depth + 1;

        Util.SetTitleFont(title);

        this.title.text = Locale.Text("길드 생성");

        guildName.text = Locale.Text("길드명");
        guildWelcome.text = Locale.Text("길드 소개");
        guildMark.text = Locale.Text("길드 마크");

        guildJoin.text = Locale.Text("가입 방식");
        autoLabel.text = Locale.Text("즉시");
        applyLabel.text = Locale.Text("승인");
        // The displayed cost matches the 1000 jewels that OnClick_Create checks and OnResult
        // deducts.
        amount.text = 1000.ToString();
        button.text = Locale.Text("길드 생성");
        toggleAuto.value = true;
        toggleManual.value = false;

        Util.DestroyChild(grid.gameObject, true);
        // AddItem is invoked by name 0.1 s later, so renaming the method breaks this call without
        // a compile error.
        Invoke("AddItem", 0.1f);
    }

    private void AddItem()
    {
        this.iconList.Clear();
        // Mark indexes start at 1, which leaves 0 free to mean "nothing selected" in
        // GetSelectedIndex.
        for (int i=1; i<=49; i++)
        {
            GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "GuildMarkItem");
            item.transform.SetParent(grid.transform);
            item.transform.localScale = new Vector3(1f, 1f, 1f);
            item.transform.localPosition = Vector3.zero;

            GuildMarkItem component = item.GetComponent<GuildMarkItem>();
            component.Init(this, i);
            this.iconList.Add(component);
        }

        this.ResetView();
    }

    private void ResetView()
    {
        grid.Reposition();

        // A fixed position with a zero clip offset returns the list to its starting scroll spot.
        panel.transform.localPosition = new Vector3(69.06f, -41.2f, 0f);
        panel.clipOffset = new Vector2(0f, 0f);

        if (springPanel == null)
        {
            springPanel = panel.transform.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            // Stopping the spring and aiming it at the current position keeps a running spring
            // animation from pulling the panel away from the reset spot.
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void SetSelectIcon(GuildMarkItem item)
    {
        for (int i = 0; i < this.iconList.Count; i++)
        {
            this.iconList[i].SetSelect(false);
        }

        item.SetSelect(true);
    }

    /// <summary>
    /// Returns the index of the first selected mark, or 0 when none is selected or the list is
    /// empty.
    /// </summary>
    private int GetSelectedIndex()
    {
        for (int i=0; i<this.iconList.Count; i++)
        {
            GuildMarkItem item = this.iconList[i];
            if (item.IsSelected())
            {
                return item.GetIndex();
            }
        }
        return 0;
    }

    public void OnClick_Create()
    {
        SoundManager.PlayButtonClick();

        this.guildNameInput.value = this.guildNameLabel.text;
        
        // A space blocks creation; the spaces are stripped from both label and input, so the user
        // only has to press create again.
        if (this.guildNameLabel.text.IndexOf(' ') != -1)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드명에 공백은 포함될 수 없습니다."), 0, 2.3f);
            this.guildNameLabel.text = this.guildNameLabel.text.Replace(" ", string.Empty);
            this.guildNameInput.value = this.guildNameLabel.text;
            return;
        }

        if (Util.CheckingSpecialText(this.guildNameLabel.text))
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드명에 특수 문자는 입력할 수 없습니다."), 0, 2.3f);
            return;
        }

        // Length is judged by rendered width in pixels, not by character count, so the 20 and 114
        // limits depend on the label's font and size.
        if (this.guildNameLabel.printedSize.x < 20f)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드명이 너무 짧습니다."), 0, 2.3f);
            return;
        }

        if (this.guildNameLabel.printedSize.x > 114f)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드명이 너무 깁니다."), 0, 2.3f);
            return;
        }

        this.guildWelcomeInput.value = guildWelcomeLabel.text;

        if (guildWelcomeLabel.printedSize.x < 20f)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드 소개가 너무 짧습니다."), 0, 2.3f);
            return;
        }

        if (guildWelcomeLabel.printedSize.x > 300f)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드 소개가 너무 깁니다."), 0, 2.3f);
            return;
        }

        // 0 means no mark is selected, because mark indexes start at 1.
        if (this.GetSelectedIndex() == 0)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드 마크를 선택해주세요."), 0, 2.3f);
            return;
        }

        if (!Singleton<DataManager>.Instance.IsEnoughAsset(Sysanex.eAssetType.Jewel, 1000L))
        {
            // This window is the listener, but its message-box OnResult does nothing.
            SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, Sysanex.eAssetType.Jewel, 1000L, true);
            return;
        }

        // Blocks repeat presses until a CreateGuild response re-enables the button.
        buttonFrame.isEnabled = false;
        Sysanex.RequestCreateGuildClass request = new Sysanex.RequestCreateGuildClass();
        request.guildName = this.guildNameLabel.text;
        request.guildWelcome = this.guildWelcomeLabel.text;
        request.guildMark = this.GetSelectedIndex();
        request.joinManual = toggleManual.value;
        request.userID = Singleton<DataManager>.Instance.GetUserID();
        request.language = Singleton<Locale>.Instance.GetCurrentSupportLanguage();
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.CreateGuild, request.ToJson());
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.CreateGuild)
        {
            // The button is re-enabled on both success and failure so the form can be sent again.
            buttonFrame.isEnabled = true;
            if (result == eServerResult.Success)
            {                
                // The local jewel balance is reduced only after the server reports success.
                Singleton<DataManager>.Instance.UpdateAsset(Sysanex.eAssetType.Jewel, -1000L);

                Sysanex.RequestGuildInfoClass request = new Sysanex.RequestGuildInfoClass();
                request.userID = Singleton<DataManager>.Instance.GetUserID();
                // Asks the server for fresh guild info so the new guild is loaded into the user
                // data.
                request.needToForceUpdate = true;
                SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildInfo, request.ToJson());                  
            }
        }
        else if (apiType == eServerAPIType.RequestGuildInfo)
        {
            if (result == eServerResult.Success)
            {
                // The result data is cast to UserGuildInfo, so this API's response must carry that
                // type.
                Singleton<DataManager>.Instance.userData.userGuildData.UpdateGuildInfo((UserGuildInfo)data);
                SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("길드 생성을 완료했습니다."), 0, 2.3f);
            }
            else
            {
                // Only the guild-info step shows a toast on failure; a failed create only
                // re-enables the button.
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, eToastMessage.OccurError, 2.3f);
            }
        }
    }
}
