/*
 * Opens and closes the game's modal message boxes as a stack of UI panels. Every typed Show
 * overload first runs the core Show(caller, type). That finds the box GameObject under the
 * MessageBox root by the enum's name, activates it, pushes a record of it and the box below it,
 * raises its panel depth, plays the open animation and starts the box's content; a delayed call
 * then moves input to the top box's layer. The overload afterwards hands its own argument to the
 * box's component. Closing pops the record, animates the box out, restores the box underneath as
 * current, and reports the result to the caller that opened the closed box through
 * iMessageBox.OnResult. When the last box closes, depth, active popup type, pause state and camera
 * event mask are reset.
 */
using System.Collections.Generic;

using UnityEngine;
using Sysanex;

/// <summary>
/// Tracks the top box in the current* fields and mirrors it in messageBoxStack; both must stay in
/// step, because Close reads the current fields for the close animation and the popped record for
/// what to restore.
/// </summary>
public class MessageBoxManager : SingletonMono_Destroyable<MessageBoxManager>
{
    /// <summary>
    /// The box on top of the stack, or null once the last box has closed; SetEventMask and
    /// CloseMessageBox(result) treat null as nothing open.
    /// </summary>
    GameObject currentMessageBox = null;
    /// <summary>
    /// Set by Show to the box that was on top before the new one; Close never updates it, so
    /// GetPrevMessageBoxPanel reflects the state at the last Show.
    /// </summary>
    GameObject prevMessageBox = null;
    /// <summary>
    /// In Show this holds the type beneath the new box; Close overwrites it with the type being
    /// closed, which the Community check there then reads.
    /// </summary>
    eMessageBoxType prevMessageBoxType;

    /// <summary>
    /// Receives OnResult when the current box closes.
    /// </summary>
    iMessageBox currentCaller = null;
    iMessageBox prevCaller = null;
    eMessageBoxType currentMessageBoxType = eMessageBoxType.None;

    /// <summary>
    /// Counts Show calls since the stack last emptied and feeds GetDepth. Closing an inner box does
    /// not lower it; it only returns to zero when the last box closes or in CloseAll. Being static,
    /// one value is shared by every instance of the class.
    /// </summary>
    static int depth = 0;

    /// <summary>
    /// Bottom-to-top history of open boxes; a Count of zero means no message box is active.
    /// </summary>
    Stack<confirmBoxInfo> messageBoxStack = new Stack<confirmBoxInfo>();
    /// <summary>
    /// One stack entry: the box that was opened plus the caller, box and type that were current
    /// beneath it, so Close can restore the previous box from the popped entry alone.
    /// </summary>
    class confirmBoxInfo
    {
        public iMessageBox currentCaller;
        public GameObject currentBox;
        public eMessageBoxType currentMessageBoxType;

        public iMessageBox prevCaller;
        public GameObject prevBox;
        public eMessageBoxType prevMessageBoxType;
    }

    /// <summary>
    /// Core open routine that every overload calls first; it never sees an overload's extra data
    /// and only starts each box's parameterless content.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        // Each type maps to a single GameObject, so reopening a type already somewhere in the
        // stack moves its entry to the top instead of stacking a second entry for the same object.
        if (IsShowInAllMessageBox(messageBoxType))
        {
            // Example: stack bottom-to-top A, B, C and Show(B). Popping gives [C, B, A], Reverse
            // gives [A, B, C], removal leaves [A, C]; A is pushed with no previous box and C with
            // A as previous, so C is current again before the new B entry goes on top with C as
            // its previous.
            List<confirmBoxInfo> confirmBoxInfoList = new List<confirmBoxInfo>();
            while (messageBoxStack.Count > 0)
            {
                confirmBoxInfoList.Add(messageBoxStack.Pop());
            }

            // Popping yields top-first order; reversing restores bottom-to-top so the pushes below
            // rebuild the stack in its original order.
            confirmBoxInfoList.Reverse();

            for (int i = 0; i < confirmBoxInfoList.Count; i++)
            {
                if (confirmBoxInfoList[i].currentMessageBoxType == messageBoxType)
                {
                    // Only the first match is removed; IsShowInAllMessageBox has already confirmed
                    // at least one exists.
                    confirmBoxInfoList.RemoveAt(i);
                    break;
                }
            }

            for (int i = 0; i < confirmBoxInfoList.Count; i++)
            {
                confirmBoxInfo tmp = confirmBoxInfoList[i];

                // The bottom entry has nothing under it, so its previous box and type are cleared;
                // every entry above is relinked to whatever now sits directly below it.
                if (i == 0)
                {
                    tmp.prevBox = null;
                    tmp.prevMessageBoxType = eMessageBoxType.None;
                }
                else
                {
                    tmp.prevCaller = confirmBoxInfoList[i - 1].currentCaller;
                    tmp.prevBox = confirmBoxInfoList[i - 1].currentBox;
                    tmp.prevMessageBoxType = confirmBoxInfoList[i - 1].currentMessageBoxType;
                }
                messageBoxStack.Push(tmp);
            }

            // After the rebuild the current fields point at the new top, or at nothing if the
            // removed entry was the only one, so the shift into the prev fields below links the
            // new box to its real neighbour.
            confirmBoxInfo top = messageBoxStack.Count > 0 ? messageBoxStack.Peek() : null;
            currentCaller = top != null ? top.currentCaller : null;
            currentMessageBox = top != null ? top.currentBox : null;
            currentMessageBoxType = top != null ? top.currentMessageBoxType : eMessageBoxType.None;
        }

