/*
 * Main artifact screen. It holds a grid of equip slots, buttons that open the owned-artifact list
 * and the shop as message boxes, and a paid button that adds slots. The slot total is the default
 * slots plus one for each expanded row stored in user data. Init creates the extra slots,
 * initialises every slot and fills them in order from the allocated-artifact list. OnResult
 * receives message-box results. It puts a chosen artifact in the first empty slot, re-checks the
 * mission arrows, or, on a confirmed expansion, records the row and adds a slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtifactUI : SingletonMono_Destroyable<ArtifactUI>, iMenu, iMessageBox
{
    public GameObject	main;
    public UIPanel		panel;
    public UIGrid		grid;

    /// <summary>
    /// Scene-placed slots. Their count is the base of GetTotalSlot, and they sit first in
    /// artifactList, so allocated artifacts fill them before any expanded slot.
    /// </summary>
    public ArtifactItem[]	defaultSlot = new ArtifactItem[3];
    List<ArtifactItem>		artifactList = new List<ArtifactItem>();

    public GameObject	myArtifactFrame;
    public GameObject	artifactShopFrame;

    public UILabel		expandLabel;
    public UILabel		expandAmount;
    public GameObject	expandButton;
    
    SpringPanel	springPanel;

    bool		showMyArtifactList = false;

    public void Init()
    {
        // Default slots go in first so list order matches fill order in UpdateItem and
        // GetEmptySlot.
        artifactList.AddRange(defaultSlot);

        expandLabel.text = Locale.Text("유물 슬롯 확장") + ":";
        UpdateExpandSlotPrice();

        int amount = Singleton<DataManager>.Instance.userData.GetExpandedArtifactRowCount();
        for (int i = 0; i < amount; i++)
        {
            AddSlot();
        }

        for (int i = 0; i < artifactList.Count; i++)
        {
            ArtifactItem artifactItem = artifactList[i];
            artifactItem.Init();
        }

        UpdateItem();

        CheckExpandButton();
    }

    void UpdateItem()
    {
        List<UserArtifactInfo> artifactList = Singleton<DataManager>.Instance.userData.userArtifactData.GetAllocatedArtifactList();

        // The clamp stops indexing past existing slots. Example: with three default slots and two
        // expanded rows, 7 allocated artifacts fill only the first 5 slots.
        int count = Mathf.Clamp(artifactList.Count, 0, GetTotalSlot());

        for (int i = 0; i < count; i++)
        {
            ArtifactItem artifactItem = this.artifactList[i];
            artifactItem.SetItem(artifactList[i]);
        }

        ResetView();
    }

    void AddSlot()
    {
        GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "ArtifactItem");
        go.transform.SetParent(grid.transform);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.localPosition = Vector3.zero;
        // Names follow the list index; during Init the first added slot after three defaults
        // becomes ArtifactItem3.
        go.name = string.Format("ArtifactItem{0}", artifactList.Count);

        ArtifactItem artifactItemUI = go.GetComponent<ArtifactItem>();
        artifactItemUI.Init();
        artifactList.Add(artifactItemUI);
        grid.Reposition();
    }

    void CheckExpandButton()
    {
        // With three default slots, the button is hidden once six rows have been expanded, giving
        // 3 + 6 = 9 slots.
        if (GetTotalSlot() >= 9)
            expandButton.SetActive(false);
    }

    void UpdateExpandSlotPrice()
    {
        expandAmount.text = Singleton<DataManager>.Instance.userData.GetAmountForExpandArtifactSlot().ToString();
    }

    int GetTotalSlot()
    {
        return defaultSlot.Length + Singleton<DataManager>.Instance.userData.GetExpandedArtifactRowCount();
    }

    void ResetView()
    {
        grid.Reposition();

        panel.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The panel is reset to fixed start values before Util.SetPanelSize runs, and the spring
        // is retargeted to the reset position.
        panel.clipOffset = new Vector2(0f, -255.18f);
        Util.SetPanelSize(panel);

        if (springPanel == null)
            springPanel = panel.transform.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void Show(bool reload = false)
    {
        main.SetActive(true);

        // The asset bar is shared. Clearing it drops entries added by other screens and leaves the
        // defaults before the three materials are added.
        SingletonMono_Destroyable<AssetUI>.Instance.ClearAddedAsset();

        ItemInfo item1 = Singleton<ItemData>.Instance.GetItem(Sysanex.eItemID.StrangeEgg);
        // Quality is set on each returned ItemInfo, so the asset bar looks up inventory counts for
        // that grade.
        item1.itemQuality = Sysanex.eItemQuality.B;
        ItemInfo item2 = Singleton<ItemData>.Instance.GetItem(Sysanex.eItemID.DragonTeeth);
        item2.itemQuality = Sysanex.eItemQuality.B;
        ItemInfo item3 = Singleton<ItemData>.Instance.GetItem(Sysanex.eItemID.EvilEssence);
        item3.itemQuality = Sysanex.eItemQuality.B;
        SingletonMono_Destroyable<AssetUI>.Instance.AddAsset(new ItemInfo[] { item1, item2, item3 });

        ShowQuestArrow();
    }

    public void ShowQuestArrow()
    {
        // Does nothing while the screen is hidden, even when called from a message-box result.
        if (main.activeSelf == false)
            return;

        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.ArtifactPurchase)
        {
            // If the purchase mission is active but nothing is left to buy, the mission is
            // completed here instead of pointing at the shop.
            if (Singleton<DataManager>.Instance.userData.userArtifactData.GetUnPurchasedArtifactList().Count == 0)
                SingletonMono_Destroyable<MissionManager>.Instance.SetCompleteCurrentMission(true);
            else
                SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(artifactShopFrame, 300);
        }

        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.ArtifactAllocate)
        {
            SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(myArtifactFrame, 300);
        }
    }

    public void Hide()
    {
        main.SetActive(false);
    }

    public void OnClick_AddSlot()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NeedAssetQuestion, Sysanex.eAssetType.Jewel, (long)Singleton<DataManager>.Instance.userData.GetAmountForExpandArtifactSlot(),
            Locale.Text("유물 슬롯 확장"),
            Locale.Text("유물 슬롯을 확장할까요?"),
            Locale.Text("취소"),
            Locale.Text("슬롯 확장"));
    }

    public void OnClick_ShowMyArtifactList()
    {
        SoundManager.PlayButtonClick();
        showMyArtifactList = true;
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.MyArtifactList);
    }

    public void OnClick_ArtifactShop()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ArtifactShop);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        // Reset for every result type, so IsShowMyArtifactList is true only from opening the owned
        // list until any box reports back.
        showMyArtifactList = false;

        if (messageBoxType == eMessageBoxType.MyArtifactList)
        {
            if (result == eMessageBoxResult.Confirm)
            {
                UserArtifactInfo artifactItem = go.GetComponent<MyArtifactList>().GetSelectedArtifactItem();
                ArtifactItem emptySlot = GetEmptySlot();
                // Fills the first empty slot in list order.
                emptySlot.SetItem(artifactItem);
            }
            ShowQuestArrow();
        }
        else if (messageBoxType == eMessageBoxType.ArtifactShop)
        {
            ShowQuestArrow();
        }
        else if (messageBoxType == eMessageBoxType.NeedAssetQuestion)
        {
            if (result == eMessageBoxResult.Confirm)
            {
                // The row count is increased first, so GetTotalSlot in CheckExpandButton counts
                // the new row.
                Singleton<DataManager>.Instance.userData.IncreaseArtifactRowCount();
                AddSlot();
                UpdateExpandSlotPrice();
                CheckExpandButton();
            }
        }
    }

    public bool CanAllocateArtifact()
    {
        for (int i = 0; i < artifactList.Count; i++)
        {
            ArtifactItem artifactItemUI = artifactList[i];
            if (artifactItemUI.IsEmpty())
                return true;
        }
        return false;
    }

    ArtifactItem GetEmptySlot()
    {
        for (int i = 0; i < artifactList.Count; i++)
        {
            ArtifactItem artifactItemUI = artifactList[i];
            if (artifactItemUI.IsEmpty())
                return artifactItemUI;
        }
        return null;
    }

    public bool IsShowMyArtifactList()
    {
        return showMyArtifactList;
    }
}
