/*
 * Runs the guild home screen and its chat. Init stretches the background and chat area by the
 * screen's vertical offset. Show fills the guild header, places members on world-map spots and
 * schedules the first chat pass. Every 60 frames, chat items are added from GuildChatManager's
 * list, keeping only messages newer than the last added number. The view snaps to the newest
 * messages unless a drag has paused auto-scroll for ten seconds. Sending reads the touch keyboard
 * text and blocks repeat sends until the server replies; on success it clears the text and asks
 * GuildChatManager to refresh its list.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildMenuMain : MonoBehaviour, iWWWResult, iMessageBox
{
    public UIPanel panel;
    public UIGrid grid;
    public GameObject inputBox;
    public UILabel keyboardInputLabel;
    public UISprite chatFrame;
    public GameObject sendMessageObject;
    public UIScrollView chatScrollView;
    public UISprite guildIcon;
    public UILabel guildName;
    public UILabel guildLevel;
    public UISprite guildExpProgress;
    public UIAnchor sendMessageAnchor;
    public GameObject guildMessageContainer;
    public UILabel guildMessage;
 
    public UISprite bg;
    public UISprite shadow;
    public GameObject chatContainer;
    public UIPanel chatPanel;

    /// <summary>
    /// Set true only at the end of AddChatItem. Until the first chat pass has run, Update does
    /// nothing and Show repeats its one-time setup.
    /// </summary>
    bool inited = false;
    /// <summary>
    /// Cleared by a scroll drag. Set again after 10 seconds in Update, or after a successful send.
    /// </summary>
    bool canAutoMoveToBottom = true;
    TouchScreenKeyboard keyboard;
    /// <summary>
    /// Highest chat number already turned into an item. It starts at 0, so only numbers above 0 are
    /// added.
    /// </summary>
    int addedChatLastNo;

    private SpringPanel springPanel = null;
    float sumTime = 0;
    /// <summary>
    /// The clip offset captured in Show after the screen offset is applied; auto-scroll adds its
    /// shift to this value.
    /// </summary>
    Vector2 orgClipOffset;
    UserGuildData guildData;

    /// <summary>
    /// True while a chat send is waiting for its reply, so OnClick_SendChat ignores further taps.
    /// </summary>
    bool sendChat = false;

    #region public
    public void Init()
    {
        // Each call adds screenYOffsetSize again, so a second call shifts the layout twice. With
        // an offset of 40, the backgrounds grow by 40, the chat container moves down 40, the clip
        // offset rises by 26 and the clip height shrinks by 48.
        bg.height += SingletonMono_Destroyable<UIManager>.Instance.screenYOffsetSize;
        shadow.height += SingletonMono_Destroyable<UIManager>.Instance.screenYOffsetSize;
        var wPos = chatContainer.transform.localPosition;
        wPos.y -= SingletonMono_Destroyable<UIManager>.Instance.screenYOffsetSize;
        chatContainer.transform.localPosition = wPos;
        chatPanel.clipOffset = new Vector2(chatPanel.clipOffset.x, chatPanel.clipOffset.y +
            (SingletonMono_Destroyable<UIManager>.Instance.screenYOffsetSize * 0.5f) + 6);
        chatPanel.baseClipRegion = new Vector4(chatPanel.baseClipRegion.x, chatPanel.baseClipRegion.y,
            chatPanel.baseClipRegion.z, chatPanel.baseClipRegion.w - SingletonMono_Destroyable<UIManager>.Instance.screenYOffsetSize - 8);
    }

    public void Show()
    {
        canAutoMoveToBottom = true;
        if (false == inited)
        {
            keyboardInputLabel.text = string.Empty;
            inputBox.SetActive(false);

            Util.DestroyChild(grid.gameObject, true);
            int offsetSize = SingletonMono_Destroyable<UIManager>.Instance.screenYOffsetSize;
            if (offsetSize > 0)
            {
                chatFrame.height += offsetSize;
                Util.SetPanelOffset(panel, offsetSize);
                var anchorOffset = sendMessageAnchor.pixelOffset;
                // With an offset of 40, the send anchor moves down by 34.
                anchorOffset.y -= offsetSize - 6;
                sendMessageAnchor.pixelOffset = anchorOffset;
            }

            // Captured after SetPanelOffset, so auto-scroll in AddChatItem starts from the
            // adjusted clip.
            orgClipOffset = panel.clipOffset;

            // This drag handler is what pauses auto-scroll.
            chatScrollView.onDragStarted += OnDragStart;
        }

        // Update reads guildData every frame, and this line is where it is set.
        guildData = Singleton<DataManager>.Instance.userData.userGuildData;
        if (false == guildData.IsJoinedGuild())
        {
            SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
            return;
        }

        guildIcon.spriteName = Util.GetGuildIcon(guildData.guildInfo.guildMark);
        guildIcon.GetComponent<UIButton>().normalSprite = guildIcon.spriteName;
        guildName.text = guildData.guildInfo.guildName;
        guildLevel.text = string.Format("Lv {0}", guildData.GetGuildLevel());
        guildExpProgress.fillAmount = guildData.GetGuildExpProgress();


        // Members are placed first; the chat pass is scheduled by name 0.1 seconds later, so
        // renaming AddChatItem breaks it without a compile error.
        UpdateMembers();
        Invoke("AddChatItem", 0.1f);
        // Clears any send still marked as in flight from before the screen was shown again.
        sendChat = false;
    }

    private void Update()
    {
        if (false == inited)
            return;

        // The auto-scroll pause lasts 10 seconds of sumTime; then sumTime resets and auto-scroll
        // resumes.
        if (false == canAutoMoveToBottom)
        {
            if (sumTime < 10)
            {
                sumTime += Time.deltaTime;
            }
            else
            {
                sumTime = 0;
                canAutoMoveToBottom = true;
            }
        }

        // The guild message container is checked every frame and shown only for a non-empty
        // message.
        if (guildData.guildInfo.guildMessage == string.Empty)
        {
            guildMessage.text = string.Empty;
            guildMessageContainer.SetActive(false);
        }
        else
        {
            guildMessageContainer.SetActive(true);
            guildMessage.text = guildData.guildInfo.guildMessage;
        }

        UpdateKeyboard();
        UpdateChatItem();
    }

    public void SetShow(bool show)
    {
        this.gameObject.SetActive(show);

        // The world map member and hero name containers are shown and hidden together with this
        // screen.
        SingletonMono<WorldMapGuild>.Instance.guildMemberContainer.SetActive(show);
        SingletonMono<WorldMapGuild>.Instance.heroNameContainer.SetActive(show);
    }

    private void UpdateMembers()
    {
        GuildUserInfo[] members = guildData.GetGuildMemberList();
        List<WorldMapHero> spotList = SingletonMono<WorldMapGuild>.Instance.GetMemberSpotList();
        // All spots are hidden first, so spots past the member count stay hidden. With 3 members
        // and 10 spots, spots 3 to 9 stay hidden.
        for (int i = 0; i < spotList.Count; i++)
        {
            spotList[i].SetShow(false);
        }

        if (null == members)
            return;

        for (int i = 0; i < members.Length; i++)
        {
            GuildUserInfo user = members[i];
            bool isEliteMember = false;
            // The guild master is never marked elite, even if listed in eliteSquad.
            if (user.userNo != guildData.guildInfo.guildMasterNo && guildData.guildInfo.eliteSquad != null)
            {
                for (int j = 0; j < guildData.guildInfo.eliteSquad.Length; j++)
                {
                    if (user.userNo == guildData.guildInfo.eliteSquad[j])
                    {
                        isEliteMember = true; break;
                    }
                }
            }
            // Spots are matched to members by index, so there must be at least as many spots as
            // members.
            spotList[i].SetUserInfo(user, isEliteMember);
        }
    }

    void UpdateKeyboard()
    {
        if (null == keyboard)
            return;

        keyboardInputLabel.text = keyboard.text;
        // The input box is shown only while the keyboard holds text.
        if (keyboard.text == string.Empty)
        {
            inputBox.SetActive(false);
        }
        else
        {
            inputBox.SetActive(true);
        }
    }

    void UpdateChatItem()
    {
        // New chat is polled only on every 60th frame.
        if (Time.frameCount % 60 != 0)
        {
            return;
        }

        AddChatItem();
    }

    void AddChatItem()
    {
        var data = SingletonMono<GuildChatManager>.Instance.GetGuildChatList();
        bool new_message = false;

        // Entries are taken in list order, and addedChatLastNo ends at the last added number. An
        // ascending list therefore adds each message once, and numbers at or below the last one
        // are skipped.
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].chatNo <= addedChatLastNo)
                continue;

            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "GuildChatItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            
            GuildChatItem item = go.GetComponent<GuildChatItem>();
            item.Init(data[i]);

            addedChatLastNo = data[i].chatNo;

            new_message = true;
        }
        
        if (new_message && canAutoMoveToBottom)
        {
            // Each message past the third moves the panel up by 55.8 and moves the clip offset
            // down by the same amount from orgClipOffset. For example, 8 messages give 5 × 55.8 =
            // 279.
            panel.gameObject.transform.localPosition = new Vector3(0,
                Mathf.Clamp(data.Count - 3, 0, int.MaxValue) * 55.8f, 0);
            panel.clipOffset = orgClipOffset + new Vector2(0, -(Mathf.Clamp(data.Count - 3, 0, int.MaxValue) * 55.8f));
        }

        // Repositioning runs on every pass, even when nothing was added.
        grid.Reposition();
        inited = true;
    }

    private void ResetView()
    {
        grid.Reposition();
        panel.transform.localPosition = new Vector3(0, 0, 0);
        panel.clipOffset = new Vector2(0, -57.5f);

        if (null == springPanel)
        {
            springPanel = panel.transform.transform.GetComponent<SpringPanel>();
        }

        if (null != springPanel)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void OnClick_SendChat()
    {
        // A send in flight, an open message box, missing touch keyboard support or a keyboard
        // already on screen each stop the tap.
        if (sendChat)
        {
            return;
        }

        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
        {
            return;
        }

        if (false == TouchScreenKeyboard.isSupported)
            return;

        SoundManager.PlayButtonClick();

        if (TouchScreenKeyboard.visible)
            return;

        // With no keyboard or empty text, the tap opens the keyboard instead of sending.
        if (null == keyboard)
        {
            ShowKeyBoard();
            return;
        }

        if (keyboard.text == string.Empty)
        {
            ShowKeyBoard();
            return;
        }

        // Cleared in OnResult whatever the result, and also by Show.
        sendChat = true;

        RequestGuildChatSendClass sendData = new RequestGuildChatSendClass();
        sendData.userID = Singleton<DataManager>.Instance.GetUserID();
        sendData.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
        sendData.message = keyboard.text;
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildChatSend, sendData.ToJson());
    }

    public void OnClick_ChatInput()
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

        if (false == TouchScreenKeyboard.isSupported)
            return;

        SoundManager.PlayButtonClick();
        ShowKeyBoard();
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

    public void OnClick_ShowGuildList()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
        {
            return;
        }

        SoundManager.PlayButtonClick();

        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildList);
    }

    // 길드 홈에서 내 대표 영웅을 바꾼다.
    public void OnClick_ChangeRepresentationHero()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
        {
            return;
        }

        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ChangeRepresentationHero);
    }

    void ShowKeyBoard()
    {
        Debug.Log("TouchScreenKeyboard.visible:" + TouchScreenKeyboard.visible);
        if (TouchScreenKeyboard.visible)
            return;

        SingletonMono_Destroyable<UIManager>.Instance.SetDontPause(30);

        if (null == keyboard)
        {
            Debug.Log("keyboard1");
            keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, false, false, "");
        }
        else
        {
            Debug.Log("keyboard2");
            // Reopening with the previous text keeps an unsent draft.
            keyboard = TouchScreenKeyboard.Open(keyboard.text, TouchScreenKeyboardType.Default, false, false, false, false, "");
        }
    }



    #endregion

    #region private
    void OnDragStart()
    {
        // Restarts the ten-second auto-scroll pause from zero.
        sumTime = 0;
        canAutoMoveToBottom = false;
    }
    #endregion

    #region interface iWWWResult

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.RequestGuildChatSend)
        {
            if (result == eServerResult.Success)
            {
                // Auto-scroll is turned back on so the sent message can be followed. The message
                // itself appears when a later chat pass reads the refreshed list.
                sumTime = 0;
                canAutoMoveToBottom = true;
                keyboard.text = string.Empty;
                keyboardInputLabel.text = string.Empty;

                SingletonMono<GuildChatManager>.Instance.UpdateGuildChatList();
            }

            // Cleared on failure too, so the player can tap send again.
            sendChat = false;
        }
    }
    #endregion

    #region iMessageBox
    public bool IsShow()
    {
        // Reports only this object's own active flag, not whether its parents are active.
        return this.gameObject.activeSelf;
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
    #endregion
}