        // Raised before GetDepth is read, so the first box after an empty stack gets 511 and each
        // later Show adds 10 (second 521, third 531).
        depth++;

        UIManager.Instance.HideAllInfoMessage();
        // Close and CloseAll set this back to None only once the stack is empty.
        UIManager.Instance.SetCurrentActivePopupType(eActivePopupType.MessageBox);

        // The old top must be saved before the current fields are overwritten, because the pushed
        // record carries it for Close to restore.
        prevCaller = currentCaller;
        prevMessageBox = currentMessageBox;
        prevMessageBoxType = currentMessageBoxType;

        currentCaller = caller;
        // Throws if no child under the MessageBox root has the enum member's exact name; see
        // GetPopupObject.
        currentMessageBox = GetPopupObject(messageBoxType);
        currentMessageBoxType = messageBoxType;

        currentMessageBox.SetActive(true);

        // The record pairs the new box with the box saved just above as its previous, which is
        // what Close restores.
        messageBoxStack.Push(new confirmBoxInfo()
        {
            currentCaller = currentCaller,
            currentBox = currentMessageBox,
            currentMessageBoxType = messageBoxType,
            prevCaller = prevCaller,
            prevBox = prevMessageBox,
            prevMessageBoxType = prevMessageBoxType
        });

        // Because depth only grows while the stack is non-empty, each new panel gets a higher
        // depth than every box already open.
        currentMessageBox.GetComponent<UIPanel>().depth = GetDepth();

        // For Russian, the box's fonts are set through Util.SetFont before it animates in.
        if (Locale.Instance.GetCurrentSupportLanguage() == eSupportLanguage.Russian)
            Util.SetFont(currentMessageBox.transform);

        // Child index 1 of every box is the part that animates, so each box must have at least two
        // children in that order.
        UIManager.Instance.PopupAnimation(currentMessageBox, currentMessageBox.transform.GetChild(1).gameObject, PopupAnimationType.Open);

