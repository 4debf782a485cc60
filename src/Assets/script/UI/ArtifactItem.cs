/*
 * Runs one artifact slot of the artifact screen. The slot is either empty, showing the plus
 * button, or holds a UserArtifactInfo, showing its icon, level, description, the upgrade items it
 * needs and a level-up button. Picking an artifact goes through the MyArtifactList message box,
 * whose confirmed result reaches OnResult and then SetItem. Each placed artifact is flagged as
 * allocated, and the flag is cleared when it is replaced or removed. Leveling up checks every
 * required item first and consumes them only when all are sufficient.
 */
using Sysanex;
using UnityEngine;

//-------------------------------------------------------------------------------------------
// ArtifactItem
// 유물에 배치되어 있는 rect
public class ArtifactItem : MonoBehaviour, iMessageBox
{
    public UISprite icon;
    public UILabel title;
    public UILabel content;

    public UILabel amount;
    public UILabel levelUpLabel;
    public UISprite[] itemForUpgrade;

    public GameObject plusObject;
    public GameObject minusObject;
    public GameObject contentObject;
    public GameObject buttonObject;

    public UILabel info;
    public UIButton levelUpButton;

    public UIGrid grid;
    public UIWidget gridWidget;

    public GameObject[] items;

    /// <summary>
    /// Null while the slot is empty; IsEmpty tests this.
    /// </summary>
    UserArtifactInfo artifact;

    //-----------------------------------------------------------------
    public void Init()
    {
        info.text = Locale.Text("유물 아이템을 배치해주세요.");

        SetEmpty();
    }

    //-----------------------------------------------------------------
    // SetItem
    // 현재 UI에서 선택한 유물 정보의 번호를 내부의 artifact 변수에 저장하고 해당 유물에 대한 정보(이미지, 레벨업을 위해 필요한 아이템 정보 등)를 변경한다.
    public void SetItem(UserArtifactInfo artifact)
    {
        // Releases the artifact this slot held before, so replacing it does not leave the old one
        // flagged as allocated.
        if (this.artifact != null)
        {
            this.artifact.SetAllocated(false);
        }

        this.artifact = artifact;
        this.artifact.SetAllocated(true);

        plusObject.SetActive(false);
        minusObject.SetActive(true);
        contentObject.SetActive(true);
        buttonObject.SetActive(true);

        icon.atlas = artifact.GetAtlas();
        icon.spriteName = artifact.GetIcon();

        // Hides all three item icons before showing one per required item. Assumes items and
        // itemForUpgrade have at least as many entries as the artifact's upgrade item list.
        for (int i = 0; i < 3; i++)
        {
            items[i].SetActive(false);
        }

        //--------------------------------------------
        // 아이템 갯수에 따른 정렬보정
        // 1개일때, width = 0, label left= 25
        // 2개일때, width = 15, label left = 64
        // 3개일때, width = 47, label left = 80
        for (int i = 0; i < artifact.GetItemForUpgrade().Length; i++)
        {
            items[i].SetActive(true);

            itemForUpgrade[i].atlas = artifact.GetItemAtlasForUpgrade(i);
            itemForUpgrade[i].spriteName = artifact.GetItemIconForUpgrade(i);
        }

        amount.leftAnchor.Set(0, 80);

        // Layout by item count: one item gives grid width 0 and an amount left offset of 25, two
        // give 15 and 64, and any other count, three included, gives 47 and 80.
        if (artifact.GetItemForUpgrade().Length == 1)
        {
            gridWidget.width = 0;
            amount.leftAnchor.Set(0, 25);
        }
        else if (artifact.GetItemForUpgrade().Length == 2)
        {
            gridWidget.width = 15;
            amount.leftAnchor.Set(0, 64);
        }
        else
        {
            gridWidget.width = 47;
            amount.leftAnchor.Set(0, 80);
        }

        grid.Reposition();

        UpdateInfo();
    }

