/*
 * Shows the guild battle reward table for one mode at a time, with a selector for switching
 * between the three modes. Show always starts on RepresentativeHero. Choosing a mode clears the
 * grid and rebuilds it a moment later from the reward ranking list in common data.
 */
using Sysanex;
using UnityEngine;

public class GuildBattleReward : MonoBehaviour
{
	public UIPanel topPanel;

	public UILabel title;

	public UILabel currentPvPReward;

	public UIGrid grid;

	public SelectUI selectPvPType;

	public UILabel info;

	private eGuildBattleType battleType;

	public void Show()
	{
		topPanel.depth = GetComponent<UIPanel>().depth + 1;
		Util.SetTitleFont(title);
		title.text = Locale.Text("길드전 보상");
		info.text = Locale.Text("시즌 종료 후 보상은 우편함으로 자동 발송됩니다.");
		// The IsInited guard adds the three mode entries (ids 1 to 3) only once, however often
		// Show runs.
		if (!selectPvPType.IsInited())
		{
			selectPvPType.Init(this, 263);
			selectPvPType.AddItem(1, Util.GetGuildBattleName(eGuildBattleType.RepresentativeHero), 0);
			selectPvPType.AddItem(2, Util.GetGuildBattleName(eGuildBattleType.Elite), 0);
			selectPvPType.AddItem(3, Util.GetGuildBattleName(eGuildBattleType.GuildExperience), 0);
		}
		ShowPvPRewardData(eGuildBattleType.RepresentativeHero);
	}

	public void ShowPvPRewardData(eGuildBattleType pvpType)
	{
		// Stores the mode so the deferred AddItem reads the same type the label shows.
		battleType = pvpType;
		currentPvPReward.text = Util.GetGuildBattleName(pvpType);
		Util.DestroyChild(grid.gameObject, true);
		// Rows are rebuilt 0.1 s later through Invoke, on a later frame than the clear above.
		Invoke("AddItem", 0.1f);
	}

	private void AddItem()
	{
		GuildBattleRewardRanking rankingList = Singleton<DataManager>.Instance.commonData.guildBattleRewardInfo.GetRankingList(battleType);
		// Builds one GuildBattleRewardItem row per reward tier, then repositions the grid once at
		// the end.
		for (int i = 0; i < rankingList.rewardItem.Length; i++)
		{
			GuildBattleRewardAsset reward = rankingList.rewardItem[i];
			GameObject gameObject = Util.CreateGameObject(eGamePrefabType.UI, "GuildBattleRewardItem");
			gameObject.transform.SetParent(grid.transform);
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			GuildBattleRewardItem component = gameObject.GetComponent<GuildBattleRewardItem>();
			component.Init(reward);
		}
		grid.Reposition();
	}

	public void OnClick_SelectPvP()
	{
		SoundManager.PlayButtonClick();
		selectPvPType.Show();
	}
}
