/*
 * Shows the PvP battle log window with an attack tab and a defence tab. Picking a tab clears the
 * grid, recolours the tabs and asks the server for that log type. The reply arrives in OnResult,
 * which stores the list and builds one BattleLogItem per entry. It then puts a win rate in the
 * active tab's label and resets the scroll view. currentTabIndex is both the selected tab and the
 * log type sent, so the tab order must match the eBattleLogType values.
 */
using UnityEngine;
using Sysanex;
using CodeStage.AntiCheat.ObscuredTypes;

public class BattleLog : MonoBehaviour, iWWWResult
{
    public UIPanel panel;
    public UIGrid grid;
    public UILabel info;
    public UILabel title;

    public UILabel[] tabLabel;
    public UISprite[] tabBorder;

    private BattleLogInfoClass[] list;

    private SpringPanel springPanel;
    private int currentTabIndex;

    public void Show()
    {
        // -1 matches no tab, so the ShowTab(0) below always runs instead of being skipped by its
        // same-tab guard.
        currentTabIndex = -1;

        info.gameObject.SetActive(true);

        panel.depth = this.GetComponent<UIPanel>().depth + 1;

        tabLabel[0].text = Locale.Text("공격 로그"); ;
        tabLabel[1].text = Locale.Text("방어 로그"); ;


        Util.SetTitleFont(title);
        title.text = Locale.Text("PvP 로그");
        info.text = Locale.Text("PvP 전투 로그가 없습니다.");

        ShowTab(0);
    }

    private void ShowTab(int tabIndex)
    {
        // Tapping the tab that is already open sends no new request.
        if (currentTabIndex == tabIndex)
            return;

        Util.DestroyChild(grid.gameObject, true);

        currentTabIndex = tabIndex;

        for (int n = 0; n < tabLabel.Length; n++)
        {
            if (tabIndex == n)
            {
                // The selected tab gets the darker orange and the others get the pale colour.
                tabLabel[n].color = Util.ToColor(240, 175, 60);
                tabBorder[n].color = Util.ToColor(240, 175, 60);
            }
            else
            {
                tabLabel[n].color = Util.ToColor(255, 235, 171);
                tabBorder[n].color = Util.ToColor(255, 235, 171);
            }
        }

        Util.DestroyChild(grid.gameObject, true);

        // Cancels any pending Invoke calls on this component before the new request.
        CancelInvoke();

        RequestBattleLogClass req = new RequestBattleLogClass();

        req.userID = DataManager.Instance.GetUserID();
        req.logType = (eBattleLogType)currentTabIndex;

        WWWManager.Instance.CallServerAPI(this, eServerAPIType.BattleLogList, req.ToJson());
    }

    private void AddItem()
    {
        // The empty-log notice is shown only when the server sent no entries.
        if (list.Length > 0)
        {
            info.gameObject.SetActive(false);
        }
        else
        {
            info.gameObject.SetActive(true);
        }

        int winCount = 0;

        for (int n = 0; n < list.Length; n++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "BattleLogItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = Vector3.zero;
            BattleLogItem callItem = go.GetComponent<BattleLogItem>();

            callItem.Init(list[n], (eBattleLogType)currentTabIndex);

            if (list[n].result == eBattleResult.Win)
                winCount++;
        }

        // Integer percent, truncated: 2 wins out of 3 gives 66. With no entries this value is
        // unused, because the label below falls back to the plain tab name.
        int winPercent = (int)(((float)winCount / (float)list.Length) * 100);

        string tabName = string.Empty;
        string wpentext = string.Empty;

        if (currentTabIndex == 0)
        {
            tabName = Locale.Text("공격 로그");
            wpentext = Locale.Text("공격 성공률");
        }
        else
        {
            tabName = Locale.Text("방어 로그");
            wpentext = Locale.Text("방어 성공률");
        }

        if (list.Length == 0)
            tabLabel[currentTabIndex].text = tabName;
        else
            tabLabel[currentTabIndex].text = string.Format("{0}({1}: {2}%)", tabName, wpentext , winPercent);

        ResetView();
    }

    private void ResetView()
    {
        grid.Reposition();
        // Puts the scroll panel and its clip offset back at the top position used for this layout.
        panel.transform.localPosition = new Vector3(0, -303.1f, 0);
        panel.clipOffset = new Vector2(0, -124.5f);

        if (springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            // Stops any running spring motion and pins its target to the reset position, so the
            // list is not pulled back to an old scroll spot.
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

    public void OnResult(eServerAPIType apiType, eServerResult result, System.Object data)
    {
        if (apiType == eServerAPIType.BattleLogList)
        {
            // Only successful replies are handled. On failure the grid stays empty from ShowTab.
            if (result == eServerResult.Success)
            {
                BattleLogDataClass realData = (BattleLogDataClass)data;

                list = realData.battleLogList;
                AddItem();
            }
        }
    }
}
