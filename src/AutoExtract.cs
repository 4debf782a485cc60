/*
 * Sets up timed auto-disassembly paid for in gold. The player picks a whole number of hours, at
 * least 1, with the minus and plus buttons, and UpdateInfo shows the hours and the cost after the
 * guild master discount. OnClick_Start deducts the gold, adds the AutoExtract buff and closes the
 * box, or opens a not-enough-gold box when the player cannot pay.
 */
using UnityEngine;
using CodeStage;

public class AutoExtract : MonoBehaviour, iMessageBox
{
    public UILabel title;
    public UILabel info;
    public UILabel timeTitle;
    public UILabel time;
    public UIButton minus;
    public UIButton plus;
    public UILabel assetTitle;
    public UILabel assetAmount;
    public UILabel button;
    public UISprite buttonFrame;

    /// <summary>
    /// Selected duration in hours; each Show resets it to 1.
    /// </summary>
    int hour = 1;

    public void Show()
    {
        hour = 1;
        minus.isEnabled = false;

        Util.SetTitleFont(title);
        title.text = Locale.Text("자동 아이템 분해 설정");
        info.text = Locale.Text("* 자동 아이템 분해는 스테이지 전투에서 아이템 획득 시 \r\n지정된 아이템 분해 필터에 해당하는 아이템을 자동 분해합니다.");
        timeTitle.text = Locale.Text("사용 시간 설정:");
        assetTitle.text = string.Format("{0}:", Locale.Text("필요 골드"));
        button.text = Locale.Text("자동 아이템 분해 시작");

        UpdateInfo();
    }

    private void UpdateInfo()
    {
        time.text = string.Format("{0} {1}", hour, Locale.Text("시간"));
        assetAmount.text = GetNeedGoldAmount().ToNumberFormat();
    }

    private long GetNeedGoldAmount()
    {
        // The cost is the base price minus the floored discount: a base of 1000 with a rate of 0.1
        // gives 1000 - 100 = 900.
        return
            Singleton<DataManager>.Instance.userData.GetGoldAmountForAutoExtract(hour) - Mathf.FloorToInt(Singleton<DataManager>.Instance.userData.GetGoldAmountForAutoExtract(hour) * Singleton<DataManager>.Instance.userData.userGuildData.GetMasterEffectValue(eMasterResearchType.AutoExtractNeedGoldDecrease));
    }

    public void OnClick_Minus()
    {
        SoundManager.PlayButtonClick();

        hour--;
        // Minus is disabled at 1, so the hours cannot drop below 1 from the buttons; plus has no
        // upper bound.
        if (hour <= 1)
        {
            minus.isEnabled = false;
        }
        else
        {
            minus.isEnabled = true;
        }

        UpdateInfo();
    }

    public void OnClick_Plus()
    {
        SoundManager.PlayButtonClick();

        hour++;
        minus.isEnabled = true;

        UpdateInfo();
    }

    public void OnClick_Start()
    {
        SoundManager.PlayButtonClick();

        if (Singleton<DataManager>.Instance.IsEnoughAsset(Sysanex.eAssetType.Gold, GetNeedGoldAmount()))
        {
            Singleton<DataManager>.Instance.UpdateAsset(Sysanex.eAssetType.Gold, -GetNeedGoldAmount());
            // The buff length is the hour count converted to seconds, so 2 hours gives 7200.
            BuffManager.Instance.AddBuff(eBuffMenuType.AutoExtract, hour * 60 * 60, false);
            Singleton<DataManager>.Instance.userData.IncreaseAutoLevelUpHour(hour);
            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("자동 아이템 분해가 활성화 되었습니다."), 0, 2.3f);
            MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
        }
        else
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, Sysanex.eAssetType.Gold, GetNeedGoldAmount());
        }
    }

    #region iMessageBox

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }

    #endregion

}
