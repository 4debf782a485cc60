/*
 * Shows guild members ranked by total research time. Show sets the panel depth, clears the grid,
 * sets the labels and schedules AddItem by name after 0.1 seconds. AddItem sorts a copy of the
 * member list, creates one ranking item per member with its 1-based rank, and resets the scroll
 * view.
 */
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class GuildResearchRanking : MonoBehaviour
{
    public UIPanel		panel;				// 길드원들 스크롤 됨.
    public UIGrid		grid;
    public UILabel		title;
    public UILabel		info;

    private SpringPanel			springPanel;

    //===============================================================
    public void Show()
    {
        panel.depth		= this.gameObject.GetComponent<UIPanel>().depth + 1;

        Util.DestroyChild(grid.gameObject, true);

        Invoke("AddItem", 0.1f);

        Util.SetTitleFont(title);
        title.text		= Locale.Text("길드원 연구 랭킹");
        info.text		= Locale.Text("* 길드원 연구 랭킹이 높을수록 길드 경험치 랭킹 보상을\r\n더 많이 받을 수 있습니다.");
    }

    private void AddItem()
    {
        List<GuildUserInfo>		userList	= new List<GuildUserInfo>();
        // Sorting a new list leaves guildMemerList in its original order.
        userList.AddRange(Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildMemerList);
		// Highest total time comes first, and equal times fall back to ascending index. Times 50,
		// 80, 80 with indices 3, 1, 2 give (80,1), (80,2), (50,3), ranked 1, 2, 3, so ties still
		// get distinct ranks.
		userList.Sort((GuildUserInfo a, GuildUserInfo b) => {
				int value = b.totalResearchTime.CompareTo(a.totalResearchTime);
			if(value == 0)
			{
				value = a.index.CompareTo(b.index);
			}
			return value;
		});

        for (int i=0; i<userList.Count; ++i)
        {
            GameObject		item	= Util.CreateGameObject(eGamePrefabType.UI, "GuildResearchRankingItem");

            item.transform.SetParent(grid.transform);

            item.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
            item.transform.localPosition	= Vector3.zero;

            GuildResearchRankingItem		script	= item.GetComponent<GuildResearchRankingItem>();
            script.Init(i + 1, userList[i]);
        }

        ResetView();
    }

    private void ResetView()
    {
        grid.Reposition();

        // Puts the list at its top scroll position with a matching clip offset, then stops the
        // spring so the panel keeps that position.
        panel.transform.localPosition	= new Vector3(0.0f, -287.8f, 0.0f);
        panel.clipOffset				= new Vector2(0.0f, -124.3f);

        if (springPanel == null)
        {
            springPanel	= panel.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target	= panel.transform.localPosition;
        }
    }
}