    //-----------------------------------------------------------------
    // SetEmpty
    // 배치된 유물을 비우고 빈 슬롯("+" 버튼) 상태로 표시한다.
    public void SetEmpty()
    {
        // Clears only the reference. Callers that held an artifact release its allocated flag
        // first, as SetItem and OnClick_Empty do.
        artifact = null;
        plusObject.SetActive(true);
        minusObject.SetActive(false);
        contentObject.SetActive(false);
        buttonObject.SetActive(false);
    }


    public bool IsEmpty()
    {
        return artifact == null;
    }

    private void UpdateInfo()
    {
        title.text = string.Format("{0} Lv.{1}", artifact.GetName(), artifact.level);
        content.text = artifact.GetDescript();

        // Every required item needs the same count, GetAmountForLevelUp, so it is shown once as x
        // followed by its abbreviated number.
        amount.text = string.Format("x{0}", artifact.GetAmountForLevelUp().ToAbbFormat());

        levelUpLabel.text = string.Format("+1 {0}", Locale.Text("레벨업"));

        levelUpButton.isEnabled = artifact.CanLevelUp();
    }

    public void OnClick_Button()
    {
        SoundManager.PlayButtonClick();

        // The first pass only checks. The first item that falls short opens a NotEnoughItemConfirm
        // box with that item and amount and stops, so nothing is consumed.
        for (int i = 0; i < artifact.GetItemForUpgrade().Length; i++)
        {
            if (SingletonMono_Destroyable<InventoryManager>.Instance.IsEnoughItem(artifact.GetItemForUpgrade()[i], artifact.GetAmountForLevelUp()) == false)
            {
                SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, artifact.GetItemForUpgrade()[i], artifact.GetAmountForLevelUp());
                return;
            }
        }

        // The second pass runs only when every item was sufficient. Each required item is consumed
        // by the same amount before the level increases.
        for (int i = 0; i < artifact.GetItemForUpgrade().Length; i++)
        {
            SingletonMono_Destroyable<InventoryManager>.Instance.ConsumeItem(artifact.GetItemForUpgrade()[i], artifact.GetAmountForLevelUp());
        }

        artifact.IncreaseLevel();

        UpdateInfo();
    }

    public void OnClick_Info()
    {
        if (IsEmpty() == true)
            return;

        // Does nothing on an empty slot; otherwise only the click sound plays.
        SoundManager.PlayButtonClick();
    }

    // 배치된 유물을 눌렀을 때, 내가 보유하고 있는 유물의 리스트를 보여줌
    public void OnClick_Icon()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.MyArtifactList);
    }

    public void OnClick_Icon1()
    {
        SoundManager.PlayButtonClick();
        // These three handlers show the tooltip for required item 0, 1 or 2, placed next to that
        // item's icon.
        SingletonMono_Destroyable<ToolTip>.Instance.Show(items[0], this.artifact.GetItemTooltipForUpgrade(0), ePosDirection.Auto);
    }

    public void OnClick_Icon2()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(items[1], this.artifact.GetItemTooltipForUpgrade(1), ePosDirection.Auto);
    }

    public void OnClick_Icon3()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(items[2], this.artifact.GetItemTooltipForUpgrade(2), ePosDirection.Auto);
    }

    // 배치된 유물을 해제하고 슬롯을 비운다.
    public void OnClick_Empty()
    {
        SoundManager.PlayButtonClick();
        // Clears the allocated flag before emptying the slot. This relies on the slot holding an
        // artifact, which is the state in which SetItem has shown the minus button.
        artifact.SetAllocated(false);
        SetEmpty();
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.MyArtifactList)
        {
            if (result == eMessageBoxResult.Confirm)
            {
                // The selection is read from the MyArtifactList component on the confirmed box; a
                // cancelled box leaves the slot unchanged.
                UserArtifactInfo artifact = go.GetComponent<MyArtifactList>().GetSelectedArtifactItem();
                SetItem(artifact);
            }
        }
    }
}
