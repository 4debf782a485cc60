/*
 * Shows one PvP mode's reward table in a popup, with a selector to switch modes. Show fills the
 * selector only once and then opens on Season. ShowPvPRewardData clears the grid and rebuilds it
 * 0.1 seconds later through AddItem, which creates one PvPRewardItem row per reward entry from
 * common data and repositions the grid.
 */
using UnityEngine;
using Sysanex;

public class PvPReward : MonoBehaviour
{
    public UIPanel topPanel;
    public UILabel title;
    public UILabel currentPvPReward;
    public UIGrid grid;
    public SelectUI selectPvPType;
    public UILabel info;

    private ePvPType pvpType;

    public void Show()
    {
        // One depth above this panel, so the top panel draws over it.
        this.topPanel.depth = this.GetComponent<UIPanel>().depth + 1;
        Util.SetTitleFont(this.title);
        this.title.text = Locale.Text("PvP 보상");
        info.text = Locale.Text("시즌 종료 후 보상은 우편함으로 자동 발송됩니다.");

        // Guards against adding the selector entries again on every Show.
        if(!selectPvPType.IsInited())
        {
            selectPvPType.Init(this, 263);
            selectPvPType.AddItem(1, Util.GetPvPName(ePvPType.Season));
            selectPvPType.AddItem(2, Util.GetPvPName(ePvPType.BeginnerDaily));
            selectPvPType.AddItem(4, Util.GetPvPName(ePvPType.IntermediateDaily));
            selectPvPType.AddItem(3, Util.GetPvPName(ePvPType.ExpertDaily));
            selectPvPType.AddItem(5, Util.GetPvPName(ePvPType.TotalServerPvP));
        }

        ShowPvPRewardData(ePvPType.Season);
    }

    public void ShowPvPRewardData(ePvPType pvpType)
    {
        this.pvpType = pvpType;
        this.currentPvPReward.text = Util.GetPvPName(pvpType);
        Util.DestroyChild(grid.gameObject);
        // Builds the rows 0.1 seconds later rather than in the same call as the clear; Invoke
        // looks AddItem up by name.
        Invoke("AddItem", 0.1f);
    }

    void AddItem()
    {
        PvPRewardRanking rewardRankingInfo = Singleton<DataManager>.Instance.commonData.pvpRewardInfo.GetRankingList(pvpType);

        // An empty rewardItem array leaves the grid empty.
        for (int i = 0; i < rewardRankingInfo.rewardItem.Length; i++)
        {
            PvPRewardAsset item = rewardRankingInfo.rewardItem[i];
            GameObject obj = Util.CreateGameObject(eGamePrefabType.UI, "PvPRewardItem");
            // After parenting, scale and position are reset, so each row starts at unit scale at
            // the grid origin before Reposition lays them out.
            obj.transform.SetParent(grid.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            PvPRewardItem component = obj.GetComponent<PvPRewardItem>();
            component.Init(item);
        }

        grid.Reposition();
    }

    public void OnClick_SelectPvP()
    {
        SoundManager.PlayButtonClick();
        selectPvPType.Show();
    }
}
