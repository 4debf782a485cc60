/*
 * Shows the guild's battle log in two tabs, attack and defence, each filled from a
 * GuildBattleLogList server request. Show resets the tab state and opens tab 0. A tab switch
 * clears the grid and sends the request, and the reply builds one GuildBattleLogItem row per
 * entry. The same reply also writes the tab's win percentage into its label.
 */
using Sysanex;
using UnityEngine;

public class GuildBattleLog : MonoBehaviour, iWWWResult
{
	public UIPanel panel;

	public UIGrid grid;

	public UILabel info;

	public UILabel title;

	public UILabel[] tabLabel;

	public UISprite[] tabBorder;

	private GuildBattleLogInfoClass[] list;

	private SpringPanel springPanel;

	/// <summary>
	/// Holds the tab index, which is also cast straight to eBattleLogType for both the request and
	/// the rows.
	/// </summary>
	private int currentTabIndex;

	public void Show()
	{
		// Set to -1 so ShowTab(0) always reloads, even when tab 0 was the last tab shown.
		currentTabIndex = -1;
		info.gameObject.SetActive(value: true);
		panel.depth = GetComponent<UIPanel>().depth + 1;
		tabLabel[0].text = Locale.Text("공격 로그");
		tabLabel[1].text = Locale.Text("방어 로그");
		Util.SetTitleFont(title);
		title.text = Locale.Text("길드전 전투 로그");
		info.text = Locale.Text("길드전 전투 로그가 없습니다.");
		ShowTab(0);
	}

	private void ShowTab(int tabIndex)
	{
		// Clicking the tab that is already open sends no new request.
		if (currentTabIndex == tabIndex)
		{
			return;
		}
		Util.DestroyChild(grid.gameObject, true);
		currentTabIndex = tabIndex;
		for (int i = 0; i < tabLabel.Length; i++)
		{
			if (tabIndex == i)
			{
				// The open tab gets the darker orange tint and every other tab the pale one.
				tabLabel[i].color = Util.ToColor(240, 175, 60);
				tabBorder[i].color = Util.ToColor(240, 175, 60);
			}
			else
			{
				tabLabel[i].color = Util.ToColor(255, 235, 171);
				tabBorder[i].color = Util.ToColor(255, 235, 171);
			}
		}
		Util.DestroyChild(grid.gameObject, true);
		CancelInvoke();
		RequestGuildBattleLogClass requestGuildBattleLogClass = new RequestGuildBattleLogClass();
		requestGuildBattleLogClass.guildNo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
		requestGuildBattleLogClass.logType = (eBattleLogType)currentTabIndex;
		SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GuildBattleLogList, requestGuildBattleLogClass.ToJson());
	}

	private void AddItem()
	{
		// The empty-log notice stays visible only when the server returned no entries.
		if (list.Length > 0)
		{
			info.gameObject.SetActive(value: false);
		}
		else
		{
			info.gameObject.SetActive(value: true);
		}
		int num = 0;
		for (int i = 0; i < list.Length; i++)
		{
			GameObject gameObject = Util.CreateGameObject(eGamePrefabType.UI, "GuildBattleLogItem");
			gameObject.transform.SetParent(grid.transform);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			GuildBattleLogItem component = gameObject.GetComponent<GuildBattleLogItem>();
			component.Init(list[i], (eBattleLogType)currentTabIndex);
			if (list[i].result == eBattleResult.Win)
			{
				num++;
			}
		}
		// Win rate is truncated to a whole percent: 2 wins out of 3 entries gives 66.67, which
		// becomes 66.
		int num2 = (int)((float)num / (float)list.Length * 100f);
		string text = string.Empty;
		string text2 = string.Empty;
		if (currentTabIndex == 0)
		{
			text = Locale.Text("공격 로그");
			text2 = Locale.Text("공격 성공률");
		}
		else
		{
			text = Locale.Text("방어 로그");
			text2 = Locale.Text("방어 성공률");
		}
		// An empty list shows only the plain tab name, so the ratio is never shown for it. Only
		// the current tab's label is rewritten; the other keeps its last text.
		if (list.Length == 0)
		{
			tabLabel[currentTabIndex].text = text;
		}
		else
		{
			tabLabel[currentTabIndex].text = string.Format("{0}({1}: {2}%)", text, text2, num2);
		}
		ResetView();
	}

	private void ResetView()
	{
		grid.Reposition();
		// Scroll position and clip offset go back to fixed values so the list starts at the top
		// after each reload.
		panel.transform.localPosition = new Vector3(0f, -303.1f, 0f);
		panel.clipOffset = new Vector2(0f, -124.5f);
		if (springPanel == null)
		{
			springPanel = panel.transform.GetComponent<SpringPanel>();
		}
		if (springPanel != null)
		{
			// The spring's target is set to the new position so it does not pull the panel back to
			// where it was before the reset.
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}
	}

	public void OnClick_Tab1()
	{
		SoundManager.PlayButtonClick();
		ShowTab(0);
	}

	public void OnClick_Tab2()
	{
		SoundManager.PlayButtonClick();
		ShowTab(1);
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		// A failed request is ignored, leaving the grid empty and the notice from Show in place.
		if (apiType == eServerAPIType.GuildBattleLogList && result == eServerResult.Success)
		{
			GuildBattleLogDataClass guildBattleLogDataClass = (GuildBattleLogDataClass)data;
			list = guildBattleLogDataClass.battleLogList;
			AddItem();
		}
	}
}
