/*
 * Lays out the PvP mode list and passes updates and button states to its rows. Init picks the rows
 * to show from the highest cleared stage and needs at least seven entries, indices 0 to 6. Slot 0
 * is hidden, and slots 1, 2 and 6 hold Normal, Season and TotalServerPvP. BattleUpdate asks user
 * data to refresh PvP info about every 30 seconds of game time and forwards each call to every
 * row.
 */
using UnityEngine;
using Sysanex;

public class PvPMenu : MonoBehaviour
{
    public PvPItem[] pvpItem;
    public UIGrid grid;
    public UIPanel panel;

    private SpringPanel springPanel;
    /// <summary>
    /// Game-time seconds gathered since the last PvP info update.
    /// </summary>
    private float sumTime = 0f;

    public void Init()
    {
        pvpItem[0].gameObject.SetActive(false);
        pvpItem[1].Init(ePvPType.Normal, this);
        pvpItem[2].Init(ePvPType.Season, this);
        pvpItem[6].Init(ePvPType.TotalServerPvP, this);

        // Below stage 300 all three daily rows are shown; from 300 to 2999 the beginner row is
        // hidden.
        if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 300)
        {
            pvpItem[3].Init(ePvPType.BeginnerDaily, this);
            pvpItem[4].Init(ePvPType.IntermediateDaily, this);
            pvpItem[5].Init(ePvPType.ExpertDaily, this);
        }
        else
        {
            if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 300
                && Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 3000)
            {
                pvpItem[3].SetHide();
                pvpItem[4].Init(ePvPType.IntermediateDaily, this);
                pvpItem[5].Init(ePvPType.ExpertDaily, this);
            }
            else
            {
                pvpItem[3].SetHide();
                pvpItem[4].SetHide();

                if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 3000)
                {
                    pvpItem[5].Init(ePvPType.ExpertDaily, this);
                }
                else
                {
                    pvpItem[5].SetHide();
                }
            }
        }

        // Repositions after rows are hidden, so the grid closes the gaps.
        grid.Reposition();
    }

    public void BattleUpdate()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        // The call that reaches 30 only adds; the next call resets the timer and triggers the
        // update.
        if(sumTime < 30f)
        {
            sumTime += SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime();
        }
        else
        {
            sumTime = 0f;
            Singleton<DataManager>.Instance.userData.userSaveData.UpdateMyPvPInfo();
        }

        for (int i = 0; i < pvpItem.Length; i++)
        {
            pvpItem[i].BattleUpdate();
        }
    }

    public void SetButtonEnable(bool enable)
    {
        for (int i = 0; i < pvpItem.Length; i++)
        {
            pvpItem[i].SetButtonEnable(enable);
        }
    }

    public void ShowQuestArrow()
    {
        if(this.gameObject.activeInHierarchy)
        {
            if(SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.BeginnerPvP)
            {
                // Points the tutorial arrow at slot 3's search button, the beginner row.
                SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(pvpItem[3].searchButton.gameObject, 300);
            }
        }
    }

    public void SetRefreshButtonEnable(bool enable)
    {
        for(int i = 0; i < pvpItem.Length; i++)
        {
            PvPItem item = pvpItem[i];
            item.SetRefreshButtonEnable(enable);
        }
    }

    /// <summary>
    /// Restores the scroll view to a fixed start position and clip offset. SpringPanel is found
    /// once and then cached; stopping its coroutines and setting its target to the reset position
    /// keeps a running spring from pulling the panel back.
    /// </summary>
    public void ResetView()
    {
        grid.Reposition();
        panel.transform.localPosition = new Vector3(0, -192.5f, 0f);
        panel.clipOffset = new Vector2(0, -150.6f);
        Util.SetPanelSize(panel);

        if(springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if(springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }
}
