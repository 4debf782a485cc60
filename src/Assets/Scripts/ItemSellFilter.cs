/*
 * Edits the stored sell options with nine toggles, one per eItemSellOption value, covering item
 * kinds and the C to S qualities. Show copies the stored flags into the toggles, and only
 * OnClick_Confirm writes them back.
 */
using UnityEngine;

// 아이템 분해 필터 (일괄 분해, 자동 분해에 쓰인다)
public class ItemSellFilter : MonoBehaviour
{
    public UILabel title;
    /// <summary>
    /// Toggles and labels are indexed by casting eItemSellOption, so each slot in the inspector
    /// must match its enum value.
    /// </summary>
    public UIToggle[] option = new UIToggle[9];
    public UILabel[] optionLabel;
    public UILabel okLabel;

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("아이템 분해 필터");

        optionLabel[(int)eItemSellOption.Rune].text = Locale.Text("룬");
        optionLabel[(int)eItemSellOption.Jewel].text = Locale.Text("보석");
        optionLabel[(int)eItemSellOption.Weapon].text = Locale.Text("무기");
        optionLabel[(int)eItemSellOption.Armor].text = Locale.Text("방어구");
        optionLabel[(int)eItemSellOption.Accessory].text = Locale.Text("장신구");
        optionLabel[(int)eItemSellOption.QualityC].text = string.Format(Locale.Text("{0} 등급"), "C");
        optionLabel[(int)eItemSellOption.QualityB].text = string.Format(Locale.Text("{0} 등급"), "B");
        optionLabel[(int)eItemSellOption.QualityA].text = string.Format(Locale.Text("{0} 등급"), "A");
        optionLabel[(int)eItemSellOption.QualityS].text = string.Format(Locale.Text("{0} 등급"), "S");
        okLabel.text = Locale.Text("확인");

        bool[] sellOption = Singleton<DataManager>.Instance.GetItemSellOption();
        for (int i = 0; i < option.Length; i++)
        {
            option[i].value = sellOption[i];
        }
    }

    public void OnClick_Confirm()
    {
        SoundManager.PlayButtonClick();

        bool[] sellOption = Singleton<DataManager>.Instance.GetItemSellOption();
        for (int i = 0; i < option.Length; i++)
        {
            // Written element by element into the array GetItemSellOption returns; no separate
            // save call is made here.
            sellOption[i] = option[i].value;
        }

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }
}