        // Types without a case here get no content call from this method. Most cases call the
        // component on the box; AllHeroList, SyncToServer, Community and the guild battle search,
        // formation and progress types call the type's singleton Instance instead.
        switch (messageBoxType)
        {
            case eMessageBoxType.ItemSortOption:
                currentMessageBox.GetComponent<ItemSortOption>().Show();
                break;
            case eMessageBoxType.ItemSellFilter:
                currentMessageBox.GetComponent<ItemSellFilter>().Show();
                break;
            case eMessageBoxType.ItemSell:
                currentMessageBox.GetComponent<ItemSell>().Show();
                break;
            case eMessageBoxType.AllHeroList:
                AllHeroList.Instance.Show();
                break;
            case eMessageBoxType.RebirthConfirm:
                currentMessageBox.GetComponent<RebirthConfirm>().Show();
                break;
            case eMessageBoxType.Setting:
                currentMessageBox.GetComponent<Setting>().Show();
                break;
            case eMessageBoxType.SettingPerformance:
                currentMessageBox.GetComponent<SettingPerformance>().Show();
                break;
            case eMessageBoxType.SettingSound:
                currentMessageBox.GetComponent<SettingSound>().Show();
                break;
            case eMessageBoxType.SettingPush:
                currentMessageBox.GetComponent<SettingPush>().Show();
                break;
            case eMessageBoxType.SettingContact:
                currentMessageBox.GetComponent<SettingContact>().Show();
                break;
            case eMessageBoxType.SettingAccount:
                currentMessageBox.GetComponent<SettingAccount>().Show();
                break;
            case eMessageBoxType.SettingDeviceChange:
                currentMessageBox.GetComponent<SettingDeviceChange>().Show();
                break;
            case eMessageBoxType.SettingLanguage:
                currentMessageBox.GetComponent<SettingLanguage>().Show();
                break;
            case eMessageBoxType.MyAssetList:
                currentMessageBox.GetComponent<MyAssetList>().Show();
                break;
            case eMessageBoxType.RuneStatInfo:
                currentMessageBox.GetComponent<RuneStatInfo>().Show();
                break;
            case eMessageBoxType.MyArtifactList:
                currentMessageBox.GetComponent<MyArtifactList>().Show();
                break;
            case eMessageBoxType.ArtifactShop:
                currentMessageBox.GetComponent<ArtifactShop>().Show();
                break;
            case eMessageBoxType.Ranking:
                currentMessageBox.GetComponent<Ranking>().Show();
                break;
            case eMessageBoxType.BattleLog:
                currentMessageBox.GetComponent<BattleLog>().Show();
                break;
            case eMessageBoxType.PvPReward:
                currentMessageBox.GetComponent<PvPReward>().Show();
                break;
            case eMessageBoxType.MailBox:
                currentMessageBox.GetComponent<MailBox>().Show();
                break;
            case eMessageBoxType.Archivement:
                currentMessageBox.GetComponent<Archivement>().Show();
                break;
            case eMessageBoxType.SettingNickname:
                currentMessageBox.GetComponent<SettingNickname>().Show();
                break;
            case eMessageBoxType.SettingNicknamePay:
                currentMessageBox.GetComponent<SettingNicknamePay>().Show();
                break;
            case eMessageBoxType.SettingUserInfo:
                currentMessageBox.GetComponent<SettingUserInfo>().Show();
                break;
            case eMessageBoxType.SettingUserIcon:
                currentMessageBox.GetComponent<SettingUserIcon>().Show();
                break;
            case eMessageBoxType.Mission:
                currentMessageBox.GetComponent<Mission>().Show();
                break;
            case eMessageBoxType.AccountList:
                currentMessageBox.GetComponent<AccountList>().Show();
                break;
            case eMessageBoxType.RespectLog:
                currentMessageBox.GetComponent<RespectLog>().Show();
                break;
            case eMessageBoxType.AutoLevelUp:
                currentMessageBox.GetComponent<AutoLevelUp>().Show();
                break;
            case eMessageBoxType.HeroLevelPowerUp:
                currentMessageBox.GetComponent<HeroLevelPowerUp>().Show();
                break;
            case eMessageBoxType.SettingGame:
                currentMessageBox.GetComponent<SettingGame>().Show();
                break;
            case eMessageBoxType.Review:
                currentMessageBox.GetComponent<Review>().Show();
                break;
            case eMessageBoxType.SettingCoupon:
                currentMessageBox.GetComponent<SettingCoupon>().Show();
                break;
            case eMessageBoxType.AlchemistCamp:
                currentMessageBox.GetComponent<AlchemistCamp>().Show();
                break;
            case eMessageBoxType.BillingProgress:
                currentMessageBox.GetComponent<BillingProgress>().Show();
                break;
            case eMessageBoxType.SyncToServer:
                SyncToServer.Instance.Show();
                break;
            case eMessageBoxType.AutoExtract:
                currentMessageBox.GetComponent<AutoExtract>().Show();
                break;
            case eMessageBoxType.SpecialMarket:
                currentMessageBox.GetComponent<SpecialMarket>().Show();
                break;
            case eMessageBoxType.AttendanceReward:
                currentMessageBox.GetComponent<AttendanceReward>().Show();
                break;
            case eMessageBoxType.Community:
                Community.Instance.Show();
                break;
            case eMessageBoxType.Smithy:
                currentMessageBox.GetComponent<Smithy>().Show();
                break;
            case eMessageBoxType.MagicCube:
                currentMessageBox.GetComponent<MagicCube>().Show();
                break;
            case eMessageBoxType.AllEquipment:
                currentMessageBox.GetComponent<AllEquipment>().Show();
                break;
            case eMessageBoxType.GuildList:
                currentMessageBox.GetComponent<GuildList>().Show();
                break;
            case eMessageBoxType.SearchGuild:
                currentMessageBox.GetComponent<SearchGuild>().Show();
                break;
            case eMessageBoxType.CreateGuild:
                currentMessageBox.GetComponent<CreateGuild>().Show();
                break;
            case eMessageBoxType.GuildManage:
                currentMessageBox.GetComponent<GuildManage>().Show();
                break;
            case eMessageBoxType.GuildExpLog:
                currentMessageBox.GetComponent<GuildExpLog>().Show();
                break;
            case eMessageBoxType.ChangeRepresentationHero:
                currentMessageBox.GetComponent<ChangeRepresentationHero>().Show();
                break;
            case eMessageBoxType.GuildRanking:
                currentMessageBox.GetComponent<GuildRanking>().Show();
                break;
            case eMessageBoxType.GuildBattleReward:
                currentMessageBox.GetComponent<GuildBattleReward>().Show();
                break;
            case eMessageBoxType.GuildBattleLog:
                currentMessageBox.GetComponent<GuildBattleLog>().Show();
                break;
            case eMessageBoxType.GuildBattleSearch:
                GuildBattleSearch.Instance.Show();
                break;
            case eMessageBoxType.GuildBattleFormation:
                GuildBattleFormation.Instance.Show();
                break;
            case eMessageBoxType.SearchGuildBattleProgress:
                SearchGuildBattleProgress.Instance.Show();
                break;
            case eMessageBoxType.GuildBattleHelp:
                currentMessageBox.GetComponent<GuildBattleHelp>().Show();
                break;
            case eMessageBoxType.GuildBattleActivityLog:
                currentMessageBox.GetComponent<GuildBattleActivityLog>().Show();
                break;
            case eMessageBoxType.GuildResearchRanking:
                currentMessageBox.GetComponent<GuildResearchRanking>().Show();
                break;
            case eMessageBoxType.GuildEliteBattleSelectMember:
                currentMessageBox.GetComponent<GuildEliteBattleSelectMember>().Show();
                break;
            case eMessageBoxType.GuildEliteBattleSquad:
                currentMessageBox.GetComponent<GuildEliteBattleSquad>().Show();
                break;
            case eMessageBoxType.Guildlnfo:
                currentMessageBox.GetComponent<Guildlnfo>().Show();
                break;
            case eMessageBoxType.WorldMapInfinityDungeon:
                currentMessageBox.GetComponent<WorldMapInfinityDungeon>().Show();
                break;
            case eMessageBoxType.Credit:
                currentMessageBox.GetComponent<Credit>().Show();
                break;
            case eMessageBoxType.Youtube:
                currentMessageBox.GetComponent<Youtube>().Show();
                break;
        }


