/*
 * Shows the opponent card during PvP and guild battles and the win or lose result afterwards. Show
 * fills the card from guild battle data or from the other user's data. ShowResult switches input
 * to the message box layer, picks the win or lose art for the current language, and runs
 * coShowResult, which scales the result panel in over half a second and restores the UI layer.
 * Once the result is visible, Update counts down five seconds on the confirm buttons and then
 * calls DoExit, which hides the panel and tells GameManager to finish the battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sysanex;

public class PvPInfoUI : MonoBehaviour, iMessageBox
{
    public UISprite portrait;
    public UILabel nickname;
    public UILabel[] button;

    public GameObject result;
    public GameObject resultUI;

    public GameObject win;
    public GameObject normalWin;
    public GameObject lose;

    public starFxController star;

    public AnimationCurve curve;
    public UIGrid grid;

    public MailBoxAssetItem[] rewardItem;

    public UISprite[] pvpWinTitle;
    public UISprite pvpLoseTitle;

    public UISprite frame;

    //플레이어의 정보가 보여지는 시간
    float sumTime = 0f;
    /// <summary>
    /// Set in Show for non-guild battles only; OnClick_UserInfo uses it to open the opponent's
    /// profile.
    /// </summary>
    int opponentNo;
    int opponentServer;

    //리워드아이템 리스트
    private List<AssetInfoClass> rewardItemlist = new List<AssetInfoClass>();

    public void Show()
    {
        sumTime = 0f;

        // Rewards are collected per result, so clearing here keeps an earlier battle's reward from
        // showing again.
        rewardItemlist.Clear();

        button[0].text = Locale.Text("확인");
        button[1].text = Locale.Text("확인");
        button[2].text = Locale.Text("확인");

        // The result panel stays hidden until ShowResult, which also keeps Update's countdown from
        // running.
        result.SetActive(false);
        gameObject.SetActive(true);

        // Guild battles show the rival guild's mark and name instead of a player portrait.
        if (GameManager.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle || GameManager.Instance.GetCurrentGameType() == eGameType.GuildEliteBattle)
        {
            frame.color = Util.ToColor(255, 255, 255, 1);
            portrait.atlas = UIManager.Instance.guildMarkIcon;
            portrait.spriteName = Util.GetGuildIcon(WorldMapGuild.Instance.guildMenuBattle.GetBattleData(GameManager.Instance.GetGuildBattleType()).guildMark);
            nickname.text = WorldMapGuild.Instance.guildMenuBattle.GetBattleData(GameManager.Instance.GetGuildBattleType()).guildName;
        }
        else
        {
            frame.color = Util.ToColor(255, 255, 255, 255);
            portrait.atlas = UIManager.Instance.userPortraitIcon;
            portrait.spriteName = DataManager.Instance.otherUserData.GetPortrait();
            nickname.text = DataManager.Instance.otherUserData.GetNickName();

            opponentNo = (int)DataManager.Instance.otherUserData.userSaveData.no;
        }

        // Copies the frame colour into the button's normal state, so the button returns to this
        // tint rather than its previous default.
        frame.GetComponent<UIButton>().defaultColor = frame.color;
    }

    void Update()
    {
        // The countdown runs only while the result panel is active.
        if (result.activeSelf == false) return;

        if (sumTime < 5f)
        {
            sumTime += Time.deltaTime;
        }
        else
        {
            sumTime = 0f;
            // DoExit deactivates this object, so Update stops after this.
            DoExit();
        }

        // Shows the seconds left, rounded up: at sumTime 1.2 the buttons read 4.
        int time = Mathf.CeilToInt(5f - sumTime);
        button[0].text = string.Format("{0}({1})", Locale.Text("확인"), time);
        button[1].text = string.Format("{0}({1})", Locale.Text("확인"), time);
        button[2].text = string.Format("{0}({1})", Locale.Text("확인"), time);
    }

    public void Hide()
    {
        // Restores normal UI input, which ShowResult had narrowed to the message box layer.
        UIManager.Instance.SetUICameraEventMask(eLayerType.UI);
        gameObject.SetActive(false);
    }

    public void ShowResult(ePvPType pvpType, eBattleResult battleResult)
    {
        // While the result animates, the UI camera only takes events on the message box layer and
        // the result is moved onto that layer. Taps elsewhere are blocked until coShowResult ends.
        UIManager.Instance.SetUICameraEventMask(eLayerType.MessageBox);
        Util.SetLayer(result.transform, eLayerType.MessageBox);

        result.SetActive(true);
        normalWin.SetActive(false);
        win.SetActive(false);
        lose.SetActive(false);
        // All result art starts hidden; coShowResult turns on the one that applies.
        star.gameObject.SetActive(false);

        StartCoroutine(coShowResult(pvpType, battleResult));
    }

    IEnumerator coShowResult(ePvPType pvpType, eBattleResult battleResult)
    {
        resultUI.SetActive(true);

        if (battleResult == eBattleResult.Win)
        {

            // Only the Max PvP type grants a reward. 20000 gold is listed, one reward slot is
            // shown per list entry, the grid is re-laid out, and the gold is added to the player's
            // assets.
            if (pvpType == ePvPType.Max)
            {
                rewardItemlist.Add(new AssetInfoClass() { assetType = eAssetType.Gold, amount = 20000L });

                for (int i = 0; i < rewardItem.Length; ++i)
                {
                    rewardItem[i].SetActive(false);
                }

                for (int i = 0; i < rewardItemlist.Count; ++i)
                {
                    AssetInfoClass asset = rewardItemlist[i];
                    rewardItem[i].SetActive(true);
                    rewardItem[i].Init(asset);
                }

                grid.Reposition();

                DataManager.Instance.UpdateAsset(eAssetType.Gold, 20000);

                normalWin.SetActive(true);
            }
            else
            {
                win.SetActive(true);
            }

            switch (Locale.Instance.GetCurrentSupportLanguage())
            {
                // Languages not listed fall through to the English title sprites.
                default:
                case eSupportLanguage.English:
                    pvpWinTitle[0].spriteName = "pvp_winen";
                    pvpWinTitle[1].spriteName = "pvp_winen";
                    break;

                case eSupportLanguage.Korean:
                    pvpWinTitle[0].spriteName = "pvp_winkr";
                    pvpWinTitle[1].spriteName = "pvp_winkr";
                    break;

                case eSupportLanguage.Japanese:
                    pvpWinTitle[0].spriteName = "pvp_winjp";
                    pvpWinTitle[1].spriteName = "pvp_winjp";
                    break;

                case eSupportLanguage.ChineseSimplified:
                    pvpWinTitle[0].spriteName = "pvp_wincn";
                    pvpWinTitle[1].spriteName = "pvp_wincn";
                    break;
            }
            // The stars stay hidden until the scale animation finishes.
            star.gameObject.SetActive(false);
            SoundManager.Instance.PlaySound("MUSIC_EFFECT_Orchestral_Battle_Neutral_stereo");
        }
        else
        {
            lose.SetActive(true);
            switch (Locale.Instance.GetCurrentSupportLanguage())
            {
                default:
                case eSupportLanguage.English:
                    pvpLoseTitle.spriteName = "pvp_loseen";
                    break;

                case eSupportLanguage.Korean:
                    pvpLoseTitle.spriteName = "pvp_losekr";
                    break;

                case eSupportLanguage.Japanese:
                    pvpLoseTitle.spriteName = "pvp_losejp";
                    break;

                case eSupportLanguage.ChineseSimplified:
                    pvpLoseTitle.spriteName = "pvp_losecn";
                    break;
            }

            SoundManager.Instance.PlaySound("MUSIC_EFFECT_Orchestral_Battle_Negative_stereo");
        }

        float aniTime = 0.5f;
        // This local hides the countdown field of the same name, so the animation leaves Update's
        // countdown alone; that countdown is already running.
        float sumTime = 0f;

        while (true)
        {
            // Clamping lands sumTime exactly on aniTime, so the equality check ends the loop. With
            // 0.2 s frames it goes 0.2, 0.4, then 0.5, and the last scale uses curve(1).
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0f, aniTime);

            float v = curve.Evaluate(sumTime / aniTime);

            resultUI.transform.localScale = new Vector3(v, v, 1f);

            if (sumTime == aniTime) break;

            yield return null;
        }

        if (battleResult == eBattleResult.Win)
        {
            star.gameObject.SetActive(true);
            star.StartShow();
        }

        // Returns input and the whole object to the UI layer after the animation.
        UIManager.Instance.SetUICameraEventMask(eLayerType.UI);
        Util.SetLayer(transform, eLayerType.UI);
    }

    /// <summary>
    /// Same flow as the PvP-type overload, but a win never adds a reward and always uses the win
    /// panel rather than the normal-win panel.
    /// </summary>
    public void ShowResult(eBattleResult battleResult)
    {
        UIManager.Instance.SetUICameraEventMask(eLayerType.MessageBox);
        Util.SetLayer(result.transform, eLayerType.MessageBox);

        result.SetActive(true);
        normalWin.SetActive(false);
        win.SetActive(false);
        lose.SetActive(false);
        star.gameObject.SetActive(false);

        StartCoroutine(coShowResult(battleResult));
    }

    IEnumerator coShowResult(eBattleResult battleResult)
    {
        resultUI.SetActive(true);

        if (battleResult == eBattleResult.Win)
        {
            win.SetActive(true);
            switch (Locale.Instance.GetCurrentSupportLanguage())
            {
                default:
                case eSupportLanguage.English:
                    pvpWinTitle[0].spriteName = "pvp_winen";
                    pvpWinTitle[1].spriteName = "pvp_winen";
                    break;

                case eSupportLanguage.Korean:
                    pvpWinTitle[0].spriteName = "pvp_winkr";
                    pvpWinTitle[1].spriteName = "pvp_winkr";
                    break;

                case eSupportLanguage.Japanese:
                    pvpWinTitle[0].spriteName = "pvp_winjp";
                    pvpWinTitle[1].spriteName = "pvp_winjp";
                    break;

                case eSupportLanguage.ChineseSimplified:
                    pvpWinTitle[0].spriteName = "pvp_wincn";
                    pvpWinTitle[1].spriteName = "pvp_wincn";
                    break;
            }
            star.gameObject.SetActive(false);
            SoundManager.Instance.PlaySound("MUSIC_EFFECT_Orchestral_Battle_Neutral_stereo");
        }
        else
        {
            lose.SetActive(true);
            switch (Locale.Instance.GetCurrentSupportLanguage())
            {
                default:
                case eSupportLanguage.English:
                    pvpLoseTitle.spriteName = "pvp_loseen";
                    break;

                case eSupportLanguage.Korean:
                    pvpLoseTitle.spriteName = "pvp_losekr";
                    break;

                case eSupportLanguage.Japanese:
                    pvpLoseTitle.spriteName = "pvp_losejp";
                    break;

                case eSupportLanguage.ChineseSimplified:
                    pvpLoseTitle.spriteName = "pvp_losecn";
                    break;
            }

            SoundManager.Instance.PlaySound("MUSIC_EFFECT_Orchestral_Battle_Negative_stereo");
        }

        float aniTime = 0.5f;
        float sumTime = 0f;

        while (true)
        {
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0f, aniTime);

            float v = curve.Evaluate(sumTime / aniTime);

            resultUI.transform.localScale = new Vector3(v, v, 1f);

            if (sumTime == aniTime) break;

            yield return null;
        }

        if (battleResult == eBattleResult.Win)
        {
            star.gameObject.SetActive(true);
            star.StartShow();
        }

        UIManager.Instance.SetUICameraEventMask(eLayerType.UI);
        Util.SetLayer(transform, eLayerType.UI);
    }

    /// <summary>
    /// Confirm ends the result early instead of waiting for the countdown.
    /// </summary>
    public void OnClick_Confirm()
    {
        DoExit();
    }

    public void OnClick_UserInfo()
    {
        SoundManager.PlayButtonClick();

        // Guild battles open the rival guild's details; other battles open the profile of the
        // opponentNo stored by Show.
        if (GameManager.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle || GameManager.Instance.GetCurrentGameType() == eGameType.GuildEliteBattle)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.GuildDetailInfo, WorldMapGuild.Instance.guildMenuBattle.GetBattleData(GameManager.Instance.GetGuildBattleType()).guildNo);
        }
        else
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.ShowUserInfo, opponentNo);
        }
    }

    public void DoExit()
    {
        Hide();

        // PvP finishes through DoFinishPvP; guild battles and every other game type go through
        // DoFinishGuildBattle.
        if (GameManager.Instance.GetCurrentGameType() == eGameType.PvP)
        {
            GameManager.Instance.DoFinishPvP();
        }
        else if (GameManager.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle || GameManager.Instance.GetCurrentGameType() == eGameType.GuildEliteBattle)
        {
            GameManager.Instance.DoFinishGuildBattle();
        }
        else
        {
            GameManager.Instance.DoFinishGuildBattle();
        }
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Needed so this object can be passed to MessageBoxManager.Show; box results trigger nothing
    /// here.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
