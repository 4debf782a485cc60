/*
 * One mission row: the title width depends on the reward count, each reward fills a slot, and a
 * claim button appears when the reward can be taken. OnClick_GetReward first checks inventory
 * space for the item rewards, then adds the items, then grants the other assets. It marks the
 * mission rewarded, refreshes MissionManager and the mission panel, and points a quest arrow at
 * the screen for the now-current mission. Finally it hides this row.
 */
using UnityEngine;
using Sysanex;

public class MissionItem : MonoBehaviour
{
    public UILabel progressTitle;
    public UILabel title;
    public UISprite frame;
    public UIGrid grid;
    public MailBoxAssetItem[] reward;
    public UILabel buttonLabel;
    public UIButton buttonGet;

    public GameObject buttonObject;

    Mission missionUI;
    MissionInfo mission;

    public void Init(Mission missionUI, MissionInfo mission)
    {
        this.missionUI = missionUI;
        this.mission = mission;
        this.buttonGet.isEnabled = CanGetReward();

        // The title is 376 wide with one reward, 307 with two, and 239 with three or more.
        if (mission.GetReward().Count == 1) title.width = 376;
        else if (mission.GetReward().Count == 2) title.width = 307;
        else title.width = 239;

        title.text = mission.GetTitle();
        buttonLabel.text = Locale.Text("받기");
        UpdateInfo();

        // Every slot is hidden first, then one slot per non-null reward is shown at the same
        // index.
        for (int i = 0; i < reward.Length; i++)
        {
            reward[i].SetActive(false);
        }

        for (int i = 0; i < mission.GetReward().Count; i++)
        {
            AssetInfoClass assetInfo = mission.GetReward()[i];
            if (assetInfo == null)
            {
                continue;
            }

            reward[i].SetActive(true);
            reward[i].Init(assetInfo);
        }

        grid.Reposition();
    }

    public MissionInfo GetMissionInfo()
    {
        return mission;
    }

    public bool CanGetReward()
    {
        return mission.completed == true && mission.getReward == false;
    }

    /// <summary>
    /// The row for the current mission is labelled and tinted gold. All other rows are white.
    /// </summary>
    public void UpdateInfo()
    {
        if (MissionManager.Instance.GetCurrentMissionID() == mission.GetMissionID())
        {
            progressTitle.text = string.Format("[{0}]", Locale.Text("진행중"));
            frame.color = Util.ToColor(255, 229, 122, 181);
        }
        else
        {
            progressTitle.text = string.Format("[{0}]", Locale.Text("대기중"));
            frame.color = Color.white;
        }

        buttonGet.isEnabled = CanGetReward();
    }

    public void OnClick_GetReward()
    {
        SoundManager.PlayButtonClick();

        // First pass only checks space. A stackable item needs 0 new slots if one is already owned
        // and 1 otherwise, and a non-stackable one needs amount slots. Each item reward still
        // requires at least one free slot beyond those already counted. For example, with 3 empty
        // slots, an owned stackable passes (used 0), then a non-stackable of amount 3 passes (3-0
        // ≥ 3).
        int usedSlots = 0;
        for (int i = 0; i < mission.GetReward().Count; i++)
        {
            AssetInfoClass item = mission.GetReward()[i];
            if (item.assetType != eAssetType.Item)
            {
                continue;
            }

            ItemInfo info = Singleton<ItemData>.Instance.GetItem(item.itemID);
            info.itemQuality = item.itemQuility;
            int slots = info.canStack == true ? (InventoryManager.Instance.GetItemCount(info) > 0 ? 0 : 1) : (int)item.amount;

            if (InventoryManager.Instance.GetEmptySlotCount() - usedSlots < Mathf.Max(slots, 1))
            {
                Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory, 2.3f);
                return;
            }
            usedSlots += slots;
        }

        // Second pass adds the item rewards.
        for (int i = 0; i < mission.GetReward().Count; i++)
        {
            AssetInfoClass item = mission.GetReward()[i];

            if (item.assetType != eAssetType.Item)
            {
                continue;
            }

            if (InventoryManager.Instance.IsFullInventory())
            {
                Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory, 2.3f);
                return;
            }