        // Invoke looks the method up by name after 0.1 seconds, so renaming SetEventMask breaks
        // this without a compile error.
        Invoke("SetEventMask", 0.1f);
    }

    /// <summary>
    /// Moves input to the top box. The camera is limited to the MessageBox layer, the whole
    /// MessageBox root is put on MessageBoxBack, and then the current box alone is put back on
    /// MessageBox. The current box must be layered last so it ends on the layer the camera accepts.
    /// </summary>
    void SetEventMask()
    {
        // The box may have closed during the 0.1-second delay; with nothing open the layers are
        // left alone.
        if (currentMessageBox == null)
            return;

        UIManager.Instance.SetUICameraEventMask(eLayerType.MessageBox);

        Util.SetLayer(GameObject.Find("UI Root/MessageBox").transform, eLayerType.MessageBoxBack);
        Util.SetLayer(currentMessageBox.transform, eLayerType.MessageBox);
    }

    /// <summary>
    /// Every typed overload follows this pattern: animation guard, core Show, then the argument
    /// goes to the component only when the type is one listed. Any other type gets just the core
    /// Show, and the argument is dropped.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, string s)
    {
        // Checked here as well because the core Show would return without opening anything, and
        // the component call below would then act on the older box still in currentMessageBox, or
        // on null.
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.SimpleConfirm)
        {
            currentMessageBox.GetComponent<SimpleConfirm>().Show(s);
        }
        else if (messageBoxType == eMessageBoxType.SimpleOK)
        {
            currentMessageBox.GetComponent<SimpleOK>().Show(s);
        }
        else if (messageBoxType == eMessageBoxType.Notice)
        {
            Notice.Instance.Show(s);
        }
        else if (messageBoxType == eMessageBoxType.SelectLanguage)
        {
            currentMessageBox.GetComponent<SelectLanguage>().Show(s);
        }
    }

    /// <summary>
    /// ShowUserInfo opened with a single int receives 0 as its second argument; the four-argument
    /// overload passes another value.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, int i)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.TipDetailInfo)
        {
            currentMessageBox.GetComponent<TipDetailInfo>().Show(i);
        }
        else if (messageBoxType == eMessageBoxType.AutoBattleResult)
        {
            currentMessageBox.GetComponent<AutoBattleResult>().Show(i);
        }
        else if (messageBoxType == eMessageBoxType.GuildDetailInfo)
        {
            currentMessageBox.GetComponent<GuildDetailInfo>().Show(i);
        }
        else if (messageBoxType == eMessageBoxType.ShowUserInfo)
        {
            currentMessageBox.GetComponent<ShowUserInfo>().Show(i, 0);
        }
        else if (messageBoxType == eMessageBoxType.GuildMemberBattleFormation)
        {
            currentMessageBox.GetComponent<GuildMemberBattleFormation>().Show(i);
        }
        else if (messageBoxType == eMessageBoxType.ItemReinforceTest)
        {
            currentMessageBox.GetComponent<ItemReinforceTest>().Show(i);
        }
    }

    /// <summary>
    /// Only ShowUserInfo uses the two ints; any other type ignores them.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, int userNo, int mainServer)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.ShowUserInfo)
        {
            currentMessageBox.GetComponent<ShowUserInfo>().Show(userNo, mainServer);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, WorldMapNPCInfo npc)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.WorldMapNPCUpgrade)
        {
            currentMessageBox.GetComponent<WorldMapNPCUpgrade>().Show(npc);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, UserGuildUserResearchInfo research)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.UserResearchLog)
        {
            currentMessageBox.GetComponent<UserResearchLog>().Show(research);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, List<SelectItemInfo> list)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.AutoEquipItem)
        {
            currentMessageBox.GetComponent<AutoEquipItem>().Show(list);
        }
    }
    /// <summary>
    /// SelectPotionUI is driven through its singleton rather than a component on the box.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, List<ItemInfo> selectedItemList)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.SelectPotionUI)
        {
            SelectPotionUI.Instance.Show(selectedItemList);
        }
    }

    /// <summary>
    /// PurchaseConfirm accepts either a StoreInfo or a SpecialMarketInfo; the argument's static
    /// type picks the overload and therefore which Show the component gets.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, StoreInfo item)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.PurchaseConfirm)
        {
            currentMessageBox.GetComponent<PurchaseConfirm>().Show(item);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, SpecialMarketInfo item)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.PurchaseConfirm)
        {
            currentMessageBox.GetComponent<PurchaseConfirm>().Show(item);
        }
    }

    /// <summary>
    /// NeedAssetQuestion receives the asset, amount and the four texts unchanged.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, eAssetType asset, long amount, string title, string message, string cancel, string ok)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.NeedAssetQuestion)
        {
            currentMessageBox.GetComponent<NeedAssetQuestion>().Show(asset, amount, title, message, cancel, ok);
        }
    }

    /// <summary>
    /// showPlusIcon is true when the caller omits it.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, eAssetType asset, long amount, bool showPlusIcon = true)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.NotEnoughAssetConfirm)
        {
            currentMessageBox.GetComponent<NotEnoughAssetConfirm>().Show(asset, amount, showPlusIcon);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, string server, string nickname)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.ConfirmSelectServer)
        {
            currentMessageBox.GetComponent<ConfirmSelectServer>().Show(server, nickname);
        }
    }

    /// <summary>
    /// Third way to open ShowUserInfo, with a full UserData instead of numbers.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, UserData userData)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.ShowUserInfo)
        {
            currentMessageBox.GetComponent<ShowUserInfo>().Show(userData);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, MagicCubeProductMaterialItem parent)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.CubeItemSelect)
        {
            CubeItemSelect.Instance.Show(parent);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, MagicCube parent)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.MagicCubeProgress)
        {
            currentMessageBox.GetComponent<MagicCubeProgress>().Show(parent);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, SkillData skill)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.SkillInfo)
        {
            currentMessageBox.GetComponent<SkillInfo>().Show(skill);
        }
    }

    /// <summary>
    /// ItemReinforce with an explicit socket flag; the ItemInfo-only overload below always passes
    /// false.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, ItemInfo item, bool reinforceSocket)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.ItemReinforce)
        {
            currentMessageBox.GetComponent<ItemReinforce>().Show(item, reinforceSocket);
        }
    }
    
    /// <summary>
    /// Routes one ItemInfo to several box types; ItemSynthesis, SynthesisItemSelect and
    /// SocketItemSelect go through their singletons, the rest through the component on the box.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, ItemInfo item)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.ItemReinforce)
        {
            currentMessageBox.GetComponent<ItemReinforce>().Show(item, false);
        }
        else if (messageBoxType == eMessageBoxType.ItemSynthesis)
        {
            ItemSynthesis.Instance.Show(item);
        }
        else if (messageBoxType == eMessageBoxType.ItemPromotion)
        {
            currentMessageBox.GetComponent<ItemPromotion>().Show(item);
        }
        else if (messageBoxType == eMessageBoxType.ItemConvert)
        {
            currentMessageBox.GetComponent<ItemConvert>().Show(item);
        }
        else if (messageBoxType == eMessageBoxType.SynthesisItemSelect)
        {
            SynthesisItemSelect.Instance.Show(item);
        }
        else if (messageBoxType == eMessageBoxType.SocketItemSelect)
        {
            SocketItemSelect.Instance.Show(item);
        }
        else if (messageBoxType == eMessageBoxType.ItemShop)
        {
            currentMessageBox.GetComponent<ItemShop>().Show(item);
        }
        else if (messageBoxType == eMessageBoxType.SingleItemSell)
        {
            currentMessageBox.GetComponent<SingleItemSell>().Show(item);
        }
        else if (messageBoxType == eMessageBoxType.RandomBoxOpen)
        {
            currentMessageBox.GetComponent<RandomBoxOpen>().Show(item);
        }
        else if (messageBoxType == eMessageBoxType.ItemPromotionProgress)
        {
            currentMessageBox.GetComponent<ItemPromotionProgress>().Show(item);
        }
        else if(messageBoxType == eMessageBoxType.ItemUpgradeInfo)
        {
            currentMessageBox.GetComponent<ItemUpgradeInfo>().Show(item);
        }
    }
    

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, ItemInfo item, int amount)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.NotEnoughItemConfirm)
        {
            currentMessageBox.GetComponent<NotEnoughItemConfirm>().Show(item, amount);
        }
    }

    /// <summary>
    /// reinforceSocket defaults to false; the ItemReinforce reference is handed straight to
    /// ReinforceProgress.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, ItemInfo item, int successPercentage, ItemReinforce itemReinforce, bool reinforceSocket = false)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.ReinforceProgress)
        {
            currentMessageBox.GetComponent<ReinforceProgress>().Show(item, successPercentage, itemReinforce, reinforceSocket);
        }
    }

    /// <summary>
    /// HeroMaxStat is reached through its singleton; Close and CloseAll hide its stat graph once no
    /// box remains.
    /// </summary>
    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, UserCharacterInfo hero)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.HeroPromotion)
        {
            currentMessageBox.GetComponent<HeroPromotion>().Show(hero);
        }
        else if (messageBoxType == eMessageBoxType.HeroPromotionProgress)
        {
            currentMessageBox.GetComponent<HeroPromotionProgress>().Show(hero);
        }
        else if(messageBoxType == eMessageBoxType.HeroReset)
        {
            currentMessageBox.GetComponent<HeroReset>().Show(hero);
        }
        else if(messageBoxType == eMessageBoxType.HeroMaxStat)
        {
            HeroMaxStat.Instance.Show(hero);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, WorldMapUnit dungeon)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.WorldMapDungeon)
        {
            currentMessageBox.GetComponent<WorldMapDungeon>().Show(dungeon);
        }
    }

    public void Show(iMessageBox caller, eMessageBoxType messageBoxType, BuffItem buffItem)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        Show(caller, messageBoxType);
        if (messageBoxType == eMessageBoxType.BuffItemControl)
        {
            currentMessageBox.GetComponent<BuffItemControl>().Show(buffItem);
        }
    }

    /// <summary>
    /// Finds the root by absolute path, then the child named exactly like the enum member;
    /// Transform.Find returns null for a missing child, so a misnamed or absent box throws on
    /// .gameObject.
    /// </summary>
    GameObject GetPopupObject(eMessageBoxType messageBoxType)
    {
        return GameObject.Find("/UI Root/MessageBox/").transform.Find(messageBoxType.ToString()).gameObject;
    }

    /// <summary>
    /// Button handlers: each plays the click sound and closes the top box with its own result;
    /// unlike CloseMessageBox() they also close ReinforceProgress and SearchGuildBattleProgress.
    /// </summary>
    public void OnClick_Close()
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        SoundManager.Instance.PlaySound("Button Click");

        CloseMessageBox(eMessageBoxResult.Close);
    }

    public void OnClick_Confirm()
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        SoundManager.Instance.PlaySound("Button Click");

        CloseMessageBox(eMessageBoxResult.Confirm);
    }

    public void OnClick_Cancel()
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        SoundManager.Instance.PlaySound("Button Click");

        CloseMessageBox(eMessageBoxResult.Cancel);
    }

    /// <summary>
    /// Closes with Close as the result, but does nothing while ReinforceProgress or
    /// SearchGuildBattleProgress is on top; those close only through the result overload, the
    /// button handlers or CloseAll.
    /// </summary>
    public void CloseMessageBox()
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        if (currentMessageBoxType == eMessageBoxType.ReinforceProgress)
            return;

        if (currentMessageBoxType == eMessageBoxType.SearchGuildBattleProgress)
            return;

        CloseMessageBox(eMessageBoxResult.Close);
    }

    public void CloseMessageBox(eMessageBoxResult result)
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는 
            return;

        // With no box open there is no caller to notify, so nothing happens.
        if (currentMessageBox == null)
            return;

        // Captured before Close, which replaces the current fields with the box underneath;
        // without this the lower box's caller would receive the result.
        iMessageBox caller = currentCaller;
        eMessageBoxType messageType = currentMessageBoxType;
        GameObject messageBox = currentMessageBox;

        Close();

        // OnResult runs after Close, so at that point the stack and current fields already
        // describe the box underneath, or none.
        caller.OnResult(messageType, result, messageBox);
    }

    /// <summary>
    /// Pops one box and restores the one below; notifying the caller is left to CloseMessageBox.
    /// </summary>
    void Close()
    {
        if (UIManager.Instance.IsPopupAnimating())  //팝업 애니메이션 중일 때는
            return;

        UIManager.Instance.HideAllInfoMessage();

        // The stack, not currentMessageBox, decides whether a box is open; an empty stack leaves
        // all state unchanged.
        if (messageBoxStack.Count == 0)
            return;

        // The close animation runs on the box being removed, before the current fields move to the
        // one below.
        UIManager.Instance.PopupAnimation(currentMessageBox, currentMessageBox.transform.GetChild(1).gameObject, PopupAnimationType.Close);
        confirmBoxInfo tmp = messageBoxStack.Pop();

        // Keeps the closed box's type so the Community check below can tell whether ShowUserInfo
        // was the box just closed.
        prevMessageBoxType = currentMessageBoxType;

        if (messageBoxStack.Count > 0)
        {
            // Restoring needs the popped entry's previous box; if it has none, the current fields
            // are left as they were.
            if (tmp.prevBox != null)
            {
                // Re-layers input for the restored box after 0.1 seconds; the camera mask is also
                // set right away so input stays on the MessageBox layer in between.
                Invoke("SetEventMask", 0.1f);

                UIManager.Instance.SetUICameraEventMask(eLayerType.MessageBox);
                currentCaller = tmp.prevCaller;
                currentMessageBox = tmp.prevBox;
                currentMessageBoxType = tmp.prevMessageBoxType;
                
                // Returning to Community re-shows it through its singleton after 0.1 seconds,
                // unless the box just closed was ShowUserInfo.
                if(currentMessageBoxType == eMessageBoxType.Community && prevMessageBoxType != eMessageBoxType.ShowUserInfo)
                {
                    Invoke("ShowWebView", 0.1f);
                }
            }
        }
        else
        {
            // Last box closed: depth restarts so the next box gets 511 again, and the notice and
            // community views are closed with it.
            depth = 0;

            Notice.Instance.Close();
            Community.Instance.Close();

            currentMessageBoxType = eMessageBoxType.None;
            currentMessageBox = null;

            UIManager.Instance.SetCurrentActivePopupType(eActivePopupType.None);
            AllHeroList.Instance.HideStatGraph();
            HeroMaxStat.Instance.HideStatGraph();

            // While a guide is showing it gets focus back and SetPause and the camera mask are
            // left untouched; otherwise the game is unpaused and input returns to the normal UI
            // layer.
            if (GuideManager.Instance.IsShow())
            {
                GuideManager.Instance.SetFocus();
            }
            else
            {
                GameManager.Instance.SetPause(false);
                UIManager.Instance.SetUICameraEventMask(eLayerType.UI);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke from Close; renaming it breaks that call without a compile
    /// error.
    /// </summary>
    void ShowWebView()
    {
        Community.Instance.Show();
    }

    /// <summary>
    /// True while any entry is on the stack.
    /// </summary>
    public bool IsActiveMessageBox()
    {
        if (messageBoxStack.Count == 0)
            return false;

        return true;
    }

    public eMessageBoxType GetCurrentMessageBoxType()
    {
        return currentMessageBoxType;
    }

    public GameObject GetCurrentMessageBoxObject()
    {
        return currentMessageBox;
    }

    /// <summary>
    /// Checks only the top box; IsShowInAllMessageBox checks every entry.
    /// </summary>
    public bool IsShowMessageBox(eMessageBoxType messageBoxType)
    {
        if (currentMessageBoxType == messageBoxType)
            return true;

        return false;
    }


    /// <summary>
    /// Scans the whole stack; Show uses it to decide whether an existing entry for this type must
    /// be removed before reopening.
    /// </summary>
    public bool IsShowInAllMessageBox(eMessageBoxType messageBoxType)
    {
        confirmBoxInfo[] tmp = messageBoxStack.ToArray();

        for (int i = 0; i < tmp.Length; i++)
        {
            if (tmp[i].currentMessageBoxType == messageBoxType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the box saved by the last Show; if no box was open when that Show ran, prevMessageBox
    /// is null and this throws.
    /// </summary>
    public UIPanel GetPrevMessageBoxPanel()
    {
        return prevMessageBox.gameObject.GetComponent<UIPanel>();
    }

    /// <summary>
    /// Panel depth for the current Show: 501 + depth × 10, so depth 3 gives 531.
    /// </summary>
    int GetDepth()
    {
        return 501 + depth * 10;  
    }

    /// <summary>
    /// Hides every child of this object except the one named Camera, with no animation guard, no
    /// close animations and no OnResult calls. Unlike Close, it always unpauses the game and sets
    /// the UI mask even when a guide is showing, and it does not close Notice or Community.
    /// </summary>
    public void CloseAll()
    {
        foreach(Transform child in transform)
        {
            if (child.name == "Camera")
                continue;

            child.gameObject.SetActive(false); ;
        }

        // The stack is cleared with no per-entry handling, so callers of the boxes that were open
        // are never notified.
        messageBoxStack.Clear();

        currentMessageBoxType = eMessageBoxType.None;
        currentMessageBox = null;

        UIManager.Instance.SetCurrentActivePopupType(eActivePopupType.None);
        AllHeroList.Instance.HideStatGraph();
        HeroMaxStat.Instance.HideStatGraph();

        GameManager.Instance.SetPause(false);
        UIManager.Instance.SetUICameraEventMask(eLayerType.UI);

        depth = 0;
    }
}
