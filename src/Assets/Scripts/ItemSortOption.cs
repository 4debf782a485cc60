/*
 * Edits the stored bag sort options with six toggles indexed by eItemSortOption: two sort
 * directions and four sort keys. Show loads the stored flags into the toggles, and OnClick_Confirm
 * writes them back into the array GetItemSortOption returns.
 */
using UnityEngine;

// 가방 정렬 옵션
public class ItemSortOption : MonoBehaviour
{
    public UILabel title;
    public UIToggle[] option = new UIToggle[6];
    public UILabel[] optionLabel;
    public UILabel okLabel;

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("정렬 옵션");

        optionLabel[(int)eItemSortOption.OrderByDesc].text = Locale.Text("내림차순");
        optionLabel[(int)eItemSortOption.OrderByAsc].text = Locale.Text("오름차순");
        optionLabel[(int)eItemSortOption.OptionItemType].text = Locale.Text("아이템 유형");
        optionLabel[(int)eItemSortOption.OptionItemQuality].text = Locale.Text("아이템 품질");
        optionLabel[(int)eItemSortOption.OptionItemReinforceLevel].text = Locale.Text("강화 레벨");
        optionLabel[(int)eItemSortOption.OptionItemLock].text = Locale.Text("잠금");
        okLabel.text = Locale.Text("확인");

        bool[] sortOption = Singleton<DataManager>.Instance.GetItemSortOption();
        // The stored array must hold at least as many entries as there are toggles.
        for (int i = 0; i < option.Length; i++)
        {
            option[i].value = sortOption[i];
        }
    }

    public void OnClick_Confirm()
    {
        SoundManager.PlayButtonClick();

        bool[] sortOption = Singleton<DataManager>.Instance.GetItemSortOption();
        for (int i = 0; i < option.Length; i++)
        {
            // InventoryUI re-sorts the bag when this box closes with Confirm.
            sortOption[i] = option[i].value;
        }

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }
}
