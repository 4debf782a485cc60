/*
 * Loads the guild battle ranking from the server for one battle type and season, and shows it page
 * by page. Show reads the user's guild info, raises the list and top menu panel depths, and
 * restores the last battle type from PlayerPrefs. It then sets the season to that type's current
 * season and calls GetData for page 0. GetData clears the grid and starts coGetData, which
 * rebuilds the season selector, disables paging and calls the GuildRankingList API. OnResult
 * passes the reply to AddItem, which sets the paging buttons and builds the rows with the user's
 * own guild first; the requested flag, currentPage, currentSeason and currentBattleType carry
 * state across these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildRanking : MonoBehaviour, iWWWResult
{
    public UIPanel		panel;				// 길드원들 스크롤 됨.
    public UIGrid		grid;
    public UILabel		title;
    public UILabel		pvpTypeLabel;
    public UILabel		pvpSeasonLabel;
    public UILabel		prevLabel;
    public UILabel		nextLabel;
    public UIButton		prevButton;
    public UIButton		nextButton;
    public SelectUI		selectType;
    public SelectUI		selectSeason;
    /// <summary>
    /// Kept two depths above this panel so the dropdown selectors draw over the scrolling list.
    /// </summary>
    public UIPanel		topMeu;
    public UIButton		selectSeasonButton;
    public UILabel		info;

    private SpringPanel			springPanel;

    //===============================================================
    private const int MAX_PAGE	= 10;

    private int				currentPage;
    /// <summary>
    /// Holds the last successful GuildRankingList reply; AddItem reads its rankingList, paging and
    /// myGuildRanking fields.
    /// </summary>
    private GuildRankingDataClass			rankingData;
    /// <summary>
    /// Set when a load starts and cleared by OnResult or AddItem. While it is set, GetData ignores
    /// new calls such as paging or type changes.
    /// </summary>
    private bool			requested;
    private eGuildBattleType				currentBattleType;
    private UserGuildInfo					guildInfo;

    //===============================================================
    public void Show()
    {
        guildInfo		= Singleton<DataManager>.Instance.userData.userGuildData.guildInfo;

        requested		= false;

        grid.gameObject.SetActive(false);
        info.gameObject.SetActive(true);

        // NGUI draws panels with a higher depth on top, so the list sits just above this screen
        // and the top menu above the list.
        panel.depth		= this.gameObject.GetComponent<UIPanel>().depth + 1;
        topMeu.depth	= this.gameObject.GetComponent<UIPanel>().depth + 2;

        // Defaults to the first battle type when nothing is stored; coGetData writes the value
        // back on each load.
        currentBattleType		= (eGuildBattleType)PlayerPrefs.GetInt("GuildRankingPvPType", 0);

        Util.SetTitleFont(title);
        title.text				= Locale.Text("길드 랭킹");
        pvpTypeLabel.text		= Util.GetGuildBattleName(currentBattleType);
        pvpSeasonLabel.text		= Locale.Text("현재 시즌");
        prevLabel.text			= Locale.Text("이전");
        nextLabel.text			= Locale.Text("다음");
        info.text				= "Loading..";
        info.gameObject.SetActive(true);

        // The selector keeps its items across Show calls, so the four battle types are added only
        // the first time.
        if (selectType.IsInited() == false)
        {
            selectType.Init(this, 196, true);
            selectType.AddItem((int)eGuildBattleType.Normal, Util.GetGuildBattleName(eGuildBattleType.Normal), 0);
            selectType.AddItem((int)eGuildBattleType.RepresentativeHero, Util.GetGuildBattleName(eGuildBattleType.RepresentativeHero), 0);
            selectType.AddItem((int)eGuildBattleType.Elite, Util.GetGuildBattleName(eGuildBattleType.Elite), 0);
			selectType.AddItem((int)eGuildBattleType.GuildExperience, Util.GetGuildBattleName(eGuildBattleType.GuildExperience), 0);
        }

        SetCurrentSeason(Singleton<DataManager>.Instance.commonData.guildBattleInfo.GetCurrentSeasonCount(currentBattleType));
        GetData(currentBattleType, 0);
    }

    private void GetData(eGuildBattleType battleType, int page)
    {
        // A load already in flight takes priority: the new page or type is dropped and nothing is
        // queued.
        if (requested)	return;

        requested		= true;
        
        Util.DestroyChild(grid.gameObject, true);
        info.text		= "Loading..";

        // Stops a coroutine that is still waiting between yields before starting a new one, so
        // only one request is built.
        if (ieGetData != null)
        {
            StopCoroutine(ieGetData);
        }

        ieGetData	= coGetData(battleType, page);
        StartCoroutine(ieGetData);
    }

    private IEnumerator ieGetData = null;
    private int currentSeason;
    /// <summary>
    /// Takes at least one frame. It updates the type and page, stores the type, rebuilds the season
    /// selector, then yields once more before sending the request with currentSeason.
    /// </summary>
    private IEnumerator coGetData(eGuildBattleType battleType, int page)
    {
        currentBattleType		= battleType;
        currentPage				= page;

        // Saved before the request is sent, so the stored type changes even if the server call
        // fails.
        PlayerPrefs.SetInt("GuildRankingPvPType", (int)currentBattleType);

        selectSeasonButton.isEnabled = false;

        pvpSeasonLabel.text = Locale.Text("현재 시즌");
        // Normal battles never get a season selector; other types get one only when more than one
        // season exists.
        if (currentBattleType != eGuildBattleType.Normal)
        {
            int maxSeason = Singleton<DataManager>.Instance.commonData.guildBattleInfo.GetCurrentSeasonCount(currentBattleType);
            if (maxSeason > 1)
            {
                selectSeasonButton.isEnabled = true;
                selectSeason.Init(this, 185, false);
                selectSeason.Clear();

                // The season items are added one frame after Clear.
                yield return null;

                selectSeason.AddItem(0, Locale.Text("현재 시즌"), maxSeason);

                int index = 1;
                // Lists the current season plus up to five earlier ones, never going below season
                // 1. For maxSeason 8, i runs from 7 down to 3, adding indices 1 to 5 with seasons
                // 7, 6, 5, 4 and 3; for maxSeason 3, i runs from 2 down to 1.
                for (int i = maxSeason - 1; i >= Mathf.Clamp(maxSeason - 5, 1, int.MaxValue); i--)
                {
					selectSeason.AddItem(index, string.Format("{0} {1}", Locale.Text("시즌"), i), i);
					index++;
                }
                // Selects the item that matches currentSeason and shows its text on the season
                // label.
                selectSeason.SetSelectValue(this.currentSeason);
                pvpSeasonLabel.text = selectSeason.GetSelectedText();
            }
        }

        pvpTypeLabel.text  = Util.GetGuildBattleName(currentBattleType);

        // Paging stays disabled until AddItem has the reply.
        prevButton.isEnabled = false;
        nextButton.isEnabled = false;

        //--------------------------------------------------------

        RequestGuildRankingClass	requestData	= new RequestGuildRankingClass();

        requestData.guildNo			= guildInfo.guildNo;
        requestData.battleType		= currentBattleType;
        requestData.seasonCount     = this.currentSeason;
        requestData.page			= page;

        yield return null;

        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GuildRankingList, requestData.ToJson());

        // Clears the handle so the next GetData has no coroutine to stop.
        this.ieGetData = null;
    }

    private int GetSelectedSeason()
    {
        return 0;
    }

    private void AddItem()
    {
        // A page with fewer rows than the page size is taken as the last page. With paging 20, 13
        // rows disable Next and 20 rows enable it.
        if (rankingData.rankingList.Length < rankingData.paging)
        {
            nextButton.isEnabled	= false;
        }
        else
        {
            nextButton.isEnabled	= true;
        }

        // Page 0 is the first page, so Prev is enabled only from page 1 on.
        if (currentPage > 0)
        {
            prevButton.isEnabled	= true;
        }
        else
        {
            prevButton.isEnabled	= false;
        }

        if (rankingData.rankingList.Length == 0)
        {
            info.text				= Locale.Text("랭킹 데이터가 없습니다.");
            grid.gameObject.SetActive(false);
            info.gameObject.SetActive(true);
        }
        else
        {
            grid.gameObject.SetActive(true);
            info.gameObject.SetActive(false);

            // The own guild's row comes first and is highlighted. It is built from the local
            // guildInfo plus the rank grade, ranking and rating in myGuildRanking, and a ranking
            // of 9999 leaves it out.
            if (rankingData.myGuildRanking != null && rankingData.myGuildRanking.ranking != 9999)
            {
                GuildRankingInfoClass		defaultData		= new GuildRankingInfoClass();
                GameObject				item			= Util.CreateGameObject(eGamePrefabType.UI, "GuildRankingItem");

                item.transform.SetParent(grid.transform);
                item.transform.localScale		= Vector3.one;
                item.transform.localPosition	= Vector3.zero;

                defaultData.guildNo				= guildInfo.guildNo;
                defaultData.guildName			= guildInfo.guildName;
                defaultData.guildMark			= guildInfo.guildMark;
                defaultData.battleType			= currentBattleType;
                defaultData.rankGrade			= rankingData.myGuildRanking.rankGrade;
                defaultData.ranking				= rankingData.myGuildRanking.ranking;
                defaultData.rating				= rankingData.myGuildRanking.rating;

                GuildRankingItem		script	= item.GetComponent<GuildRankingItem>();
                script.Init(defaultData, true);
            }

            for (int i=0; i<rankingData.rankingList.Length; ++i)
            {
                GuildRankingInfoClass		data	= rankingData.rankingList[i];
                // Skips the own guild in the page list so it does not appear twice.
                if (data.guildNo == guildInfo.guildNo)
                {
                    continue;
                }

                GameObject				item		= Util.CreateGameObject(eGamePrefabType.UI, "GuildRankingItem");

                item.transform.SetParent(grid.transform);
                item.transform.localScale		= Vector3.one;
                item.transform.localPosition	= Vector3.zero;

                GuildRankingItem		script		= item.GetComponent<GuildRankingItem>();
                script.Init(data);
            }
        }

        ResetView();

        // Also cleared here, besides in OnResult, so paging works again once the rows are built.
        requested				= false;
    }

    private void ResetView()
    {
        grid.Reposition();

        // Puts the list back at its top scroll position with a matching clip offset.
        panel.transform.localPosition	= new Vector3(0.0f, -261.4f, 0.0f);
        panel.clipOffset				= new Vector2(0.0f, -140.4f);
        
        if (springPanel == null)
        {
            springPanel	= panel.transform.GetComponent<SpringPanel>();
        }

        // Stops the spring and retargets it so it does not slide the panel back to the previous
        // scroll point.
        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target	= panel.transform.localPosition;
        }
    }

    //===============================================================
    #region Event Handler
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.GuildRankingList)
        {
            // Cleared on every reply for this API so a new request can be made; only a successful
            // reply builds rows.
            requested	= false;

            if (result == eServerResult.Success)
            {
                rankingData		= (GuildRankingDataClass)data;
                AddItem();
            }
        }
    }

    //===============================================================
    public void ShowRanking(eGuildBattleType battleType)
    {
        // Switching battle type resets the season to that type's current season count and reloads
        // page 0.
        SetCurrentSeason(Singleton<DataManager>.Instance.commonData.guildBattleInfo.GetCurrentSeasonCount(battleType));
        GetData(battleType, 0);
    }

    /// <summary>
    /// Reloads page 0 of the current battle type for the given season.
    /// </summary>
    public void ShowRanking(int season)
    {
        SetCurrentSeason(season);
        GetData(currentBattleType, 0);
    }

    public void SetCurrentSeason(int season)
    {
        this.currentSeason = season;
    }

    public void OnClick_SeleceBattleType()
    {
        // Toggles the battle type selector and closes the season selector, so only one dropdown is
        // open at a time.
        SoundManager.PlayButtonClick();
        selectSeason.Hide();

        if (selectType.IsShow() == false)
        {
            selectType.Show();
        }
        else
        {
            selectType.Hide();
        }
    }

    public void OnClick_SeleceSeason()
    {
        // Season 1 or lower has no season list, so the click does nothing, not even the click
        // sound.
        if (currentSeason <= 1)
        {
            return;
        }
        SoundManager.PlayButtonClick();
        selectType.Hide();

        if (selectSeason.IsShow() == false)
        {
            selectSeason.Show();
        }
        else
        {
            selectSeason.Hide();
        }
    }

    public void OnClick_Prev()
    {
        SoundManager.PlayButtonClick();

        // The page bounds come from the button states that AddItem sets; GetData itself does not
        // check the page number.
        GetData(currentBattleType, currentPage - 1);
    }

    public void OnClick_Next()
    {
        SoundManager.PlayButtonClick();

        GetData(currentBattleType, currentPage + 1);
    }

    #endregion

    public void ResetInfo()
    {
        // Sets the page to 1 without loading anything, so a following Next requests page 2.
        currentPage = 1;
    }
}
