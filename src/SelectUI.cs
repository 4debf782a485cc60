/*
 * Dropdown of SelectUIItem rows that passes the chosen row to one of four screens: Ranking,
 * PvPReward, GuildBattleReward or GuildRanking. Each Init overload sets its own target and nulls
 * the other three on every call. frameWidth, isPvPType and clearing the rows happen only on the
 * first Init. Callers add rows with AddItem and open the list with Show. SetSelect highlights the
 * chosen row, forwards its index or value to the current target and hides the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectUI : MonoBehaviour, iSelectUIItem
{
    public UIGrid grid;
	public UISprite frame;
	
    private bool inited;

    private Ranking rankingUI;
	private PvPReward pvpRewardUI;
    private GuildBattleReward guildBattleRewardUI;
    private GuildRanking guildRankingUI;
    private List<SelectUIItem> list = new List<SelectUIItem>();

    /// <summary>
    /// When true, Ranking and GuildRanking receive the row index cast to a battle type enum; when
    /// false, they receive the row's value. Only the first Init sets it, and the reward overloads
    /// never do, so it stays false unless a ranking overload ran first.
    /// </summary>
    private bool isPvPType;
	private int frameWidth;

    public void Init(GuildRanking guildRankingUI, int frameWidth, bool isPvPType = true)
    {
		this.pvpRewardUI = null;
        this.guildBattleRewardUI = null;
		this.rankingUI = null;
        this.guildRankingUI = guildRankingUI;

        // Returns after the target swap, so a repeated Init keeps the existing rows, width and
        // type flag.
        if (inited)
        {
            return;
        }

        inited = true;

        this.isPvPType = isPvPType;
		this.frameWidth = frameWidth;

        Clear();
    }

    public void Init(Ranking rankingUI, int frameWidth, bool isPvPType = true)
    {
		this.pvpRewardUI = null;
        this.guildBattleRewardUI = null;
        this.rankingUI = rankingUI;
        this.guildRankingUI = null;

        if (inited)
        {
            return;
        }

        inited = true;

        this.isPvPType = isPvPType;
		this.frameWidth = frameWidth;

        Clear();
    }

    public void Init(PvPReward pvpRewardUI, int frameWidth)
    {
        this.guildBattleRewardUI = null;
		this.pvpRewardUI = pvpRewardUI;
		this.rankingUI = null;
        this.guildRankingUI = null;

        if (inited)
        {
            return;
        }

        inited = true;

		this.frameWidth = frameWidth;

        Clear();
    }

    public void Init(GuildBattleReward guildBattleRewardUI, int frameWidth)
    {
		this.pvpRewardUI = null;
        this.guildBattleRewardUI = guildBattleRewardUI;
		this.rankingUI = null;
        this.guildRankingUI = null;

        if (inited)
        {
            return;
        }

        inited = true;

		this.frameWidth = frameWidth;

        Clear();
    }

    public void Clear()
    {
        list.Clear();
        Util.DestroyChild(grid.gameObject, true);
    }

    public void AddItem(int index, string title, int value = 0)
    {
        GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "SelectUIItem");
        go.transform.SetParent(grid.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        SelectUIItem item = go.GetComponent<SelectUIItem>();
        item.Init(this, index, title, value, frameWidth);

        // The first row added after a Clear starts highlighted, so GetSelectedText returns a title
        // before any click.
        if (list.Count == 0)
        {
            item.SetSelect(true);
        }

        list.Add(item);
    }

    public void Show()
    {
        gameObject.SetActive(true);

        // Each row adds 52 px and padding adds 20 px; for example, 3 rows give 3 × 52 + 20 = 176.
        frame.height = Mathf.RoundToInt((52f * list.Count) + 20f);
		grid.Reposition();
    }

    public bool IsInited()
    {
        return inited;
    }

    public void SetSelect(SelectUIItem item)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == item)
            {
                list[i].SetSelect(true);
            }
            else
            {
                list[i].SetSelect(false);
            }
        }

		// Targets are checked in order: PvPReward, then GuildBattleReward, then Ranking, otherwise
		// GuildRanking. When the index is cast to an enum, rows must be added with indices equal
		// to the enum values.
		if (pvpRewardUI != null)
		{
			pvpRewardUI.ShowPvPRewardData((Sysanex.ePvPType)item.GetIndex());
		}
		else if (guildBattleRewardUI != null)
		{
            guildBattleRewardUI.ShowPvPRewardData((Sysanex.eGuildBattleType)item.GetIndex());
		}
		else
		{
			if (rankingUI != null)
			{
				if (isPvPType)
				{
					rankingUI.ShowRanking((Sysanex.ePvPType)item.GetIndex());
				}
				else
				{
					rankingUI.ShowRanking(item.GetValue());
				}
			}
			else
			{
				if (isPvPType)
				{
					guildRankingUI.ShowRanking((Sysanex.eGuildBattleType)item.GetIndex());
				}
				else
				{
					guildRankingUI.ShowRanking(item.GetValue());
				}
			}
		}

        Hide();
    }

    /// <summary>
    /// Highlights rows by value without notifying any target or hiding the list. Every row that
    /// shares the value is highlighted.
    /// </summary>
    public void SetSelectValue(int value)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].GetValue() == value)
            {
                list[i].SetSelect(true);
            }
            else
            {
                list[i].SetSelect(false);
            }
        }
    }

    /// <summary>
    /// Returns the title of the first highlighted row, or an empty string when none is highlighted.
    /// </summary>
    public string GetSelectedText()
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsSelected())
            {
                return list[i].title.text;
            }
        }

        return string.Empty;
    }

    public void OnClick_Hide()
    {
        SoundManager.PlayButtonClick();

        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }
}