            ItemInfo info = Singleton<ItemData>.Instance.GetItem(item.itemID);
            info.itemQuality = item.itemQuility;

            if (info.canStack == true)
            {
                // Stackable items are added one at a time, amount times.
                for (int j = 0; j < item.amount; j++)
                {
                    InventoryManager.Instance.AddItem(info, 1);
                }
            }
            else
            {
                // A single non-stackable item carries the reward's reinforce level. For multiple
                // copies, each one is fetched again, by quality unless the quality is C, without
                // setting a reinforce level.
                if (item.amount == 1)
                {
                    info.reinforceLevel = item.reinforce;
                    info.SetData();
                    InventoryManager.Instance.AddItem(info, 1);
                }
                else
                {
                    if (InventoryManager.Instance.GetEmptySlotCount() < item.amount)
                    {
                        Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory, 2.3f);
                        return;
                    }

                    for (int j = 0; j < item.amount; j++)
                    {
                        if (item.itemQuility != eItemQuality.C)
                        {
                            info = Singleton<ItemData>.Instance.GetItem(item.itemID, item.itemQuility);
                        }
                        else
                        {
                            info = Singleton<ItemData>.Instance.GetItem(item.itemID);
                        }
                        InventoryManager.Instance.AddItem(info, 1);
                    }
                }
            }
        }

        // Third pass grants every non-item reward through UpdateAsset.
        for (int i = 0; i < mission.GetReward().Count; i++)
        {
            AssetInfoClass item = mission.GetReward()[i];
            if (item.assetType == eAssetType.Item)
            {
                continue;
            }

            Singleton<DataManager>.Instance.UpdateAsset(item.assetType, item.amount);
        }

        mission.getReward = true;
        buttonGet.isEnabled = false;

        Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("보상을 받았습니다."), 0, 2.3f);

        MissionManager.Instance.UpdateInfo();
        missionUI.UpdateMissionList();

        // Read after MissionManager.UpdateInfo, so this is the mission that is current after the
        // claim.
        eMissionID missionID = MissionManager.Instance.GetCurrentMissionID();

        if (missionID == eMissionID.AutoEquipItem || missionID == eMissionID.ItemExtract ||
            missionID == eMissionID.RuneEquip || missionID == eMissionID.ItemReinforce)
        {
            InventoryUI.Instance.ShowQuestArrow();
        }
        else if (missionID == eMissionID.SetQuestAuto || missionID == eMissionID.ReQuestOpen ||
            missionID == eMissionID.ReSetQuestAuto)
        {
            QuestUI.Instance.ShowQuestArrow();
        }
        else if (missionID == eMissionID.HeroLevelUp || missionID == eMissionID.HeroAutoLevelUp ||
            missionID == eMissionID.HeroPurchase || missionID == eMissionID.Rebirth ||
            missionID == eMissionID.HeroReinforce || missionID == eMissionID.HeroPromote ||
            missionID == eMissionID.HeroSkillLevelUp || missionID == eMissionID.HeroFormation)
        {
            if (HeroUI.Instance.IsShow())
            {
                HeroUI.Instance.ShowQuestArrow();
            }
            else if (HeroUI.Instance.heroInfoUI.IsShow())
            {
                HeroUI.Instance.heroInfoUI.ShowQuestArrow();
                HeroUI.Instance.heroInfoUI.skillList.ShowQuestArrow();
            }
        }
        else if (missionID == eMissionID.ArtifactAllocate || missionID == eMissionID.ArtifactPurchase)
        {
            ArtifactUI.Instance.ShowQuestArrow();
        }
        else if (missionID == eMissionID.StageClear)
        {
            // A StageClear mission is marked complete and claimable right away if the cleared real
            // max stage is already 30 or more.
            if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 30)
            {
                MissionManager.Instance.SetCompleteCurrentMission(false);
                missionUI.SetCurrentMissionCanReward();
            }
        }
        else if (missionID == eMissionID.MissionAllClear)
        {
            // A MissionAllClear mission is marked complete and claimable right away.
            MissionManager.Instance.SetCompleteCurrentMission(false);
            missionUI.SetCurrentMissionCanReward();
        }

        // The claimed row is hidden and the grid repositions to close the gap.
        gameObject.SetActive(false);
        missionUI.grid.Reposition();
    }
}
