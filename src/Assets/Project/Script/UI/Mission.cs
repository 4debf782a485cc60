/*
 * The beginner mission panel, which lists one MissionItem row per mission from the user's mission
 * data. The first Show clears the grid and schedules AddItem 0.1 seconds later through Invoke.
 * Later Shows only refresh the existing rows. Rows come from PoolingManager and are parented to
 * the grid, and completed missions whose reward was already taken are skipped. ResetView
 * repositions the grid and puts the scroll panel back at a fixed start position.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Mission : MonoBehaviour
{
    public UIPanel panel;
    public UILabel title;
    public UIGrid grid;

    private SpringPanel springPanel;

    /// <summary>
    /// Set as soon as AddItem is scheduled, not when it runs.
    /// </summary>
    bool inited = false;

    List<PoolingObjectInfo> poolingList = new List<PoolingObjectInfo>();
    List<MissionItem> missionList = new List<MissionItem>();

    public void Show()
    {
        // 판을 바닥에 깐다.
        panel.depth = GetComponent<UIPanel>().depth + 1;

        // 폰트 설정
        Util.SetTitleFont(title);
        title.text = Locale.Text("초보자 미션");

        // 초기화 되지 않았다면 처리
        if (inited == false)
        {
            Util.DestroyChild(grid.gameObject, true);
            Invoke("AddItem", 0.1f);
            inited = true;
            return;
        }

        UpdateItem();
    }

    void AddItem()
    {
        missionList.Clear();
        List<MissionInfo> missions = Singleton<DataManager>.Instance.userData.missionData.missionList;

        int focusIndex = -1;
        for (int i = 0; i < missions.Count; i++)
        {
            MissionInfo data = missions[i];

            // 이미 받은 "완료한" 항목이라면 넘어감.
            if (data.completed == true && data.getReward == true) continue;

            PoolingObjectInfo itemPool = SingletonMono<PoolingManager>.Instance.GetPoolingObject(eGamePrefabType.UI, "MissionItem");
            itemPool.SetParent(grid.transform);

            MissionItem item = itemPool.go.GetComponent<MissionItem>();
            item.Init(this, data);

            missionList.Add(item);
            poolingList.Add(itemPool);

            if (item.CanGetReward())
            {
                focusIndex = i;
            }
        }

        ResetView(focusIndex);
    }

    void UpdateItem()
    {
        int focusIndex = -1;

        for (int i = 0; i < missionList.Count; i++)
        {
            MissionItem item = missionList[i];
            item.UpdateInfo();
        }

        ResetView(focusIndex);
    }

    /// <summary>
    /// Enables the claim button of the first row whose mission ID matches the current mission,
    /// without checking CanGetReward.
    /// </summary>
    public void SetCurrentMissionCanReward()
    {
        eMissionID currnetMissionID = MissionManager.Instance.GetCurrentMissionID();
        for (int i = 0; i < missionList.Count; i++)
        {
            MissionItem item = missionList[i];

            if (item.GetMissionInfo().GetMissionID() == currnetMissionID)
            {
                item.buttonGet.isEnabled = true;
                break;
            }
        }
    }

    /// <summary>
    /// Resets the panel to local position (0, -261.4) and clip offset (0, -126.9). Any SpringPanel
    /// is stopped and its target is set to that same position so it does not pull the view
    /// elsewhere.
    /// </summary>
    void ResetView(int focusIndex = -1)
    {
        grid.Reposition();

        Vector3 pos = new Vector3(0f, -261.4f, 0f);
        Vector2 cl = new Vector2(0f, 0 - 126.9f);

        panel.transform.localPosition = pos;
        panel.clipOffset = cl;

        if (springPanel == null) this.springPanel = panel.transform.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    /// <summary>
    /// Refreshes each row like UpdateItem, but leaves the scroll position alone.
    /// </summary>
    public void UpdateMissionList()
    {
        for (int i = 0; i < missionList.Count; i++)
        {
            MissionItem item = missionList[i];
            item.UpdateInfo();
        }
    }
}
